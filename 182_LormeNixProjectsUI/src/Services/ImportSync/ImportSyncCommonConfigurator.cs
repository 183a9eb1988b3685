/*
 * Registers the import and sync services and their calculation helpers with a Unity container when
 * this extension is added to that container. Mapped types are built on demand when a service such
 * as ImportSyncService is resolved. The four business managers are fetched once, during
 * Initialize, and handed out as fixed instances.
 */
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Costing.Labor;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using Unity;
using Unity.Extension;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.ComponentDetailCalculators;

namespace LormeNix.Projects.UI.Services.ImportSync
{

    public class ImportSyncCommonConfigurator : UnityContainerExtension
    {
        protected override void Initialize()
        {
            // RegisterType with no lifetime manager uses Unity's default transient lifetime, so
            // each resolve of these interfaces builds a new object.
            Container.RegisterType<IModelSyncValidator, ModelSyncValidator>();

            Container.RegisterType<IModelImporter, ModelImporter>();
            Container.RegisterType<IModelFileReader, ModelFileReader>();
            Container.RegisterType<IModelCategories, ModelCategories>();
            Container.RegisterType<ITrussImporter, TrussImporter>();
			Container.RegisterType<IItemContainerPopulator, ItemContainerPopulator>();
            Container.RegisterType<IGroupCreatorUpdater, GroupCreatorUpdater>();
            Container.RegisterType<IImportSyncReverseGroupService, ImportSyncReverseGroupService>();
			Container.RegisterType<IImportSyncService, ImportSyncService>();

            Container.RegisterType<IPieceComparer, PieceComparer>();
            Container.RegisterType<IComponentDetailPricingMethods, ComponentDetailPricingMethods>();
            Container.RegisterType<IConditionBuilderProcessor, ConditionBuilderProcessor>();
            Container.RegisterType<IJointCalculator, JointCalculator>();
            Container.RegisterType<ISpanChangeCalculator, SpanChangeCalculator>();

            // The manager objects come from the shared ManagerBCMapper at the moment Initialize
            // runs, so the container keeps whichever instances the mapper returns at that time.
            var componentItemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ComponentItemManagerBC, ComponentItem>();
            var groupManagerBC = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
            var groupItemManagerBC = ManagerBCMapper.Instance.GetManagerBC<GroupItemManagerBC, GroupItem>();
            var itemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
            // RegisterInstance makes every resolve of these interfaces return the same object
            // rather than a new one. This includes the IGroupManagerBC that
            // ImportSyncReverseGroupService takes.
            Container.RegisterInstance<IComponentItemManagerBC>(componentItemManagerBC);
            Container.RegisterInstance<IGroupManagerBC>(groupManagerBC);
            Container.RegisterInstance<IGroupItemManagerBC>(groupItemManagerBC);
            Container.RegisterInstance<IItemManagerBC>(itemManagerBC);
        }
    }
}
