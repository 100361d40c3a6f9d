/*
 * Shows the contents of the folder selected in a linked ExpTree as a five-column list view, and
 * finishes package setup once the Visual Studio shell leaves its zombie state. OnCreateControl
 * subscribes to the tree's selection event. The selection handler sorts and lists folders and then
 * files, and starts a background STA thread that fills in icons. It then raises
 * ExpAfterTreeNodeSelected and re-creates a FileSystemWatcher whose events reload the last
 * selected folder. The static IconsLoaded event makes a reload wait until the previous icon pass
 * has ended. VSExplorerInit unadvises itself with Cookie when the zombie property turns false,
 * then calls the service's Init.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using ExpTreeLib;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Fenrivex.Core.Tools.VSExplorer
{
	/// <summary>
	/// CFileList コントロールです。
	/// This is a explorer listview class like Windows Explorer
	/// </summary>

	public class FileList : System.Windows.Forms.ListView
	{

        /// <summary>
        /// 選択中のＣＳＩ
        /// </summary>
        public CShItem LastSelectedCSI;

        /// <summary>
        /// 関連づいているＥｘｐＴｒｅｅコントロール
        /// </summary>
        [Browsable(true)]
        public ExpTree ExpTree { get; set; }

		/// <summary>
		/// This event is static, so it is shared by every FileList instance, and a reload in one
		/// list waits for an icon pass in any other. It starts signalled so the first load does not
		/// block. LoadLV1Images resets it and DoLoadLv sets it again.
		/// </summary>
		private static ManualResetEvent	IconsLoaded = new ManualResetEvent(/*initialState*/ true);

        /// <summary>
        /// ExpTreeＲＥＬＡＴＥＤ
        /// </summary>

        public event ExpTree.ExpTreeNodeSelectedEventHandler ExpAfterTreeNodeSelected;

		#region 列の表示 Hide or Show

		//コンストラクタ
		public FileList()
		{
			// InitializeComponent はデザイナに必要です。
			InitializeComponent();
        }

        /// <summary>
        /// コントロールされるときのロジック
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Attaches the system image lists in two calls that differ only in the second flag, so
            // the ImageIndex values from SystemImageListManager.GetIconIndex point into these
            // lists.
            SystemImageListManager.SetListViewImageList(this, false, false);
            SystemImageListManager.SetListViewImageList(this, true, false);
            // Turned off so the icon thread, which runs off the UI thread, can read and change
            // Items directly.
            CheckForIllegalCrossThreadCalls = false;
            ItemDrag += new ItemDragEventHandler(FileList_ItemDrag);

            // The tree is only subscribed to if ExpTree is assigned before the control is created.
            // Assigning it afterwards does not hook the selection event.
            if (ExpTree != null)
            {
                ExpTree.ExpTreeNodeSelected += new ExpTree.ExpTreeNodeSelectedEventHandler(ExpTree_ExpTreeNodeSelected);
            }

            // With a tree and no startup path configured, the tree root is listed right away.
            if (ExpTree != null && string.IsNullOrEmpty(PackageService.VSExplorerService.Current.StartupPath))
                ExpTree_ExpTreeNodeSelected(ExpTree.RootItem.ToString(), ExpTree.RootItem);
        }

        /// <summary>
        /// キーが押されたときに呼ばれる
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }

        /// <summary>
        /// ドラッグされたときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FileList_ItemDrag(object sender, ItemDragEventArgs e)
        {

            
            // Each row's Tag is the CShItem set by the selection handler, so the cast below relies
            // on every row being built there.
            if (this.SelectedItems.Count > 0)
            {
                ArrayList	list = new ArrayList();
                string []	PathList = new string[this.SelectedItems.Count];
                int 		i = 0;
                foreach (ListViewItem Item in this.SelectedItems)
                {
                    list.Add(Item.Tag);
                    PathList[i++] = ((CShItem)Item.Tag).Path;
                }


                DataObject 	DataObj = new DataObject();

                // If MakeShellIDArray returns null, the shell ID list format is left out and only
                // the FileDrop and raw list formats are offered.
                MemoryStream	ms = CProcDataObject.MakeShellIDArray(list);

                if (ms != null)
                {
                    DataObj.SetData("Shell IDList Array", true, ms);
                }

                // Paths go in as a string array, the standard FileDrop shape.
                DataObj.SetData("FileDrop", true, PathList);

                //流す
                DataObj.SetData(list);


                DragDropEffects Effects = DragDropEffects.None;
                // A right-button drag also allows Link, so the drop target can offer a link.
                if (e.Button == MouseButtons.Right)
                {
                    Effects = DragDropEffects.Copy | DragDropEffects.Move |DragDropEffects.Link;
                }
                else
                {
                    Effects = DragDropEffects.Copy | DragDropEffects.Move;
                }

                //ドラッグアンドドロップを処理します。
                DoDragDrop(DataObj, Effects);
            }
        }

        /// <summary>
        /// ダブルクリックされたときの処理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            if (this.SelectedItems.Count == 0)
            {
                return;
            }

            // Only the first selected row is acted on.
            CShItem Item = (CShItem)SelectedItems[0].Tag;

            if (Item.IsFolder)
            {
                // A folder is handed to the tree to expand rather than being listed directly here.
                ExpTree.ExpandANode(Item);
            }
            else
            {
                try
                {
                    // A non-folder is opened with its associated program. A failure such as a
                    // missing association is shown as a message instead of being thrown.
                    Process.Start(Item.Path);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }


        /// <summary>
        /// An item with this write time is shown with an empty date.
        /// </summary>
        DateTime testTime = DateTime.MinValue;

        /// <summary>
        /// ExpTreeで選択されたときの処理
        /// </summary>
        /// <param name="SelPath"></param>
        /// <param name="Item"></param>
        private void ExpTree_ExpTreeNodeSelected(string SelPath, CShItem Item)
        {
             ArrayList   DirList = new ArrayList();
            ArrayList   FileList = new ArrayList();
            int Count = 0;
            LastSelectedCSI = Item;

            // My Computer gets only directories, which for it are drives. Any other folder gets
            // directories and files.
            if (Item.DisplayName.Equals(CShItem.strMyComputer))
            {
                DirList = Item.GetDirectories(true);
            }
            else
            {
                DirList = Item.GetDirectories(true);  //DirectoryとDriveのみ
                FileList = Item.GetFiles();
            }


            //ファイルリストとディレクトリリスト
            //前のスレッドのアイコン生成が終わる前に続けるとクラッシュするので、イベントで終了を待つ
            IconsLoaded.WaitOne();

            Count = DirList.Count + FileList.Count;

            if (Count != 0)
            {

                // The two lists are sorted separately, through CShItem's comparison, so all
                // folders come before all files in the combined list.
                DirList.Sort();
                FileList.Sort();

                ArrayList DisplayItems = new ArrayList(Count);
                DisplayItems.AddRange(DirList);
                DisplayItems.AddRange(FileList);

                BeginUpdate();
                Items.Clear();
                Refresh();

                foreach (CShItem NextItem in DisplayItems)
                {

                    //Itemを作成
                    ListViewItem NewItem = new ListViewItem(NextItem.DisplayName);

                    // Attribute letters are only read for file-system items that are not disks.
                    // Any other item gets an empty cell so the columns stay aligned.
                    if (!NextItem.IsDisk & NextItem.IsFileSystem)
                    {
                        FileAttributes fileATTR = (FileAttributes)0;

                        //属性の表示
                        try
                        {
                            fileATTR = File.GetAttributes(NextItem.Path);
                        }
                        catch (IOException)
                        {
                            // Deleted since the folder was read: it is left out.
                            continue;
                        }

                        // Letters are appended in the fixed order S, H, R, A. For example, a
                        // hidden read-only file shows "HR".
                        StringBuilder AttributeText = new StringBuilder();

                        if ((fileATTR & FileAttributes.System) == FileAttributes.System)
                        {
                            AttributeText.Append("S");
                        }
                        if ((fileATTR & FileAttributes.Hidden) == FileAttributes.Hidden)
                        {
                            AttributeText.Append("H");
                        }
                        if ((fileATTR & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            AttributeText.Append("R");
                        }
                        if ((fileATTR & FileAttributes.Archive) == FileAttributes.Archive)
                        {
                            AttributeText.Append("A");
                        }

                        NewItem.SubItems.Add(AttributeText.ToString());
                    }
                    else
                    {
                        NewItem.SubItems.Add("");
                    }

                    //ファイル or ディレクトリだったら （ファイルとディレクトリのサイズ、タイプ、日付）
                    if (!NextItem.IsDisk & NextItem.IsFileSystem & !NextItem.IsFolder)
                    {
                        // Sizes above 1024 bytes are shown in whole kilobytes, truncated. For
                        // example, 2,000,000 bytes / 1024 = 1953, shown as "1,953 KB", while
                        // exactly 1024 shows "1024 Bytes" and 0 shows "0 Bytes". Folders and disks
                        // get an empty size.
                        if (NextItem.Length > 1024)
                        {
                            NewItem.SubItems.Add((NextItem.Length / 1024).ToString("#,### KB"));
                        }
                        else
                        {
                            NewItem.SubItems.Add(NextItem.Length.ToString("##0 Bytes"));
                        }
                    }
                    else
                    {
                        NewItem.SubItems.Add("");
                    }

                    NewItem.SubItems.Add(NextItem.TypeName);

                    // Disks, and items whose write time equals testTime, get an empty date. Any
                    // other item gets its short date.
                    if (NextItem.IsDisk)
                    {
                        NewItem.SubItems.Add("");
                    }
                    else if (NextItem.LastWriteTime == testTime)
                    {
                        NewItem.SubItems.Add("");
                    }
                    else
                    {
                        NewItem.SubItems.Add(NextItem.LastWriteTime.ToShortDateString());
                    }

                    // The Tag links the row back to its CShItem for dragging, double-clicking and
                    // the icon thread.
                    NewItem.Tag = NextItem;

                    Items.Add(NewItem);
                }

                // EndUpdate comes before the icon load. LoadLV1Images returns at once, and the
                // icons appear as the background thread sets them.
                EndUpdate();
                LoadLV1Images();

            }
            else
            {
                this.Items.Clear();
            }


            // Subscribers are told about the selection only after the list has been rebuilt or
            // cleared.
            if (ExpAfterTreeNodeSelected != null)
            {
                ExpAfterTreeNodeSelected(SelPath, Item);
            }

            try
            {
                // Only one watcher exists at a time, and the previous folder's watcher is disposed
                // before a new one is made.
                if (watcher != null)
                {
                    watcher.Dispose();
                    watcher = null;
                }
                watcher = new FileSystemWatcher();
                // Setting Path throws for a path that is not a real directory, such as a virtual
                // shell folder. The empty catch below then leaves that folder unwatched.
                watcher.Path = SelPath;
                // Events are raised on the list's own thread, so reloads run one at a time.
                watcher.SynchronizingObject = this;
                // Created, Deleted and Changed share one handler, and each event reloads the whole
                // folder.
                watcher.Created += new FileSystemEventHandler(watcher_Created);
                watcher.Deleted += new FileSystemEventHandler(watcher_Created);
                watcher.Changed += new FileSystemEventHandler(watcher_Created);
                watcher.Renamed += new RenamedEventHandler(watcher_Renamed);
                watcher.EnableRaisingEvents = true;

            }
            catch (Exception)
            {
               
            }
               
        }
        /// <summary>
        /// This initial watcher is never configured and is replaced on the first selection.
        /// </summary>
        FileSystemWatcher watcher = new FileSystemWatcher();

        /// <summary>
        /// ファイルが名前変更されたときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        void watcher_Renamed(object sender, RenamedEventArgs e)
        {
 
            try
            {
                // Reloads by LastSelectedCSI rather than by the event's paths. Because the reload
                // re-creates the watcher from inside its own event, any error is swallowed.
                ExpTree_ExpTreeNodeSelected(LastSelectedCSI.Path, LastSelectedCSI);
 
            }
            catch (Exception)
            {}
        }


        /// <summary>
        /// ファイルが作成・削除・変更されたときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void watcher_Created(object sender, System.IO.FileSystemEventArgs e)
        {
            try
            {
                // One file operation can raise several watcher events, and each one causes a full
                // reload.
                ExpTree_ExpTreeNodeSelected(LastSelectedCSI.Path, LastSelectedCSI);

            }
            catch (Exception)
            { }
        }


        /// <summary>
        /// ファイルリスト上のアイテムのアイコンをロードする。
        /// アイコンのロードは逐一行うと結構負荷がかかるので、新規スレッドで動作させる。
        /// </summary>
        private void LoadLV1Images()
        {
            // The icon pass runs on its own single-threaded-apartment thread so the list stays
            // responsive.
            ThreadStart ts = new ThreadStart(DoLoadLv);
            Thread t = new Thread(ts);
            t.SetApartmentState(ApartmentState.STA);

            // Reset happens before Start. If it came after, the thread could call Set first, and
            // the Reset would then leave the next reload waiting forever.
            IconsLoaded.Reset();

            t.Start();
        }

        private void DoLoadLv()
        {
            try
            {
                // Walks the live Items collection, so the list must not be rebuilt while this
                // runs; IconsLoaded keeps reloads out.
                foreach (ListViewItem NextItem in this.Items)
                {
                    //アイテムにひもづけされた、CSHItemを取得。
                    CShItem CSI = NextItem.Tag as CShItem;
                    //リストビューアイコンをロードする
                    NextItem.ImageIndex = SystemImageListManager.GetIconIndex(ref CSI, /*Large icon*/ false, false);
                }
            }
            catch (Exception ex)
            {
                // The thread reports errors itself, and the finally block still releases the
                // waiting reload.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Signalled once the pass ends, failed or not; the next folder load is waiting on
                // this.
                IconsLoaded.Set();
            }
        }
        #endregion

        #region コンポーネント デザイナで生成されたコード
        /// <summary>
        /// The column order Name, Attribute, Size, Type, Modify Date must match the order in which
        /// the selection handler adds subitems.
        /// </summary>
        private void InitializeComponent()
        {
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 180;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Attribute";
            this.columnHeader2.Width = 72;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Size";
            this.columnHeader3.Width = 80;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Type";
            this.columnHeader4.Width = 100;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Modify Date";
            this.columnHeader5.Width = 80;
            // 
            // FileList
            // 
            this.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.ResumeLayout(false);

        }
        #endregion
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
    }

    #region glabal

    /// <summary>
	/// シェルのゾンビ状態が解除されたときにパッケージの初期化を行います。
	/// </summary>
	public class VSExplorerInit  : IVsShellPropertyEvents
	{


		// Summary:
		//     Called when a shell environment property has changed.
		//
		// Parameters:
		//   propid:
		//     The property id as defined in Microsoft.VisualStudio.Shell.Interop.__VSSPROPID.
		//
		//   var:
		//     The new value of the shell property.
		//
		// Returns:
		//     If the method succeeds, it returns S_OK. If it fails, it returns an error
		//     code.
		public int OnShellPropertyChange(int propid, object var)
		{
			try
			{
				// when zombie state changes to false, finish package initialization
				if ((int)__VSSPROPID.VSSPROPID_Zombie == propid)
				{
					// Only the change to false triggers setup. Changes to true and any other
					// property are acknowledged with S_OK and otherwise ignored.
					if ((bool)var == false)
					{
						// zombie state dependent code
						// (finish package initialization)

						IVsShell shellService = Package.GetGlobalService(typeof(SVsShell)) as IVsShell;
						if (shellService != null)
						{
							// Cookie must hold the value from the advise call that registered this
							// sink. A failed unadvise throws into the catch, so Init is not run.
							ErrorHandler.ThrowOnFailure(shellService.UnadviseShellPropertyChanges(Cookie));
						}

                        // Init runs only after the sink is unadvised, and Cookie is then cleared
                        // to 0.
                        Fenrivex.Core.Tools.VSExplorer.PackageService.VSExplorerService.Current.Init();
						Cookie = 0;
					}
				}
				return VSConstants.S_OK;
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
				// Errors are shown to the user and reported as S_FALSE instead of propagating into
				// the shell.
				return VSConstants.S_FALSE;

			}
		}


		// Event Masks to filter which sinks (advisses) to shell service are actually called
		private static Object[,] objEvents = new Object[,] { { "{5EFC7975-14BC-11CF-9B2B-00AA00573819}", 684 }, /*zombie */};
		/// <summary>
		/// Static, so a single registration of this sink can be tracked. It is zero once setup has
		/// finished.
		/// </summary>
		public static uint Cookie;

	}

    #endregion
}
