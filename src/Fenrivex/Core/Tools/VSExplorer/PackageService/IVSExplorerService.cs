/*
 * Declares a COM-visible service with an Init call, a tool-window factory taking a name, and
 * read-write settings for binding, startup path, Windows Forms view mode, pane size, splitter,
 * position and frame mode.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;

namespace Fenrivex.Core.Tools.VSExplorer.PackageService {
    /// <summary> 包服务 </summary>
	[Guid("58E8A1EC-CC28-44F9-A1C8-7FC20F86E03D")]
	[ComVisible(true)]
    public interface IVSExplorerService {
        /// <summary> 初始化 </summary>
        void Init();

        void CreateVSExplorerToolWindow(string name);

        string Binding { get; set; }

        string StartupPath { get; set; }

        View ViewMode { get; set; }

        int PaneWidth { get; set; }

        int PaneHeight { get; set; }

        int SplitterLeft { get; set; }

        int PosX { get; set; }

        int PosY { get; set; }

        VSFRAMEMODE FrameMode { get; set; }
    }
}
