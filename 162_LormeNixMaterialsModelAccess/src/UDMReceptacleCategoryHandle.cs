/*
 * Represents the category of user-defined receptacle materials: it recognizes and creates
 * receptacle material handles, resolves their property types, and exposes each material's shape
 * and five size or weight values. BuildRealPropertyTypes fills five cached property-type fields
 * from a definition lookup, and ClearRealPropertyCache sets them back to null. Every item built
 * from a material handle reads those fields through PropertyHolder, so items must be created after
 * a build and before the next clear. The Create factories cast the incoming handle to
 * UDMReceptacleHandle and wrap it in a nested item class that converts its values once, at
 * construction. Value queries by property id find the material by key in MaterialCollection and
 * defer ids they do not handle to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.ModelAccess
{
   /// <summary>
   /// Category handle for receptacle materials, with one material type and the receptacle shape
   /// item.
   /// </summary>
   public sealed class UDMReceptacleCategoryHandle : UserDefinedMaterialCategoryHandle
   {
      /// <summary>
      /// Cached property types, valid only between BuildRealPropertyTypes and
      /// ClearRealPropertyCache; PropertyHolder calls Convert on them.
      /// </summary>
      private LengthPropertyType _typeLength;
      private ActualWidthPropertyType _typeActualWidth;
      private ActualDepthPropertyType _typeActualDepth;
      private DiameterPropertyType _typeDiameter;
      private WeightPropertyType _typeWeight;

      public UDMReceptacleCategoryHandle(IUDMReceptacleCategoryProvider materialCategoryProvider) : base(materialCategoryProvider)
      {
      }

      public UDMReceptacleCategoryHandle(MaterialCategory matCat) : base(matCat)
      {
      }

      public UDMReceptacleCategoryHandle(Guid id, IEnumerable<Guid> idApplicationMaterialCategoryList) : base(id, idApplicationMaterialCategoryList)
      {
      }

      /// <summary>
      /// True only for the category whose Id equals the fixed receptacle key; any other Id built
      /// through these constructors counts as not predefined.
      /// </summary>
      public override bool IsPredefined => Id == MaterialCategoryKey.UDMReceptacleTypeId;
      public override IEnumerable<MaterialType> MaterialTypes
      {
         // Yields exactly one type, so callers enumerating types always see
         // UDMReceptacleHandle.Type and nothing else.
         get { yield return UDMReceptacleHandle.Type; }
      }

      public override ShapeItem ShapeItem => ShapeItem.Receptacle;

      /// <summary>
      /// Cast throws InvalidCastException while enumerating if the collection holds a handle that
      /// is not a UDMReceptacleHandle.
      /// </summary>
      public IEnumerable<UDMReceptacleHandle> Materials => MaterialCollection.Cast<UDMReceptacleHandle>();

      public override UserDefinedMaterialHandle CreateHandle(IUserDefinedMaterialProvider materialProvider)
      {
         // Checks the provider's material type before wrapping it, so a provider for another
         // material type fails here instead of producing a wrong handle.
         var type = materialProvider.Material.MaterialType;
         if (type != UDMReceptacleHandle.Type)
            throw new ArgumentOutOfRangeException($"Unknown UDM Receptacle material of {type}");
         // The as-cast yields null rather than throwing when the provider does not implement
         // IUDMReceptacleProvider.
         return new UDMReceptacleHandle(materialProvider as IUDMReceptacleProvider);
      }

      public override UserDefinedMaterialHandle CreateMaterial(MaterialType materialType)
      {
         // The materialType argument is ignored; the new key pairs this category's Id with a fresh
         // Guid, so two calls never share a key.
         return new UDMReceptacleHandle(new MaterialKey(Id, Guid.NewGuid()));
      }

      /// <summary>
      /// Drops the cached types; items created after this and before the next build would call
      /// Convert on a null field.
      /// </summary>
      protected override void ClearRealPropertyCache()
      {
         _typeLength = null;
         _typeActualWidth = null;
         _typeActualDepth = null;
         _typeDiameter = null;
         _typeWeight = null;
      }

      /// <summary>
      /// Each call receives the lookup, the concrete type's Id and the matching predefined property
      /// type; the small variants are used for length, width and depth.
      /// </summary>
      protected override void BuildRealPropertyTypes(Dictionary<Guid, PropertyDefinitionHandle> lookup)
      {
         _typeLength = CreateRealProperty<LengthPropertyType>(lookup, LengthPropertyType.Id, PredefinedPropertyType.LengthSmall);
         _typeActualWidth = CreateRealProperty<ActualWidthPropertyType>(lookup, ActualWidthPropertyType.Id, PredefinedPropertyType.ActualWidthSmall);
         _typeActualDepth = CreateRealProperty<ActualDepthPropertyType>(lookup, ActualDepthPropertyType.Id, PredefinedPropertyType.ActualDepthSmall);
         _typeDiameter = CreateRealProperty<DiameterPropertyType>(lookup, DiameterPropertyType.Id, PredefinedPropertyType.Diameter);
         _typeWeight = CreateRealProperty<WeightPropertyType>(lookup, WeightPropertyType.Id, PredefinedPropertyType.Weight);
      }

      /// <summary>
      /// Display order is shape first, then length, width, depth, diameter and weight; real entries
      /// are the cached fields, so this must follow a build.
      /// </summary>
      protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForDisplay()
      {
         return new MaterialPropertyType[] {
            PredefinedPropertyType.ReceptacleShape,
            _typeLength,
            _typeActualWidth,
            _typeActualDepth,
            _typeDiameter,
            _typeWeight,
         };
      }
      /// <summary>
      /// Accessors pair each predefined type with a reader that casts the material and returns its
      /// value. The shape reader builds a resource key from the enum name, so a shape named X is
      /// looked up as ReceptacleShapeEnum_X, and ResourceManager.GetString returns null when no
      /// such key exists.
      /// </summary>
      protected override IEnumerable<PropertyAccessor> GetPropertyAccessors()
      {
         return new PropertyAccessor[] {
            new EnumAccessor(PredefinedPropertyType.ReceptacleShape, m => Resource.ResourceManager.GetString($"ReceptacleShapeEnum_{((UDMReceptacleHandle)m).Shape}")),
            new RealAccessor(PredefinedPropertyType.LengthSmall, m => ((UDMReceptacleHandle)m).Length),
            new RealAccessor(PredefinedPropertyType.ActualWidthSmall, m => ((UDMReceptacleHandle)m).Width),
            new RealAccessor(PredefinedPropertyType.ActualDepthSmall, m => ((UDMReceptacleHandle)m).Depth),
            new RealAccessor(PredefinedPropertyType.Diameter, m => ((UDMReceptacleHandle)m).Diameter),
            new RealAccessor(PredefinedPropertyType.Weight, m => ((UDMReceptacleHandle)m).Weight),
         };
      }
      /// <summary>
      /// Editable properties are exactly the displayed ones, in the same order.
      /// </summary>
      protected override IEnumerable<MaterialPropertyType> GetPropertyTypesForEdit()
      {
         return GetPropertyTypesForDisplay();
      }

      public override MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName)
      {
         // The data argument is not used; a handle that is not a receptacle makes the cast throw
         // InvalidCastException.
         return new MaterialDisplayItem(this, (UDMReceptacleHandle)materialHandle, useOriginalName);
      }

      public override Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
      {
         Enum value = null;
         // Linear scan taking the first material whose key equals matKey; with no match the result
         // is null for every property id and the base class is not asked.
         var matIdx = MaterialCollection.OfType<UDMReceptacleHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
         if (matIdx != null)
         {
            // Only the receptacle shape id is answered here; other enum ids go to the base
            // implementation for the found material.
            if (propertyId == PredefinedPropertyType.ReceptacleShape.PropertyTypeID)
               value = matIdx.Shape;
            else
               value = base.GetEnumPropertyValue(propertyId, matKey, dataHandle);
         }
         return value;
      }

      public override float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle)
      {
         float? value = null;
         var matIdx = MaterialCollection.OfType<UDMReceptacleHandle>().FirstOrDefault(m => m.Key.Equals(matKey));
         if (matIdx != null)
         {
            // Maps each predefined real id to the matching field of the material; an id that
            // matches none goes to the base. For example, the Diameter id returns matIdx.Diameter,
            // and an unknown id on a missing material still yields null.
            if (propertyId == PredefinedPropertyType.LengthSmall.PropertyTypeID)
               value = matIdx.Length;
            else if (propertyId == PredefinedPropertyType.ActualWidthSmall.PropertyTypeID)
               value = matIdx.Width;
            else if (propertyId == PredefinedPropertyType.ActualDepthSmall.PropertyTypeID)
               value = matIdx.Depth;
            else if (propertyId == PredefinedPropertyType.Diameter.PropertyTypeID)
               value = matIdx.Diameter;
            else if (propertyId == PredefinedPropertyType.Weight.PropertyTypeID)
               value = matIdx.Weight;
            else
               value = base.GetRealPropertyValue(propertyId, matKey, dataHandle);
         }
         return value;
      }

      public override InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
      {
         // Each factory below passes this category so the item can convert values with the cached
         // property types; all of them ignore the data argument.
         return new InventoryItem(this, (UDMReceptacleHandle)materialHandle, inInventory, color);
      }

      public override MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip)
      {
         return new CostItem(this, (UDMReceptacleHandle)materialHandle, costInfo, tooltip);
      }
      /// <summary>
      /// Wraps the material with its part code value and tooltip.
      /// </summary>
      public override MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip)
      {
         return new PartCodeItem(this, (UDMReceptacleHandle)materialHandle, partCodeValue, tooltip);
      }

      /// <summary>
      /// Wraps the material under the given application category node.
      /// </summary>
      public override ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat)
      {
         return new ApplicationItem(this, (UDMReceptacleHandle)materialHandle, appCat);
      }

      /// <summary>
      /// Wraps the material as a part of the given aggregate product.
      /// </summary>
      public override AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory)
      {
         return new AggregateItem(this, (UDMReceptacleHandle)materialHandle, aggregate, inInventory);
      }
      /// <summary>
      /// The user material handle must be a UDMReceptacleHandle, otherwise the cast throws
      /// InvalidCastException.
      /// </summary>
      public override UserMaterialItem CreateMaterialItem(UserMaterialHandle userMaterialHandle, DataHandle data)
      {
         return new MaterialUserItem(this, (UDMReceptacleHandle)userMaterialHandle);
      }

      /// <summary>
      /// Lets an item built from a parent item reuse the parent's converted values instead of
      /// converting again.
      /// </summary>
      private interface IPropertyHolder
      {
         PropertyHolder Props { get; }
      }
      /// <summary>
      /// Immutable snapshot of a receptacle's shape text and five converted real cells, shared by
      /// all nested item classes.
      /// </summary>
      private class PropertyHolder
      {
         private readonly string _shape;
         private readonly RealCell _length;
         private readonly RealCell _width;
         private readonly RealCell _depth;
         private readonly RealCell _diameter;
         private readonly RealCell _weight;

         internal PropertyHolder(UDMReceptacleCategoryHandle matCat, UDMReceptacleHandle materialHandle)
         {
            // Values are converted once here; later reads return these results, not a fresh
            // conversion of the material handle.
            _shape = PredefinedPropertyType.ReceptacleShape.Convert(materialHandle.Shape);
            _length = matCat._typeLength.Convert(materialHandle.Length);
            _width = matCat._typeActualWidth.Convert(materialHandle.Width);
            _depth = matCat._typeActualDepth.Convert(materialHandle.Depth);
            _diameter = matCat._typeDiameter.Convert(materialHandle.Diameter);
            _weight = matCat._typeWeight.Convert(materialHandle.Weight);
         }
         /// <summary>
         /// Takes the owner's already converted values, so this path does not touch the category's
         /// cached property types at all.
         /// </summary>
         internal PropertyHolder(IPropertyHolder owner)
         {
            _shape = owner.Props.Shape;
            _length = owner.Props.Length;
            _width = owner.Props.Width;
            _depth = owner.Props.Depth;
            _diameter = owner.Props.Diameter;
            _weight = owner.Props.Weight;
         }

         internal string Shape => _shape;
         internal RealCell Length => _length;
         internal RealCell Width => _width;
         internal RealCell Depth => _depth;
         internal RealCell Diameter => _diameter;
         internal RealCell Weight => _weight;
      }
      /// <summary>
      /// Display row whose shape and size properties come from a snapshot taken when the row is
      /// created.
      /// </summary>
      private class MaterialDisplayItem : UserDefinedDisplayItem, IPropertyHolder
      {
         private readonly PropertyHolder _props;

         internal MaterialDisplayItem(UDMReceptacleCategoryHandle matCat, UDMReceptacleHandle materialHandle, bool useOriginalName) : base(materialHandle, useOriginalName)
         {
            _props = new PropertyHolder(matCat, materialHandle);
         }
         public PropertyHolder Props => _props;

         public override string Shape => _props.Shape;
         public override RealCell Length => _props.Length;
         public override RealCell Width => _props.Width;
         public override RealCell Depth => _props.Depth;
         public override RealCell Diameter => _props.Diameter;
         public override RealCell Weight => _props.Weight;
      }
      /// <summary>
      /// Inventory row with color; its property values come from the same kind of snapshot.
      /// </summary>
      private class InventoryItem : UserDefinedColorInventoryItem, IPropertyHolder
      {
         private readonly PropertyHolder _props;

         internal InventoryItem(UDMReceptacleCategoryHandle matCat, UDMReceptacleHandle materialHandle, bool inInventory, string color) : base(materialHandle, inInventory, color)
         {
            _props = new PropertyHolder(matCat, materialHandle);
         }
         public PropertyHolder Props => _props;

         public override string Shape => _props.Shape;
         public override RealCell Length => _props.Length;
         public override RealCell Width => _props.Width;
         public override RealCell Depth => _props.Depth;
         public override RealCell Diameter => _props.Diameter;
         public override RealCell Weight => _props.Weight;
      }
      /// <summary>
      /// Cost row; besides the public path it can make aggregate rows that copy its snapshot.
      /// </summary>
      private class CostItem : UserDefinedCostItem, IPropertyHolder
      {
         private readonly PropertyHolder _props;

         internal CostItem(UDMReceptacleCategoryHandle matCat, UDMReceptacleHandle materialHandle, ICostInfo costInfo, string tooltip) : base(materialHandle, costInfo, tooltip)
         {
            _props = new PropertyHolder(matCat, materialHandle);
         }
         /// <summary>
         /// Aggregate constructor: base receives the aggregate and the parent's material, while the
         /// values come from the parent without reconversion.
         /// </summary>
         private CostItem(CostItem parentItem, AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip) : base(aggregateHandle, parentItem.UserDefinedMaterial, costInfo, tooltip)
         {
            _props = new PropertyHolder(parentItem);
         }
         public PropertyHolder Props => _props;

         public override string Shape => _props.Shape;
         public override RealCell Length => _props.Length;
         public override RealCell Width => _props.Width;
         public override RealCell Depth => _props.Depth;
         public override RealCell Diameter => _props.Diameter;
         public override RealCell Weight => _props.Weight;

         public override MaterialCostItem MakeAggregate(AggregateProductHandle aggregateHandle, ICostInfo costInfo, string tooltip)
         {
            // The aggregate must belong to the same material as this row; otherwise
            // ArgumentOutOfRangeException is thrown and no row is made.
            if (aggregateHandle.MaterialId != MaterialId)
               throw new ArgumentOutOfRangeException("Material id mismatch");
            return new CostItem(this, aggregateHandle, costInfo, tooltip);
         }
      }
      /// <summary>
      /// Part code row; like CostItem it can derive aggregate rows from itself.
      /// </summary>
      private class PartCodeItem : UserDefinedPartCodeItem, IPropertyHolder
      {
         private readonly PropertyHolder _props;

         internal PartCodeItem(UDMReceptacleCategoryHandle matCat, UDMReceptacleHandle materialHandle, PartCodeValueHandle partCodeValue, string tooltip) : base(materialHandle, partCodeValue, tooltip)
         {
            _props = new PropertyHolder(matCat, materialHandle);
         }
         /// <summary>
         /// Aggregate constructor that copies the parent's values instead of converting them again.
         /// </summary>
         private PartCodeItem(PartCodeItem parentItem, AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip) : base(aggregateHandle, parentItem.Material, partCodeValue, tooltip)
         {
            _props = new PropertyHolder(parentItem);
         }
         public PropertyHolder Props => _props;

         public override string Shape => _props.Shape;
         public override RealCell Length => _props.Length;
         public override RealCell Width => _props.Width;
         public override RealCell Depth => _props.Depth;
         public override RealCell Diameter => _props.Diameter;
         public override RealCell Weight => _props.Weight;

         public override MaterialPartCodeItem MakeAggregate(AggregateProductHandle aggregateHandle, PartCodeValueHandle partCodeValue, string tooltip)
         {
            // Rejects an aggregate belonging to a different material with
            // ArgumentOutOfRangeException before building the derived row.
            if (aggregateHandle.MaterialId != MaterialId)
               throw new ArgumentOutOfRangeException("Material id mismatch");
            return new PartCodeItem(this, aggregateHandle, partCodeValue, tooltip);
         }
      }
      /// <summary>
      /// Application row whose values are converted when it is constructed.
      /// </summary>
      private class ApplicationItem : UserDefinedApplicationItem, IPropertyHolder
      {
         private readonly PropertyHolder _props;

         internal ApplicationItem(UDMReceptacleCategoryHandle matCat, UDMReceptacleHandle materialHandle, ApplicationCategoryNode appCat) : base(materialHandle, appCat)
         {
            _props = new PropertyHolder(matCat, materialHandle);
         }
         public PropertyHolder Props => _props;

         public override string Shape => _props.Shape;
         public override RealCell Length => _props.Length;
         public override RealCell Width => _props.Width;
         public override RealCell Depth => _props.Depth;
         public override RealCell Diameter => _props.Diameter;
         public override RealCell Weight => _props.Weight;
      }
      /// <summary>
      /// Aggregate membership row; unlike the cost and part code rows it converts directly from the
      /// material handle.
      /// </summary>
      private class AggregateItem : UserDefinedAggregateItem, IPropertyHolder
      {
         private readonly PropertyHolder _props;

         internal AggregateItem(UDMReceptacleCategoryHandle matCat, UDMReceptacleHandle materialHandle, AggregateProductHandle aggregate, bool inInventory) : base(materialHandle, aggregate, inInventory)
         {
            _props = new PropertyHolder(matCat, materialHandle);
         }
         public PropertyHolder Props => _props;

         public override string Shape => _props.Shape;
         public override RealCell Length => _props.Length;
         public override RealCell Width => _props.Width;
         public override RealCell Depth => _props.Depth;
         public override RealCell Diameter => _props.Diameter;
         public override RealCell Weight => _props.Weight;
      }
      /// <summary>
      /// Material row for a user material handle, with the same snapshot-backed property overrides.
      /// </summary>
      private class MaterialUserItem : UserDefinedMaterialItem, IPropertyHolder
      {
         private readonly PropertyHolder _props;

         internal MaterialUserItem(UDMReceptacleCategoryHandle matCat, UDMReceptacleHandle materialHandle) : base(materialHandle)
         {
            _props = new PropertyHolder(matCat, materialHandle);
         }
         public PropertyHolder Props => _props;
         public override string Shape => _props.Shape;
         public override RealCell Length => _props.Length;
         public override RealCell Width => _props.Width;
         public override RealCell Depth => _props.Depth;
         public override RealCell Diameter => _props.Diameter;
         public override RealCell Weight => _props.Weight;
      }
   }
}
