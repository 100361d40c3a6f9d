/*
 * Registers the shared VSExplorerService singleton as this package's IVSExplorerService, promoted
 * to the parent container, and then adds its menu command. If the shell reports the zombie state,
 * a VSExplorerInit property listener is advised instead and its cookie kept in a static field.
 */
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using Fenrivex.Core.Tools.VSExplorer.PackageService;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Fenrivex.Core.Tools.VSExplorer
{
    /// <summary>
    /// The package that Visual Studio loads: it registers the VSExplorer service and finishes
    /// its initialisation, at once or when the shell leaves the zombie state.
    /// </summary>
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [ProvideToolWindow(typeof(VSExplorerToolWindow))]
    [ProvideService(typeof(IVSExplorerService))]
    [Guid(GuidList.guidVSExplorerPkgString)]
    public sealed class VSExplorerPackage : Package
    {
        protected override void Initialize()
        {
            base.Initialize();
            // Set first, because Init gets the menu command service through Package.
            VSExplorerService.Current.Package = this;
            ((IServiceContainer)this).AddService(typeof(IVSExplorerService), VSExplorerService.Current, true);

            IVsShell shellService = GetService(typeof(SVsShell)) as IVsShell;
            // Defaults to false, so without a shell service Init runs at once and shellService is
            // never dereferenced below.
            object zombie = false;
            if (shellService != null)
            {
                ErrorHandler.ThrowOnFailure(shellService.GetProperty((int)__VSSPROPID.VSSPROPID_Zombie, out zombie));
            }
            if ((bool)zombie)
            {
                ErrorHandler.ThrowOnFailure(shellService.AdviseShellPropertyChanges(new VSExplorerInit(), out VSExplorerInit.Cookie));
            }
            else
            {
                VSExplorerService.Current.Init();
            }
        }
    }
}
