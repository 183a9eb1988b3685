/*
 * Presents a category of hybrid materials, each listing material keys that resolve to timber
 * handles, and derives every shown property from those timbers. Text columns such as species,
 * grade, condition and treatment merge the distinct timber values with " or ", while size, width,
 * depth, density and design usage come from the first timber and dimension queries return the
 * smallest value. A lazily built cache holds the width, depth and weight property types, whose
 * display units come from the property definitions, plus the display, accessor and edit lists;
 * ClearPropertyTypeCache resets it. Nested item classes for display, inventory, cost, part code,
 * application, aggregate and user material rows each compute one shared properties snapshot at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.EngineeringInterfaces;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;


using LormeNix.Foundation.Units;



namespace LormeNix.Materials.ModelAccess
{
   /// <summary>
   /// Handles for this category are created through CreateHandle, and every Create* factory and
   /// property lookup assumes the materials it gets are HybridHandle instances.
   /// </summary>
   public sealed class HybridCategoryHandle : PredefinedUserMaterialCategoryHandle<Hybrid, HybridHandle>
   {
       /// <summary>
       /// Width and depth types are rebuilt by BuildPropertyTypeCache and are used both as column
       /// types and to convert timber dimensions into display cells.
       /// </summary>
       private ActualWidthPropertyType _typeActualWidth;
       private ActualDepthPropertyType _typeActualDepth;
       private NominalWidthPropertyType _typeNominalWidth;
       private NominalDepthPropertyType _typeNominalDepth;
       private WeightPropertyType _typeWeight;
       
       /// <summary>
       /// The three lists below are set together by BuildPropertyTypeCache. They stay null until
       /// the first build and again after ClearPropertyTypeCache.
       /// </summary>
       private MaterialPropertyType[] _propertyTypesForDisplay;
       private PropertyAccessor[] _propertyAccessors;
       private MaterialPropertyType[] _propertyTypesForEdit;
       
       public override bool IsPredefined => true;

       /// <summary>
       /// Yields exactly one material type, so this category covers only hybrid lumber.
       /// </summary>
       public override IEnumerable<MaterialType> MaterialTypes
       {
           get { yield return MaterialType.HybridLumber; }
       }

       public override ShapeItem ShapeItem => ShapeItem.Rectangular;

       public override bool ShowColorColumn => true;

       /// <summary>
       /// The cast runs lazily as the sequence is enumerated, so an element that is not a
       /// HybridHandle throws InvalidCastException at that point rather than here.
       /// </summary>
       public IEnumerable<HybridHandle> Materials => MaterialCollection.Cast<HybridHandle>();

       public HybridCategoryHandle(IHybridCategoryProvider materialCategoryProvider)
            : base(materialCategoryProvider)
       {
       }

       /// <summary>
       /// The provider must implement IHybridProvider; any other provider makes this cast throw
       /// InvalidCastException.
       /// </summary>
       public override HybridHandle CreateHandle(IPredefinedUserMaterialProvider<Hybrid> materialProviderBase)
       {
           return new HybridHandle((IHybridProvider)materialProviderBase);
       }
       
       #region Category
      
       /// <summary>
       /// The result comes from the cache, which is built on first use from
       /// PropertyDefinitionCollection. It is the same array instance until ClearPropertyTypeCache
       /// resets it.
       /// </summary>
       public override IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes)
       {
           BuildPropertyTypeCache();
           return _propertyTypesForDisplay;
       }

       /// <summary>
       /// Returns the cached accessor array, which holds species, grade and treatment entries.
       /// </summary>
       public override IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes)
       {
           BuildPropertyTypeCache();
           return _propertyAccessors;
       }

       /// <summary>
       /// The edit list leaves out the width and depth types that the display list contains, so
       /// only the five text-style columns appear for editing.
       /// </summary>
       public override IEnumerable<MaterialPropertyType> GetEditPropertyTypes(PropertyTypeCollection propertyTypes)
       {
           BuildPropertyTypeCache();
           return _propertyTypesForEdit;
       }

       #region helpers

       /// <summary>
       /// Each key is resolved through the category collection indexer and only TimberHandle
       /// results are kept, so keys that resolve to other material kinds are skipped. Species,
       /// grade, condition and treatment become " or "-joined distinct values, for example timbers
       /// with species "SP", "SP" and "DF" give "SP or DF". Size, width and depth use the first
       /// timber only. When no timber is found, the text outputs are empty strings and the cell
       /// outputs are null, so callers must handle null cells.
       /// </summary>
       private void BuildPropertyStrings(HybridHandle hybrid, MaterialCategoryCollection categories,
           out string species, out SizeCell size, out GradeCell grade,
           out string condition, out string treatment, out RealCell width, out RealCell depth)
       {
          
           List<TimberHandle> timbers = hybrid.MaterialKeys.Select(mk => categories[mk]).OfType<TimberHandle>().ToList();

           if (timbers.Count > 0)
           {
               species = CompositeString(timbers.Select(timber => timber.SpeciesAbbr));
               // The size cell carries the first timber's sort data and actual dimensions together
               // with its size text.
               size = new SizeCell(timbers[0].SizeSortData, timbers[0].ActualWidth, timbers[0].ActualDepth, timbers[0].Size);
               grade = new GradeCell(CompositeString(timbers.Select(timber => timber.Grade)));
               condition = CompositeString(timbers.Select(timber => timber.Condition));
               treatment = CompositeString(timbers.Select(timber => timber.Treatment));
               
               // These conversions use the cached width and depth types, which are built here
               // when the cache is empty.
               BuildPropertyTypeCache();
               width = _typeActualWidth.Convert(timbers[0].ActualWidth);
               depth = _typeActualDepth.Convert(timbers[0].ActualDepth);
            }
            else
            {
               species = string.Empty;
               size = null;
               grade = null;
               condition = string.Empty;
               treatment = string.Empty;
               width = null;
               depth = null;
            }
       }

       /// <summary>
       /// Duplicates are removed before joining, so a single distinct value gives no separator and
       /// an empty input gives an empty string.
       /// </summary>
       private static string CompositeString(IEnumerable<string> strings)
       {
           return string.Join(" or ", strings.Distinct());
       }
       #endregion
       #region properties
       /// <summary>
       /// Nulling _propertyTypesForEdit is what makes the next BuildPropertyTypeCache call rebuild
       /// everything, picking up any changed display units.
       /// </summary>
       public override void ClearPropertyTypeCache()
       {
           _typeActualWidth = null;
           _typeActualDepth = null;
           _typeNominalWidth = null;
           _typeNominalDepth = null;
           _typeWeight = null;

           _propertyTypesForDisplay = null;
           _propertyAccessors = null;
           _propertyTypesForEdit = null;
       }

       /// <summary>
       /// _propertyTypesForEdit is assigned last, so the cache counts as built only after every
       /// earlier field has been set. If a step throws partway through, the next call starts over
       /// from the beginning.
       /// </summary>
       internal void BuildPropertyTypeCache()
       {
           if (null != _propertyTypesForEdit)
           {
               return;
           }

           // The lookup is keyed by property type id. Each of the five types below takes its
           // display unit from the matching definition when one exists and otherwise falls back to
           // a fixed predefined type.
           Dictionary<Guid, PropertyDefinitionHandle> lookup = PropertyDefinitionCollection.GetLookupByPropertyTypeID();
					
			    // For example, when the lookup has an actual-width definition, its DisplayUnitType
			    // decides the unit of the width column. Without one, the ActualWidthSmall
			    // predefined type is used.
			    if (lookup.TryGetValue(ActualWidthPropertyType.Id, out PropertyDefinitionHandle ahwd))
           {
               _typeActualWidth = ActualWidthPropertyType.Create(ahwd.DisplayUnitType);
           }
           else
           {
               _typeActualWidth = PredefinedPropertyType.ActualWidthSmall;
           }

			if (lookup.TryGetValue(ActualDepthPropertyType.Id, out PropertyDefinitionHandle ahdp))
           {
               _typeActualDepth = ActualDepthPropertyType.Create(ahdp.DisplayUnitType);
           }
           else
           {
               _typeActualDepth = PredefinedPropertyType.ActualDepthSmall;
           }			
						

			if (lookup.TryGetValue(NominalWidthPropertyType.Id, out PropertyDefinitionHandle nwd))
           {
               _typeNominalWidth = NominalWidthPropertyType.Create(nwd.DisplayUnitType);
           }
           else
           {
               _typeNominalWidth = PredefinedPropertyType.NominalWidthSmall;
           }

			if (lookup.TryGetValue(NominalDepthPropertyType.Id, out PropertyDefinitionHandle ndp))
           {
               _typeNominalDepth = NominalDepthPropertyType.Create(ndp.DisplayUnitType);
           }
           else
           {
               _typeNominalDepth = PredefinedPropertyType.NominalDepthSmall;
           }			

			if (lookup.TryGetValue(WeightPropertyType.Id, out PropertyDefinitionHandle wt))
           {
               _typeWeight = WeightPropertyType.Create(wt.DisplayUnitType);
           }
           else
           {
               _typeWeight = PredefinedPropertyType.Weight;
           }

           // Display columns are species, size, grade, condition and treatment, followed by the
           // unit-specific actual width and depth types built above.
           _propertyTypesForDisplay = new MaterialPropertyType[] {
                    PredefinedPropertyType.Species,
                    PredefinedPropertyType.Size,
                    PredefinedPropertyType.Grade,
                    PredefinedPropertyType.Condition,
                    PredefinedPropertyType.Treatment,
                    _typeActualWidth,
                    _typeActualDepth
                    };

           // Accessors are listed for species, grade and treatment only.
           _propertyAccessors = new PropertyAccessor[]
           {
               new StringAccessor(PredefinedPropertyType.Species, m => string.Empty),
               new StringAccessor(PredefinedPropertyType.Grade, m => string.Empty),
               new StringAccessor(PredefinedPropertyType.Treatment, m => string.Empty),
           };

           _propertyTypesForEdit = new MaterialPropertyType[] {
                    PredefinedPropertyType.Species,
                    PredefinedPropertyType.Size,
                    PredefinedPropertyType.Grade,
                    PredefinedPropertyType.Condition,
                    PredefinedPropertyType.Treatment };
       }

       /// <summary>
       /// The cache is built first because the width and depth filters below are keyed on the
       /// cached types. The foreach casts every element to HybridHandle, so a material of another
       /// kind throws InvalidCastException. Each column's values are collected in a HashSet, so
       /// materials that share a value give one filter entry.
       /// </summary>
       public override IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials)
       {
           BuildPropertyTypeCache();

           HashSet<string> speciesHash = new HashSet<string>();

           HashSet<string> sizeHash = new HashSet<string>();

           HashSet<string> gradeHash = new HashSet<string>();

           HashSet<string> conditionHash = new HashSet<string>();

           HashSet<string> treatmentHash = new HashSet<string>();

           HashSet<string> widthHash = new HashSet<string>();

           HashSet<string> depthHash = new HashSet<string>();

           foreach (HybridHandle materialHandle in materials)
           {
               // Each material is resolved through data.MaterialCategoryCollection, which supplies
               // its timber handles.
               BuildPropertyStrings(materialHandle, data.MaterialCategoryCollection, out string species, out SizeCell size, out GradeCell grade,
                   out string condition, out string treatment, out RealCell width, out RealCell depth);

               speciesHash.Add(species);
               // Null cells from materials without timbers are stored as an empty string, so such
               // materials add a single "" entry to each column.
               sizeHash.Add(size?.Text ?? string.Empty);
               gradeHash.Add(grade?.Text ?? string.Empty);
               conditionHash.Add(condition);
               treatmentHash.Add(treatment);
               widthHash.Add(width?.Text ?? string.Empty);
               depthHash.Add(depth?.Text ?? string.Empty);
           }

           // Each filter lists its column's distinct values sorted with the default string
           // ordering, using the same text as both parts of each FilterValue.
           return new PropertyFilter[]
           {
               new PropertyFilter(PredefinedPropertyType.Species,
                   speciesHash.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                   (m, v) => true),

               new PropertyFilter(PredefinedPropertyType.Size,
                   sizeHash.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                   (m, v) => true),

               new PropertyFilter(PredefinedPropertyType.Grade,
                   gradeHash.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                   (m, v) => true),

               new PropertyFilter(PredefinedPropertyType.Condition,
                   conditionHash.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                   (m, v) => true),

               new PropertyFilter(PredefinedPropertyType.Treatment,
                   treatmentHash.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                   (m, v) => true),

               new PropertyFilter(_typeActualWidth,
                   widthHash.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                   (m, v) => true),

               new PropertyFilter(_typeActualDepth,
                   depthHash.OrderBy(v => v).Select(v => new FilterValue(v, v)),
                   (m, v) => true),
          };
       }

       /// <summary>
       /// Quantities for this category are grouped under the volume, length and piece unit base
       /// group.
       /// </summary>
       public override UnitBaseGroup GetUnitBaseGroup()
       {
           return UnitBaseGroup.VolumeLengthPiece;
       }
       #endregion


        #endregion

        #region type related

        /// <summary>
        /// The material is found by a linear search of MaterialCollection for a matching key. Only
        /// the design usage id is answered, and it uses the first resolved timber. An unknown key,
        /// a material without timbers or any other id returns null.
        /// </summary>
        public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            HybridHandle hybrid = MaterialCollection.OfType<HybridHandle>().FirstOrDefault(m=> m.Key.Equals(matKey));

            if (null != hybrid)
            {
                // Keys are resolved through the supplied dataHandle's category collection, which
                // need not be the collection this category belongs to.
                List<TimberHandle> timbers = hybrid.MaterialKeys.Select(mk => dataHandle.MaterialCategoryCollection[mk]).OfType<TimberHandle>().ToList();

                if (timbers.Count > 0)
                {
                   if (propertyId == PredefinedPropertyType.DesignUsage.PropertyTypeID)
                   {
                      return timbers[0].DesignUsage;
                   }
                }
            }

            return null;
        }

        /// <summary>
        /// Dimension ids return the smallest value among all resolved timbers, while density comes
        /// from the first timber. For example, timbers with actual depths 1.5 and 1.75 return 1.5.
        /// An unknown key, no timbers or an id not matched below returns null.
        /// </summary>
        public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
			   HybridHandle hybrid = MaterialCollection.OfType<HybridHandle>().FirstOrDefault(m=> m.Key.Equals(matKey));

            if (null != hybrid)
            {
                List<TimberHandle> timbers = hybrid.MaterialKeys.Select(mk => dataHandle.MaterialCategoryCollection[mk]).OfType<TimberHandle>().ToList();

                if (timbers.Count > 0)
                {
                   // Ids are compared against the PropertyTypeID of these specific predefined
                   // types, so only those exact ids are answered here.
                   if (propertyId == PredefinedPropertyType.ActualDepthTiny.PropertyTypeID)
                   {
                      return timbers.Min(m => m.ActualDepth);
                   }
                   else if (propertyId == PredefinedPropertyType.ActualWidthTiny.PropertyTypeID)
                   {
                      return timbers.Min(m => m.ActualWidth);
                   }
                   else if (propertyId == PredefinedPropertyType.Density.PropertyTypeID)
                   {
                      return timbers[0].Density;
                   }
                   else if (propertyId == PredefinedPropertyType.DesignDepthTiny.PropertyTypeID)
                   {
                      return timbers.Min(m => m.DesignDepth);
                   }
                   else if (propertyId == PredefinedPropertyType.DesignWidthTiny.PropertyTypeID)
                   {
                      return timbers.Min(m => m.DesignWidth);
                   }
                   else if (propertyId == PredefinedPropertyType.NominalDepthTiny.PropertyTypeID)
                   {
                      return timbers.Min(m => m.NominalDepth);
                   }
                   else if (propertyId == PredefinedPropertyType.NominalWidthTiny.PropertyTypeID)
                   {
                      return timbers.Min(m => m.NominalWidth);
                   }
                }
            }

            return null;
        }

        /// <summary>
        /// Condition, grade, species and treatment return the same " or "-joined distinct text as
        /// the display columns, and size returns the first timber's size text. An unknown key, no
        /// timbers or any other id returns null.
        /// </summary>
        public override string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
        {
            HybridHandle hybrid = MaterialCollection.OfType<HybridHandle>().FirstOrDefault(m=> m.Key.Equals(matKey));

            if (null != hybrid)
            {
                List<TimberHandle> timbers = hybrid.MaterialKeys.Select(mk => dataHandle.MaterialCategoryCollection[mk]).OfType<TimberHandle>().ToList();

                if (timbers.Count > 0)
                {
                   if (propertyId == PredefinedPropertyType.Condition.PropertyTypeID)
                   {
                      return CompositeString(timbers.Select(timber => timber.Condition));
                   }
                   else if (propertyId == PredefinedPropertyType.Grade.PropertyTypeID)
                   {
                      return CompositeString(timbers.Select(timber => timber.Grade));
                   }
                   else if (propertyId == PredefinedPropertyType.Size.PropertyTypeID)
                   {
                      return timbers[0].Size;
                   }
                   else if (propertyId == PredefinedPropertyType.Species.PropertyTypeID)
                   {
                      return CompositeString(timbers.Select(timber => timber.SpeciesAbbr));
                   }
                   else if (propertyId == PredefinedPropertyType.Treatment.PropertyTypeID)
                   {
                      return CompositeString(timbers.Select(timber => timber.Treatment));
                   }
                }
            }

            return null;
        }
        #endregion

        #region create items

        /// <summary>
        /// Holds one snapshot of the derived values for a single material, taken when it is
        /// constructed. Later changes to the referenced timbers are not reflected, so a new item
        /// must be created to see them.
        /// </summary>
        private sealed class PropertiesHolder
        {
            private readonly string _species;
            private readonly SizeCell _size;
            private readonly GradeCell _grade;
            private readonly string _condition;
            private readonly string _treatment;
            private readonly RealCell _width;
            private readonly RealCell _depth;

            public string Species => _species;

            public SizeCell Size => _size;

            public GradeCell Grade => _grade;

            public string Condition => _condition;

            public string Treatment => _treatment;

            public RealCell Width => _width;
            public RealCell Depth => _depth;

            /// <summary>
            /// This calls BuildPropertyStrings, which builds the category's type cache when it is
            /// empty.
            /// </summary>
            public PropertiesHolder(HybridCategoryHandle category, HybridHandle materialHandle, DataHandle data)
            {
                // The out arguments write straight into the readonly fields, which C# allows
                // inside a constructor.
                category.BuildPropertyStrings(materialHandle, data.MaterialCategoryCollection,
                    out _species, out _size, out _grade, out _condition, out _treatment, out _width, out _depth);
            }
        }

			#region - MaterialDisplayHandle -

        /// <summary>
        /// Display row whose timber-derived columns all come from one PropertiesHolder built when
        /// the row is created.
        /// </summary>
        private sealed class MaterialDisplayItem : MaterialDisplayHandle
        {
            private readonly PropertiesHolder _props;

            public override string Species => _props.Species;

            public override SizeCell Size => _props.Size;

            public override GradeCell Grade => _props.Grade;

            public override string Condition => _props.Condition;

            public override string Treatment => _props.Treatment;

            public override RealCell Width => _props.Width;

            public override RealCell Depth => _props.Depth;

            public MaterialDisplayItem(HybridCategoryHandle category, HybridHandle materialHandle, DataHandle data, bool useOriginalName)
                : base(materialHandle, useOriginalName)
            {
					_props = new PropertiesHolder(category, materialHandle, data);
            }
        }

					#endregion

					#region - InventoryHandle -

        /// <summary>
        /// Inventory row that passes the inventory flag and color to its base and reads its
        /// timber-derived columns from a shared snapshot.
        /// </summary>
        private sealed class InventoryItem : ColorInventoryHandle
        {
            private readonly PropertiesHolder _props;

            public override string Species => _props.Species;

            public override SizeCell Size => _props.Size;

            public override GradeCell Grade => _props.Grade;

            public override string Condition => _props.Condition;

            public override string Treatment => _props.Treatment;

            public override RealCell Width => _props.Width;

            public override RealCell Depth => _props.Depth;

            public InventoryItem(HybridCategoryHandle category, HybridHandle materialHandle, DataHandle data, bool inInventory, string color)
                : base(materialHandle, inInventory, color)
            {
					_props = new PropertiesHolder(category, materialHandle, data);						
            }
        }
					#endregion

					#region - MaterialCostItem -
			
        /// <summary>
        /// Cost row whose timber-derived columns come from a snapshot. Aggregates made from it
        /// reuse that snapshot instead of rebuilding it.
        /// </summary>
        private sealed class CostItem : MaterialCostItem
        {
            private readonly PropertiesHolder _props;

            public override string Species => _props.Species;

            public override SizeCell Size => _props.Size;

            public override GradeCell Grade => _props.Grade;

            public override string Condition => _props.Condition;

            public override string Treatment => _props.Treatment;

            public override RealCell Width => _props.Width;

            public override RealCell Depth => _props.Depth;

            public CostItem(HybridCategoryHandle category, HybridHandle materialHandle, DataHandle data, ICostInfo costInfo,
                string tooltip)
                : base((MaterialHandle)materialHandle, costInfo, tooltip)
            {
					_props = new PropertiesHolder(category, materialHandle, data);						
            }

            /// <summary>
            /// Used only by MakeAggregate. It shares the parent's snapshot, so an aggregate shows
            /// the same species, size and dimensions as its parent without resolving the timbers
            /// again.
            /// </summary>
            private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
                : base(aggregateHandle, parentItem.Material, costInfo, tooltip)
            {
               _props = parentItem._props;
            }

            /// <summary>
            /// The aggregate must belong to the same material as this item. Otherwise
            /// ArgumentOutOfRangeException is thrown before any item is created.
            /// </summary>
            public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
            {
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                }

                return new CostItem(this, aggregateHandle, costInfo, tooltip);
            }
        }

					#endregion

					#region - MaterialPartCodeItem -

        /// <summary>
        /// Part code row that reads its timber-derived columns from a snapshot and can create
        /// aggregates that share it.
        /// </summary>
        private sealed class PartCodeItem : MaterialPartCodeItem
        {
            private readonly PropertiesHolder _props;

            public override string Species => _props.Species;

            public override SizeCell Size => _props.Size;

            public override GradeCell Grade => _props.Grade;

            public override string Condition => _props.Condition;

            public override string Treatment => _props.Treatment;

            public override RealCell Width => _props.Width;

            public override RealCell Depth => _props.Depth;

            public PartCodeItem(HybridCategoryHandle category, HybridHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue,
                string tooltip)
                : base((MaterialHandle)materialHandle, partCodeValue, tooltip)
            {
					_props = new PropertiesHolder(category, materialHandle, data);					
            }

            /// <summary>
            /// Copies only the parent's snapshot, and the base receives the aggregate, part code
            /// and tooltip given here.
            /// </summary>
            private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
                : base(aggregateHandle, partCodeValue, tooltip)
            {
                _props = parentItem._props;
            }

            /// <summary>
            /// This check matches the one in CostItem.MakeAggregate: a differing material id throws
            /// before any item is created.
            /// </summary>
            public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
            {
                if (aggregateHandle.MaterialId != MaterialId)
                {
                    throw new ArgumentOutOfRangeException("Material id mismatch");
                }

                return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
            }
        }

					#endregion

					#region - ApplicationHandle

        /// <summary>
        /// Application category row that reads its timber-derived columns from a snapshot built at
        /// construction.
        /// </summary>
        private sealed class ApplicationItem : ApplicationHandle
        {
            private readonly PropertiesHolder _props;

            public override string Species => _props.Species;

            public override SizeCell Size => _props.Size;

            public override GradeCell Grade => _props.Grade;

            public override string Condition => _props.Condition;

            public override string Treatment => _props.Treatment;

            public override RealCell Width => _props.Width;

            public override RealCell Depth => _props.Depth;

            public ApplicationItem(HybridCategoryHandle category, HybridHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
                : base(materialHandle, appCat)
            {
					_props = new PropertiesHolder(category, materialHandle, data);
            }
        }

					#endregion
					#region - AggregateHandle -

        /// <summary>
        /// Aggregate product row that reads its timber-derived columns from a snapshot built at
        /// construction.
        /// </summary>
        private sealed class AggregateItem : AggregateItemHandle
        {
            private readonly PropertiesHolder _props;

            public override string Species => _props.Species;

            public override SizeCell Size => _props.Size;

            public override GradeCell Grade => _props.Grade;

            public override string Condition => _props.Condition;

            public override string Treatment => _props.Treatment;

            public override RealCell Width => _props.Width;

            public override RealCell Depth => _props.Depth;

            public AggregateItem(HybridCategoryHandle category, HybridHandle materialHandle, DataHandle data, AggregateProductHandle aggregate,
                bool inInventory)
                : base(materialHandle, aggregate, inInventory)
            {
					_props = new PropertiesHolder(category, materialHandle, data);						
            }
        }

					#endregion
					#region - UserMaterialItem -

        /// <summary>
        /// User material row that reads its timber-derived columns from a snapshot built at
        /// construction.
        /// </summary>
        private sealed class MaterialUserItem : UserMaterialItem
        {
            private readonly PropertiesHolder _props;

            public override string Species => _props.Species;

            public override SizeCell Size => _props.Size;

            public override GradeCell Grade => _props.Grade;

            public override string Condition => _props.Condition;

            public override string Treatment => _props.Treatment;

            public override RealCell Width => _props.Width;

            public override RealCell Depth => _props.Depth;

            public MaterialUserItem(HybridCategoryHandle category, HybridHandle materialHandle, DataHandle data)
                : base(materialHandle)
            {
					_props = new PropertiesHolder(category, materialHandle, data);						
            }
        }

		#endregion

		#region - HelperMethods -

			/// <summary>
			/// The handle is cast to HybridHandle, so other material kinds throw
			/// InvalidCastException. Without timbers an empty dimension is returned. Otherwise the
			/// first timber supplies every value, unlike GetRealPropertyValue, which takes the
			/// smallest across timbers.
			/// </summary>
			public override MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data)
			{
				IList<TimberHandle> timbers = ((HybridHandle)materialHandle).MaterialKeys.Select(mk => data.MaterialCategoryCollection[mk]).OfType<TimberHandle>().ToList();
				if (timbers.Count == 0)
				{
					return MaterialDimension.CreateEmpty(materialHandle);
				}

				TimberHandle timber = timbers[0];
				// Arguments are passed depth before width for both actual and nominal values, in
				// the order CreateNominal takes them here.
				return MaterialDimension.CreateNominal(materialHandle, timber.ActualDepth, timber.ActualWidth, timber.NominalDepth, timber.NominalWidth);
			}

			/// <summary>
			/// Each factory below casts the handle to HybridHandle and passes this category, so a
			/// different material kind throws InvalidCastException. Building the item also builds
			/// the type cache if it is empty.
			/// </summary>
			public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
			{
				return new MaterialDisplayItem(this, (HybridHandle)materialHandle, data, useOriginalName);
			}

			public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
			{
				return new InventoryItem(this, (HybridHandle)materialHandle, data, inInventory, color);
			}

			/// <summary>
			/// The resulting cost item can later make aggregates that share its snapshot through
			/// MakeAggregate.
			/// </summary>
			public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
			{
				return new CostItem(this, (HybridHandle)materialHandle, data, costInfo, tooltip);
			}

			public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue,
				string tooltip)
			{
				return new PartCodeItem(this, (HybridHandle)materialHandle, data, partCodeValue, tooltip);
			}

			public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
			{
				return new ApplicationItem(this, (HybridHandle)materialHandle, data, appCat);
			}

			public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
			{
				return new AggregateItem(this, (HybridHandle)materialHandle, data, aggregate, inInventory);
			}
			
        /// <summary>
        /// The user material handle is cast to HybridHandle, so it must be a hybrid material.
        /// </summary>
        public override UserMaterialItem CreateMaterialItem(UserMaterialHandle userMaterialHandle, DataHandle data)
        {
            return new MaterialUserItem(this, (HybridHandle)userMaterialHandle, data);
        }
			#endregion

        #endregion
	}
}
