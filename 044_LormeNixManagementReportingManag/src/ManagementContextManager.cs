/*
 * Connects the management reporting data provider to the report engine's context model: it says
 * which context types, traversal paths, sorts, filters, symbols, commands and include files exist,
 * lets the user pick primary and secondary contexts, and converts context parts to and from other
 * context managers. The constructor fills the base-class registries and the parent/child table
 * that the conversion code reads later. Selection builds parts through ReportingContextHelper,
 * usually with a "(id, business object type)" value; GetContextId pulls the id back out of that
 * value. GetAssociatedItems can attach a four-part pipe tuple as ApplicationData, and
 * ConvertContextPartFromDifferentDataProvider reads that tuple back when it maps Item parts to the
 * Ofs manager's types. The compatibility members follow one chain: a type check in
 * CanConvertContextType or CanConvertSecondaryContextType, then CreateNewContextParts, which picks
 * the same-provider or foreign-provider conversion by manager type name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.DataSet;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.Utility;
using LormeNix.Common.BusinessManagers.Metadata;
using LormeNix.Common.UI.ContextSelection;
using LormeNix.Common.UI.Services;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.ContextSymbols;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.ProcessingCommands;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.Sorts;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.Utility;
using LormeNix.Management.Reporting.Utility;
using LormeNix.Management.Settings;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Controls.DataSetMappingGroup;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.SystemHelper;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.Reporting.Interfaces;
using LormeNix.Administration.BusinessManagers;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    public class ManagementContextManager : BaseContextManager, 
        ICompatibleContextManager, IContextManager,
        ICompatibleContextManagerEx, ISupportContextDataSetFormatting,
        ISupportMultiPrimaryContexts
    {
        #region Declarations

        /// <summary>
        /// Type names of two engineering context managers. CreateNewContextParts and
        /// CanCreateEquivalentContextPart compare foreign manager names against these strings
        /// exactly, so any change in the other managers' full names breaks conversion to them.
        /// </summary>
        private const string NAEngineeringManagerTypeName = "LormeNix.Reporting.NaEngOutputDataProvider.TREContextManager";
        private const string APEngineeringManagerTypeName = "LormeNix.Reporting.APOutputDataProvider.EngineeringContextManager";

        /// <summary>
        /// Maps each context type to the context types below it in this provider's hierarchy. Its
        /// only reader is CanConvertContextType, which refuses a same-provider conversion whose
        /// result is a listed child of the source type. Types with no key, such as Item or
        /// SupplierGroup, block nothing.
        /// </summary>
        private Dictionary<DataContextType, IList<DataContextType>> _parentChildRelations = new Dictionary<DataContextType, IList<DataContextType>>();

        #endregion Declarations

        #region Constructor

        /// <summary>
        /// Fills every base-class registry before any selection or conversion member runs.
        /// PopulateIncludeFiles already uses the static include-file fields here; static readonly
        /// initializers run before the first instance is built, so those fields are set by then.
        /// </summary>
        public ManagementContextManager()
        {
            PopulateSorts();
            PopulateFilters();
            PopulateTraversalPaths();
            PopulateContextSymbols();
            PopulateProcessingCommands();
            PopulatePrerequisiteCommands();
            PopulateSupportedContextTypes();
            PopulateIncludeFiles();

            // The lists are read only for membership, so their order does not matter. For example,
            // Facility lists Project, so a same-provider conversion from Facility to Project is
            // turned into None in CanConvertContextType. Item lists no children, so a conversion
            // from Item upwards to SingleSpan is kept.
            _parentChildRelations.Add(DataContextType.Facility, new[]
                {
                    DataContextType.Project, DataContextType.Transaction, DataContextType.InvoiceGroup,
                    DataContextType.SupplierGroup, DataContextType.SingleSpan,
                    DataContextType.Set, DataContextType.Item, DataContextType.ProductionGroup,
                    DataContextType.DeliveryGroup, DataContextType.Bundle
                });
            _parentChildRelations.Add(DataContextType.Project, new[]
                {
                    DataContextType.Transaction, DataContextType.InvoiceGroup, DataContextType.SupplierGroup, DataContextType.SingleSpan,
                    DataContextType.Set, DataContextType.Item, DataContextType.ProductionGroup,
                    DataContextType.DeliveryGroup, DataContextType.Bundle
                });
            _parentChildRelations.Add(DataContextType.Transaction, new[]
                {
                    DataContextType.InvoiceGroup, DataContextType.SupplierGroup, DataContextType.SingleSpan,
                    DataContextType.Set, DataContextType.Item, DataContextType.ProductionGroup,
                    DataContextType.DeliveryGroup, DataContextType.Bundle
                });

            _parentChildRelations.Add(DataContextType.SingleSpan, new[]
                {
                    DataContextType.Set, DataContextType.Item, DataContextType.ProductionGroup,
                    DataContextType.DeliveryGroup, DataContextType.Bundle
                });

            _parentChildRelations.Add(DataContextType.Set, new[]
                {
                    DataContextType.Item
                });

            _parentChildRelations.Add(DataContextType.ProductionGroup, new[]
                {
                    DataContextType.Item
                });

            _parentChildRelations.Add(DataContextType.DeliveryGroup, new[]
                {
                    DataContextType.Bundle, DataContextType.Item
                });
            _parentChildRelations.Add(DataContextType.Bundle, new[]
                {
                    DataContextType.Item
                });
            _parentChildRelations.Add(DataContextType.InvoiceGroup, new[]
                {
                    DataContextType.Item
                });

            // ConfigurablePdfIncludeFile is a static field that every instance shares, and it is
            // handed the current instance each time one is constructed.
            ConfigurablePdfIncludeFile.Initialize(this);
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Returns null, not an empty collection, when there is nothing to select or the user picks
        /// nothing. Facility and OperatingCompany never open a dialog; each yields exactly one part
        /// that is resolved from the server. Every other type goes through the multi-selection
        /// dialog.
        /// </summary>
        public ReadOnlyCollection<DataContextPart> SelectMultiplePrimaryContexts(Window ownerWindow,
            IList<DataContextType> allowedPrimaryTypes, DataContextType defaultPrimaryType,
            ReadOnlyCollection<DataContextPart> currentPrimaryContexts)
        {
            // A None default type means no primary context can be chosen, so the dialog is not
            // shown.
            if (defaultPrimaryType == DataContextType.None)
            {
                return null;
            }

            List<DataContextPart> parts = new List<DataContextPart>();
            if (defaultPrimaryType == DataContextType.Facility)
            {
                parts.Add(GetFacilityContextPart());
            }
            else if (defaultPrimaryType == DataContextType.OperatingCompany)
            {
                parts.Add(GetOperatingCompanyContextPart());
            }
            else
            {
                // The dialog may return several parts. They all become primary contexts, in the
                // order the dialog returned them.
                parts = GetUserSelectedContext(defaultPrimaryType).ToList();
            }
            // An empty result is reported as null, so callers treat a cancelled dialog the same
            // way as no selection.
            if (!parts.Any())
            {
                return null;
            }
            return parts.AsReadOnly();
        }

        /// <summary>
        /// Single-primary form of the selection. Facility is resolved automatically only when the
        /// current context is not already a facility with a non-blank value; otherwise control
        /// falls through to the dialog with the requested type. OperatingCompany is always resolved
        /// automatically.
        /// </summary>
        public override DataContextPart SelectPrimaryContext(Window ownerWindow, DataContextPart currentPrimaryContext, DataContextType primaryType)
        {
            // Null is returned only when both the requested type and the current context's type
            // are None, or when there is no current context at all.
            if (primaryType == DataContextType.None && (currentPrimaryContext == null || currentPrimaryContext.ContextType == DataContextType.None))
            {
                return null;
            }
            // An existing facility context with a real value is kept out of this branch, so a
            // valid facility is not silently replaced by the user's current facility.
            if (primaryType == DataContextType.Facility && (currentPrimaryContext == null || currentPrimaryContext.ContextType != DataContextType.Facility || String.IsNullOrWhiteSpace(currentPrimaryContext.ContextValue)))
            {
                return GetFacilityContextPart();
            }
            if (primaryType == DataContextType.OperatingCompany)
            {
                return GetOperatingCompanyContextPart();
            }

            // The first selected entity becomes the primary context, and any further selections
            // are dropped. A cancelled or empty dialog gives null.
            var context = GetUserSelectedContext(primaryType);
            return context.Any() ? context.First() : null;
        }

        /// <summary>
        /// Asks the data provider business component for the facility of the logged-in user. Only
        /// the Guid in Item1 is used; the string in Item2 is ignored. The part's value is the
        /// Guid's string form, with no parent and no application data.
        /// </summary>
        private DataContextPart GetFacilityContextPart()
        {
            Tuple<Guid, string> ob = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Tuple<Guid, string>, DataProviderBC>(
                DataProviderBC.CustomFunction.GetCurrentFacilityID,
                ((ISimpleLogonAPI)LogonAPI.Instance).CurrentlyLoggedInUserId);
            // ob is dereferenced without a check, so this path needs the server call to return a
            // tuple.
            Guid bo = ob.Item1;

            return ReportingContextHelper.CreateManagementDataContextPart(DataContextType.Facility, bo.ToString(), null, null);
        }

        /// <summary>
        /// Same pattern as GetFacilityContextPart, but the server call takes no user argument, and
        /// its untyped result is unboxed straight to Guid.
        /// </summary>
        private DataContextPart GetOperatingCompanyContextPart()
        {
            Guid bo = (Guid)TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<object, DataProviderBC>(
                DataProviderBC.CustomFunction.GetOperatingCompanyID);
            return ReportingContextHelper.CreateManagementDataContextPart(DataContextType.OperatingCompany, bo.ToString(), null, null);
        }

        /// <summary>
        /// Opens the multi-context dialog and turns each selected entity into a management context
        /// part. With secondaryContextIds empty or null, the dialog runs as a free primary
        /// selection. Otherwise it is restricted to those ids, and bOTypeContextIds carries the
        /// matching business object types. parentContextPart becomes the parent of each created
        /// part.
        /// </summary>
        private IList<DataContextPart> GetUserSelectedContext(DataContextType dataContextType, IEnumerable<long> secondaryContextIds = null, List<KeyValuePair<CommonBusinessObjectType?, string>> bOTypeContextIds = null, DataContextPart parentContextPart = null)
        {
            IList<DataContextPart> parts = new List<DataContextPart>();
            var businessObjectTypes = GetBusinessObjectTypeFromContextType(dataContextType);

            SuiteDialogService dialogService = new SuiteDialogService();

            ManagementUserSettingsManager userSettingsManager = new ManagementUserSettingsManager();

            // Restricted mode is chosen only when at least one secondary id is supplied. An empty
            // sequence behaves like null and gives a free primary selection.
            ContextSelectionBehaviour behaviour = (secondaryContextIds != null && secondaryContextIds.Any())
                ? ContextSelectionBehaviour.RestrictedToSecondaryContextPart
                : ContextSelectionBehaviour.PrimarySelection;

            // The dialog gets the current user's settings and the business object type derived
            // from the context type. For types with no case in
            // GetBusinessObjectTypeFromContextType, the initial value of that method is passed.
            var dialogResult = dialogService.ShowMultiContextSelectionDialog((ApplicationUserSettings)userSettingsManager.CurrentUserSettings, businessObjectTypes, behaviour, secondaryContextIds, bOTypeContextIds);

            // DialogResult is a nullable bool, so only an explicit true counts as OK. A cancelled
            // dialog, a dialog closed without a result, and an empty selection all return the
            // empty list.
            if (dialogResult.DialogResult == true && dialogResult.SelectedEntities != null && dialogResult.SelectedEntities.Any())
            {
                // Print quantities are copied only for restricted Item selections whose dialog
                // returned quantities. Free primary selections never touch the shared quantity
                // store.
                var modifyQuantity = behaviour == ContextSelectionBehaviour.RestrictedToSecondaryContextPart && dataContextType == DataContextType.Item && dialogResult.PrintItemQuantities != null && dialogResult.PrintItemQuantities.Any();

                foreach (var selection in dialogResult.SelectedEntities)
                {
                    // The value is the ToString of a two-item Tuple, so a selection with id 42 and
                    // type Item becomes "(42, Item)". GetContextId later turns that back into "42"
                    // by taking the text before the comma and passing it to RemoveCharacters with
                    // an opening parenthesis.
                    var idString = new Tuple<string, CommonBusinessObjectType?>(selection.DatabaseId.ToString(), selection.BusinessObjectType);
                    parts.Add(ReportingContextHelper.CreateManagementDataContextPart(dataContextType, idString.ToString(), parentContextPart));
                    if (modifyQuantity)
                    {
                        // Quantities are matched to selections by database id. Selections without
                        // an id, or without a matching quantity entry, add a part but no quantity.
                        if (selection.DatabaseId.HasValue && dialogResult.PrintItemQuantities.Any(d => d.Key == selection.DatabaseId.Value))
                        {
                            var printInfo = dialogResult.PrintItemQuantities.First(d => d.Key == selection.DatabaseId.Value);
                            // The quantity is added to a collection held by the
                            // DataProviderManagerBC singleton. It therefore outlives this call and
                            // is visible to later processing that reads print item quantities.
                            DataProviderManagerBC.Instance.GetPrintItemQuantities().Add(printInfo.Key, printInfo.Value);
                        }
                    }
                }
            }

            return parts;
        }

        /// <summary>
        /// Maps a context type to the metadata business object type that the selection dialog
        /// needs. Types without a case here, for example Facility, Set, Bundle or OperatingCompany,
        /// return the initial value unchanged.
        /// </summary>
        private static Guid GetBusinessObjectTypeFromContextType(DataContextType primaryType)
        {
            Guid businessObjectType = Guid.Empty;
            switch (primaryType)
            {
                case DataContextType.Project:
                    businessObjectType = Metadata.BusinessObjectProject;
                    break;
                case DataContextType.Transaction:
                    businessObjectType = Metadata.BusinessObjectOrderTransaction;
                    break;
                case DataContextType.SingleSpan:
                    businessObjectType = Metadata.BusinessObjectStructure;
                    break;
                case DataContextType.Item:
                    businessObjectType = Metadata.BusinessObjectItem;
                    break;
                case DataContextType.ProductionGroup:
                    businessObjectType = Metadata.BusinessObjectProductionGroup;
                    break;
                case DataContextType.DeliveryGroup:
                    businessObjectType = Metadata.BusinessObjectDeliveryGroup;
                    break;
                case DataContextType.InvoiceGroup:
                    businessObjectType = Metadata.BusinessObjectInvoiceGroup;
                    break;
                case DataContextType.Trip:
                    businessObjectType = Metadata.BusinessObjectTrip;
                    break;
                case DataContextType.SupplierGroup:
                    businessObjectType = Metadata.BusinessObjectSupplierGroup;
                    break;
            }
            return businessObjectType;
        }

        /// <summary>
        /// Resolves the secondary contexts under one primary context. Parts already selected by
        /// another application win outright. A different secondary type is resolved through
        /// DataProviderManagerBC, and project-like secondary types go back to the user through a
        /// restricted dialog. Returns null when nothing results.
        /// </summary>
        public override ReadOnlyCollection<DataContextPart> SelectSecondaryContext(Window ownerWindow, DataContextPart currentPrimaryContext,
            ReadOnlyCollection<DataContextPart> currentSecondaryContext, DataContextType primaryType, DataContextType secondaryType)
        {
            IEnumerable<string> contextIds = null;
            List<KeyValuePair<CommonBusinessObjectType?, string>> contextIdsBOTypes = null;
            var primaryParts = new List<DataContextPart>(new[] { currentPrimaryContext });

            var finalContexts = new List<DataContextPart>();

            IEnumerable<DataContextPart> secondaryContext;
            // When another application has already chosen parts for this primary and secondary
            // pair, they are returned as they are, and no lookup or dialog runs.
            if(DataProviderManagerBC.Instance.GetOtherAppSelectedParts(new[] { currentPrimaryContext }, new[] { secondaryType }, out secondaryContext))
            {
                return new List<DataContextPart>(secondaryContext).AsReadOnly();
            }

            // When the secondary type equals the primary type, only context ids are gathered here,
            // and finalContexts stays empty.
            if (primaryType == secondaryType)
            {
                ContextHelper.GetContextIdsInfo(primaryParts, currentPrimaryContext.ContextType, out contextIds);
            }
            else
            {
                // Distinct drops duplicate id strings, so each secondary object yields one part
                // even if it is reached by several routes.
                var ids = DataProviderManagerBC.Instance.GetSecondaryContextIds(currentPrimaryContext, primaryType, secondaryType).Distinct();
                //If the context is OrderTransaction, Project or Group create dialog outside
                if (!ContextHelper.IsProjectContextType(secondaryType))
                {
                    // For types that are not project-like, each id becomes a part directly under
                    // the primary context, and no dialog opens.
                    foreach (var id in ids)
                    {
                        finalContexts.Add(ReportingContextHelper.CreateManagementDataContextPart(secondaryType, id, currentPrimaryContext));
                    }
                }
                else
                {
                    // Project-like types keep their ids paired with business object types. These
                    // pairs feed the restricted dialog below, so the user chooses among the
                    // reachable objects.
                    contextIdsBOTypes = ContextHelper.GetContextIdsBOTypes(ids, secondaryType);
                }
            }

            if (contextIdsBOTypes != null)
            {
                // The pair values are parsed with long.Parse, so this path needs each id string to
                // be a plain integer. The dialog result replaces finalContexts entirely.
                var items = GetUserSelectedContext(secondaryType, contextIdsBOTypes.Select(i => long.Parse(i.Value)), contextIdsBOTypes, currentPrimaryContext);
                finalContexts = items.ToList();
            }

            // An empty result is returned as null rather than as an empty collection.
            if (finalContexts != null && finalContexts.Any())
            {
                return finalContexts.AsReadOnly();
            }

            return null;
        }

        /// <summary>
        /// Builds DataAssociation pairs from each part of the association's End1 type to related
        /// parts of the End2 type. Parts of any other type are skipped. There are three cases:
        /// parts chosen by another application, plain management parts resolved on the server, and
        /// parts that carry ApplicationData, which are resolved through a management ancestor.
        /// </summary>
        public override ReadOnlyCollection<DataAssociation> GetAssociatedItems(ReadOnlyCollection<DataContextPart> dataContextParts, 
            TypeAssociation association, DataContextDefinition dataContext)
        {
            DataContextType ctype1 = association.End1, ctype2 = association.End2;

            var DataAssociationList = new List<DataAssociation>();

            foreach (var contextPart in dataContextParts)
            {
                if (contextPart.ContextType == ctype1)
                {
                    IEnumerable<DataContextPart> contextPartsAppSelected;
                    // The other-application lookup always asks for Item parts, whatever End2 is.
                    // When it succeeds, those parts are associated and no server resolution
                    // happens.
                    if (DataProviderManagerBC.Instance.GetOtherAppSelectedParts(new[] { contextPart }, new[] { DataContextType.Item }, out contextPartsAppSelected))
                    {
                        foreach (var part in contextPartsAppSelected)
                        {
                            DataAssociationList.Add(new DataAssociation(contextPart, part));
                        }
                    }
                    else if (contextPart.ApplicationData == null)
                    {
                        //if our context go through BO of same type
                        if (ctype2 == DataContextType.Item)
                        {
                            // When End2 is Item, the items are fetched with their data. Each new
                            // part uses ItemsId as its value and keeps the item object as
                            // application data for later conversion.
                            var items = DataProviderManagerBC.Instance.ResolveContextAndGetItems(new[] { contextPart });
                            foreach (var item in items)
                            {
                                var contextPart2 = ReportingContextHelper.CreateManagementDataContextPart(ctype2, item.ItemsId.ToString(), contextPart, item);
                                DataAssociationList.Add(new DataAssociation(contextPart, contextPart2));
                            }
                        }
                        else
                        {
                            // For other End2 types, only id strings are resolved from the part's
                            // own type. Distinct removes duplicates before parts are created.
                            var ids = DataProviderManagerBC.Instance.GetSecondaryContextIds(contextPart, contextPart.ContextType, ctype2).Distinct();
                            foreach (var id in ids)
                            {
                                var contextPart2 = ReportingContextHelper.CreateManagementDataContextPart(ctype2, id, contextPart);
                                DataAssociationList.Add(new DataAssociation(contextPart, contextPart2));
                            }
                        }
                    }
                    else
                    {
                        // Parts with application data usually come from another provider. The
                        // management ancestor found here, or the part itself, supplies the context
                        // that ids are resolved from.
                        var desiredContextPart = GetDesiredContextPartFromParents(contextPart);

                        //got to find structure Guid from contextPart
                        Tuple<Guid, string> pipeStructure = null;
                        var mapping = contextPart.ApplicationData as IManagementApplicationData;
                        if (mapping != null)
                        {
                            // The structure id is looked up from the ancestor together with the
                            // part. The pipe tuple is built only when a structure is found and a
                            // cutting id can be obtained.
                            Guid structureId = DataProviderManagerBC.Instance.GetStructureId(desiredContextPart, contextPart, Guid.Empty);
                            if(structureId != Guid.Empty)
                            {
                                long structureCuttingId = 0;
                                // A SingleSpan ancestor that was created by this manager with an
                                // Id value already holds the cutting id in its value, for example
                                // "(17, Structure)" gives 17. A failed parse leaves 0, which
                                // triggers the server lookup.
                                if(desiredContextPart != null && desiredContextPart.ContextManagerTypeName == "LormeNix.Management.Reporting.ManagementOutputDataProvider.ManagementContextManager" &&
                                    desiredContextPart.ContextType == DataContextType.SingleSpan && desiredContextPart.ValueType == DataContextValueType.Id)
                                {
                                    long.TryParse(GetContextId(desiredContextPart.ContextValue), out structureCuttingId);
                                }
                                // Fallback: the cutting id is fetched by structure id. The untyped
                                // result is unboxed straight to long.
                                if (structureCuttingId == 0)
                                {
                                    structureCuttingId = (long)TransactionManager.DefaultInstance.ExecuteCustomFunction(StructureBC.CustomFunction.GetStructureCuttingIdByStructureId, typeof(ProjectManagement.BusinessEntities.ProductItemStructures.Structure), structureId);
                                }
                                // A zero cutting id leaves pipeStructure null, so no child part
                                // gets pipe application data.
                                if (structureCuttingId != 0)
                                {
                                    // Only the third tuple item, a file path string, is kept. It
                                    // is paired with the structure id in pipeStructure.
                                    var mmdlPath = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Tuple<Guid, Guid, string>, DataProviderBC>(
                                        DataProviderBC.CustomFunction.GetStructureCuttingInfo, structureCuttingId);
                                    pipeStructure = new Tuple<Guid, string>(structureId, mmdlPath.Item3);
                                }
                            }
                        }

                        //build new context part depending on the types
                        var idsResolved = DataProviderManagerBC.Instance.GetSecondaryContextIds(desiredContextPart, desiredContextPart.ContextType, ctype2).Distinct();
                        // Keyed by set id. Each value holds the item type and the Guid list that
                        // ConvertContextPartFromDifferentDataProvider later reads as Item4 and
                        // Item3 of the pipe tuple.
                        IDictionary<long, Tuple<ItemType, List<Guid>>> productTypeBySetMapping = null;

                        // The set mapping is fetched only for parts resolved by some other manager
                        // and only when End2 is Item. Each id string goes through GetContextId and
                        // long.Parse, so it must reduce to an integer.
                        if (idsResolved.Any() && contextPart.ContextManagerResolvedFrom != "LormeNix.Management.Reporting.ManagementOutputDataProvider.ManagementContextManager" &&
                            association.End2 == DataContextType.Item)
                        {
                            productTypeBySetMapping = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IDictionary<long, Tuple<ItemType, List<Guid>>>, DataProviderBC>(
                            DataProviderBC.CustomFunction.GetProductTypeBySetIds, idsResolved.Select(id => long.Parse(GetContextId(id))).Distinct().ToArray());
                        }

                        foreach (var id in idsResolved)
                        {
                            var contextPart2 = ReportingContextHelper.CreateManagementDataContextPart(ctype2, id, contextPart);
                            // Pipe data is attached only when both the structure and the set
                            // mapping are known and the set id is in the mapping. Other children
                            // are still associated, just without application data.
                            if (pipeStructure != null && productTypeBySetMapping != null && productTypeBySetMapping.ContainsKey(long.Parse(GetContextId(id))))
                            {
                                var setId = long.Parse(GetContextId(id));
                                // The tuple order is structure id, file path, Guid list, item
                                // type. ConvertContextPartFromDifferentDataProvider casts to
                                // exactly this type, so changing the order or the types here
                                // silently disables that branch.
                                var application = new Tuple<Guid, string, List<Guid>, ItemType>(pipeStructure.Item1, pipeStructure.Item2, productTypeBySetMapping[setId].Item2, productTypeBySetMapping[setId].Item1);
                                contextPart2.ApplicationData = application;
                            }
                            DataAssociationList.Add(new DataAssociation(contextPart, contextPart2));
                        }
                    }
                }
            }
            return DataAssociationList.AsReadOnly();
        }
        /// <summary>
        /// Pulls the id out of a context value. A value without a comma is returned unchanged, for
        /// example "42". For "(42, Item)", the text before the first comma, "(42", is passed to
        /// RemoveCharacters with the opening parenthesis. Expects a non-null value, because
        /// Contains is called on it directly.
        /// </summary>
        public static string GetContextId(string value)
        {
            var newValue = value;
            if(value.Contains(","))
            {
                newValue = ResourceHelper.RemoveCharacters(value.Split(',')[0], "(");
            }
            return newValue;
        }
        /// <summary>
        /// Registers the context types listed by ContextHelper.SupportedContextTypes with the base
        /// class.
        /// </summary>
        private void PopulateSupportedContextTypes()
        {
            base.PopulateSupportedContextTypes(ContextHelper.SupportedContextTypes());
        }

        /// <summary>
        /// Each path is a two-step link between context types, registered in one or both
        /// directions. ConvertContextTypeOfTheSameDataProvider and CanConvertSecondaryContextType
        /// test these paths for membership of both types, so a missing pair here makes that
        /// conversion fail.
        /// </summary>
        private void PopulateTraversalPaths()
        {
            var dataTraversalPaths = new List<DataTraversalPath>();

            //path from Item to the others context
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Item, DataContextType.SingleSpan }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Item, DataContextType.Transaction }, true);
            // These two Item paths are added in one direction only, from Item up to Project and to
            // Facility, with no reverse path.
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Item, DataContextType.Project }, false);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Item, DataContextType.Facility }, false);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Item, DataContextType.Set }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Item, DataContextType.ProductionGroup }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Item, DataContextType.DeliveryGroup }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Item, DataContextType.Bundle }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Item, DataContextType.InvoiceGroup }, true);

            //path from Single Span to the others context
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.SingleSpan, DataContextType.Transaction }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.SingleSpan, DataContextType.Project }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.SingleSpan, DataContextType.Facility }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.SingleSpan, DataContextType.Site }, true);

            //path from OrderTransaction to the others context
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Transaction, DataContextType.Project }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Transaction, DataContextType.Facility }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Transaction, DataContextType.Site }, true);

            //path from ProductionGroup to the others context
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.ProductionGroup, DataContextType.SingleSpan }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.ProductionGroup, DataContextType.Project }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.ProductionGroup, DataContextType.Transaction }, true);

            //path from Bundle to the others context
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Bundle, DataContextType.SingleSpan }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Bundle, DataContextType.DeliveryGroup }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Bundle, DataContextType.Transaction }, true);

            //path from Delivery Group to the others context
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.DeliveryGroup, DataContextType.SingleSpan }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.DeliveryGroup, DataContextType.Transaction }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.DeliveryGroup, DataContextType.Project }, true);

            //path from Invoice Group to the others context
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.InvoiceGroup, DataContextType.Transaction }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.InvoiceGroup, DataContextType.Project }, true);

            //path from SupplierGroup to the others context
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.SupplierGroup, DataContextType.Transaction }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.SupplierGroup, DataContextType.Project }, true);

            //path from Set to the others context
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Set, DataContextType.SingleSpan }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Set, DataContextType.Transaction }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Set, DataContextType.Project }, true);

            //path from Project to Facility
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Project, DataContextType.Facility }, true);

            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.LocationGroup, DataContextType.Facility }, true);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.Site, DataContextType.Facility }, true);

            // Operating Company
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.OperatingCompany, DataContextType.Facility }, false);
            // All OperatingCompany links are one-way, from OperatingCompany to the listed type; no
            // path starts from those types back to OperatingCompany.
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.OperatingCompany, DataContextType.Transaction }, false);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.OperatingCompany, DataContextType.Project }, false);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.OperatingCompany, DataContextType.SingleSpan }, false);
            AddTraversalPaths(dataTraversalPaths, new[] { DataContextType.OperatingCompany, DataContextType.Trip }, false);

            // Hands the whole list to the base class in a single call, after every path has been
            // added.
            PopulateDataTraversalPaths(dataTraversalPaths);
        }

        /// <summary>
        /// Arrays with fewer than two types are ignored, because a single type is not a path. The
        /// reverse path is the same array reversed, so Item→SingleSpan also gives SingleSpan→Item.
        /// </summary>
        private void AddTraversalPaths(List<DataTraversalPath> list, DataContextType[] types, bool addReversePath = true)
        {
            if (types.Count() > 1)
            {
                list.Add(CreateTraversalPath(types));
                if (addReversePath)
                {
                    // Enumerable.Reverse is called explicitly so that the input array is not
                    // reversed in place, as Array.Reverse would do. That keeps the forward path
                    // built just before it intact.
                    list.Add(CreateTraversalPath(Enumerable.Reverse(types).ToArray()));
                }
            }
        }

        /// <summary>
        /// Every path gets weight 1, so no registered route is preferred over another by weight.
        /// </summary>
        private DataTraversalPath CreateTraversalPath(DataContextType[] types)
        {
            var path = new DataTraversalPath();
            path.SetPath(types);
            path.Weight = 1;
            return path;
        }

        /// <summary>
        /// Registers the data filters this provider offers with the base class.
        /// </summary>
        private void PopulateFilters()
        {
            var filters = new List<DataFilter>();

            filters.Add(new ItemProductFilter());
            filters.Add(new TrussSpanFilter());
            filters.Add(new ProductionDetailsGroupTypeFilter());
            filters.Add(new ComponentItemEntityTypeFilter());
            filters.Add(new SetFilter());
            filters.Add(new EmployeeSalesAreaFilter());
            filters.Add(new EmployeeSkillListFilter());

            PopulateFilters(filters);
        }

        /// <summary>
        /// Registers every sort this provider offers with the base class in one list.
        /// </summary>
        private void PopulateSorts()
        {
            var sorts = new List<DataSort>();

            sorts.Add(new BundleIdSort());
            sorts.Add(new BundleReferenceSort());
            sorts.Add(new BundleSortOrderSort());
            sorts.Add(new CompanyIdSort());
            sorts.Add(new CustomerNameSort());
            sorts.Add(new DeliveryGroupIdSort());
            sorts.Add(new DeliveryGroupReferenceSort());
            sorts.Add(new DeliveryGroupSortOrderSort());
            sorts.Add(new InvoiceGroupIdSort());
            sorts.Add(new InvoiceGroupReferenceSort());
            sorts.Add(new InvoiceGroupSortOrderSort());
            sorts.Add(new ItemIdSort());
            sorts.Add(new ItemReferenceSort());
            sorts.Add(new ItemSortOrderSort());
            sorts.Add(new ItemWorkstationSort());
            sorts.Add(new OrderTransactionIdSort());
            sorts.Add(new OrderTransactionReferenceSort());
            sorts.Add(new OrderTransactionSortOrderSort());
            sorts.Add(new ProductionGroupCuttingSort());
            sorts.Add(new ProductionGroupIdSort());
            sorts.Add(new ProductionGroupReferenceSort());
            sorts.Add(new ProductionGroupSortOrderSort());
            sorts.Add(new ProductionGroupTypeSort());
            sorts.Add(new ProductionGroupWorkstationSort());
            sorts.Add(new ProjectIdSort());
            sorts.Add(new ProjectReferenceSort());
            sorts.Add(new SetIdSort());
            sorts.Add(new SetReferenceSort());
            sorts.Add(new SetSortOrderSort());
            sorts.Add(new SetTypeSort());
            sorts.Add(new StructureIdSort());
            sorts.Add(new StructureReferenceSort());
            sorts.Add(new StructureSortOrderSort());
            sorts.Add(new EmployeeAliasSort());
            sorts.Add(new EmployeeFirstNameSort());
            sorts.Add(new EmployeeLastNameSort());
            sorts.Add(new EmployeeSuffixSort());
            sorts.Add(new ItemSealOrderSort());
            sorts.Add(new SupplierGroupIdSort());
            sorts.Add(new SupplierGroupReferenceSort());
            sorts.Add(new SupplierGroupSortOrderSort());

            PopulateSorts(sorts);
        }

        /// <summary>
        /// Registers the custom processing commands. CheckForSealsCommand is given its own seals
        /// data service and message box service.
        /// </summary>
        private void PopulateProcessingCommands()
        {
            var customProcessingCommands = new List<ProcessingCommand>
                {
                    new SendToSortCommand(),
                    new CopyTrussFilesToExportPathCommand(),
                    new CheckForFailedDesignsCommand(),
                    new PrintExistingFileCommand(),
                    new ManagementExportToTreProcessingCommand(),
                    new UnlinkStructuresCommand(),
                    new CheckForSealsCommand(new SealsDataProviderService(), new MessageBoxService()),
                };
            PopulateProcessingCommands(customProcessingCommands);
        }

        /// <summary>
        /// Registers the commands that must run as system prerequisites before processing.
        /// </summary>
        private void PopulatePrerequisiteCommands()
        {
            var systemPrerequisitesCommands = new List<ProcessingCommand>
                {
                    new CheckForIndeterminateConnectorDesignsCommand(),
                };
            PopulatePrerequisiteCommands(systemPrerequisitesCommands);
        }

        /// <summary>
        /// Registers the context symbols this provider can resolve. StructureJobNameSymbol is
        /// qualified with its namespace, unlike the other symbols.
        /// </summary>
        private void PopulateContextSymbols()
        {
            var symbols = new List<DataContextSymbol>();

            symbols.Add(new CompanyIdSymbol());
            symbols.Add(new CurrentUserSymbol());
            symbols.Add(new CustomerAccountSystemIdSymbol());
            symbols.Add(new CustomerNameSymbol());
            symbols.Add(new DeliveryGroupReferenceSymbol());
            symbols.Add(new EngineeringJobFileNameSymbol());
            symbols.Add(new HomeFacilityRootPathSymbol());
            symbols.Add(new InvoiceGroupReferenceSymbol());
            symbols.Add(new StructureJobNumberSymbol());
            symbols.Add(new ContextSymbols.StructureJobNameSymbol());
            symbols.Add(new OrderTransactionAttachmentPathSymbol());
            symbols.Add(new OrderTransactionCustomerNameSymbol());
            symbols.Add(new OrderTransactionNameSymbol());
            symbols.Add(new OrderTransactionReferenceSymbol());
            symbols.Add(new ProductionGroupNameSymbol());
            symbols.Add(new ProjectAttachmentPathSymbol());
            symbols.Add(new ProjectNameSymbol());
            symbols.Add(new ProjectReferenceSymbol());
            symbols.Add(new StructureAttachmentPathSymbol());
            symbols.Add(new StructureExportPathSymbol());
            symbols.Add(new StructureModelPathSymbol());
            symbols.Add(new StructureNameSymbol());
            symbols.Add(new StructureReferenceSymbol());
            symbols.Add(new EmployeeNameSymbol());
            symbols.Add(new ItemReferenceSymbol());
            symbols.Add(new SupplierGroupReferenceSymbol());
            symbols.Add(new SupplierGroupSupplierNameSymbol());
            symbols.Add(new StructureCategoryNameSymbol());
            symbols.Add(new OrderTransactionCategoryNameSymbol());
            symbols.Add(new ProjectCategoryNameSymbol());
            symbols.Add(new StructureSiteAddressLine1Symbol());
            symbols.Add(new StructureSiteAddressLine2Symbol());
            symbols.Add(new StructureSiteAddressCitySymbol());
            symbols.Add(new StructureSiteAddressStateSymbol());
            symbols.Add(new OrderTransactionSiteAddressLine1Symbol());
            symbols.Add(new OrderTransactionSiteAddressLine2Symbol());
            symbols.Add(new OrderTransactionSiteAddressCitySymbol());
            symbols.Add(new OrderTransactionSiteAddressStateSymbol());
            symbols.Add(new ProjectSiteAddressLine1Symbol());
            symbols.Add(new ProjectSiteAddressLine2Symbol());
            symbols.Add(new ProjectSiteAddressCitySymbol());
            symbols.Add(new ProjectSiteAddressStateSymbol());
            symbols.Add(new ProjectSiteNameSymbol());
            symbols.Add(new ProjectSiteSubdivisionSymbol());
            symbols.Add(new OrderTransactionSiteLotNumberSymbol());
            symbols.Add(new OrderTransactionSiteNameSymbol());
            symbols.Add(new OrderTransactionSiteSubdivisionSymbol());
            symbols.Add(new StructureSiteLotNumberSymbol());
            symbols.Add(new StructureSiteNameSymbol());
            symbols.Add(new StructureSiteSubdivisionSymbol());
            PopulateContextSymbols(symbols);
        }

        /// <summary>
        /// Combines the three static include-file definitions with one definition created by
        /// reflection from another assembly, then registers them all at once.
        /// </summary>
        private void PopulateIncludeFiles()
        {
            var includeFilesDefinitions = new IncludeFileDefinition[] {  ConfigurablePdfIncludeFile, MultiplePdfIncludeFile, TractSealIncludeFiles };
            // The assembly file name and type name are fixed strings. The instance is created with
            // this manager passed as an argument.
            IncludeFileDefinition definition = ReportingComponentReflector.GetInstance<IncludeFileDefinition>(
                        "OfsOutputDataProvider.dll", "LormeNix.Structure.Reporting.OfsDataProvider.StructureLayoutSheetIncludeFile", this);
            var includeFileDefinitions = new List<IncludeFileDefinition>(includeFilesDefinitions);
            includeFileDefinitions.Add(definition);

            PopulateIncludeFiles(includeFileDefinitions);
        }

        #endregion Private Methods

        #region ICompatibleContextManager Members

        /// <summary>
        /// Static include-file definitions shared by all instances. They are reached from
        /// PopulateIncludeFiles and, for the configurable one, re-initialized in each constructor.
        /// </summary>
        static internal readonly ConfigurablePdfIncludeFileDefinition ConfigurablePdfIncludeFile = new ConfigurablePdfIncludeFileDefinition(new SealsDataProviderService());
        static internal readonly PackageDetailsIncludeFileDefinition MultiplePdfIncludeFile = new PackageDetailsIncludeFileDefinition();
        static internal readonly TractSealIncludeFileDefinition TractSealIncludeFiles = new TractSealIncludeFileDefinition();

        /// <summary>
        /// Same-provider type conversion. The original type is kept when it equals the desired type
        /// or is in the allowed list. Otherwise the desired type is returned if any traversal path
        /// containing the original also contains it, else None. For example, Item to SingleSpan
        /// finds the Item/SingleSpan path and returns SingleSpan.
        /// </summary>
        private DataContextType ConvertContextTypeOfTheSameDataProvider(DataContextType originalContextType, DataContextType desiredContextType, IList<DataContextType> allowedTypes)
        {
            // An allowed original type wins even when a different desired type is reachable, so
            // allowed types take priority over the desired type.
            if (desiredContextType == originalContextType || allowedTypes.Contains(originalContextType))
                return originalContextType;

            // The paths come from the base registry filled by PopulateTraversalPaths, so one-way
            // paths count as well.
            var dataTraversalPathList =
                GetDataTraversalPaths().Where(p => p.Contains(originalContextType)).ToArray();

            foreach (DataTraversalPath dataTraversalPath in dataTraversalPathList)
            {
                if (dataTraversalPath.Contains(desiredContextType))
                    return desiredContextType;
            }

            // None tells CanConvertContextType that no conversion is possible.
            return DataContextType.None;
        }

        /// <summary>
        /// Same-provider part conversion. A same-type part is rebuilt with the original value and
        /// no parent. Otherwise related ids are fetched and each becomes a "(id, type)" part under
        /// the original, for example id "17" converted to Set gives "(17, Set)".
        /// </summary>
        private IList<DataContextPart> ConvertContextPartOfTheSameDataProvider(DataContextPart originalContextPart, DataContextType conversionType)
        {
            IList<DataContextPart> newContextParts = new List<DataContextPart>();
            if (conversionType == originalContextPart.ContextType)
            {
                newContextParts.Add(ReportingContextHelper.CreateManagementDataContextPart(conversionType, originalContextPart.ContextValue));
            }
            else
            {
                var dph = ManagementOutputDataProvider.Instance;
                // Both the resolution source and the source type come from the original part. A
                // null or empty result gives an empty list, not null.
                var contextIds = DataProviderManagerBC.Instance.GetSecondaryContextIds(originalContextPart, originalContextPart.ContextType, conversionType);
                if (contextIds != null && contextIds.Any())
                {
                    foreach (var id in contextIds)
                    {
                        // For conversion types with no case in the switch, the type is null, and
                        // the Tuple string comes out as "(17, )".
                        var contextIdType = ConvertContextTypeToCommonBusinessObjectType(conversionType);
                        var contextTypeAndId = new Tuple<string, CommonBusinessObjectType?>(id, contextIdType);
                        newContextParts.Add(ReportingContextHelper.CreateManagementDataContextPart(conversionType, contextTypeAndId.ToString(), originalContextPart));
                    }
                }
            }
            return newContextParts;
        }

        /// <summary>
        /// Maps a context type to its common business object type, or to null for types with no
        /// case, such as Facility, Site or OperatingCompany.
        /// </summary>
        private CommonBusinessObjectType? ConvertContextTypeToCommonBusinessObjectType(DataContextType contextType)
        {
            CommonBusinessObjectType? commonBusinessObjectType = null;
            switch (contextType)
            {
                case DataContextType.Project:
                    commonBusinessObjectType = CommonBusinessObjectType.Project;
                    break;
                case DataContextType.Transaction:
                    commonBusinessObjectType = CommonBusinessObjectType.OrderTransaction;
                    break;
                case DataContextType.SingleSpan:
                    commonBusinessObjectType = CommonBusinessObjectType.Structure;
                    break;
                case DataContextType.Set:
                    commonBusinessObjectType = CommonBusinessObjectType.Set;
                    break;
                case DataContextType.Item:
                    commonBusinessObjectType = CommonBusinessObjectType.Item;
                    break;
                case DataContextType.DeliveryGroup:
                    commonBusinessObjectType = CommonBusinessObjectType.DeliveryGroup;
                    break;
                case DataContextType.InvoiceGroup:
                    commonBusinessObjectType = CommonBusinessObjectType.InvoiceGroup;
                    break;
                case DataContextType.SupplierGroup:
                    commonBusinessObjectType = CommonBusinessObjectType.SupplierGroup;
                    break;
                case DataContextType.ProductionGroup:
                    commonBusinessObjectType = CommonBusinessObjectType.ProductionGroup;
                    break;
                case DataContextType.Bundle:
                    commonBusinessObjectType = CommonBusinessObjectType.Bundle;
                    break;
            }

            return commonBusinessObjectType;
        }

        /// <summary>
        /// True only for a non-blank foreign manager name and a non-None type that
        /// CanCreateEquivalentContextPart accepts for that manager.
        /// </summary>
        private bool CanConvertContextTypeFromDifferentDataProvider(string foreignContextManagerTypeName, DataContextType foreignContextType, DataContextType ourContextType)
        {
            return !String.IsNullOrWhiteSpace(foreignContextManagerTypeName) &&
                foreignContextType != DataContextType.None &&
                CanCreateEquivalentContextPart(foreignContextType, foreignContextManagerTypeName);
        }
        /// <summary>
        /// Builds Ofs-style parts from a management part. foreignContextType is the type wanted in
        /// the other provider, and ourContextType is the original part's own type, because
        /// CreateNewContextParts passes them in that order. Only two cases produce parts: a foreign
        /// SingleSpan, and a local Item. All other combinations return an empty list.
        /// </summary>
        internal static IList<DataContextPart> ConvertContextPartFromDifferentDataProvider(DataContextType foreignContextType, DataContextType ourContextType, DataContextPart originalContextPart)
        {
            IList<DataContextPart> newContextPart = new List<DataContextPart>();
            IList<long> cuttingIds = new List<long>();
            long? cuttingId = null;
            var dph = ManagementOutputDataProvider.Instance;
            // Foreign SingleSpan parts are named by a model file name and are found through
            // structure cutting ids. First the cutting ids are collected, then each one is turned
            // into at most one part.
            if (foreignContextType == DataContextType.SingleSpan)
            {
                // we need to find cutting Id 
                if (ourContextType == DataContextType.SingleSpan)
                {
                    // For an Id-valued local SingleSpan, the cutting id is read from the value,
                    // for example "(17, Structure)" gives 17. A blank result adds nothing.
                    if (originalContextPart.ValueType == DataContextValueType.Id)
                    {
                        // OFS context manager -> we already have cutting Id
                        var idStructureCuttingString = GetContextId(originalContextPart.ContextValue);
                        if (!String.IsNullOrWhiteSpace(idStructureCuttingString))
                        {
                            cuttingIds.Add(long.Parse(idStructureCuttingString));
                        }
                    }
                    else
                    {
                        // we need to find cuttingId depending on the Structure Id
                        var mapping = originalContextPart.ApplicationData as IManagementApplicationData;
                        // A Name-valued SingleSpan has to carry IManagementApplicationData with a
                        // StructureID. Without it, no cutting id is found and the result is empty.
                        if(mapping != null && mapping.StructureID != null)
                        {
                            cuttingId = (long?)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                            StructureBC.CustomFunction.GetStructureCuttingIdByStructureId,
                            typeof(ProjectManagement.BusinessEntities.ProductItemStructures.Structure), mapping.StructureID.Value);
                            if (cuttingId != null)
                            {
                                cuttingIds.Add(cuttingId.Value);
                            }
                        }
                    }
                }
                else
                {
                    // From any other local type, the related SingleSpan ids are fetched and
                    // reduced to distinct numbers. Each one must parse as a long.
                    var contextIds = DataProviderManagerBC.Instance.GetSecondaryContextIds(originalContextPart, ourContextType, DataContextType.SingleSpan);
                    if (contextIds != null && contextIds.Any())
                    {
                        cuttingIds = contextIds.Select(id => long.Parse(GetContextId(id))).Distinct().ToArray();
                    }
                }
                if (cuttingIds != null && cuttingIds.Any())
                {
                    foreach (var cid in cuttingIds)
                    {
                        string mmdlFileName = null;
                        Tuple<Guid, Guid, string> info = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Tuple<Guid, Guid, string>, DataProviderBC>(
                                    DataProviderBC.CustomFunction.GetStructureCuttingInfo, cid);
                        if (info != null)
                        {
                            mmdlFileName = info.Item3;
                        }
                        // Parts are deduplicated by file name, so two cutting ids that share a
                        // model file give a single part. A null info or a blank name skips that
                        // id.
                        if (!string.IsNullOrWhiteSpace(mmdlFileName) && !newContextPart.Any(c => c.ContextValue == mmdlFileName))
                        {
                            // The part is Name-valued and carries the file name with the first
                            // Guid from the cutting info. It is tagged as belonging to the Ofs
                            // manager and as resolved from this one, with the original part as its
                            // parent.
                            IStructureApplicationData dataContextPackage = new StructureApplicationData(mmdlFileName, info.Item1);
                            newContextPart.Add(new DataContextPart(foreignContextType, mmdlFileName, DataContextValueType.Name)
                            {
                                ContextManagerTypeName = "LormeNix.Structure.Reporting.OfsDataProvider.OfsContextManager",
                                ContextManagerResolvedFrom = "LormeNix.Management.Reporting.ManagementOutputDataProvider.ManagementContextManager",
                                ApplicationData = dataContextPackage,
                                Parent = originalContextPart
                            });
                        }
                    }
                }
            }
            else if (ourContextType == DataContextType.Item)
            {
                // This tuple is the pipe data that GetAssociatedItems attaches. Without it, item
                // data is looked up on the server below.
                var pipeData = originalContextPart.ApplicationData as Tuple<Guid, string, List<Guid>, ItemType>;
                if (pipeData != null)
                {
                    // A part is produced only when the foreign type matches the item type: Parts
                    // gives CuttingSheetsPipePartPiece, Work gives CuttingSheetPipeWorkTable or
                    // CuttingSheetsPipePartPieces, and Items gives ItemPipeParticipant. Any
                    // mismatch returns an empty list.
                    if (foreignContextType == DataContextType.CuttingSheetsPipePartPiece && pipeData.Item4 == ItemType.Parts ||
                        (foreignContextType == DataContextType.CuttingSheetPipeWorkTable || foreignContextType == DataContextType.CuttingSheetsPipePartPieces) && pipeData.Item4 == ItemType.Work ||
                        foreignContextType == DataContextType.ItemPipeParticipant && pipeData.Item4 == ItemType.Items)
                    {
                        var pipeApplicationData = new StructureItemApplicationData(pipeData.Item3, pipeData.Item1, pipeData.Item2);
                        // The value is the first Guid in the tuple's list, so the list must hold
                        // at least one entry.
                        newContextPart.Add(new DataContextPart(foreignContextType, pipeData.Item3[0].ToString(), DataContextValueType.Id)
                        {
                            ContextManagerTypeName = "LormeNix.Structure.Reporting.OfsDataProvider.OfsContextManager",
                            ContextManagerResolvedFrom = "LormeNix.Management.Reporting.ManagementOutputDataProvider.ManagementContextManager",
                            ApplicationData = pipeApplicationData,
                            Parent = originalContextPart
                        });
                    }
                }
                else
                {
                    IList<long> itemsId = new List<long>();
                    var itemsInfo = new List<ItemInfo>();
                    // Only the four pipe-related foreign types trigger the item lookup. For other
                    // types itemsInfo stays empty and no part is created.
                    if (foreignContextType == DataContextType.CuttingSheetsPipePartPiece || foreignContextType == DataContextType.CuttingSheetsPipePartPieces || foreignContextType == DataContextType.CuttingSheetPipeWorkTable || foreignContextType == DataContextType.ItemPipeParticipant)
                    {
                        var contextIds = DataProviderManagerBC.Instance.GetSecondaryContextIds(originalContextPart, ourContextType, DataContextType.Item);
                        if (contextIds != null && contextIds.Any())
                        {
                            itemsId = contextIds.Select(id => long.Parse(GetContextId(id))).Distinct().ToArray();
                        }
                        if (itemsId.Any())
                        {
                            itemsInfo = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<ItemInfo>, DataProviderBC>(
                            DataProviderBC.CustomFunction.GetStructureInfoFromItemIds, itemsId);
                        }
                    }
                    foreach (var item in itemsInfo)
                    {
                        StructureItemApplicationData itemData = new StructureItemApplicationData(item.FramingModelEntityIds, item.StructureId, item.StructureFilePath);
                        // When the original part already carries an ItemInfo, for example from the
                        // Item branch of GetAssociatedItems, that object is kept in preference to
                        // the one fetched from the server.
                        if (originalContextPart.ApplicationData != null && originalContextPart.ApplicationData is ItemInfo)
                        {
                            itemData.ItemData = originalContextPart.ApplicationData as ItemInfo;
                        }
                        else
                        {
                            itemData.ItemData = item;
                        }
                        // The part's type follows each item's own type through
                        // FindEquivalentStructureContextType, not the requested foreign type. Its
                        // value is the first framing model entity id, which must therefore exist.
                        DataContextPart partPart = new DataContextPart(FindEquivalentStructureContextType(item.ItemType), item.FramingModelEntityIds[0].ToString(), DataContextValueType.Id)
                        {
                            ContextManagerTypeName = "LormeNix.Structure.Reporting.OfsDataProvider.OfsContextManager",
                            ContextManagerResolvedFrom = "LormeNix.Management.Reporting.ManagementOutputDataProvider.ManagementContextManager",
                            ApplicationData = itemData,
                            Parent = originalContextPart
                        };
                        newContextPart.Add(partPart);
                    }
                }
            }

            return newContextPart;
        }

        /// <summary>
        /// Items maps to ItemPipeParticipant, Work maps to CuttingSheetsPipePartPieces, and any
        /// other item type maps to CuttingSheetsPipePartPiece.
        /// </summary>
        private static DataContextType FindEquivalentStructureContextType(ItemType itemType)
        {
            if(itemType == ItemType.Items)
            {
                return DataContextType.ItemPipeParticipant;
            }
            else if (itemType == ItemType.Work)
            {
                return DataContextType.CuttingSheetsPipePartPieces;
            }
            else
            {
                return DataContextType.CuttingSheetsPipePartPiece;
            }
        }

        /// <summary>
        /// Decides the converted type and returns true when it is not None. The branches are
        /// checked in order: same provider, a foreign manager that supports the desired type, the
        /// first allowed type the foreign manager supports, and finally the Ofs manager with no
        /// allowed types, which gives SingleSpan. A blank manager name or a None source or desired
        /// type returns false.
        /// </summary>
        private bool CanConvertContextType(DataContextType fromContextType, string foreignContextManagerTypeName, DataContextType desiredContextType, IEnumerable<DataContextType> allowedContextTypes, out DataContextType convertedType)
        {
            convertedType = DataContextType.None;
            if (!String.IsNullOrWhiteSpace(foreignContextManagerTypeName) &&
                fromContextType != DataContextType.None &&
                desiredContextType != DataContextType.None)
            {
                List<DataContextType> allowedTypes = new List<DataContextType>();
                if (allowedContextTypes != null)
                {
                    allowedTypes.AddRange(allowedContextTypes);
                }
                // When the destination is this same class, conversions downward in
                // _parentChildRelations are rejected. For example, Project to Item resolves to
                // Item through the Item→Project path but is reset to None, because Item is a child
                // of Project.
                if (foreignContextManagerTypeName == "LormeNix.Management.Reporting.ManagementOutputDataProvider.ManagementContextManager")
                {
                    convertedType = ConvertContextTypeOfTheSameDataProvider(fromContextType, desiredContextType, allowedTypes);
                    if (_parentChildRelations.ContainsKey(fromContextType) && _parentChildRelations[fromContextType].Contains(convertedType))
                    {
                        convertedType = DataContextType.None;
                    }
                }
                else if (CanConvertContextTypeFromDifferentDataProvider(foreignContextManagerTypeName, desiredContextType, fromContextType))
                {
                    // The desired type is supported by the foreign manager, so an equivalent type
                    // is chosen, with allowed types able to override it.
                    convertedType = FindEquivalentContextType(foreignContextManagerTypeName, desiredContextType, fromContextType, allowedTypes);
                }
                else if (allowedTypes.Any())
                {
                    // The first allowed type the foreign manager supports is taken, and it is then
                    // screened against None and SelectSource.
                    DataContextType? allowed = allowedTypes.FirstOrDefault(at => CanConvertContextTypeFromDifferentDataProvider(foreignContextManagerTypeName, at, fromContextType));
                    if (allowed.HasValue && allowed != DataContextType.None && allowed != DataContextType.SelectSource)
                    {
                        convertedType = allowed.Value;
                    }
                }
                else//SSI comp
                {
                    // The Ofs manager is the only manager that gets a fallback when no allowed
                    // types are given.
                    if(foreignContextManagerTypeName == "LormeNix.Structure.Reporting.OfsDataProvider.OfsContextManager")
                    {
                        //structure Ssi
                        convertedType = DataContextType.SingleSpan;
                    }
                }
            }
            return convertedType != DataContextType.None;
        }

        /// <summary>
        /// Starts from the desired type. An Ofs manager, matched by a case-insensitive substring,
        /// turns an Item to Item request into CuttingSheetsPipePartPiece. Then the first allowed
        /// type whose equivalents include the source type replaces that result. For example, with
        /// CuttingSheetPipeWorkTable allowed and an Item source, the result is
        /// CuttingSheetPipeWorkTable.
        /// </summary>
        private DataContextType FindEquivalentContextType(string foreignContextManagerTypeName, DataContextType desiredContextType, DataContextType fromContextType, IEnumerable<DataContextType> allowedContextTypes)
        {
            var newDesiredContextType = desiredContextType;
            if (foreignContextManagerTypeName.ToLower().Contains("ofscontextmanager") && fromContextType == DataContextType.Item && desiredContextType == DataContextType.Item)
            {
                newDesiredContextType = DataContextType.CuttingSheetsPipePartPiece;
            }
            // Allowed types are tried in order and the loop stops at the first match, so the order
            // the caller lists them in decides the result.
            foreach (var contextType in allowedContextTypes)
            {
                if (GetEquivalentContextType(contextType, foreignContextManagerTypeName).Contains(fromContextType))
                {
                    newDesiredContextType = contextType;
                    break;
                }
            }
            return newDesiredContextType;
        }

        /// <summary>
        /// Checks a secondary conversion against this provider's traversal paths. foreignPaths is
        /// passed as null by both callers. A blank name or any None type returns false.
        /// </summary>
        private bool CanConvertSecondaryContextType(DataContextType originalSecondaryContextType, string foreignContextManagerTypeName,
            DataContextType convertedPrimaryContextType, DataContextType desiredSecondaryContextType,
            ICollection<DataTraversalPath> ourPaths, ICollection<DataTraversalPath> foreignPaths)
        {
            if (!String.IsNullOrWhiteSpace(foreignContextManagerTypeName)
                && originalSecondaryContextType != DataContextType.None
                && desiredSecondaryContextType != DataContextType.None
                && convertedPrimaryContextType != DataContextType.None)
            {
                if (foreignContextManagerTypeName != "LormeNix.Management.Reporting.ManagementOutputDataProvider.ManagementContextManager")
                {
                    // For a foreign manager that supports the desired secondary type, our paths
                    // must link the converted primary type with that secondary type.
                    if (CanConvertContextTypeFromDifferentDataProvider(foreignContextManagerTypeName, desiredSecondaryContextType, originalSecondaryContextType))
                    {
                        return ourPaths.Any(p => p.Contains(convertedPrimaryContextType) && p.Contains(desiredSecondaryContextType));
                    }
                    else if (CanConvertContextTypeFromDifferentDataProvider(foreignContextManagerTypeName, desiredSecondaryContextType, originalSecondaryContextType))
                    {
                        return true;
                    }
                }
                else if (ourPaths.Any(p => p.Contains(convertedPrimaryContextType) && p.Contains(desiredSecondaryContextType)))
                {
                    // Within this provider, a path must link the converted primary type with the
                    // desired secondary type. An unchanged secondary type then passes directly.
                    if (originalSecondaryContextType == desiredSecondaryContextType)
                    {
                        return true;
                    }

                    // A changed secondary type also needs a path linking the original and desired
                    // secondary types.
                    return ourPaths.Any(p => p.Contains(originalSecondaryContextType) && p.Contains(desiredSecondaryContextType));
                }
            }
            return false;
        }

        /// <summary>
        /// Converts one part and keeps only the first result. A part that expands to several, such
        /// as a Project reaching many Sets, loses the rest. The method returns false when the type
        /// check fails or nothing was created.
        /// </summary>
        private bool TryCreateContextPart(DataContextPart originalContextPart, DataContextType desiredContextType, IEnumerable<DataContextType> allowedContextTypes, string foreignContextManagerTypeName, out DataContextPart newContextPart)
        {
            newContextPart = null;
            DataContextType convertContextType;
            if (originalContextPart != null && desiredContextType != DataContextType.None && CanConvertContextType(originalContextPart.ContextType, foreignContextManagerTypeName, desiredContextType, allowedContextTypes, out convertContextType))
            {
                var newParts = CreateNewContextParts(foreignContextManagerTypeName, originalContextPart, convertContextType);

                if (newParts != null && newParts.Any())
                {
                    newContextPart = newParts.FirstOrDefault();
                }
                return newContextPart != null;
            }
            return false;
        }

        /// <summary>
        /// The secondary type check uses only the first original part's type. When it passes, every
        /// original part is converted. The method returns true even if no part could be built, with
        /// an empty sequence in that case.
        /// </summary>
        private bool TryCreateSecondaryContextParts(IEnumerable<DataContextPart> originalSecondaryContextParts, DataContextPart convertedPrimaryContextPart, DataContextType desiredSecondaryContextType, string foreignContextManagerTypeName, out IEnumerable<DataContextPart> convertedSecondaryContextParts)
        {
            convertedSecondaryContextParts = null;
            if (originalSecondaryContextParts != null && desiredSecondaryContextType != DataContextType.None && convertedPrimaryContextPart != null && originalSecondaryContextParts.Any())
            {
                var originalSecondaryContextPart = originalSecondaryContextParts.First();

                if (CanConvertSecondaryContextType(originalSecondaryContextPart.ContextType,
                        foreignContextManagerTypeName, convertedPrimaryContextPart.ContextType,
                        desiredSecondaryContextType, GetDataTraversalPaths(), null))
                {
                    var convertedSecondaries = new List<DataContextPart>();
                    foreach (var originalSecondaryContextPart2 in originalSecondaryContextParts)
                    {
                        var newParts = CreateNewContextParts(foreignContextManagerTypeName, originalSecondaryContextPart2, desiredSecondaryContextType);

                        if (newParts != null && newParts.Any())
                        {
                            foreach (var newPart in newParts)
                            {
                                // Each new part is re-parented under the converted primary,
                                // replacing any parent the conversion set, so the secondaries hang
                                // under the new primary.
                                newPart.Parent = convertedPrimaryContextPart;
                                convertedSecondaries.Add(newPart);
                            }
                        }
                    }

                    convertedSecondaryContextParts = convertedSecondaries;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Dispatches on the destination manager's full type name: this class uses the
        /// same-provider conversion, and the Ofs and two engineering managers use the foreign
        /// conversion. Any other name gives an empty list.
        /// </summary>
        private IList<DataContextPart> CreateNewContextParts(string foreignContextManagerTypeName, DataContextPart currentPart, DataContextType desiredContextType)
        {
            IList<DataContextPart> newPart = null;
            if (foreignContextManagerTypeName == "LormeNix.Management.Reporting.ManagementOutputDataProvider.ManagementContextManager")
            {
                newPart = ConvertContextPartOfTheSameDataProvider(currentPart, desiredContextType);
            }
            else if (foreignContextManagerTypeName == "LormeNix.Structure.Reporting.OfsDataProvider.OfsContextManager" ||
                foreignContextManagerTypeName == APEngineeringManagerTypeName ||
                foreignContextManagerTypeName == NAEngineeringManagerTypeName)
            {
                // The desired type goes in as foreignContextType and the part's own type as
                // ourContextType, which matches the parameter order of
                // ConvertContextPartFromDifferentDataProvider.
                newPart = ConvertContextPartFromDifferentDataProvider(desiredContextType, currentPart.ContextType, currentPart);
            }
            else
            {
                newPart = new List<DataContextPart>();
            }
            return newPart;
        }

        /// <summary>
        /// Public wrapper: the interface's destination manager name is the foreign manager name in
        /// CanConvertContextType.
        /// </summary>
        public bool CanCreateCompatibleContextType(DataContextType originalContextType, DataContextType desiredContextType, IEnumerable<DataContextType> allowedContextTypes, string destinationContextManagerTypeName, out DataContextType compatibleContextType)
        {
            return CanConvertContextType(originalContextType, destinationContextManagerTypeName, desiredContextType, allowedContextTypes, out compatibleContextType);
        }

        public bool CanCreateCompatibleSecondaryContextType(DataContextType originalSecondaryContextType, DataContextType convertedPrimaryContextType, DataContextType desiredSecondaryContextType, string destinationContextManagerTypeName)
        {
            return CanConvertSecondaryContextType(originalSecondaryContextType, destinationContextManagerTypeName,
                        convertedPrimaryContextType, desiredSecondaryContextType, GetDataTraversalPaths(), null);
        }

        /// <summary>
        /// Needs a non-null part, because its ContextType is read directly.
        /// </summary>
        public bool CanCreateCompatibleContextPart(DataContextPart originalContextPart, DataContextType desiredContextType, IEnumerable<DataContextType> allowedContextTypes, string destinationContextManagerTypeName, out DataContextType compatibleContextType)
        {
            return CanCreateCompatibleContextType(originalContextPart.ContextType, desiredContextType, allowedContextTypes, destinationContextManagerTypeName, out compatibleContextType);
        }

        public bool CanCreateCompatibleSecondaryContextParts(IEnumerable<DataContextPart> originalContextParts, DataContextPart convertedPrimaryContextPart, DataContextType desiredContextType, string destinationContextManagerTypeName)
        {
            // An empty sequence gives false. Otherwise only the first part's type is checked, as
            // in TryCreateSecondaryContextParts.
            return originalContextParts.Any() && CanCreateCompatibleSecondaryContextType(originalContextParts.First().ContextType, convertedPrimaryContextPart.ContextType, desiredContextType, destinationContextManagerTypeName);
        }

        public bool TryCreateCompatibleContextPart(DataContextPart originalContextPart, DataContextType desiredContextType, IEnumerable<DataContextType> allowedContextTypes, string destinationContextManagerTypeName, out DataContextPart compatibleContextPart)
        {
            return TryCreateContextPart(originalContextPart, desiredContextType, allowedContextTypes, destinationContextManagerTypeName, out compatibleContextPart);
        }

        public bool TryCreateCompatibleSecondaryContextParts(IEnumerable<DataContextPart> originalSecondaryContextParts, DataContextPart convertedPrimaryContextPart, DataContextType desiredSecondaryContextType, string destinationContextManagerTypeName, out IEnumerable<DataContextPart> convertedSecondaryContextParts)
        {
            return TryCreateSecondaryContextParts(originalSecondaryContextParts, convertedPrimaryContextPart, desiredSecondaryContextType, destinationContextManagerTypeName, out convertedSecondaryContextParts);
        }

        /// <summary>
        /// Lists the context types each foreign manager can receive from this provider. The Ofs
        /// manager accepts six types, the AP engineering manager four, and the NA engineering
        /// manager only CuttingSheetsPipePartPiece. Any other manager name gives false.
        /// </summary>
        public bool CanCreateEquivalentContextPart(DataContextType foreignContextType, string foreignContextManager)
        {
            if (foreignContextManager == "LormeNix.Structure.Reporting.OfsDataProvider.OfsContextManager")
            {
                switch (foreignContextType)
                {
                    case DataContextType.SingleSpan:
                    case DataContextType.CuttingSheetsPipePartPiece:
                    case DataContextType.CuttingSheetPipeWorkTable:
                    case DataContextType.CuttingSheetsPipePartPieces:
                    case DataContextType.ItemPipeParticipant:
                    case DataContextType.Item:
                        return true;
                    default:
                        break;
                }
            }

            if (foreignContextManager == APEngineeringManagerTypeName)
            {
                switch (foreignContextType)
                {
                    case DataContextType.SingleSpan:
                    case DataContextType.CuttingSheetsPipePartPiece:
                    case DataContextType.ItemPipeParticipant:
                    case DataContextType.CuttingSheetsPipePartPieces:
                        return true;
                    default:
                        break;
                }
            }

            if (foreignContextManager == NAEngineeringManagerTypeName && foreignContextType == DataContextType.CuttingSheetsPipePartPiece)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gives this provider's types for a foreign type, whatever the manager name: SingleSpan
        /// maps to SingleSpan, the four pipe types map to Item, and anything else gives an empty
        /// list.
        /// </summary>
        public IEnumerable<DataContextType> GetEquivalentContextType(DataContextType foreignContextType, string foreignContextManager)
        {
            var dataContext = new List<DataContextType>();

            switch (foreignContextType)
            {
                case DataContextType.SingleSpan:
                    dataContext.Add(DataContextType.SingleSpan);
                    break;
                case DataContextType.ItemPipeParticipant:
                case DataContextType.CuttingSheetsPipePartPiece:
                case DataContextType.CuttingSheetsPipePartPieces:
                case DataContextType.CuttingSheetPipeWorkTable:
                    dataContext.Add(DataContextType.Item);
                    break;
            }
            return dataContext;
        }

        #endregion ICompatibleContextManager Members

        #region ICompatibleContextManagerEx Members

        //Navigate the parts upwards till we find something to work with it as parent for this part
        //If we can't find a valid parent (the one we're looking for), we search for some context part we're currently working for, so we can define this part as a child of it
        public DataContextPart GetDesiredContextPartFromParents(DataContextPart part)
        {
            // The walk starts at the part itself, so the result is never null for a non-null
            // argument.
            var desiredContextPart = part;
            // Stops at the first ancestor preferring the Management adaptor with an Id value. If
            // none matches, the walk ends at the root, not at the starting part. For example,
            // part→A→B with no match returns B.
            while (desiredContextPart.Parent != null)
            {
                desiredContextPart = desiredContextPart.Parent;
                if (desiredContextPart.PreferredAdaptor == "Management" && desiredContextPart.ValueType == DataContextValueType.Id)
                {
                    break;
                }
            }
            //if we couldn't find any part it means we have a base part and we should find a part we are working in
            if (desiredContextPart == part)
            {
                // This fallback is reached only for a part without a parent. It uses the first
                // original user context when that context came from this manager and is not one of
                // the listed broad types.
                var originalPart = GetOriginalUserContext() == null ? null : GetOriginalUserContext().FirstOrDefault();
                if (originalPart != null && originalPart.ContextManagerTypeName == "LormeNix.Management.Reporting.ManagementOutputDataProvider.ManagementContextManager" &&
                    originalPart.ContextType != DataContextType.OperatingCompany &&
                    originalPart.ContextType != DataContextType.FacilityStructures &&
                    originalPart.ContextType != DataContextType.Facility &&
                    originalPart.ContextType != DataContextType.Project &&
                    originalPart.ContextType != DataContextType.Transaction)
                {
                    desiredContextPart = originalPart;
                }
            }
            return desiredContextPart;
        }

        #endregion ICompatibleContextManagerEx Members

        #region ISupportContextDataSetFormatting Members

        /// <summary>
        /// Only Id-valued parts yield an id. A null part or any other value type gives an empty
        /// string. An Id-valued part with the value "(42, Item)" gives "42" through GetContextId.
        /// isPrimary does not change the result.
        /// </summary>
        public string FormatPartIdForContextDataSet(DataContextPart contextPart, bool isPrimary)
        {
            if (contextPart == null || contextPart.ValueType != DataContextValueType.Id)
            {
                return string.Empty;
            }

            return GetContextId(contextPart.ContextValue);
        }

        #endregion ISupportContextDataSetFormatting Members
    }
}
