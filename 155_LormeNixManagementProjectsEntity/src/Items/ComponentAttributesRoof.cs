/*
 * Maps one row of the roof attributes table onto a component, with the same columns and key layout
 * as the floor attributes. The primary key is the component's id, so a component has at most one
 * roof row. ComponentModel checks floor attributes before roof ones when it picks a component's
 * attributes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
   /// <summary>
   /// Database record for ComponentAttributesRoof
   /// </summary>
   [Table("BusinessMgmt.ComponentAttributesRoof")]
   public sealed class ComponentAttributesRoof : IComponentAttributes
   {
      /// <summary>
      /// Foreign key to a ComponentModel.
      /// </summary>
      [Required]
      public ComponentModel Component { get; private set; }
      /// <summary>
      /// Shared primary and foreign key. If a component also has a floor row,
      /// ComponentModel.GetAttributes returns the floor row and this one is never consulted.
      /// </summary>
      [Column("ComponentItems_Id")]
      [ForeignKey(nameof(Component))]
      [Key]
      public long ComponentDatabaseId { get; private set; }

      [Column("LeftBottomPitchDim")]
      public double? LeftBottomPitch { get; private set; }

      [Column("LeftHandHeelHeightDim")]
      public double? LeftHeelHeight { get; private set; }

      [Column("LeftTopChordOverhangDim")]
      public double? LeftOverhang { get; private set; }

      [Column("LeftTopPitchDim")]
      public double? LeftTopPitch { get; private set; }


      /// <summary>
      /// Ply is a non-nullable byte, so ComponentModel.Ply is null only when no attribute row
      /// exists at all.
      /// </summary>
      [Column("PliesQty")]
      public byte Ply { get; private set; }

      [Column("RightHandHeelHeightDim")]
      public double? RightHeelHeight { get; private set; }

      [Column("RightTopChordOverhangDim")]
      public double? RightOverhang { get; private set; }

      /// <summary>
      /// Span is required here, while the pitch and overhang dimensions may be absent.
      /// </summary>
      [Column("SpanDim")]
      public double Span { get; private set; }

      [Column("Type")]
      public string TypeName { get; internal set; }
   }
}
