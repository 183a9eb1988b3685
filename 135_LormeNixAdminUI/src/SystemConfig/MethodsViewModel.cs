/*
 * View model for an admin screen that edits Methods. It loads every method sorted by name and
 * edits a working copy of the one selected. It also manages that copy's ordered list of attribute
 * conditions. The constructor builds one catalogue of attribute configurations: business
 * properties, numeric item-level user defined fields, and labor work type cost properties. The
 * catalogue is keyed by the pair (BusinessPropertyId, DynamicPropertyId), and
 * RefreshAttributeCollections filters it by the method's product category into the lists the view
 * binds to. A selection goes through CachedMethod, which keeps the list instance and sets Method
 * to a clone, except in AddNew mode. Validate runs BuildMethod before saving, and a successful
 * save or delete reloads everything through Refresh.
 */
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.Methods;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessLogic.VDXToModelTranslation;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.Methods;
using LormeNix.Common.BusinessManagers.Results;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.Resources;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.UI.View;
using LormeNix.EntityTypes;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Settings.Methods;
using LormeNix.Materials.ModelAccess;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace LormeNix.Admin.UI.SystemConfig
{
    using EntityType = LormeNix.EntityTypes.EntityType;

    /// <summary>
    /// Takes part in admin locking through LockingInfo, which is built with the methods locking id.
    /// </summary>
    public class MethodsViewModel
        : DeletableBaseViewModel,
        IAdminLockable
    {
        #region Fields

        private readonly ICommonDialogService _commonDialogService;
        /// <summary>
        /// Catalogue of every selectable attribute, keyed by its CompositeProperty pair.
        /// SetAttributeProperties looks attributes up here, and RefreshAttributeCollections filters
        /// its values.
        /// </summary>
        private readonly Dictionary<Tuple<Guid?, Guid?>, IMethodAttributeConfiguration> _attributes;
        /// <summary>
        /// This field initializer runs before the constructor body, so the material categories are
        /// loaded once for the life of the view model.
        /// </summary>
        private readonly IEnumerable<MaterialCategoryHandle> _materialCategories = Materials.API.MaterialApi.Definitions.GetMaterialCategories();
        /// <summary>
        /// Criteria offered per kind of attribute. General attributes get the criteria whose
        /// integer value is below 6, entity type attributes get only Equals and DoesNotEqual, and
        /// text attributes get every key of MethodTableCreator.Criteria.
        /// </summary>
        private readonly IEnumerable<QueryFilterCriterion> _allCriterias;
        private readonly IEnumerable<QueryFilterCriterion> _entityTypeCriterias;
        private readonly IEnumerable<QueryFilterCriterion> _textTypeCriterias;
        /// <summary>
        /// One collection instance, cleared and refilled by UpdateCurrentMethodContexts, so the
        /// view's binding to MethodContexts never needs a new reference.
        /// </summary>
        private readonly ObservableCollection<MethodContext> _methodContexts = new ObservableCollection<MethodContext>();

        private ObservableCollection<IMethodAttributeConfiguration> _availableAttributes;
        private ObservableCollection<IMethodAttributeConfiguration> _availableConditionAttributes;
        private IEnumerable<EntityType> _entityTypes;
        private readonly DelegateCommand _addConditionCommand;
        private readonly DelegateCommand _removeConditionCommand;
        private readonly DelegateCommand<MethodAttributeCondition> _moveUpCommand;
        private readonly DelegateCommand<MethodAttributeCondition> _moveDownCommand;
        private readonly DelegateCommand<Method> _selectedMethodChangedCommand;
        private readonly DelegateCommand _newMethodCommand;
        private readonly AdminLockingInfo _adminLockingInfo;
        private readonly DelegateCommand _selectedCategoryChangedCommand;
        private readonly DelegateCommand<MethodAttributeCondition> _selectedConditionAttributeChangedCommand;
        private readonly DelegateCommand<IMethodAttribute> _attributesChangedCommand;
        private readonly DelegateCommand _methodFunctionSelectionChangedCommand;
        private readonly DelegateCommand _servicesCategoryCheckedCommand;
        private readonly DelegateCommand _viewMethodUsageCommand;
        private readonly string[] _openParentheses;
        private readonly string[] _closeParentheses;
        private readonly string[] _yesNo;
        private ObservableCollection<Method> _methods;
        /// <summary>
        /// _method is the copy being edited and handed to the base class as the model.
        /// _cachedMethod is the instance held in Methods; outside AddNew mode the two are different
        /// objects.
        /// </summary>
        private Method _method;
        private MethodAttributeCondition _selectedMethodAttribute;
        private bool _isNameTextBoxFocused;
        private Method _cachedMethod;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Commands are created first, then the criteria lists, the attribute catalogue and the
        /// method list. The final RefreshAttributeCollections runs while _method is still null, so
        /// it only fills EntityTypes, and EntityTypeFilter lets every type through in that case.
        /// </summary>
        public MethodsViewModel(SavableViewModelDependencies dependencies, ICommonDialogService commonDialogService)
            : base(dependencies)
        {
            _commonDialogService = commonDialogService;
            _adminLockingInfo = new AdminLockingInfo(AdminLockingInfo.ConfigureMethodsLockingId);

            LaborCostCategoryService service = new();
            _openParentheses = service.GetOpenParentheses();
            _closeParentheses = service.GetCloseParentheses();
            _addConditionCommand = new DelegateCommand(AddCondition);
            _removeConditionCommand = new DelegateCommand(RemoveCondition);
            _moveUpCommand = new DelegateCommand<MethodAttributeCondition>(x => MoveCondition(x, true));
            _moveDownCommand = new DelegateCommand<MethodAttributeCondition>(x => MoveCondition(x, false));
            _newMethodCommand = new DelegateCommand(NewMethod);
            _selectedMethodChangedCommand = new DelegateCommand<Method>(SelectedMethodChanged);
            _selectedConditionAttributeChangedCommand = new DelegateCommand<MethodAttributeCondition>(MethodAttributeConditionChanged);
            _selectedCategoryChangedCommand = new DelegateCommand(RefreshAttributeCollections);
            _attributesChangedCommand = new DelegateCommand<IMethodAttribute>(AttributesCollectionChanged);
            _methodFunctionSelectionChangedCommand = new DelegateCommand(MethodFunctionSelectionChanged);
            _servicesCategoryCheckedCommand = new DelegateCommand(ServicesAltered);
            _viewMethodUsageCommand = new DelegateCommand(ViewMethodUsage);
            // The cast compares the enum's underlying integer, so for example a criterion with
            // value 5 is kept and one with value 6 is dropped.
            _allCriterias = from c in MethodTableCreator.Criteria.Keys
                            where (int)c < 6
                            select c;

            _yesNo = service.GetYesNo();

            _entityTypeCriterias = new QueryFilterCriterion[] { QueryFilterCriterion.Equals, QueryFilterCriterion.DoesNotEqual };

            _textTypeCriterias = MethodTableCreator.Criteria.Keys;
            // The three sources are merged and ordered by DisplayName before ToDictionary.
            // ToDictionary throws ArgumentException if two configurations share the same
            // CompositeProperty pair.
            _attributes = (from x in GetBusinessObjectProperties()
                                  .Concat(GetUserDefinedFieldProperties())
                                  .Concat(GetLaborWorkTypeProperties())
                                  .OrderBy(x => x.DisplayName)
                           select x).ToDictionary(x => x.CompositeProperty, x => x);

            _methods = new ObservableCollection<Method>(ManagerBCMapper.Instance.GetManagerBC<MethodManagerBC, Method>().GetAllItems().OfType<Method>().OrderBy(x => x.Name));

            // Starts with every context. UpdateCurrentMethodContexts narrows the list once a
            // method is set.
            foreach(MethodContext value in Enum.GetValues(typeof(MethodContext)))
            {
                _methodContexts.Add(value);
            }
            RefreshAttributeCollections();
        }

        #endregion Constructors

        #region Properties

        public Method Method
        {
            get => _method;
            private set
            {
                // The attribute lists and contexts are rebuilt before the notifications are
                // raised, so bound lists already match the new method's product category. The
                // first condition, or null when there are none, becomes the selected row.
                if (_method != value)
                {
                    // We have created a new values so we do not need existing validations.
                    Validator.RemoveDxGridRowValidation(null);
                    _method = value;
                    RefreshAttributeCollections();
                    UpdateCurrentMethodContexts();
                    OnPropertyChanged(() => Method);
                    OnPropertyChanged(() => ServicesChecked);
                    OnPropertyChanged(() => CompositeProperty);
                    SelectedMethodAttribute = _method?.AttributeConditions.FirstOrDefault();
                }
            }
        }

        public Method CachedMethod
        {
            get => _cachedMethod;
            private set
            {
                SetObject(ref _cachedMethod, value, nameof(CachedMethod));
                // In AddNew mode the new method itself is edited with no clone, so it is the same
                // object that sits in Methods. A null value passes straight through to Method.
                Method = value != null && Mode != Mode.AddNew ? (Method)_cachedMethod.Clone() : value;
            }
        }

        public Tuple<Guid?, Guid?> CompositeProperty
        {
            // With no method this returns (null, null) so the view still gets a pair to compare.
            get => _method == null ? Tuple.Create((Guid?)null, (Guid?)null) : Tuple.Create(Method.BusinessPropertyId, Method.DynamicPropertyId);
            set
            {
                if (value != CompositeProperty)
                {
                    // When the value or the method is null nothing is stored, but the change
                    // notification is still raised.
                    if (value != null && _method != null)
                    {
                        _method.BusinessPropertyId = value.Item1;
                        _method.DynamicPropertyId = value.Item2;
                    }
                    OnPropertyChanged(() => CompositeProperty);
                }
            }
        }

        public bool IsNameTextBoxFocused
        {
            get => _isNameTextBoxFocused;
            set => Set(ref _isNameTextBoxFocused, value, nameof(IsNameTextBoxFocused));
        }

        public AdminLockingInfo LockingInfo => _adminLockingInfo;

        public ObservableCollection<Method> Methods
        {
            get => _methods;
            private set => Set(ref _methods, value, nameof(Methods));
        }

        public IEnumerable<QueryFilterCriterion> ValidCriterias => _allCriterias;

        public IEnumerable<QueryFilterCriterion> EntityTypeValidCriterias => _entityTypeCriterias;

        public IEnumerable<QueryFilterCriterion> TextTypeValidCriterias => _textTypeCriterias;

        public IEnumerable<MaterialCategoryHandle> MaterialCategories => _materialCategories;

        public IEnumerable<EntityType> EntityTypes
        {
            get => _entityTypes;
            private set => Set(ref _entityTypes, value, nameof(EntityTypes));
        }

        public ICommand RemoveConditionCommand => _removeConditionCommand;

        public ICommand AddConditionCommand => _addConditionCommand;

        public ICommand SelectedCategoryChangedCommand => _selectedCategoryChangedCommand;

        public ICommand MoveUpCommand => _moveUpCommand;

        public ICommand MoveDownCommand => _moveDownCommand;

        public ICommand SelectedMethodChangedCommand => _selectedMethodChangedCommand;

        public ICommand AttributesChangedCommand => _attributesChangedCommand;

        public ICommand SelectedConditionAttributeChangedCommand => _selectedConditionAttributeChangedCommand;

        public ICommand NewMethodCommand => _newMethodCommand;

        public ICommand MethodFunctionSelectionChangedCommand => _methodFunctionSelectionChangedCommand;

        public ICommand ServicesCategoryCheckedCommand => _servicesCategoryCheckedCommand;

        public ICommand ViewMethodUsageCommand => _viewMethodUsageCommand;

        public string[] YesNo => _yesNo;

        public string[] OpenParentheses => _openParentheses;

        public string[] CloseParentheses => _closeParentheses;

        public ObservableCollection<IMethodAttributeConfiguration> AvailableAttributes
        {
            get => _availableAttributes;
            private set => Set(ref _availableAttributes, value, nameof(AvailableAttributes));
        }

        public ObservableCollection<IMethodAttributeConfiguration> AvailableConditionAttributes
        {
            get => _availableConditionAttributes;
            private set => Set(ref _availableConditionAttributes, value, nameof(AvailableConditionAttributes));
        }

        public MethodAttributeCondition SelectedMethodAttribute
        {
            get => _selectedMethodAttribute;
            set => SetObject(ref _selectedMethodAttribute, value, nameof(SelectedMethodAttribute));
        }

        /// <summary>
        /// Checks the Services flag, so it is also true when Services is combined with other
        /// category flags.
        /// </summary>
        public bool ServicesChecked => _method != null && _method.ProductCategory.HasFlag(MethodProductCategories.Services);

        public IList<MethodContext> MethodContexts => _methodContexts;

        #endregion Properties

        #region Methods

        /// <summary>
        /// An unsaved new method is removed from the list by Id, the mode returns to View, and the
        /// last method in the list is selected (null if the list is empty). In other modes the
        /// working copy is replaced with a fresh clone of the cached instance, which drops every
        /// edit.
        /// </summary>
        public override void DiscardChanges()
        {
            if (Mode == Mode.AddNew)
            {
                Methods.Remove(_methods.FirstOrDefault(m => m.Id == _method.Id));
                Mode = Mode.View;
                CachedMethod = Methods.LastOrDefault();
            }
            else
            {
                Method = (Method)_cachedMethod.Clone();
            }
        }

        public void Refresh()
        {
            // Reloads the list from the manager, then keeps the current selection by matching Id,
            // because the reloaded objects are new instances.
            Methods = new ObservableCollection<Method>(ManagerBCMapper.Instance.GetManagerBC<MethodManagerBC, Method>().GetAllItems().OfType<Method>().OrderBy(x => x.Name));

            Method selected = _method != null ? _methods.FirstOrDefault(x => x.Id == _method.Id) : null;

            // Mode must be View before CachedMethod is set so the setter clones the selection
            // instead of editing the list instance. If the old method is gone, the first method is
            // selected, or null if the list is empty.
            Mode = Mode.View;
            CachedMethod = selected ?? _methods.FirstOrDefault();
        }

        public override IList<BrokenRule> Validate()
        {
            IList<BrokenRule> brokenRules = base.Validate();

            // The method is only prepared for saving when base validation found no broken rules.
            // Its data type and condition order are therefore updated as a side effect of a
            // successful validation.
            if (!brokenRules.Any())
            {
                BuildMethod();
            }

            return brokenRules;
        }

        protected override object GetModel()
        {
            return _method;
        }

        /// <summary>
        /// On success the list is reloaded and MetadataHelper.BuildDynamicProperties(null) is
        /// called. base.PostSave runs whether or not the save failed.
        /// </summary>
        protected override void PostSave(ResultInfo info)
        {
            if (!info.HasError)
            {
                Refresh();

                MetadataHelper.BuildDynamicProperties(null);
            }
            base.PostSave(info);
        }

        /// <summary>
        /// The list is reloaded only when the delete succeeded, and the base result is returned
        /// unchanged.
        /// </summary>
        protected override ResultInfo DoDelete()
        {
            ResultInfo info = base.DoDelete();

            if (!info.HasError)
            {
                Refresh();
            }

            return info;
        }

        /// <summary>
        /// A new condition defaults to the first available condition attribute and is appended with
        /// ItemOrder equal to the current count; with three conditions it gets 3. It needs a
        /// current method and at least one available condition attribute, because First throws on
        /// an empty sequence.
        /// </summary>
        private void AddCondition()
        {
            MethodAttributeCondition condition = new()
            {
                BusinessPropertyId = _availableConditionAttributes.First().CompositeProperty.Item1,
                ItemOrder = _method.AttributeConditions.Count
            };
            _method.AttributeConditions.Add(condition);
            SelectedMethodAttribute = condition;
            HasChanges = true;
        }

        /// <summary>
        /// After removal, the row that moved into the freed index is selected. Removing index 1 of
        /// 3 leaves two rows and selects the new index 1. Removing index 2 of 3 selects the last
        /// row, and removing the only row selects null.
        /// </summary>
        private void RemoveCondition()
        {
            if (SelectedMethodAttribute != null)
            {
                Validator.RemoveDxGridRowValidation(SelectedMethodAttribute);
                int selectedIndex = _method.AttributeConditions.IndexOf(SelectedMethodAttribute);
                _method.AttributeConditions.RemoveAt(selectedIndex);
                SelectedMethodAttribute = _method.AttributeConditions.Count > selectedIndex ? _method.AttributeConditions[selectedIndex] : _method.AttributeConditions.LastOrDefault();
                HasChanges = true;
            }
        }

        /// <summary>
        /// IndexOf returns -1 for a condition not in the list, which both branches reject. Moving
        /// the first row up or the last row down does nothing. ItemOrder is not touched here;
        /// BuildMethod renumbers from list position.
        /// </summary>
        private void MoveCondition(MethodAttributeCondition attribute, bool moveUp)
        {
            int index = _method.AttributeConditions.IndexOf(attribute);
            if (moveUp && index > 0)
            {
                _method.AttributeConditions.Move(index, index - 1);
                HasChanges = true;
            }
            else if (!moveUp && index < _method.AttributeConditions.Count - 1 && index >= 0)
            {
                _method.AttributeConditions.Move(index, index + 1);
                HasChanges = true;
            }
        }

        /// <summary>
        /// Maps the method's product category to an entity type usage and keeps only types with
        /// that usage. The switch matches exact values, so any category not listed, including
        /// combined flags, maps to None. A null type or no current method lets the type through.
        /// </summary>
        private bool EntityTypeFilter(EntityType type)
        {
            if (type != null && _method != null)
            {
                EntityTypeUsageCategory category;
                switch (_method.ProductCategory)
                {
                    case MethodProductCategories.CustomerService: category = EntityTypeUsageCategory.Service; break;
                    case MethodProductCategories.Piece: category = EntityTypeUsageCategory.Piece; break;
                    case MethodProductCategories.Items: category = EntityTypeUsageCategory.Item; break;
                    default: category = EntityTypeUsageCategory.None; break;
                }

                return category == type.Usage;
            }

            return true;
        }

        /// <summary>
        /// The method's DataType comes from its own attribute lookup. The data types found for the
        /// conditions are discarded. Conditions are renumbered 0, 1, 2 in list order, so moves made
        /// with MoveCondition are saved.
        /// </summary>
        private void BuildMethod()
        {
            _method.DataType = SetAttributeProperties(_method);

            int order = 0;
            foreach (MethodAttributeCondition condition in _method.AttributeConditions)
            {
                SetAttributeProperties(condition);
                condition.ItemOrder = order++;
            }
        }

        /// <summary>
        /// The result defaults to Double. Conditions are looked up with a null dynamic id, so only
        /// business properties match them. Lookup methods skip the lookup entirely. When no
        /// catalogue entry matches, SourceType and BusinessObjectId stay unchanged and Double is
        /// returned.
        /// </summary>
        private DataType SetAttributeProperties(IMethodAttribute attribute)
        {
            DataType dataType = DataType.Double;

            Guid? udfId = null;
            bool isEntityTypeLookupMethod = false;

            if (attribute is Method method)
            {
                udfId = method.DynamicPropertyId;
                isEntityTypeLookupMethod = method.MethodFunction == MethodFunction.Lookup;
            }

            if (!isEntityTypeLookupMethod && _attributes.TryGetValue(Tuple.Create(attribute.BusinessPropertyId, udfId), out var attrib))
            {
                attribute.SourceType = attrib.SourceType;
                attribute.BusinessObjectId = attrib.BusinessObjectId;
                dataType = attrib.DataType;
            }

            return dataType;
        }

        /// <summary>
        /// When there are unsaved changes and CancelChanges returns true, the switch is abandoned.
        /// Raising CachedMethod then pushes the previous selection back to the view.
        /// </summary>
        private void SelectedMethodChanged(Method method)
        {
            if (method != CachedMethod)
            {
                if (HasChanges && CancelChanges())
                {
                    OnPropertyChanged(() => CachedMethod);
                    return;
                }

                CachedMethod = method;
                OnPropertyChanged(() => ServicesChecked);
            }
        }

        private void MethodAttributeConditionChanged(MethodAttributeCondition methodAttribute)
        {
            // A right-hand value that parses as a GUID is cleared, unless the condition's
            // attribute is the component item entity type property or the piece material
            // categories property.
            if (methodAttribute != null
                && methodAttribute.VariableRight != null
                && new GuidConverter().IsValid(methodAttribute.VariableRight)
                && methodAttribute.BusinessPropertyId != Metadata.ComponentItemBusinessPropertyEntityTypeId
                && methodAttribute.BusinessPropertyId != Metadata.PieceBusinessPropertyMaterialCategoriesId)
            {
                methodAttribute.VariableRight = string.Empty;
            }
        }

        private void RefreshAttributeCollections()
        {
            if (_method != null)
            {
                // The second argument of MethodAttributeFilter is false for the method's own
                // attribute list and true for the condition attribute list. Both use the current
                // product category.
                AvailableAttributes = new ObservableCollection<IMethodAttributeConfiguration>(_attributes.Values.Where(v => v.MethodAttributeFilter(_method.ProductCategory, false)));

                AvailableConditionAttributes = new ObservableCollection<IMethodAttributeConfiguration>(_attributes.Values.Where(i => i.MethodAttributeFilter(_method.ProductCategory, true)));
            }

            // The Where query is deferred, so EntityTypeFilter runs each time the view enumerates
            // EntityTypes, using whatever _method is at that time.
            EntityTypes = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetDefinedEntityTypes().Where(x => EntityTypeFilter(x));
        }

        private void NewMethod()
        {
            // Goes ahead when there are no changes, or when CancelChanges returns false. The new
            // method starts in the Items category with IncludePly off.
            if (!HasChanges || !CancelChanges())
            {
                // AddNew is set before CachedMethod so the setter edits the new instance directly
                // and does not clone it. HasChanges is set so the unsaved entry counts as pending
                // and DiscardChanges can remove it.
                Mode = Mode.AddNew;
                Method method = new()
                {
                    ProductCategory = MethodProductCategories.Items,
                    IncludePly = false
                };

                Methods.Add(method);
                CachedMethod = method;
                IsNameTextBoxFocused = true;
                HasChanges = true;
            }
        }

        private void AttributesCollectionChanged(IMethodAttribute attribute)
        {
            // A Lookup method keeps no property ids. For other functions, ids that are not in the
            // current attribute list are reset to the first available entry, which throws if the
            // list is empty. Conditions are compared with a null dynamic id, matching how
            // SetAttributeProperties looks them up.
            if (attribute is Method method)
            {
                if (method.MethodFunction == MethodFunction.Lookup)
                {
                    method.BusinessPropertyId = null;
                    method.DynamicPropertyId = null;
                }
                else if (!_availableAttributes.Any(x => x.CompositeProperty.Equals(Tuple.Create(method.BusinessPropertyId, method.DynamicPropertyId))))
                {
                    method.BusinessPropertyId = _availableAttributes.First().CompositeProperty.Item1;
                    method.DynamicPropertyId = _availableAttributes.First().CompositeProperty.Item2;
                }
            }
            else if (attribute is MethodAttributeCondition condition)
            {
                if (!_availableConditionAttributes.Any(x => x.CompositeProperty.Equals(Tuple.Create(condition.BusinessPropertyId, (Guid?)null))))
                {
                    condition.BusinessPropertyId = _availableConditionAttributes.First().CompositeProperty.Item1;
                }
            }
        }

        /// <summary>
        /// Creates method attribute configurations for all active numeric item level User Defined Fields.
        /// </summary>
        /// <returns>User Defined Field method attributes.</returns>
        private static IEnumerable<IMethodAttributeConfiguration> GetUserDefinedFieldProperties()
        {
            // The query is deferred; it is enumerated when the constructor builds the attribute
            // dictionary.
            return (from udf in ManagerBCMapper.Instance.GetManagerBC<UserDefinedFieldManagerBC, UserDefinedField>().GetAllItems().OfType<UserDefinedField>()
                    where udf.IsActiveForSystem && udf.BusinessObjectType == UserDefinedFieldLevel.Item && IsNumericUserDefinedField(udf)
                    select new UserDefinedFieldMethodAttributeConfiguration(udf));
        }

        /// <summary>
        /// Checks whether the UDF datatype resolves to a numeric value.
        /// </summary>
        /// <param name="udf">The User Defined Field to check.</param>
        /// <returns>True if the data type is numeric.</returns>
        private static bool IsNumericUserDefinedField(UserDefinedField udf)
        {
            switch (udf.DataType)
            {
                case DataType.Double:
                case DataType.Float:
                case DataType.Int:
                case DataType.Long:
                case DataType.MaterialThickness:
                case DataType.Int16:
                    return true;

                // A UDF typed as another UDF counts as numeric only when its resolved type is
                // Double. Other numeric resolved types, such as Int, are rejected here.
                case DataType.UserDefinedField:
                    return DataTypeEntityUtilities.GetActualDataType(udf).GetValueOrDefault() == DataType.Double;
            }

            return false;
        }

        /// <summary>
        /// Creates method attribute configurations for all available Business Properties.
        /// </summary>
        /// <returns>Business Property method attributes.</returns>
        private static IEnumerable<IMethodAttributeConfiguration> GetBusinessObjectProperties()
        {
            // Hidden and Enum properties are dropped for every business object. Strings are
            // allowed for items only for the item description. Component items, pieces and
            // component attributes drop all strings, while transaction services keep string
            // properties.
            BusinessObjectMetadata[] metadatas = Metadata.Instance.Entities.OfType<BusinessObjectMetadata>().ToArray();

            var result = metadatas.FirstOrDefault(c => c.Id == Metadata.BusinessObjectItem).Properties.Where(p => !p.Hide && (!p.DataType.Equals(typeof(string)) || p.Id == Metadata.ItemBusinessPropertyItemDescription) && !p.DataType.Equals(typeof(Enum)))
                .Concat(metadatas.FirstOrDefault(c => c.Id == Metadata.BusinessObjectComponentItem).Properties.Where(p => !p.Hide && !p.DataType.Equals(typeof(string)) && !p.DataType.Equals(typeof(Enum))))
                .Concat(metadatas.FirstOrDefault(c => c.Id == Metadata.BusinessObjectPiece).Properties.Where(p => !p.Hide && !p.DataType.Equals(typeof(string)) && !p.DataType.Equals(typeof(Enum))))
                .Concat(metadatas.FirstOrDefault(c => c.Id == Metadata.BusinessObjectTransactionService).Properties.Where(p => !p.Hide && !p.DataType.Equals(typeof(Enum))))
                .Select(x => new BusinessPropertyMethodAttributeConfiguration(x)).ToList();

            List<BusinessPropertyMetadata> metasAttributValues = metadatas.FirstOrDefault(c => c.Id == Metadata.BusinessObjectComponentAttributes).Properties.Where(p => !p.Hide && !p.DataType.Equals(typeof(string)) && !p.DataType.Equals(typeof(Enum))).ToList();
            result.AddRange(metasAttributValues.Select(r => new BusinessPropertyMethodAttributeConfiguration(r)));

            return result;
        }

        /// <summary>
        /// Creates method attribute configurations for all LaborWorkTypes configured for MaterialsLaborCosting.
        /// </summary>
        /// <returns>Generated LaborWorkTypeMethodAttributes.</returns>
        private static IEnumerable<IMethodAttributeConfiguration> GetLaborWorkTypeProperties()
        {
            // Each labor work type yields one configuration per matching property, so three work
            // types with both properties present give six entries.
            IEnumerable<BusinessPropertyMetadata> properties = Metadata.GetBusinessObjectMetadata(Metadata.BusinessObjectItemCostBreakdown)
                .Properties.Where(x => x.Id == Metadata.ItemCostBreakdownWorkUnitsProperty || x.Id == Metadata.ItemCostBreakdownUnitCostProperty);
            return ManagerBCMapper.Instance.GetManagerBC<LaborWorkTypeManagerBC, LaborWorkType>().GetAllItems().OfType<LaborWorkType>()
                .SelectMany(x => properties.Select(p => new LaborWorkTypeMethodAttributeConfiguration(x, p)));
        }

        private void MethodFunctionSelectionChanged()
        {
            // IncludePly is kept only for the Condition function and is switched off for every
            // other function.
            if (Method != null && Method.MethodFunction != MethodFunction.Condition)
            {
                Method.IncludePly = false;
            }
        }

        private void ServicesAltered()
        {
            if (_method != null)
            {
                // Toggles Services. Turning it off removes only that flag. Turning it on calls
                // ClearProductCategory first and then adds the flag. Both branches refresh the
                // attribute lists because they depend on the category.
                if (_method.ProductCategory.HasFlag(MethodProductCategories.Services))
                {
                    _method.ProductCategory &= ~MethodProductCategories.Services;
                    OnPropertyChanged(() => ServicesChecked);
                    RefreshAttributeCollections();
                }
                else
                {
                    _method.ClearProductCategory();
                    _method.ProductCategory |= MethodProductCategories.Services;
                    OnPropertyChanged(() => ServicesChecked);
                    RefreshAttributeCollections();
                }
            }

            // Runs even when there is no method, in which case it leaves the context list empty.
            UpdateCurrentMethodContexts();
        }

        private void UpdateCurrentMethodContexts()
        {
            // With Services set, only Always and AlwaysSubItems are offered. Otherwise every
            // context value is offered. With no method the list stays empty.
            _methodContexts.Clear();
            if (_method is not null)
            {
                if (_method.ProductCategory.HasFlag(MethodProductCategories.Services))
                {
                    _methodContexts.Add(MethodContext.Always);
                    _methodContexts.Add(MethodContext.AlwaysSubItems);
                }
                else
                {
                    foreach (MethodContext value in Enum.GetValues(typeof(MethodContext)))
                    {
                        _methodContexts.Add(value);
                    }
                }
            }
        }

        private void ViewMethodUsage()
        {
            // Passes the working copy, not the list instance, to the usage dialog.
            _commonDialogService.ShowMethodUsageDialog(Method);
        }

        #endregion Methods
    }
}
