/*
 * Represents one component item row and exposes its dimensions by delegating to whichever floor,
 * roof or wall attributes row is attached. The attributes row and the product category are each
 * chosen lazily on first read and then cached for the life of the instance. For that reason the
 * attribute navigation properties must be populated before Attributes or ProductCategory is first
 * read. Display strings run the chosen pitch through a shared length converter.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.Units.UI;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using LormeNix.Fusion.Resources;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
	/// <summary>
	/// EntityFramework database entity model for Component item detail.
	/// </summary>
	[Table("BusinessMgmt.ComponentItems")]
	public sealed class ComponentModel
	{
      /// <summary>
      /// Once Value has been read, the chosen row stays fixed even if FloorAttributes,
      /// RoofAttributes or WallAttributes are assigned later.
      /// </summary>
      private readonly Lazy<IComponentAttributes> _attributes;
      private readonly Lazy<ProductCategoryEnum?> _productCategory;
      /// <summary>
      /// Static, so every component shares one converter for its display strings.
      /// </summary>
      private static readonly LengthConverter _lengthConverter = new LengthConverter();
      /// <summary>
      /// Binds both Lazy factories to this instance's methods, so neither runs until its value is
      /// first requested.
      /// </summary>
      public ComponentModel()
      {
         _attributes = new Lazy<IComponentAttributes>(GetAttributes);
         _productCategory = new Lazy<ProductCategoryEnum?>(GetProductCategory);
      }


      public IComponentAttributes Attributes => _attributes.Value;

      [Column("ComponentItems_Id")]
      [Key]
      public long DatabaseId { get; private set; }
      [Column("ComponentItemsId")]
      public Guid Id { get; private set; }
      [NotMapped]
      public double? LeftBottomPitch => Attributes?.LeftBottomPitch;
      /// <summary>
      /// A missing attributes row or a null pitch is converted as 0. Because of the as cast, the
      /// result is null if the converter returns something other than a string.
      /// </summary>
      [NotMapped]
      public string LeftBottomPitchDisplay => _lengthConverter.Convert(Attributes?.LeftBottomPitch ?? 0, typeof(double), @"Small", CultureInfo.CurrentCulture) as string;
      [NotMapped]
      public double? LeftHeelHeight => Attributes?.LeftHeelHeight;
      [NotMapped]
      public double? LeftOverhang => Attributes?.LeftOverhang;
      [NotMapped]
      public double? LeftTopPitch => Attributes?.LeftTopPitch;
      [NotMapped]
      public string LeftTopPitchDisplay => _lengthConverter.Convert(Attributes?.LeftTopPitch ?? 0, typeof(double), @"Small", CultureInfo.CurrentCulture) as string;
      /// <summary>
      /// This column is a float and is stored on the component itself; it is separate from the wall
      /// attributes' double Length.
      /// </summary>
      [Column("Length")]
		public float? Length { get; private set; }


      [Column("ProductType")]
      public byte ProductType { get; internal set; }

		[NotMapped]
		public byte? Ply => Attributes?.Ply;

		/// <summary>
		/// Derived from which attributes row exists, not from the ProductionMethod column, even
		/// though both use ProductCategoryEnum.
		/// </summary>
		[NotMapped]
		public ProductCategoryEnum? ProductCategory => _productCategory.Value;

      [Column("ProductionMethod")]
      public ProductCategoryEnum? ProductMethod { get; private set; }
      [NotMapped]
      public double? RightHeelHeight => Attributes?.RightHeelHeight;
      [NotMapped]
      public double? RightOverhang => Attributes?.RightOverhang;
      [Column("ShippingHeight")]

		public float ShippingHeight { get; private set; }

      /// <summary>
      /// Falls back to the resource text when there is no attributes row or when its TypeName is
      /// null.
      /// </summary>
      [NotMapped]
      public string TrussTypeDisplay => Attributes?.TypeName ?? Resource.PricingDetails_NotApplicable;
      [Column("Height")]
		public float Height { get; private set; }
		/// <summary>
		/// For walls this is the wall's Length, or 0.0 when the length is null.
		/// </summary>
		[NotMapped]
		public double? Span => Attributes?.Span;

      /// <summary>
      /// Foreign key relationship.
      /// Accessories for assembly items (Hangers, rebar, etc...).
      /// </summary>
      [InverseProperty("Component")]
		internal ICollection<ComponentLinkedItemModel> ComponentLinkedItems { get; private set; }

      /// <summary>
      /// Foreign key relationship to the floor attributes.
      /// </summary>
      [InverseProperty(nameof(ComponentAttributesFloor.Component))]
		internal ComponentAttributesFloor FloorAttributes { get; set; }

		/// <summary>
		/// Foreign key relationship to the roof attributes.
		/// </summary>
		[InverseProperty(nameof(ComponentAttributesRoof.Component))]
		internal ComponentAttributesRoof RoofAttributes { get; set; }

      /// <summary>
      /// all the component pieces which make up the component item shape.
      /// </summary>
      [InverseProperty("Component")]
      public ICollection<ComponentPiecesModel> ComponentPieces { get; private set;}

      /// <summary>
      /// Foreign key relationship to the wall attributes.
      /// </summary>
      [InverseProperty(nameof(ComponentAttributesWall.Component))]
		internal ComponentAttributesWall WallAttributes { get; private set; }
      /// <summary>
      /// Checks floor, then roof, then wall, and returns the first row that is present. For
      /// example, a component with both roof and wall rows yields the roof row. A component with
      /// none yields null, which makes every delegating property null.
      /// </summary>
      private IComponentAttributes GetAttributes()
      {
         IComponentAttributes attributes = null;

         if (FloorAttributes != null)
         {
            attributes = FloorAttributes;
         }
         else if (RoofAttributes != null)
         {
            attributes = RoofAttributes;
         }
         else if (WallAttributes != null)
         {
            attributes = WallAttributes;
         }
         return attributes;
      }

      /// <summary>
      /// Uses the same floor, roof, wall order as GetAttributes, so a component whose navigations
      /// are loaded before either value is read gets a matching category and attributes row.
      /// </summary>
      private ProductCategoryEnum? GetProductCategory()
      {
         ProductCategoryEnum? productCategory = null;

         if (FloorAttributes != null)
         {
            productCategory = ProductCategoryEnum.FloorTrusses;
         }
         else if (RoofAttributes != null)
         {
            productCategory = ProductCategoryEnum.RoofTrusses;
         }
         else if (WallAttributes != null)
         {
            productCategory = ProductCategoryEnum.WallPanels;
         }

         return productCategory;
      }

   }
}
