/*
 * Builds the property-grid data models for the selected design items, accepting only
 * VisualDesignItem and DesignStyle objects. GetDataModels turns each item into a list of
 * DesignItemPropertyModel through GetDesignPropertyDataModels. That method chooses the property
 * set by mode (live preview, format painter or normal), creates special models for line type,
 * named style and dynamic size properties, and links them to their fixed counterparts and hint
 * suppliers. With several items, only properties that are mergeable in every item survive, each
 * wrapped in a MergedDesignItemPropertyModel. The result is grouped into priority-sorted category
 * models, or sorted flat by display name; the static Release methods later unhook and dispose such
 * a result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Facade;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Factory responsible for creating data models used by the designer's Actipro designer pane.
    /// </summary>
    public class DesignItemDataFactory : IDataFactory
    {
        #region Fields

        /// <summary>
        /// Passed to the line type, named style and generic property models; nothing else in this
        /// class reads it.
        /// </summary>
        private readonly Boolean _namedStylesMode;
        /// <summary>
        /// May be null, and each use below is guarded: without it the normal design properties are
        /// used, format painter state is never set up and the categorized result is not stored
        /// anywhere.
        /// </summary>
        private readonly DesignerMainViewModel _mainViewModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignItemDataFactory" /> class.
        /// </summary>
        /// <param name="mainViewModel">The main view model.</param>
        /// <param name="namedStylesMode">if set to <c>true</c> [named styles mode].</param>
        public DesignItemDataFactory(DesignerMainViewModel mainViewModel = null, Boolean namedStylesMode = false)
        {
            _namedStylesMode = namedStylesMode;
            _mainViewModel = mainViewModel;
        }

        #endregion

        #region IDataFactory Members

        /// <summary>
        /// Gets the data models to be used for the given data.
        /// </summary>
        /// <param name="request">A request containing the data to be categorized.</param>
        /// <returns>The requested data models.</returns>
        public IList<IDataModel> GetDataModels(IDataFactoryRequest request)
        {
            // A null or empty request yields null rather than an empty list.
            if (request.DataObjects == null || (request.DataObjects.Any() == false))
            {
                return null;
            }

            Object[] dataObjects = request.DataObjects.ToArray();
            // A lone object that is not an ObservableItem yields null at once.
            if (dataObjects.Length == 1 && !(dataObjects[0] is ObservableItem))
                return null;

            // Only the first object is checked up front; later objects that are not design items
            // are skipped silently in the loop below.
            if(ValueToDesignItem(dataObjects[0]) == null)
                return null;

            // Sized for every object, but only the first marshalIndex slots are filled, so the
            // slots after them stay null and the code below never reads past marshalIndex.
            List<DesignItemPropertyModel>[] dataModels = new List<DesignItemPropertyModel>[dataObjects.Length];
            Int32 marshalIndex = 0;
            foreach (Object value in dataObjects)
            {
                BaseDesignItem item = ValueToDesignItem(value);
                if (item != null)
                {
                    dataModels[marshalIndex] = GetDesignPropertyDataModels(item, request);
                    ++marshalIndex;
                }
            }

            if (marshalIndex == 0)
                    return null;

            List<DesignItemPropertyModel> allDataModels;

            // A single item uses its own list unchanged, so non-mergeable properties are kept
            // here, unlike in the multi-item path.
            if (marshalIndex == 1)
            {
                allDataModels = dataModels[0];
            }
            else
            {
                Int32 mergedPropertyModelSequence = 0;
                allDataModels = new List<DesignItemPropertyModel>();
                // The first item's properties drive the merge, so a property found only in later
                // items is dropped. For example, with items A {Width, Font} and B {Width}, only
                // Width survives, and only if it is mergeable in both.
                foreach (DesignItemPropertyModel dataModel in dataModels[0])
                {
                    Boolean match = true;
                    List<DesignItemPropertyModel> mergeCandidates = new List<DesignItemPropertyModel>();
                    if (dataModel.IsMergeable)
                    {
                        mergeCandidates.Add(dataModel);
                        for (Int32 index = 1; index < marshalIndex; index++)
                        {
                            // FindInList matches on ValueType and NameKey together and returns the
                            // first hit in that item's list.
                            DesignItemPropertyModel dataModelToMerge = FindInList(dataModel, dataModels[index]) as DesignItemPropertyModel;
                            if (dataModelToMerge == null || (dataModelToMerge.IsMergeable == false))
                            {
                                match = false;
                                break;
                            }
                            mergeCandidates.Add(dataModelToMerge);
                        }

                        if (match == true)
                        {
                            // Merged models are numbered 0, 1, 2… in the first item's order; this
                            // sequence is the last tie-breaker in the priority sort.
                            allDataModels.Add(new MergedDesignItemPropertyModel(mergeCandidates, mergedPropertyModelSequence++));
                        }
                    }
                }
            }

            if (request.IsCategorized)
            {
                // The list is sorted by category, then priority, then sequence, so each category
                // receives its children already in display order.
                allDataModels.Sort(CompareDesignItemPropertyModelPriorities);

                Dictionary<String, DesignItemCategoryModel> categories = new Dictionary<String, DesignItemCategoryModel>();
                foreach (DesignItemPropertyModel propertyModel in allDataModels)
                {
                    // A null or empty category falls into the request's misc category name.
                    String category = propertyModel.Category;
                    if (String.IsNullOrEmpty(category))
                    {
                        category = request.MiscCategoryName;
                    }

                    if (categories.ContainsKey(category) == false)
                    {
                        // The dictionary is keyed by the category string, but the category model
                        // takes its name and description keys from the first property that lands
                        // in it.
                        categories.Add(category, new DesignItemCategoryModel(propertyModel.CategoryKey, propertyModel.CategoryDescriptionKey));
                    }

                    categories[category].Children.Add(propertyModel);
                    // Each child added can change the category's priority, and the categories are
                    // then ordered by that priority.
                    categories[category].UpdatePriority(propertyModel);
                }

                List<DesignItemCategoryModel> categoryModels = categories.Values.ToList();
                categoryModels.Sort(CompareCategoryPriorities);

                // Format painter state is set up per category only in the categorized view.
                if (_mainViewModel != null && _mainViewModel.SelectionManager.IsInFormatPainterMode)
                {
                    foreach (DesignItemCategoryModel modelCategory in categoryModels)
                    {
                        modelCategory.InitialiseFormatPaintingState();
                    }
                }

                IList<IDataModel> iDataModels = new List<IDataModel>();
                foreach (DesignItemCategoryModel categoryModel in categoryModels)
                {
                    iDataModels.Add(categoryModel);
                }

                if (_mainViewModel != null)
                {
                    // Only the categorized result is stored on the main view model; the flat
                    // result below is not.
                    _mainViewModel.SelectedDesignItemsDataModels = iDataModels;
                }

                return iDataModels;
            }
            else
            {
                // The flat view ignores categories and priorities and orders by the
                // culture-sensitive comparison of display names.
                allDataModels.Sort(CompareDesignItemPropertyModelNames);

                IList<IDataModel> iDataModels = new List<IDataModel>();
                foreach (DesignItemPropertyModel propertyModel in allDataModels)
                {
                    iDataModels.Add(propertyModel);
                }

                return iDataModels;
            }
        }

        /// <summary>
        /// Releases the data models event binding from the designer view model.
        /// </summary>
        /// <param name="dataModels">The data models.</param>
        public static void ReleaseDataModelEvents(IList<IDataModel> dataModels)
        {
            // Descends into category children recursively and calls ReleaseEvents on each property
            // model, including merged wrappers; category models themselves get no event call.
            if (dataModels != null)
            {
                foreach (IDataModel dataModel in dataModels)
                {
                    CategoryModel categoryModel = dataModel as CategoryModel;
                    if (categoryModel != null)
                    {
                        if ((categoryModel.Children?.Count ?? 0) > 0)
                        {
                            ReleaseDataModelEvents(categoryModel.Children);
                        }
                    }
                    else
                    {
                        DesignItemPropertyModel propertyModel = dataModel as DesignItemPropertyModel;
                        if (propertyModel != null)
                        {
                            propertyModel.ReleaseEvents();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releases the data models from the designer view model.
        /// </summary>
        /// <param name="dataModels">The data models.</param>
        public static void ReleaseDataModels(IList<IDataModel> dataModels)
        {
            // Disposes every model in the tree: a category's children are disposed before the
            // category, and a merged model's underlying per-item models are disposed before the
            // wrapper.
            if (dataModels != null)
            {
                foreach (IDataModel dataModel in dataModels)
                {
                    CategoryModel categoryModel = dataModel as CategoryModel;
                    if (categoryModel != null)
                    {
                        if ((categoryModel.Children?.Count ?? 0) > 0)
                        {
                            ReleaseDataModels(categoryModel.Children);
                        }
                    }
                    else
                    {
                        MergedDesignItemPropertyModel mergedDataModel = dataModel as MergedDesignItemPropertyModel;
                        if (mergedDataModel != null)
                        {
                            foreach (DesignItemPropertyModel propertyModel in mergedDataModel.PropertyModels)
                            {
                                propertyModel.Dispose();
                            }
                        }
                    }

                    // Reached for categories, merged models and plain models alike; the
                    // null-conditional call skips null entries.
                    dataModel?.Dispose();
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the object as a BaseDesignItem only when it is a VisualDesignItem or a
        /// DesignStyle; any other value, including other BaseDesignItem types, gives null.
        /// </summary>
        private static BaseDesignItem ValueToDesignItem(Object value) => 
            (value as VisualDesignItem) ?? (value as DesignStyle) as BaseDesignItem;

        /// <summary>
        /// An item that is not a BaseDesignItem yields an empty list.
        /// </summary>
        private List<DesignItemPropertyModel> GetDesignPropertyDataModels(ObservableItem item, IDataFactoryRequest request)
        {
            List<DesignItemPropertyModel> dataModels = new List<DesignItemPropertyModel>();
            BaseDesignItem designItem = item as BaseDesignItem;
            if (designItem != null)
            {
                LineTypePropertyModel lineTypeModel = null;
                DesignItemPropertyModel fixedHeightModel = null;
                DesignItemPropertyModel fixedWidthModel = null;
                DesignItemPropertyModel fixedLeftPageMarginModel = null;
                DesignItemPropertyModel fixedTopPageMarginModel = null;
                DesignItemPropertyModel fixedRightPageMarginModel = null;
                DesignItemPropertyModel fixedBottomPageMarginModel = null;
                DynamicRSizePropertyModel dynamicWidthModel = null;
                DynamicRSizePropertyModel dynamicHeightModel = null;
                DynamicRSizePropertyModel dynamicLeftPageMarginModel = null;
                DynamicRSizePropertyModel dynamicTopPageMarginModel = null;
                DynamicRSizePropertyModel dynamicRightPageMarginModel = null;
                DynamicRSizePropertyModel dynamicBottomPageMarginModel = null;

                double minimum;
                double maximum;
                double multipleOf;

                List<DesignProperty> designProperties;
                // Live preview takes precedence over format painter mode when both are on.
                if (_mainViewModel != null && _mainViewModel.InLivePreviewMode)
                {
                    designProperties = designItem.GetLivePreviewProperties();
                }
                else if (_mainViewModel != null && _mainViewModel.SelectionManager.IsInFormatPainterMode)
                {
                    designProperties = designItem.GetFormatPainterProperties();
                }
                else
                {
                    designProperties = designItem.GetDesignProperties();
                }

                // Incremented once per created model, so each model records its position in the
                // item's property list.
                Int32 propertySequence = 0;
                foreach (DesignProperty property in designProperties)
                {
                    // Only a LineType property of type LineTypeEnum gets the line type model; one
                    // of any other type falls through to the generic branch.
                    if (property.Property.Name == "LineType" &&
                        property.Property.PropertyType == typeof(LineTypeEnum))
                    {
                        lineTypeModel = new LineTypePropertyModel(_mainViewModel, request.Parent, property.Property, 
                            property.Reference, _namedStylesMode, propertySequence++);
                        dataModels.Add(lineTypeModel);
                    }
                    else if (property.Property.Name == "NamedStyle")
                    {
                        NamedStylePropertyModel namedStyleModel = new NamedStylePropertyModel(_mainViewModel, request.Parent, property.Property,
                            property.Reference, _namedStylesMode, propertySequence++);
                        dataModels.Add(namedStyleModel);
                    }
                    else if (property.Property.Name == "DynamicHeight")
                    {
                        dynamicHeightModel = new DynamicRSizePropertyModel(_mainViewModel, request.Parent, property.Property, property.Reference, propertySequence++);
                        dataModels.Add(dynamicHeightModel);
                    }
                    else if (property.Property.Name == "DynamicWidth")
                    {
                        dynamicWidthModel = new DynamicRSizePropertyModel(_mainViewModel, request.Parent, property.Property, property.Reference, propertySequence++);
                        dataModels.Add(dynamicWidthModel);
                    }
                    else if (property.Property.Name == "DynamicLeftPageMargin")
                    {
                        dynamicLeftPageMarginModel = new DynamicRSizePropertyModel(_mainViewModel, request.Parent, property.Property, property.Reference, propertySequence++);
                        dataModels.Add(dynamicLeftPageMarginModel);
                    }
                    else if (property.Property.Name == "DynamicTopPageMargin")
                    {
                        dynamicTopPageMarginModel = new DynamicRSizePropertyModel(_mainViewModel, request.Parent, property.Property, property.Reference, propertySequence++);
                        dataModels.Add(dynamicTopPageMarginModel);
                    }
                    else if (property.Property.Name == "DynamicRightPageMargin")
                    {
                        dynamicRightPageMarginModel = new DynamicRSizePropertyModel(_mainViewModel, request.Parent, property.Property, property.Reference, propertySequence++);
                        dataModels.Add(dynamicRightPageMarginModel);
                    }
                    else if (property.Property.Name == "DynamicBottomPageMargin")
                    {
                        dynamicBottomPageMarginModel = new DynamicRSizePropertyModel(_mainViewModel, request.Parent, property.Property, property.Reference, propertySequence++);
                        dataModels.Add(dynamicBottomPageMarginModel);
                    }
                    else
                    {
                        DesignItemPropertyModel dataModel = new DesignItemPropertyModel(_mainViewModel, request.Parent, property.Property, property.Reference, _namedStylesMode, propertySequence++);
                        // Input limits are applied only to generic models; the specialised models
                        // above never receive them.
                        if (designItem.TryGetInputLimits(property.Property.Name, out minimum, out maximum, out multipleOf))
                        {
                            dataModel.SetValueLimts(minimum, maximum, multipleOf);
                        }
                        dataModels.Add(dataModel);

                        // The fixed-size models are remembered only for DesignRSize properties
                        // with these six names, so that the dynamic and line type models can be
                        // linked to them after the loop, whatever order the properties come in.
                        if (property.Property.PropertyType == typeof(DesignRSize))
                        {
                            switch (property.Property.Name)
                            {
                                case "Height":
                                    fixedHeightModel = dataModel;
                                    break;
                                case "Width":
                                    fixedWidthModel = dataModel;
                                    break;
                                case "LeftPageMargin":
                                    fixedLeftPageMarginModel = dataModel;
                                    break;
                                case "TopPageMargin":
                                    fixedTopPageMarginModel = dataModel;
                                    break;
                                case "RightPageMargin":
                                    fixedRightPageMarginModel = dataModel;
                                    break;
                                case "BottomPageMargin":
                                    fixedBottomPageMarginModel = dataModel;
                                    break;
                            }
                        }
                    }
                }

                // Linking happens after the loop because a dynamic or line type property may
                // appear before its fixed counterpart; if the fixed property is absent, the link
                // is set to null.
                if (lineTypeModel != null)
                {
                    lineTypeModel.HeightPropertyModel = fixedHeightModel;
                    lineTypeModel.WidthPropertyModel = fixedWidthModel;
                }

                if (dynamicHeightModel != null)
                {
                    dynamicHeightModel.FixedSizePropertyModel = fixedHeightModel;
                }

                if (dynamicWidthModel != null)
                {
                    dynamicWidthModel.FixedSizePropertyModel = fixedWidthModel;
                }

                if (dynamicLeftPageMarginModel != null)
                {
                    dynamicLeftPageMarginModel.FixedSizePropertyModel = fixedLeftPageMarginModel;
                }

                if (dynamicTopPageMarginModel != null)
                {
                    dynamicTopPageMarginModel.FixedSizePropertyModel = fixedTopPageMarginModel;
                }

                if (dynamicRightPageMarginModel != null)
                {
                    dynamicRightPageMarginModel.FixedSizePropertyModel = fixedRightPageMarginModel;
                }

                if (dynamicBottomPageMarginModel != null)
                {
                    dynamicBottomPageMarginModel.FixedSizePropertyModel = fixedBottomPageMarginModel;
                }

                // Wires hints between the item's own models: a FromPropertyValue model is
                // registered with the first model whose descriptor name equals its supplier name,
                // an Overdriven model with every model it reports as a dynamic hint provider
                // (itself included if it says so), and an OverdrivenByEditorTag model applies its
                // override text directly.
                foreach (DesignItemPropertyModel dataModel in dataModels)
                {
                    if (dataModel.HintMode == HintMode.FromPropertyValue)
                    {
                        foreach (DesignItemPropertyModel propertyModel in dataModels)
                        {
                            if (propertyModel.PropertyDescriptor.Name == dataModel.HintSupplierPropertyName)
                            {
                                propertyModel.AddHintValueRequestor(dataModel);
                                break;
                            }
                        }
                    }
                    else if (dataModel.HintMode == HintMode.Overdriven)
                    {
                        foreach (DesignItemPropertyModel propertyModel in dataModels)
                        {
                            if (dataModel.IsDynamicHintProvider(propertyModel.PropertyDescriptor.Name))
                            {
                                propertyModel.AddHintValueRequestor(dataModel);
                            }
                        }
                    }
                    else if (dataModel.HintMode == HintMode.OverdrivenByEditorTag)
                    {
                        dataModel.ApplyOverrideInheritHintText(dataModel.HintSupplierPropertyName);
                    }
                }

                // Runs after the hint wiring, so it clears the hint text of FixedText and
                // OverdrivenByEditorTag models but leaves the requestor registrations in place.
                if (item.ClearInheritHints == true)
                {
                    RemoveChartItemHints(dataModels);
                }

                if (_mainViewModel != null && _mainViewModel.InLivePreviewMode)
                {
                    foreach (DesignItemPropertyModel dataModel in dataModels)
                    {
                        // In live preview, a model takes its live preview mode from the property's
                        // LivePreviewAttribute, if it has one; models without the attribute keep
                        // their default.
                        LivePreviewAttribute legalValue = dataModel.PropertyDescriptor.Attributes[typeof(LivePreviewAttribute)] as LivePreviewAttribute;
                        if (legalValue != null)
                        {
                            dataModel.LivePreviewPropertyMode = legalValue.PropertyMode;
                        }
                    }
                }
            }

            return dataModels;
        }

        private void RemoveChartItemHints(List<DesignItemPropertyModel> dataModels)
        {
            foreach (DesignItemPropertyModel dataModel in dataModels)
            {
                if (dataModel.HintMode == HintMode.FixedText ||
                    dataModel.HintMode == HintMode.OverdrivenByEditorTag)
                {
                    dataModel.ClearInheritHintText();
                }
            }
        }

        /// <summary>
        /// Returns Object, so the caller casts the result; null means no match was found.
        /// </summary>
        private Object FindInList(DesignItemPropertyModel dataModelToFind, List<DesignItemPropertyModel> dataModels)
        {
            foreach (DesignItemPropertyModel dataModel in dataModels)
            {
                if (dataModel.ValueType == dataModelToFind.ValueType && dataModel.NameKey == dataModelToFind.NameKey)
                {
                    return dataModel;
                }
            }
            return null;
        }

        /// <summary>
        /// Orders by category with culture-sensitive comparison (a null category sorts first), then
        /// by ascending Priority, then by Sequence. For example, two "Layout" models with
        /// priorities 2 and 5 give −3, so the priority 2 model comes first.
        /// </summary>
        private static Int32 CompareDesignItemPropertyModelPriorities(DesignItemPropertyModel lhs, DesignItemPropertyModel rhs)
        {
            Int32 result = String.Compare(lhs.Category, rhs.Category);

            if (result == 0)
            {
                result = lhs.Priority - rhs.Priority;
                if (result == 0)
                {
                    result = lhs.Sequence - rhs.Sequence;
                }
            }

            return result;
        }

        private static Int32 CompareDesignItemPropertyModelNames(DesignItemPropertyModel lhs, DesignItemPropertyModel rhs) => 
            String.Compare(lhs.DisplayName, rhs.DisplayName);

        /// <summary>
        /// Categories go in ascending priority; List.Sort is not stable, so categories with equal
        /// priority have no guaranteed order.
        /// </summary>
        private static Int32 CompareCategoryPriorities(DesignItemCategoryModel lhs, DesignItemCategoryModel rhs) => lhs.Priority - rhs.Priority;

        #endregion

    }
}
