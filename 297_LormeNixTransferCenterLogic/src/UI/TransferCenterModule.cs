/*
 * Prism module that, when initialized, only looks up and keeps the transfer-center shell;
 * RegisterTypes registers nothing.
 */
using System.Diagnostics.CodeAnalysis;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI;
using Prism.Ioc;
using Prism.Modularity;

namespace LormeNix.TransferCenter.Logic.UI
{
    [ExcludeFromCodeCoverage]
    internal sealed class TransferCenterModule : IModule
    {
        private IShellView _shell;

        /// <summary>
        /// Stays false until OnInitialized has run and the shell lookup returned a shell.
        /// </summary>
        public bool IsInShell => _shell != null;

        public void OnInitialized(IContainerProvider containerProvider)
        {
            _shell = ShellManager.GetShell(ShellNames.TransferCenterShell);
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        { }
    }
}
