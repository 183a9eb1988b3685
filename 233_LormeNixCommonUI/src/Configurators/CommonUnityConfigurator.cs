/*
 * Registers this assembly's shared UI services, views and managers in a Unity container when the
 * extension is added. The editable-gadget extension is added first, so its Initialize runs before
 * the mappings below. Most mappings use Unity's default transient lifetime, which builds a new
 * object on each resolve. The gadgets gallery, the multi-context selection window and the query
 * manager are the exceptions.
 */
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.ConditionalFormatting;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.ContextSelection;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Common.UI.UserControls.SelectionLists;
using LormeNix.Infrastructure.ManagerBC;
using Unity;
using Unity.Extension;
using Unity.Lifetime;

namespace LormeNix.Common.UI.Configurators
{
    /// <summary>
    /// Unity configurator for the common shared LormeNix UI assembly.
    /// </summary>
    public class CommonUnityConfigurator : UnityContainerExtension
    {
        /// <inheritdoc />
        protected override void Initialize()
        {
            //unity extension configuration
            Container.AddNewExtension<EditableGadgetsConfigurator>();

            Container.RegisterType<IFormulaLookUpUC, FormulaLookUpUC>();
            Container.RegisterType<ICommonDialogService, CommonDialogService>();
            Container.RegisterType<IMessageBoxService, MessageBoxService>();
            Container.RegisterType<IQueryBuilderService, QueryBuilderService>();
            Container.RegisterType<ISelectionListsUCView, SelectionListsUCView>();
            Container.RegisterType<IFormulaManager, FormulaManager>();
            Container.RegisterType<IFormulaBuilderUC, FormulaBuilderUC>();
            // One gallery object is kept for the lifetime of this container and handed to every
            // resolve.
            Container.RegisterType<IGadgetsGallery, GadgetsGallery>(new ContainerControlledLifetimeManager());
            // Within a single resolve call every dependency on this window shares one object, and
            // a separate resolve builds a new one.
            Container.RegisterType<IMultiContextSelectionWindow, MultiContextSelectionWindow>(new PerResolveLifetimeManager());
            Container.RegisterType<IGadgetInitializer, GadgetInitializer>();
            Container.RegisterType<IConditionalFormattingParser, ConditionalFormattingParser>();
            Container.RegisterType<IBlockFormulaPropertiesBuilder, LormeNix.Common.UI.Helpers.BlockFormulaPropertiesBuilder>();
            // The manager is fetched once, here, and that same object is returned afterwards. The
            // cast throws during configuration if the mapper's result does not implement
            // IQueryManagerBC.
            Container.RegisterInstance<IQueryManagerBC>(
                (IQueryManagerBC)ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>());
            Container.RegisterType<ITrackingPointDynamicDataProvider, TrackingPointDynamicDataProvider>();
        }
    }
}
