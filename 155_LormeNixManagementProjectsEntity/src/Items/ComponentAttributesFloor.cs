/*
 * Maps one row of the floor attributes table onto a component, using the component's own id as its
 * primary key, so a component has at most one floor row. Every setter is private except TypeName,
 * so values normally arrive through Entity Framework materialization rather than through callers.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
   /// <summary>
   /// Database record for ComponentAttributesFloor
   /// </summary>
   [Table("BusinessMgmt.ComponentAttributesFloor")]
   public sealed class ComponentAttributesFloor : IComponentAttributes
   {
      [Required]
      public ComponentModel Component { get; private set; }
      
      /// <summary>
      /// Acts as both primary key and foreign key, which makes this row a dependent that cannot
      /// exist without its ComponentModel.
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


      [Column("PliesQty")]
      public byte Ply { get; private set; }

      [Column("RightHandHeelHeightDim")]
      public double? RightHeelHeight { get; private set; }

      [Column("RightTopChordOverhangDim")]
      public double? RightOverhang { get; private set; }

      /// <summary>
      /// Span is not nullable, unlike the pitch, heel and overhang dimensions, so every row carries
      /// a span value.
      /// </summary>
      [Column("SpanDim")]
      public double Span { get; private set; }

      /// <summary>
      /// TypeName has an internal setter, so code in this assembly can change it after load.
      /// </summary>
      [Column("Type")]
      public string TypeName { get; internal set; }
   }
}
