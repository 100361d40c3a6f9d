using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Fenrivex.Core.Tools.VSExplorer.PackageService
{
    /// <summary>
    /// The VSExplorer service: its settings, the menu command and the tool window.
    /// </summary>
    public class VSExplorerService : IVSExplorerService
    {
        /// <summary>
        /// The one instance; it exists before the package, so the window also runs without
        /// Visual Studio.
        /// </summary>
        public static readonly VSExplorerService Current = new VSExplorerService();

        /// <summary>
        /// The package that registered this service.
        /// </summary>
        public Package Package { get; set; }

        public string Binding { get; set; }

        public string StartupPath { get; set; }

        public View ViewMode { get; set; } = View.Details;

        public int PaneWidth { get; set; } = 800;

        public int PaneHeight { get; set; } = 600;

        public int SplitterLeft { get; set; } = 200;

        public int PosX { get; set; }

        public int PosY { get; set; }

        public VSFRAMEMODE FrameMode { get; set; }

        /// <summary>
        /// Finishes the package initialisation: adds the VSExplorer menu command.
        /// </summary>
        public void Init()
        {
            OleMenuCommandService mcs = ((IServiceProvider)Package).GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (mcs != null)
            {
                CommandID menuCommandID = new CommandID(GuidList.guidVSExplorerCmdSet, (int)PkgCmdIDList.cmdidVSExplorer);
                mcs.AddCommand(new MenuCommand(new EventHandler(ShowToolWindow), menuCommandID));
            }
        }

        private void ShowToolWindow(object sender, EventArgs e)
        {
            CreateVSExplorerToolWindow("VSExplorer");
        }

        /// <summary>
        /// Opens the tool window titled name, with the frame settings applied, and shows it.
        /// </summary>
        public void CreateVSExplorerToolWindow(string name)
        {
            ToolWindowPane window = Package.FindToolWindow(typeof(VSExplorerToolWindow), 0, true);
            if (window == null || window.Frame == null)
            {
                throw new NotSupportedException("Cannot create the VSExplorer tool window.");
            }
            window.Caption = name;
            IVsWindowFrame windowFrame = (IVsWindowFrame)window.Frame;
            Guid relativeTo = Guid.Empty;
            ErrorHandler.ThrowOnFailure(windowFrame.SetProperty((int)__VSFPROPID.VSFPROPID_FrameMode, FrameMode));
            ErrorHandler.ThrowOnFailure(windowFrame.SetFramePos(VSSETFRAMEPOS.SFP_fMove | VSSETFRAMEPOS.SFP_fSize, ref relativeTo, PosX, PosY, PaneWidth, PaneHeight));
            ErrorHandler.ThrowOnFailure(windowFrame.Show());
        }
    }
}
