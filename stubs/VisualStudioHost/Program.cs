// Stand-in for Visual Studio's tool window frame, which cannot run here: creates the VSExplorer
// tool window pane and shows its Window in a form.
using System;
using System.Windows.Forms;
using Fenrivex.Core.Tools.VSExplorer;
using Fenrivex.Core.Tools.VSExplorer.PackageService;

namespace VisualStudioHost
{
    static class Program
    {
        /// <summary>
        /// The optional argument is the folder to open, as the StartupPath setting.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                VSExplorerService.Current.StartupPath = args[0];
            }
            VSExplorerToolWindow pane = new VSExplorerToolWindow();
            Control window = (Control)pane.Window;
            window.Dock = DockStyle.Fill;
            Form frame = new Form();
            frame.Text = "VSExplorer";
            frame.Width = 900;
            frame.Height = 600;
            frame.Controls.Add(window);
            Application.Run(frame);
        }
    }
}
