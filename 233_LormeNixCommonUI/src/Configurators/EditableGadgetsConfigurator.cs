/*
 * Sets up the container for editable query-result gadgets: editing and audit managers, save and
 * column-change handlers, lookup value providers, edit permissions and grid column customizations.
 * The enumerable build policy is registered on the extension context before any RegisterEnumerable
 * call. Lookup providers and permissions each get a RegisterEnumerable call, one unnamed
 * RegisterType mapping and one RegisterTypeByName entry. The method ends by giving
 * DefaultEditableLookupValuesProvider a static factory.
 */
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.FilterConfiguration.Customizations;
using LormeNix.Foundation.UI;
using Unity;
using Unity.Extension;

namespace LormeNix.Common.UI.Configurators
{
    /// <summary>
    /// Unity configurator for editable gadgets.
    /// </summary>
    public sealed class EditableGadgetsConfigurator : UnityContainerExtension
    {
        /// <inheritdoc />
        protected override void Initialize()
        {
            EnumerableBuildPlanPolicy.Register(Context);

            Container.RegisterType<IEditableQueryResultsManager, EditableQueryResultsManager>();
            Container.RegisterType<IAuditTargetProvider, BusinessObjectMetadataAuditTargetProvider>();
            Container.RegisterEnumerable<IQueryResultsSaveHandler>();
            Container.RegisterType<BusinessManagers.UserDefinedFields.IUserDefinedValueGadgetService, BusinessManagers.UserDefinedFields.UserDefinedValueGadgetService>();
            Container.RegisterEnumerable<IColumnChangeHandler>();
            // The mapper's existing Default object is registered, so every resolve of its static
            // type returns that one object.
            Container.RegisterInstance(BusinessObjectMetadataAuditMapper.Default);

            Container.RegisterEnumerable<IEditableBusinessPropertyLookupValuesProvider>();
            Container.RegisterType<IEditableBusinessPropertyLookupValuesProvider, DefaultEditableLookupValuesProvider>();
            Container.RegisterTypeByName<IEditableBusinessPropertyLookupValuesProvider, UserDefinedFieldLookupValuesProvider>();

            Container.RegisterEnumerable<IEditBusinessObjectPermission>();
            // An unnamed resolve of IEditBusinessObjectPermission yields the composing type, while
            // the default permission is added only through RegisterTypeByName.
            Container.RegisterType<IEditBusinessObjectPermission, ComposingBusinessObjectPermission>();
            Container.RegisterTypeByName<IEditBusinessObjectPermission, DefaultBusinessObjectPermission>();

            Container.RegisterEnumerable<IGridColumnDataCustomization>();
            Container.RegisterTypeByName<IGridColumnDataCustomization, TrackingPointDataCustomization>();
            Container.RegisterTypeByName<IGridColumnDataCustomization, UserDefinedValueDataCustomization>();
            Container.RegisterTypeByName<IGridColumnDataCustomization, AuthorizeCheckEditCustomization>();
            Container.RegisterTypeByName<IGridColumnDataCustomization, AuthorizeTextEditCustomization>();
            Container.RegisterTypeByName<IGridColumnDataCustomization, AuthorizeDateEditCustomization>();
            Container.RegisterTypeByName<IGridColumnDataCustomization, AuthorizeLookUpEditCustomization>();
            Container.RegisterTypeByName<IGridColumnDataCustomization, AuthorizeComboBoxCustomization>();

            // The lambda captures this container and resolves again each time Factory is invoked,
            // not once here. Because Factory is static, a container configured later replaces it.
            DefaultEditableLookupValuesProvider.Factory = () => this.Container.Resolve<DefaultEditableLookupValuesProvider>();
        }
    }
}
