/*
 * Holds the fixed ids of production tracking points and custom tracking options, and checks
 * TrackingPointFacility entities before they are inserted or updated. Insert and update both run
 * CheckForValidConfiguration, which joins the rules from IsProductionTrackingPointValid and
 * AreProductionCustomTrackingOptionsValid. The first looks up the data type of the assigned
 * production tracking point in a static map and requires the definition to show the matching
 * display option. The second requires that at most one option of each pair is set, and that the
 * definition shows the control each set option needs. Static helpers build a facility entry and
 * report which display options or custom option an id maps to.
 */
using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessLogic.TrackingPoints
{
    /// <summary>
    /// Business component for the child entity that links a TrackingPointDefinition to a Facility.
    /// Its validation returns BrokenRule lists and never throws for a failed rule.
    /// </summary>
    public class TrackingPointFacilityBC : ChildEntityBC<TrackingPointFacility>
    {
        #region Public Production Tracking Point Constants

        /// <summary>
        /// Fixed ids that name the built-in production tracking points. They are the keys compared
        /// against TrackingPointFacility.ProductionTrackingPointId and looked up in the data type
        /// map below.
        /// </summary>
        public static readonly Guid ProductionTrackingPoint_DateDeliveryRequested = new Guid("EF94335D-1FE8-45C6-A303-BECE9FCFB12A");

        public static readonly Guid ProductionTrackingPoint_DateDeliveryRequired = new Guid("D2CB2809-0BF0-4894-8F45-20D03CFAE45B");

        public static readonly Guid ProductionTrackingPoint_DateInvoiceSent = new Guid("81682579-92BF-43B4-932F-104559763C7A");

        public static readonly Guid ProductionTrackingPoint_DateInvoiceCreated = new Guid("45360E4D-5651-4732-9893-78E4CA8CCE8E");

        public static readonly Guid ProductionTrackingPoint_DateInvoicePaid = new Guid("9B1674E7-66A0-4875-AB7C-6B42B0937B21");

        public static readonly Guid ProductionTrackingPoint_DateDeliveryScheduled = new Guid("7DF79B99-3716-4B6F-9E18-94DDC4826CAA");

        public static readonly Guid ProductionTrackingPoint_LoadedToMVP = new Guid("D0FBA497-3942-47A8-A9B7-5539084E2FAE");

        public static readonly Guid ProductionTrackingPoint_ReleaseToShop = new Guid("E75CF692-3F44-4521-8D0D-96522041F2B2");

        public static readonly Guid ProductionTrackingPoint_AtSaw = new Guid("EE32EFC5-1221-4FE7-AFC7-506CEBD071E3");

        public static readonly Guid ProductionTrackingPoint_SawComplete = new Guid("17BC606B-D121-4333-9DD2-B9B1DDC052FB");

        public static readonly Guid ProductionTrackingPoint_AtTable = new Guid("3832FF8A-73C6-47A7-B576-54F19DA8EB3D");

        public static readonly Guid ProductionTrackingPoint_DeliveryOrderComplete = new Guid("3CD0CBA9-48B4-4BFB-BA2C-058369F7D86B");

        public static readonly Guid ProductionTrackingPoint_BookingDate = new Guid("17049976-1914-4607-B5D3-514FF484DDA1");

        public static readonly Guid ProductionTrackingPoint_BookingStatusList = new Guid("EEF15BFE-89B7-499B-8166-AD380F1EBCF4");

        public static readonly Guid ProductionTrackingPoint_BookingStateList = new Guid("C6C5F6EC-095E-46F1-AF46-68995EF8BA46");

        public static readonly Guid ProductionTrackingPoint_BookingDeliveredState = new Guid("45ED7804-BAA1-405B-BD81-CED01486C019");

        /// <summary>
        /// The five custom tracking option ids are kept out of the data type map.
        /// IsProductionTrackingPointValid therefore adds no rule for them, and they map to
        /// ProductionCustomTrackingOptions values instead.
        /// </summary>
        public static readonly Guid ProductionTrackingPoint_CustomTrackingOption_TaskComplete1 = new Guid("C7460639-B3B6-41FC-AD7B-347E9C5458C5");

        public static readonly Guid ProductionTrackingPoint_CustomTrackingOption_TaskComplete2 = new Guid("EBA2DCE8-FBB5-4AFC-967D-5501F5AC0462");

        public static readonly Guid ProductionTrackingPoint_CustomTrackingOption_Selection1 = new Guid("28DDC56E-9FE7-4F8D-BE5F-2A91EDEE9C46");

        public static readonly Guid ProductionTrackingPoint_CustomTrackingOption_Selection2 = new Guid("30715BFC-91C0-475F-B509-2AF08D1E62AB");

        public static readonly Guid ProductionTrackingPoint_CustomTrackingOption_TextEntry = new Guid("ED26292E-4170-40E6-B79E-C11BBCFA5EF3");

        #endregion Public Production Tracking Point Constants

        #region Private Message Constants

        /// <summary>
        /// Message keys passed as the message of each BrokenRule. The rule also receives format
        /// arguments such as the definition name.
        /// </summary>
        private const string TrackingPointDefinitionProductionTrackingPointCheckBoxOptionRequired = "TrackingPointDefinition_ProductionTrackingPoint_CheckBoxOptionRequired";

        private const string TrackingPointDefinitionProductionTrackingPointDateOptionRequired = "TrackingPointDefinition_ProductionTrackingPoint_DateOptionRequired";

        private const string TrackingPointDefinitionProductionTrackingPointSelectionListOptionRequired = "TrackingPointDefinition_ProductionTrackingPoint_SelectionListOptionRequired";

        private const string TrackingPointDefinitionProductionTrackingOptionsCheckBoxOptionRequired = "TrackingPointDefinition_ProductionTrackingOptions_CheckBoxOptionRequired";

        private const string TrackingPointDefinitionProductionTrackingOptionsOnlyOneTaskCompleteOptionAllowed = "TrackingPointDefinition_ProductionTrackingOptions_OnlyOneTaskCompleteOptionAllowed";

        private const string TrackingPointDefinitionProductionTrackingOptionsSelectionListOptionRequired = "TrackingPointDefinition_ProductionTrackingOptions_SelectionListOptionRequired";

        private const string TrackingPointDefinitionProductionTrackingOptionsOnlyOneSelectionOptionAllowed = "TrackingPointDefinition_ProductionTrackingOptions_OnlyOneSelectionOptionAllowed";

        private const string TrackingPointDefinitionProductionTrackingOptionsTextEntryOptionRequired = "TrackingPointDefinition_ProductionTrackingOptions_TextEntryOptionRequired";

        #endregion Private Message Constants

        #region Private Data Members

        /// <summary>
        /// Maps each of the 16 built-in production tracking point ids to the kind of value it
        /// carries. Boolean needs the completed checkbox shown, Date needs the date shown, and
        /// SelectionList needs a shown selection list with a category. An id missing from this map
        /// skips the production tracking point check.
        /// </summary>
        private static readonly Dictionary<Guid, DataType> _productionTrackingPointDataTypes = new Dictionary<Guid, DataType>
        {
            { ProductionTrackingPoint_DateDeliveryRequested, DataType.Date },
            { ProductionTrackingPoint_DateDeliveryScheduled, DataType.Date },
            { ProductionTrackingPoint_LoadedToMVP, DataType.Boolean },
            { ProductionTrackingPoint_ReleaseToShop, DataType.Boolean },
            { ProductionTrackingPoint_AtSaw, DataType.Boolean },
            { ProductionTrackingPoint_SawComplete, DataType.Boolean },
            { ProductionTrackingPoint_AtTable, DataType.Boolean },
            { ProductionTrackingPoint_DeliveryOrderComplete, DataType.Boolean },
            { ProductionTrackingPoint_BookingDate, DataType.Date },
            { ProductionTrackingPoint_BookingStatusList, DataType.SelectionList },
            { ProductionTrackingPoint_BookingStateList, DataType.SelectionList },
            { ProductionTrackingPoint_BookingDeliveredState, DataType.Boolean },
            { ProductionTrackingPoint_DateDeliveryRequired, DataType.Date },
            { ProductionTrackingPoint_DateInvoiceCreated, DataType.Date },
            { ProductionTrackingPoint_DateInvoiceSent, DataType.Date },
            { ProductionTrackingPoint_DateInvoicePaid, DataType.Date },
        };

        #endregion Private Data Members

        #region Public methods

        #region Base Production Tracking Point Methods

        /// <summary>
        /// Builds an unsaved entry from the facility's Id and the given definition, state and
        /// schedule. The facility must be non-null because its Id is read directly.
        /// ProductionTrackingPointId and the custom options keep their defaults.
        /// </summary>
        public static TrackingPointFacility CreateTrackingPointFacility(Facility facility, TrackingPointDefinition trackingPointDefinition, bool isActive, Guid workDayScheduleId)
        {
            return new TrackingPointFacility
            {
                FacilityId = facility.Id,
                TrackingPointDefinition = trackingPointDefinition,
                IsActive = isActive,
                WorkDayScheduleId = workDayScheduleId
            };
        }

        #endregion Base Production Tracking Point Methods

        #region Custom Production Tracking Options Methods

        /// <summary>
        /// Determines which options are valid for the given production tracking point id.
        /// </summary>
        public static void GetValidOptionsForProductionTrackingPointId(Guid productionTrackingPointId, out bool checkboxIsValid, out bool dateTimeIsValid, out bool selectionListIsValid, out bool textEntryIsValid)
        {
            // All four flags start false, so an id matched by none of the branches below reports
            // no valid option.
            checkboxIsValid = false;
            dateTimeIsValid = false;
            selectionListIsValid = false;
            textEntryIsValid = false;

            // This test is separate from the else-if chain that follows. Because
            // DateDeliveryRequested matches nothing in that chain, the two flags set here remain
            // as they are.
            if (productionTrackingPointId == ProductionTrackingPoint_DateDeliveryRequested)
            {
                checkboxIsValid = true;
                dateTimeIsValid = true;
            }

            // All Date and Boolean points from the map, plus the two task-complete custom ids,
            // allow the checkbox and the date. For example, AtSaw yields checkbox true, date true,
            // selection false, text false.
            if (productionTrackingPointId == ProductionTrackingPoint_DateDeliveryScheduled ||
                productionTrackingPointId == ProductionTrackingPoint_DateDeliveryRequired ||
                productionTrackingPointId == ProductionTrackingPoint_DateInvoiceCreated ||
                productionTrackingPointId == ProductionTrackingPoint_DateInvoiceSent ||
                productionTrackingPointId == ProductionTrackingPoint_DateInvoicePaid)
            {
                checkboxIsValid = true;
                dateTimeIsValid = true;
            }

            else if (productionTrackingPointId == ProductionTrackingPoint_LoadedToMVP)
            {
                checkboxIsValid = true;
                dateTimeIsValid = true;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_ReleaseToShop)
            {
                checkboxIsValid = true;
                dateTimeIsValid = true;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_AtSaw)
            {
                checkboxIsValid = true;
                dateTimeIsValid = true;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_SawComplete)
            {
                checkboxIsValid = true;
                dateTimeIsValid = true;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_AtTable)
            {
                checkboxIsValid = true;
                dateTimeIsValid = true;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_DeliveryOrderComplete)
            {
                checkboxIsValid = true;
                dateTimeIsValid = true;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_BookingDate)
            {
                checkboxIsValid = true;
                dateTimeIsValid = true;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_BookingStatusList)
            {
                // The two booking list points allow the date and a selection list but not the
                // checkbox.
                dateTimeIsValid = true;
                selectionListIsValid = true;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_BookingStateList)
            {
                dateTimeIsValid = true;
                selectionListIsValid = true;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_BookingDeliveredState)
            {
                checkboxIsValid = true;
                dateTimeIsValid = true;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_CustomTrackingOption_TaskComplete1)
            {
                checkboxIsValid = true;
                dateTimeIsValid = true;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_CustomTrackingOption_TaskComplete2)
            {
                checkboxIsValid = true;
                dateTimeIsValid = true;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_CustomTrackingOption_Selection1)
            {
                // Selection custom ids allow only the selection list. TextEntry below allows only
                // text entry.
                selectionListIsValid = true;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_CustomTrackingOption_Selection2)
            {
                selectionListIsValid = true;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_CustomTrackingOption_TextEntry)
            {
                textEntryIsValid = true;
            }
        }


        /// <summary>
        /// Translates a custom tracking option id into its ProductionCustomTrackingOptions value
        /// through the out parameter. Every other id, including the built-in production points,
        /// yields Unknown.
        /// </summary>
        public static bool IsProductionTrackingPointIdACustomTrackingOption(Guid productionTrackingPointId, out ProductionCustomTrackingOptions customTrackingOption)
        {
            if (productionTrackingPointId == ProductionTrackingPoint_CustomTrackingOption_TaskComplete1)
            {
                customTrackingOption = ProductionCustomTrackingOptions.TaskComplete1;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_CustomTrackingOption_TaskComplete2)
            {
                customTrackingOption = ProductionCustomTrackingOptions.TaskComplete2;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_CustomTrackingOption_Selection1)
            {
                customTrackingOption = ProductionCustomTrackingOptions.Selection1;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_CustomTrackingOption_Selection2)
            {
                customTrackingOption = ProductionCustomTrackingOptions.Selection2;
            }
            else if (productionTrackingPointId == ProductionTrackingPoint_CustomTrackingOption_TextEntry)
            {
                customTrackingOption = ProductionCustomTrackingOptions.TextEntry;
            }
            else
            {
                customTrackingOption = ProductionCustomTrackingOptions.Unknown;
            }

            // Unknown is not greater than itself, so an unmatched id returns false. For example,
            // passing ProductionTrackingPoint_AtSaw sets Unknown and returns false.
            return customTrackingOption > ProductionCustomTrackingOptions.Unknown;
        }

        #endregion Custom Production Tracking Options Methods

        #endregion Public methods

        #region Public Overrides


        /// <summary>
        /// Insert and update apply the same rule set. An empty list means the entity passes.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            return CheckForValidConfiguration(entity);
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            return CheckForValidConfiguration(entity);
        }

        /// <summary>
        /// The masterContainerType argument is ignored. Facility is always reported as the only
        /// parent type.
        /// </summary>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new[] { typeof(Facility) };
        }

        #endregion Public Overrides

        #region Private Methods

        /// <summary>
        /// Requires that the definition shows the display control matching the data type of the
        /// assigned production tracking point. Returns an empty list when the entity is not a
        /// TrackingPointFacility, when no point is assigned, or when the point is not in the data
        /// type map.
        /// </summary>
        public List<BrokenRule> IsProductionTrackingPointValid(BaseEntity entity)
        {
            var brokenRules = new List<BrokenRule>();
            // A non-TrackingPointFacility entity turns the "as" cast into null, which is handled
            // by returning no rules rather than by throwing.
            var trackingPointFacility = entity as TrackingPointFacility;
            if (trackingPointFacility == null)
            {
                return brokenRules;
            }

            if (trackingPointFacility.ProductionTrackingPointId.HasValue)
            {
                Guid productionTrackingPointId = trackingPointFacility.ProductionTrackingPointId.Value;
                // Null here means a custom option id or an unlisted id, and the whole check below
                // is skipped.
                DataType? productionTrackingPointDataType = GetProductionTrackingPointDataType(productionTrackingPointId);
                if (productionTrackingPointDataType.HasValue)
                {
                    // TrackingPointDefinition must be set past this point, since its properties
                    // are read without a null check.
                    bool displayOptionIsEnabled = true;
                    string message = string.Empty;
                    switch (productionTrackingPointDataType.Value)
                    {
                        case DataType.Boolean:
                            displayOptionIsEnabled = trackingPointFacility.TrackingPointDefinition.IsCompletedShown;
                            message = TrackingPointDefinitionProductionTrackingPointCheckBoxOptionRequired;
                            break;
                        case DataType.Date:
                            displayOptionIsEnabled = trackingPointFacility.TrackingPointDefinition.IsDateShown;
                            message = TrackingPointDefinitionProductionTrackingPointDateOptionRequired;
                            break;
                        case DataType.SelectionList:
                            // A selection list counts only when it is shown and a category is
                            // chosen. For example, IsSelectionListShown true with
                            // SelectionListCategoryId null still breaks the rule.
                            displayOptionIsEnabled = trackingPointFacility.TrackingPointDefinition.IsSelectionListShown && trackingPointFacility.TrackingPointDefinition.SelectionListCategoryId.HasValue;
                            message = TrackingPointDefinitionProductionTrackingPointSelectionListOptionRequired;
                            break;
                        // An unexpected data type leaves the message empty, so the condition below
                        // adds no rule even though displayOptionIsEnabled is false.
                        default:
                            displayOptionIsEnabled = false;
                            break;
                    }

                    if (!displayOptionIsEnabled && !string.IsNullOrEmpty(message))
                    {
                        // The rule is tied to ProductionTrackingPointId. Its two arguments are the
                        // selection list text that the application selection list manager returns
                        // for the point id, and the definition name.
                        brokenRules.Add(new BrokenRule(entity, "ProductionTrackingPointId",
                            message,
                            new List<string>
                            {
                                ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>().GetApplicationSelectionListValue(productionTrackingPointId),
                                trackingPointFacility.TrackingPointDefinition.Name
                            }));
                    }
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Checks the flag combination in ProductionCustomTrackingOptions. Each pair of
        /// task-complete options and each pair of selection options may have at most one member
        /// set, and each set option needs its control shown on the definition. A null or
        /// non-matching entity returns an empty list.
        /// </summary>
        public List<BrokenRule> AreProductionCustomTrackingOptionsValid(BaseEntity entity)
        {
            var brokenRules = new List<BrokenRule>();
            var trackingPointFacility = entity as TrackingPointFacility;
            if (trackingPointFacility == null)
            {
                return brokenRules;
            }

            // When both task-complete flags are set, only the one-allowed rule is added, and the
            // checkbox requirement in the else branch is not checked. For example, TaskComplete1 |
            // TaskComplete2 with IsCompletedShown false gives a single rule.
            if (trackingPointFacility.ProductionCustomTrackingOptions.HasFlag(ProductionCustomTrackingOptions.TaskComplete1) &&
                trackingPointFacility.ProductionCustomTrackingOptions.HasFlag(ProductionCustomTrackingOptions.TaskComplete2))
            {
                brokenRules.Add(new BrokenRule(entity, "ProductionCustomTrackingOptions",
                    TrackingPointDefinitionProductionTrackingOptionsOnlyOneTaskCompleteOptionAllowed,
                    new List<string>
                    {
                        trackingPointFacility.TrackingPointDefinition.Name
                    }));
            }
            else if (trackingPointFacility.ProductionCustomTrackingOptions.HasFlag(ProductionCustomTrackingOptions.TaskComplete1) ||
                trackingPointFacility.ProductionCustomTrackingOptions.HasFlag(ProductionCustomTrackingOptions.TaskComplete2))
            {
                // A single task-complete option needs the completed checkbox shown on the
                // definition.
                if (!trackingPointFacility.TrackingPointDefinition.IsCompletedShown)
                {
                    brokenRules.Add(new BrokenRule(entity, "ProductionCustomTrackingOptions",
                        TrackingPointDefinitionProductionTrackingOptionsCheckBoxOptionRequired,
                        new List<string>
                        {
                            trackingPointFacility.TrackingPointDefinition.Name
                        }));
                }
            }

            // The selection pair is checked independently of the task-complete pair, so one entity
            // can collect rules from both.
            if (trackingPointFacility.ProductionCustomTrackingOptions.HasFlag(ProductionCustomTrackingOptions.Selection1) &&
                trackingPointFacility.ProductionCustomTrackingOptions.HasFlag(ProductionCustomTrackingOptions.Selection2))
            {
                brokenRules.Add(new BrokenRule(entity, "ProductionCustomTrackingOptions",
                    TrackingPointDefinitionProductionTrackingOptionsOnlyOneSelectionOptionAllowed,
                    new List<string>
                    {
                        trackingPointFacility.TrackingPointDefinition.Name
                    }));
            }
            else if (trackingPointFacility.ProductionCustomTrackingOptions.HasFlag(ProductionCustomTrackingOptions.Selection1) ||
                trackingPointFacility.ProductionCustomTrackingOptions.HasFlag(ProductionCustomTrackingOptions.Selection2))
            {
                // A single selection option fails if the list is hidden or has no category. For
                // example, TaskComplete1 | Selection2, with IsCompletedShown false and
                // SelectionListCategoryId null, yields two rules.
                if (!trackingPointFacility.TrackingPointDefinition.IsSelectionListShown || !trackingPointFacility.TrackingPointDefinition.SelectionListCategoryId.HasValue)
                {
                    brokenRules.Add(new BrokenRule(entity, "ProductionCustomTrackingOptions",
                        TrackingPointDefinitionProductionTrackingOptionsSelectionListOptionRequired,
                        new List<string>
                        {
                            trackingPointFacility.TrackingPointDefinition.Name
                        }));
                }
            }

            // TextEntry has no partner option, so the only requirement is that text entry is
            // shown.
            if (trackingPointFacility.ProductionCustomTrackingOptions.HasFlag(ProductionCustomTrackingOptions.TextEntry) &&
                !trackingPointFacility.TrackingPointDefinition.IsTextEntryShown)
            {
                brokenRules.Add(new BrokenRule(entity, "ProductionCustomTrackingOptions",
                    TrackingPointDefinitionProductionTrackingOptionsTextEntryOptionRequired,
                    new List<string>
                    {
                        trackingPointFacility.TrackingPointDefinition.Name
                    }));
            }

            return brokenRules;
        }

        /// <summary>
        /// Builds one list with the production tracking point rules first and the custom option
        /// rules after them. Both checks always run, so every broken rule is reported at once.
        /// </summary>
        private List<BrokenRule> CheckForValidConfiguration(BaseEntity entity)
        {
            var brokenRules = new List<BrokenRule>();
            brokenRules.AddRange(IsProductionTrackingPointValid(entity));
            brokenRules.AddRange(AreProductionCustomTrackingOptionsValid(entity));
            return brokenRules;
        }

        /// <summary>
        /// Wraps the dictionary lookup so that an id not in the map becomes null rather than a
        /// default DataType value.
        /// </summary>
        private DataType? GetProductionTrackingPointDataType(Guid productionTrackingPointId)
        {
            if (_productionTrackingPointDataTypes.TryGetValue(productionTrackingPointId, out DataType dataType))
            { 
                return dataType;
            }
            return null;
        }

        #endregion
    }
}
