/*
 * Builds a preview of a gadget for one query model and exposes it with an OK command that closes
 * the window. The constructor stores its dependencies and calls SetGadgetPreview straight away, so
 * GadgetPlugin is already set, or left null, before anything reads it. Only query models whose
 * filter type includes the Gadget flag get a preview. The plugin is loaded by the
 * assembly-qualified name of its gallery entry, marked as a preview, given settings, and then
 * initialized.
 */
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Infrastructure.LogonComponent;
using Prism.Commands;
using System.Linq;
using System.Windows.Input;

namespace LormeNix.Common.UI.Shared.FilterConfiguration
{
    public class PreviewWindowViewModel : EmptyViewModel
    {
        #region fields
        private readonly IGadgetsGallery _gadgetsGallery;
        private readonly IGadgetInitializer _gadgetInitializer;
        private readonly ICommand _okCommand;
        private readonly QueryModel _filterBase;
        private IGadget _gadgetPlugin;
        #endregion  //fields

        public PreviewWindowViewModel(IGadgetsGallery gadgetsGallery, IGadgetInitializer gadgetInitializer, QueryModel queryModel)
        {
            _gadgetsGallery = gadgetsGallery;
            _gadgetInitializer = gadgetInitializer;
            _okCommand = new DelegateCommand(() => OnRequestClose());
            _filterBase = queryModel;

            SetGadgetPreview();
        }

        #region Properties

        /// <summary>
        /// GadgetPlugin.
        /// </summary>
        public IGadget GadgetPlugin => _gadgetPlugin;
        public QueryModel FilterBase => _filterBase;

        /// <summary>
        /// OK command
        /// </summary>
        public ICommand OKCommand => _okCommand;

        #endregion  //Properties

        #region Methods

        private void SetGadgetPreview()
        {
            // HasFlag is also true when other flags are set alongside Gadget. Any other filter
            // type leaves GadgetPlugin null.
            if (_filterBase.FilterType.HasFlag(FilterType.Gadget))
            {
                // The gallery entry is found by matching its description to the gadget display
                // type name. If no entry matches, no preview gadget is built and GadgetPlugin
                // stays null.
                var galleryInfo = _gadgetsGallery.Items.FirstOrDefault(info => info.Description == _filterBase.GadgetModel.GadgetDisplayType.ToString());
                if (galleryInfo == null)
                {
                    return;
                }
                IGadget pluginInstance = PluginsManager.GetPlugin<IGadget>(galleryInfo.AssemblyQualifiedName);
                pluginInstance.IsPreview = true;
                // The settings are a new UserSelectedGadget that carries only the logged-in user's
                // id and the query model being previewed.
                UserSelectedGadget gsettings = new UserSelectedGadget();
                gsettings.UsersId = LogonAPI.Instance.CurrentlyLoggedInUserId;
                gsettings.QueryModel = _filterBase;
                pluginInstance.Settings = gsettings;
                // Initialize runs last, so IsPreview and Settings are already set when
                // initialization runs.
                pluginInstance.Initialize(_gadgetInitializer);
                // The field is assigned during construction, so the first read of GadgetPlugin
                // sees it without any change notification.
                _gadgetPlugin = pluginInstance;
            }
        }
        #endregion  //Methods
    }
}
