/*
 * Holds the settings of a recost action run by a trigger configuration. There is a use-current
 * flag next to an optional id for each of these: the labor and material cost schemes, the tax,
 * discount and markup rate groups, and three wastage schemes. It also keeps item types, options, a
 * method, an effective date and employee, skill and job title values. Setting a flag through its
 * property clears the paired id whenever Set returns true, and a changed material cost scheme id
 * in turn clears the effective date. The constructors write fields directly and skip these
 * cascades, while Copy goes through the properties in an order that keeps the copied ids.
 */
using System;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    /// <summary>
    /// Represents a recost process action.
    /// </summary>
    public class RecostAction : ActionConfiguration
    {
        #region Fields

        /// <summary>
        /// This id is paired with the flag after it, and the same pattern holds for each id and
        /// flag pair below. The flag's setter can null the id, but setting an id never touches its
        /// flag.
        /// </summary>
        private Nullable<Guid> _laborCostSchemeId;
        private bool _useCurrentLaborCostScheme;
        private Nullable<Guid> _materialCostSchemeId;
        private bool _useCurrentMaterialCostScheme;
        private TrackedProducts _recostItemTypes;
        private RecostOptions _recostOptions;
        /// <summary>
        /// The MaterialCostSchemeId setter clears this date whenever that id changes, so code that
        /// sets both must set the scheme id first.
        /// </summary>
        private Nullable<DateTime> _materialCostEffectiveDate;
        private Nullable<Guid> _taxRateGroupId;
        private bool _useCurrentTaxRateGroup;
        private Nullable<Guid> _discountRateGroupId;
        private bool _useCurrentDiscountRateGroup;
        private Nullable<Guid> _markupRateGroupId;
        private bool _useCurrentMarkupRateGroup;
        /// <summary>
        /// The three wastage scheme ids have no constructor parameter, so a constructed action
        /// holds null for them whatever its flags say.
        /// </summary>
        private Nullable<Guid> _quantityRoundingWastageSchemeId;
        private bool _useCurrentQuantityRoundingWastageScheme;
        private Nullable<Guid> _lengthRoundingWastageSchemeId;
        private bool _useCurrentLengthRoundingWastageScheme;
        private Nullable<Guid> _costWastageSchemeId;
        private bool _useCurrentCostWastageScheme;
        private RecostMethod _recostMethod;
        /// <summary>
        /// Employee, skill and job title values have no flag and start no cascade.
        /// </summary>
        private Nullable<Guid> _employeesId;
        private Nullable<Guid> _skillsId;
        private string _jobTitle;
        #endregion

        #region Constructors
        /// <summary>
        /// Every use-current flag starts true and every id starts null. Copy depends on these
        /// starting values, as traced there.
        /// </summary>
        public RecostAction()
        {
            _useCurrentLaborCostScheme = true;
            _useCurrentMaterialCostScheme = true;
            _useCurrentTaxRateGroup = true;
            _useCurrentDiscountRateGroup = true;
            _useCurrentMarkupRateGroup = true;
            _useCurrentQuantityRoundingWastageScheme = true;
            _useCurrentLengthRoundingWastageScheme = true;
            _useCurrentCostWastageScheme = true;
            // RecostItemTypes and RecostOptions are left at their enum default value.
            _recostMethod = RecostMethod.RecalculateCostAndSellingPrice;
        }

        /// <summary>
        /// The constructor writes fields directly, so none of the clearing cascades run. Flag and
        /// id pairs are stored exactly as given; those left out take a new action's defaults.
        /// </summary>
        public RecostAction(long configureTriggers_Id, bool useCurrentLaborCostScheme, Nullable<Guid> laborCostSchemesId, bool useCurrentMaterialCostScheme, Nullable<Guid> materialCostSchemeId, TrackedProducts recostItemTypes, RecostOptions recostOptions, Nullable<DateTime> costEffectiveDate, bool useCurrentTaxRateGroup = true, Nullable<Guid> taxRateGroupId = null, bool useCurrentDiscountRateGroup = true, Nullable<Guid> discountRateGroupId = null, bool useCurrentMarkupRateGroup = true, Nullable<Guid> markupRateGroupId = null, bool useCurrentQuantityRoundingWastageScheme = true, bool useCurrentLengthRoundingWastageScheme = true, bool useCurrentCostWastageScheme = true, RecostMethod recostMethod = RecostMethod.RecalculateCostAndSellingPrice, Nullable<Guid> employeesId = null, Nullable<Guid> skillsId = null, string jobTitle = null)
        {
            // Copy does not carry this database id over to the new action.
            TriggerConfigurationDatabaseId = configureTriggers_Id;
            _useCurrentLaborCostScheme = useCurrentLaborCostScheme;
            _laborCostSchemeId = laborCostSchemesId;
            _useCurrentMaterialCostScheme = useCurrentMaterialCostScheme;
            _materialCostSchemeId = materialCostSchemeId;
            _recostItemTypes = recostItemTypes;
            _recostOptions = recostOptions;
            // The date is stored even when materialCostSchemeId is null, because no setter runs
            // here to clear it.
            _materialCostEffectiveDate = costEffectiveDate;
            _taxRateGroupId = taxRateGroupId;
            _useCurrentTaxRateGroup = useCurrentTaxRateGroup;
            _discountRateGroupId = discountRateGroupId;
            _useCurrentDiscountRateGroup = useCurrentDiscountRateGroup;
            _markupRateGroupId = markupRateGroupId;
            _useCurrentMarkupRateGroup = useCurrentMarkupRateGroup;
            _useCurrentQuantityRoundingWastageScheme = useCurrentQuantityRoundingWastageScheme;
            _useCurrentLengthRoundingWastageScheme = useCurrentLengthRoundingWastageScheme;
            _useCurrentCostWastageScheme = useCurrentCostWastageScheme;
            _recostMethod = recostMethod;
            _employeesId = employeesId;
            _skillsId = skillsId;
            _jobTitle = jobTitle;

        }
        #endregion

        #region Public Properties

        public Nullable<Guid> LaborCostSchemeId
        {
            get { return _laborCostSchemeId; }
            // Writing this id leaves UseCurrentLaborCostScheme unchanged, so an id set while the
            // flag is true is wiped as soon as the flag changes. Set the flag before the id.
            set { Set(ref _laborCostSchemeId, value, CommonProperties.LaborCostSchemeId); }
        }
        public bool UseCurrentLaborCostScheme
        {
            get { return _useCurrentLaborCostScheme; }
            // The id is cleared on a change in either direction whenever Set returns true. A
            // caller choosing a specific scheme must therefore set the flag to false first and the
            // id second.
            set { if (Set(ref _useCurrentLaborCostScheme, value, CommonProperties.UseCurrentLaborCostScheme)) LaborCostSchemeId = null; }
        }
        public Nullable<Guid> MaterialCostSchemeId
        {
            get { return _materialCostSchemeId; }
            // A changed scheme id clears MaterialCostEffectiveDate. This also runs when
            // UseCurrentMaterialCostScheme clears the id, giving a two-step cascade from flag to
            // id to date.
            set { if (Set(ref _materialCostSchemeId, value, CommonProperties.MaterialCostSchemeId)) MaterialCostEffectiveDate = null; }
        }
        public bool UseCurrentMaterialCostScheme
        {
            get { return _useCurrentMaterialCostScheme; }
            // Example: with the flag false, id S and date D, setting the flag to true nulls S.
            // That is a change to the id, so D is nulled as well.
            set { if (Set(ref _useCurrentMaterialCostScheme, value, CommonProperties.UseCurrentMaterialCostScheme)) MaterialCostSchemeId = null; }
        }
        public TrackedProducts RecostItemTypes
        {
            get { return _recostItemTypes; }
            set { Set(ref _recostItemTypes, value, CommonProperties.RecostItemTypes); }
        }
        public RecostOptions RecostOptions
        {
            get { return _recostOptions; }
            set { Set(ref _recostOptions, value, CommonProperties.RecostOptions); }
        }
        public Nullable<DateTime> MaterialCostEffectiveDate
        {
            get { return _materialCostEffectiveDate; }
            set { Set(ref _materialCostEffectiveDate, value, CommonProperties.MaterialCostEffectiveDate); }
        }
        public Nullable<Guid> TaxRateGroupId
        {
            get { return _taxRateGroupId; }
            set { Set(ref _taxRateGroupId, value, CommonProperties.TaxRateGroupId); }
        }
        public bool UseCurrentTaxRateGroup
        {
            get { return _useCurrentTaxRateGroup; }
            // Same pattern as the labor pair: when Set returns true, TaxRateGroupId becomes null.
            set { if (Set(ref _useCurrentTaxRateGroup, value, CommonProperties.UseCurrentTaxRateGroup)) TaxRateGroupId = null; }
        }
        public Nullable<Guid> DiscountRateGroupId
        {
            get { return _discountRateGroupId; }
            set { Set(ref _discountRateGroupId, value, CommonProperties.DiscountRateGroupId); }
        }
        public bool UseCurrentDiscountRateGroup
        {
            get { return _useCurrentDiscountRateGroup; }
            // The discount rate group id is cleared the same way whenever this flag changes.
            set { if (Set(ref _useCurrentDiscountRateGroup, value, CommonProperties.UseCurrentDiscountRateGroup)) DiscountRateGroupId = null; }
        }
        public Nullable<Guid> MarkupRateGroupId
        {
            get { return _markupRateGroupId; }
            set { Set(ref _markupRateGroupId, value, CommonProperties.MarkupRateGroupId); }
        }
        public bool UseCurrentMarkupRateGroup
        {
            get { return _useCurrentMarkupRateGroup; }
            // The markup rate group id is cleared the same way whenever this flag changes.
            set { if (Set(ref _useCurrentMarkupRateGroup, value, CommonProperties.UseCurrentMarkupRateGroup)) MarkupRateGroupId = null; }
        }
        public Nullable<Guid> QuantityRoundingWastageSchemeId
        {
            get { return _quantityRoundingWastageSchemeId; }
            set { Set(ref _quantityRoundingWastageSchemeId, value, CommonProperties.QuantityRoundingWastageSchemeId); }
        }
        public bool UseCurrentQuantityRoundingWastageScheme
        {
            get { return _useCurrentQuantityRoundingWastageScheme; }
            set
            {
                // Because the constructor takes no wastage scheme id, this property setter and the
                // id setter are the only shown ways to give the pair an id.
                if (Set(ref _useCurrentQuantityRoundingWastageScheme, value, CommonProperties.UseCurrentQuantityRoundingWastageScheme))
                    QuantityRoundingWastageSchemeId = null;
            }
        }
        public Nullable<Guid> LengthRoundingWastageSchemeId
        {
            get { return _lengthRoundingWastageSchemeId; }
            set { Set(ref _lengthRoundingWastageSchemeId, value, CommonProperties.LengthRoundingWastageSchemeId); }
        }
        public bool UseCurrentLengthRoundingWastageScheme
        {
            get { return _useCurrentLengthRoundingWastageScheme; }
            // The length rounding wastage scheme id is cleared the same way whenever this flag
            // changes.
            set { if (Set(ref _useCurrentLengthRoundingWastageScheme, value, CommonProperties.UseCurrentLengthRoundingWastageScheme)) LengthRoundingWastageSchemeId = null; }
        }
        public Nullable<Guid> CostWastageSchemeId
        {
            get { return _costWastageSchemeId; }
            set { Set(ref _costWastageSchemeId, value, CommonProperties.CostWastageSchemeId); }
        }
        public bool UseCurrentCostWastageScheme
        {
            get { return _useCurrentCostWastageScheme; }
            // The cost wastage scheme id is cleared the same way whenever this flag changes.
            set { if (Set(ref _useCurrentCostWastageScheme, value, CommonProperties.UseCurrentCostWastageScheme)) CostWastageSchemeId = null; }
        }
        public RecostMethod RecostMethod
        {
            get { return _recostMethod; }
            // RecostMethod has no cascade; a new action starts at RecalculateCostAndSellingPrice.
            set { Set(ref _recostMethod, value, CommonProperties.RecostMethod); }
        }
        public string JobTitle
        {
            get { return _jobTitle; }
            set { Set(ref _jobTitle, value, CommonProperties.JobTitle); }
        }
        public Nullable<Guid> SkillsId
        {
            get { return _skillsId; }
            set { Set(ref _skillsId, value, CommonProperties.SkillsId); }
        }
        public Nullable<Guid> EmployeesId
        {
            get { return _employeesId; }
            // The employee id, like the skill id and job title, is independent of the flag pairs.
            set { Set(ref _employeesId, value, CommonProperties.EmployeesId); }
        }
        #endregion

        #region Copiable Implementation
        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns></returns>
        public override ActionConfiguration Copy()
        {
            // Each flag is assigned before its id, and MaterialCostSchemeId before
            // MaterialCostEffectiveDate. Example: the source has UseCurrentLaborCostScheme false
            // and LaborCostSchemeId L. The new action starts at true, so the flag change nulls an
            // id that is already null, and then L is written and kept. In the reverse order, L
            // would be wiped. TriggerConfigurationDatabaseId and base fields are not copied.
            var copy = new RecostAction
                {
                    UseCurrentLaborCostScheme = UseCurrentLaborCostScheme, 
                    LaborCostSchemeId = LaborCostSchemeId, 
                    UseCurrentMaterialCostScheme = UseCurrentMaterialCostScheme, 
                    MaterialCostSchemeId = MaterialCostSchemeId, 
                    RecostItemTypes = RecostItemTypes, 
                    RecostOptions = RecostOptions, 
                    MaterialCostEffectiveDate = MaterialCostEffectiveDate, 
                    UseCurrentTaxRateGroup = UseCurrentTaxRateGroup, 
                    TaxRateGroupId = TaxRateGroupId, 
                    UseCurrentDiscountRateGroup = UseCurrentDiscountRateGroup, 
                    DiscountRateGroupId = DiscountRateGroupId, 
                    UseCurrentMarkupRateGroup = UseCurrentMarkupRateGroup, 
                    MarkupRateGroupId = MarkupRateGroupId, 
                    UseCurrentQuantityRoundingWastageScheme = UseCurrentQuantityRoundingWastageScheme, 
                    QuantityRoundingWastageSchemeId = QuantityRoundingWastageSchemeId, 
                    UseCurrentLengthRoundingWastageScheme = UseCurrentLengthRoundingWastageScheme, 
                    LengthRoundingWastageSchemeId = LengthRoundingWastageSchemeId, 
                    UseCurrentCostWastageScheme = UseCurrentCostWastageScheme, 
                    CostWastageSchemeId = CostWastageSchemeId, 
                    RecostMethod = RecostMethod, 
                    EmployeesId = EmployeesId,
                    SkillsId = SkillsId,
                    JobTitle = JobTitle
                };
            // Every copied member is an enum, bool, nullable value or string, so the copy holds no
            // mutable state shared with this instance.
            return copy;
        }
        #endregion
    }
}
