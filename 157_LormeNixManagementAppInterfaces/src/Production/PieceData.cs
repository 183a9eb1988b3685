/*
 * Data contract for one piece of material, holding its names, material descriptors, cost, quantity
 * and dimensions. Clone builds a new PieceData with an object initializer that copies every
 * property. All of them are strings or value types, so the copy shares no mutable state with the
 * source.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.Production
{
   [DataContract]
   public class PieceData : ICloneable
   {
      [DataMember]
      public long Id { get; set; }

      /// <summary>
      /// Strings start as string.Empty when the object is built with new. Deserialized instances
      /// can still hold null, because DataContractSerializer runs neither constructors nor
      /// initializers.
      /// </summary>
      [DataMember]
      public string Name { get; set; } = string.Empty;

      [DataMember]
      public string PartCode { get; set; } = string.Empty;

      [DataMember]
      public string MaterialCategory { get; set; } = string.Empty;

      [DataMember]
      public string MaterialName { get; set; } = string.Empty;

      [DataMember]
      public string Grade { get; set; } = string.Empty;

      [DataMember]
      public string Species { get; set; } = string.Empty;

      [DataMember]
      public string Treatment { get; set; } = string.Empty;

      [DataMember]
      public string Condition { get; set; } = string.Empty;

      [DataMember]
      public string Profile { get; set; } = string.Empty;

      [DataMember]
      public string ExternalLabel { get; set; } = string.Empty;

      [DataMember]
      public decimal UnitCost { get; set; }

      [DataMember]
      public int Quantity { get; set; }

      [DataMember]
      public int Ply { get; set; }

      [DataMember]
      public double StockLength { get; set; }

      [DataMember]
      public double NominalWidth { get; set; }

      [DataMember]
      public double NominalDepth { get; set; }

      [DataMember]
      public UnitBase UnitBase { get; set; }

      [DataMember]
      public Guid MaterialId { get; set; }

      [DataMember]
      public float FlangeDepth { get; set; }

      [DataMember]
      public float WebThickness { get; set; }

      [DataMember]
      public Guid ModelEntityPieceId { get; set; }

      [DataMember]
      public byte PosiStyle { get; set; }

      /// <summary>
      /// Length is a float while StockLength, Width and Depth are doubles, so comparing them widens
      /// Length and exposes float rounding: 0.1f becomes about 0.100000001490116.
      /// </summary>
      [DataMember]
      public float Length { get; set; }

      [DataMember]
      public double Width { get; set; }

      [DataMember]
      public double Depth { get; set; }

      [DataMember]
      public bool IsPrecut { get; set; }

      /// <summary>
      /// The initializer runs after the field initializers, so each copied string replaces the
      /// string.Empty default, including a null from the source. A new property must be added to
      /// this list, or clones will keep its default.
      /// </summary>
      public object Clone()
      {
         PieceData data = new PieceData
         {
            Id = Id,
            Name = Name,
            PartCode = PartCode,
            UnitCost = UnitCost,
            Quantity = Quantity,
            Ply = Ply,
            StockLength = StockLength,
            NominalWidth = NominalWidth,
            NominalDepth = NominalDepth,
            UnitBase = UnitBase,
            MaterialCategory = MaterialCategory,
            MaterialId = MaterialId,
            MaterialName = MaterialName,
            Grade = Grade,
            Species = Species,
            Treatment = Treatment,
            Condition = Condition,
            Profile = Profile,
            FlangeDepth = FlangeDepth,
            WebThickness = WebThickness,
            ExternalLabel = ExternalLabel,
            ModelEntityPieceId = ModelEntityPieceId,
            PosiStyle = PosiStyle,
            Length = Length,
            Width = Width,
            Depth = Depth,
            IsPrecut = IsPrecut
         };
         return data;
      }
   }
}
