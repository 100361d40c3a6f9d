/*
 * Shows a VSExplorerToolWindow pane in a plain Form, over a fresh random folder under the temp
 * path, and reads the FileList's items. Open sets StartupPath on the shared singleton, then shows
 * the form, which raises Load and so opens the tree at that path. VSExplorerService.Current is
 * static, so Dispose resets StartupPath to keep one test's folder out of the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Fenrivex.Core.Tools.VSExplorer;
using Fenrivex.Core.Tools.VSExplorer.PackageService;
using Xunit;

namespace Fenrivex.Tests
{
    /// <summary>
    /// The tool window pane as Visual Studio's frame shows it, over a folder of its own.
    /// </summary>
    public class VSExplorerToolWindowTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        private readonly Form frame = new Form();

        public VSExplorerToolWindowTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            frame.Dispose();
            VSExplorerService.Current.StartupPath = null;
            Directory.Delete(folder, true);
        }

        private FileList Open(string startupPath)
        {
            VSExplorerService.Current.StartupPath = startupPath;
            Control window = (Control)new VSExplorerToolWindow().Window;
            frame.Controls.Add(window);
            frame.Show();
            return window.Controls.OfType<FileList>().Single();
        }

        private static string[] Names(FileList list)
        {
            return list.Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
        }

        private static void DoubleClick(FileList list, int index)
        {
            list.Items[index].Selected = true;
            // OnDoubleClick is protected on Control, so reflection raises DoubleClick on the
            // selected item without mouse input.
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void TheToolWindowGuidIsThePanesOwn()
        {
            // The pane's Guid attribute must equal GuidList.guidVSExplorerToolWindow.
            Assert.Equal(typeof(VSExplorerToolWindow).GUID, GuidList.guidVSExplorerToolWindow);
        }

        [Fact]
        public void StartupPathListsFoldersThenFilesEachSorted()
        {
            // Names are created out of order and in mixed case, so the expected A, b, C.txt, d.txt
            // means folders first, each group sorted ignoring case.
            Directory.CreateDirectory(Path.Combine(folder, "b"));
            Directory.CreateDirectory(Path.Combine(folder, "A"));
            File.WriteAllBytes(Path.Combine(folder, "d.txt"), new byte[1024]);
            File.WriteAllBytes(Path.Combine(folder, "C.txt"), new byte[2048 * 1024]);

            FileList list = Open(folder);

            Assert.Equal(new[] { "A", "b", "C.txt", "d.txt" }, Names(list));
            // Column 2 is the size: 2,097,152 bytes show as 2,048 KB, while 1,024 bytes stay in
            // bytes.
            Assert.Equal("2,048 KB", list.Items[2].SubItems[2].Text);
            Assert.Equal("1024 Bytes", list.Items[3].SubItems[2].Text);
            // Polls for up to five seconds; index 0 is the folder image and 1 the file image.
            Assert.True(SpinWait.SpinUntil(() => list.Items[0].ImageIndex == 0 && list.Items[3].ImageIndex == 1, 5000));
        }

        [Fact]
        public void NoStartupPathListsTheDrives()
        {
            FileList list = Open(null);

            // With no startup path the list holds the drives, ordered by name ignoring case.
            Assert.Equal(DriveInfo.GetDrives().Select(drive => drive.Name).OrderBy(name => name, StringComparer.OrdinalIgnoreCase), Names(list));
        }

        [Fact]
        public void DoubleClickingAFolderListsIt()
        {
            Directory.CreateDirectory(Path.Combine(folder, "sub", "empty"));
            File.WriteAllText(Path.Combine(folder, "sub", "inner.txt"), "");
            FileList list = Open(folder);
            string selected = null;
            list.ExpAfterTreeNodeSelected += (path, item) => selected = path;

            DoubleClick(list, 0);
            // sub is the only entry, so index 0 opens it; its folder precedes its file.
            Assert.Equal(new[] { "empty", "inner.txt" }, Names(list));
            Assert.Equal(Path.Combine(folder, "sub"), selected);

            // Index 0 is now the empty folder, which lists nothing.
            DoubleClick(list, 0);
            Assert.Empty(list.Items);
        }

        [Fact]
        public void AFileCreatedInTheListedFolderAppearsThroughAReloadOnTheListsThread()
        {
            FileList list = Open(folder);
            Thread reloadThread = null;
            list.ExpAfterTreeNodeSelected += (path, item) => reloadThread = Thread.CurrentThread;

            File.WriteAllText(Path.Combine(folder, "new.txt"), "");

            // The file is written after the list opened, so this pumps messages for up to ten
            // seconds until a reload shows it; its handler must run on this thread.
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return Names(list).Contains("new.txt"); }, 10000));
            Assert.Same(Thread.CurrentThread, reloadThread);
        }
    }
}
