/*
 * Maps the wall attributes row of a component onto the shared attributes interface. Only plies,
 * length and type are stored. The pitch, heel and overhang members are fixed to null and are
 * excluded from mapping. Span is computed from the stored length.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
   /// <summary>
   /// Database record for ComponentAttributesWall
   /// </summary>
   [Table("BusinessMgmt.ComponentAttributesWall")]
   public sealed class ComponentAttributesWall : IComponentAttributes
   {
      [Required]
      public ComponentModel Component { get; private set; }
      [Column("ComponentItems_Id")]
      [ForeignKey(nameof(Component))]
      [Key]
      public long ComponentDatabaseId { get; private set; }

      /// <summary>
      /// These are constant nulls that exist only to satisfy the interface, so wall components
      /// report no pitch, heel or overhang.
      /// </summary>
      [NotMapped]
      public double? LeftBottomPitch => null;

      [NotMapped]
      public double? LeftHeelHeight => null;

      [NotMapped]
      public double? LeftOverhang => null;

      [NotMapped]
      public double? LeftTopPitch => null;



      [Column("PliesQty")]
      public byte Ply { get; private set; }

      [NotMapped]
      public double? RightHeelHeight => null;

      [NotMapped]
      public double? RightOverhang => null;


      /// <summary>
      /// Walls store a length, not a span.
      /// </summary>
      [Column("LengthDim")]
      public double? Length { get; private set; }
      /// <summary>
      /// A missing length becomes 0.0. For example, Length null gives Span 0.0, and Length 3.5
      /// gives Span 3.5.
      /// </summary>
      [NotMapped]
      public double Span => Length ?? 0.0;
      /// <summary>
      /// Unlike the floor and roof rows, TypeName here has a private setter.
      /// </summary>
      [Column("Type")]
      public string TypeName { get; private set; }
   }
}
