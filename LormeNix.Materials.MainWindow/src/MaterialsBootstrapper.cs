// Part of LormeNix.Materials.MainWindow, which no part of the suite holds: starts the materials
// manager in its own window, as Management.exe's bootstrapper starts its modules.
using System;
using System.Windows;
using System.Windows.Interop;

using LormeNix.Common.UI.Configurators;
using LormeNix.Materials.View;
using Prism.Modularity;
using Prism.Unity;
using Unity;

namespace LormeNix.Materials.MainWindow
{
    /// <summary>
    /// Makes the container with the common UI's services, the materials manager's window owned by
    /// the caller's window, and initializes the materials module, which finds the window and fills it.
    /// </summary>
    internal sealed class MaterialsBootstrapper : UnityBootstrapper
    {
        private readonly IntPtr owner;

        public MaterialsBootstrapper(IntPtr owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// The window, shown once the module has filled it; null before Run.
        /// </summary>
        public Window ShellWindow
        {
            get { return Shell as Window; }
        }

        protected override IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog().AddModule(typeof(MMSModule));
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
            Container.AddNewExtension<CommonUnityConfigurator>();
        }

        protected override DependencyObject CreateShell()
        {
            var shell = new MaterialsShell();
            new WindowInteropHelper(shell).Owner = owner;
            return shell;
        }
    }
}
