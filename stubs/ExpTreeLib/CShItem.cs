// Stand-in for ExpTreeLib's CShItem (a shell item), which no registry serves: an item of this
// machine's file system, or the virtual My Computer whose folders are the drives.
using System;
using System.Collections;
using System.IO;

namespace ExpTreeLib
{
    /// <summary>
    /// A file, a folder, a drive, or My Computer.
    /// </summary>
    public class CShItem : IComparable
    {
        /// <summary>
        /// DisplayName of My Computer.
        /// </summary>
        public static string strMyComputer = "My Computer";

        /// <summary>
        /// My Computer, the root of the tree.
        /// </summary>
        public static readonly CShItem MyComputer = new CShItem("::{20D04FE0-3AEA-1069-A2D8-08002B30309D}", strMyComputer, false, true, false);

        public string Path { get; private set; }
        public string DisplayName { get; private set; }
        public bool IsFileSystem { get; private set; }
        public bool IsFolder { get; private set; }
        public bool IsDisk { get; private set; }

        private CShItem(string path, string displayName, bool isFileSystem, bool isFolder, bool isDisk)
        {
            Path = path;
            DisplayName = displayName;
            IsFileSystem = isFileSystem;
            IsFolder = isFolder;
            IsDisk = isDisk;
        }

        private CShItem(string path)
            : this(path, System.IO.Path.GetFileName(path), true, Directory.Exists(path), false)
        {
        }

        public string TypeName
        {
            get
            {
                if (IsDisk)
                {
                    return "Drive";
                }
                if (IsFolder)
                {
                    return "File Folder";
                }
                string extension = System.IO.Path.GetExtension(Path).TrimStart('.').ToUpperInvariant();
                return extension.Length == 0 ? "File" : extension + " File";
            }
        }

        /// <summary>
        /// The size of a file in bytes; 0 for anything else.
        /// </summary>
        public long Length
        {
            get { return IsFolder ? 0 : new FileInfo(Path).Length; }
        }

        /// <summary>
        /// DateTime.MinValue for a drive and for My Computer.
        /// </summary>
        public DateTime LastWriteTime
        {
            get { return IsDisk || !IsFileSystem ? DateTime.MinValue : File.GetLastWriteTime(Path); }
        }

        /// <summary>
        /// The folders of this folder, or the drives of My Computer, read anew each time.
        /// </summary>
        public ArrayList GetDirectories(bool doRefresh)
        {
            if (this == MyComputer)
            {
                ArrayList list = new ArrayList();
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    list.Add(new CShItem(drive.Name, drive.Name, true, true, true));
                }
                return list;
            }
            return Read(Directory.GetDirectories);
        }

        public ArrayList GetFiles()
        {
            return Read(Directory.GetFiles);
        }

        /// <summary>
        /// The entries that read finds in this folder; a folder that cannot be read has none.
        /// </summary>
        private ArrayList Read(Func<string, string[]> read)
        {
            ArrayList list = new ArrayList();
            try
            {
                foreach (string path in read(Path))
                {
                    list.Add(new CShItem(path));
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
            }
            return list;
        }

        /// <summary>
        /// Orders by DisplayName, ignoring case.
        /// </summary>
        public int CompareTo(object obj)
        {
            return string.Compare(DisplayName, ((CShItem)obj).DisplayName, StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString()
        {
            return Path;
        }
    }
}
