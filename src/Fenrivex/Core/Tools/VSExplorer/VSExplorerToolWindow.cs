using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ExpTreeLib;
using Fenrivex.Core.Tools.VSExplorer.PackageService;
using Microsoft.VisualStudio.Shell;

namespace Fenrivex.Core.Tools.VSExplorer
{
    /// <summary>
    /// The VSExplorer tool window: a folder tree, a splitter and the file list of the selected
    /// folder.
    /// </summary>
    [Guid(GuidList.guidVSExplorerToolWindowString)]
    public class VSExplorerToolWindow : ToolWindowPane
    {
        private UserControl control = new UserControl();

        private ExpTree expTree = new ExpTree();

        public VSExplorerToolWindow()
        {
            IVSExplorerService service = VSExplorerService.Current;
            expTree.Dock = DockStyle.Left;
            expTree.Width = service.SplitterLeft;
            Splitter splitter = new Splitter();
            splitter.Dock = DockStyle.Left;
            FileList fileList = new FileList();
            fileList.Dock = DockStyle.Fill;
            fileList.View = service.ViewMode;
            // Set before the list is created, which is when the list joins the tree.
            fileList.ExpTree = expTree;
            control.Controls.Add(fileList);
            control.Controls.Add(splitter);
            control.Controls.Add(expTree);
            control.Load += new EventHandler(control_Load);
        }

        /// <summary>
        /// Runs after the file list is created, so it is listening when the tree opens at the
        /// startup path.
        /// </summary>
        private void control_Load(object sender, EventArgs e)
        {
            string startupPath = VSExplorerService.Current.StartupPath;
            if (!string.IsNullOrEmpty(startupPath))
            {
                expTree.ExpandANode(startupPath);
            }
        }

        public override IWin32Window Window
        {
            get { return control; }
        }
    }
}
