/*
 * Data contract for one produced item, covering prices and costs, geometry such as span, pitches,
 * heel heights, overhangs and shipping sizes, and its pieces and labour work units. Clone builds a
 * new ItemData and copies every property across by assignment. Value fields and strings therefore
 * become independent, while the Pieces and DetailedWorkUnits arrays stay shared with the source.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.Production
{
   [DataContract]
   public class ItemData : ICloneable
   {
      [DataMember]
      public long Id { get; set; }

      [DataMember]
      public string Name { get; set; }

      [DataMember]
      public string Description { get; set; }

      [DataMember]
      public ItemType ItemType { get; set; }

      [DataMember]
      public bool IsSpecialOrder { get; set; }

      [DataMember]
      public int Order { get; set; }

      [DataMember]
      public int Quantity { get; set; }

      [DataMember]
      public decimal UnitPrice { get; set; }

      [DataMember]
      public decimal MaterialCost { get; set; }

      [DataMember]
      public decimal LaborCost { get; set; }

      [DataMember]
      public decimal WorkUnit { get; set; }

      [DataMember]
      public double NominalVolume { get; set; }

      [DataMember]
      public double Weight { get; set; }

      [DataMember]
      public string PartCode { get; set; }

      [DataMember]
      public string Shape { get; set; }

      [DataMember]
      public int Ply { get; set; }

      [DataMember]
      public double Span { get; set; }

      [DataMember]
      public double RightTopPitch { get; set; }

      [DataMember]
      public double LeftTopPitch { get; set; }

      [DataMember]
      public double RightBottomPitch { get; set; }

      [DataMember]
      public double LeftBottomPitch { get; set; }

      [DataMember]
      public double RightHeelHeight { get; set; }

      [DataMember]
      public double LeftHeelHeight { get; set; }

      [DataMember]
      public double RightOverhang { get; set; }

      [DataMember]
      public double LeftOverhang { get; set; }

      [DataMember]
      public double ShippingHeight { get; set; }

      [DataMember]
      public double ShippingLength { get; set; }

      [DataMember]
      public double AlternateHeight { get; set; }

      [DataMember]
      public double AlternateLength { get; set; }

      [DataMember]
      public string FilePath { get; set; }

      [DataMember]
      public string CustomField1 { get; set; }

      [DataMember]
      public string CustomField2 { get; set; }

      [DataMember]
      public string FloorLevel { get; set; }

      /// <summary>
      /// PieceData has its own Clone, but ItemData.Clone does not call it.
      /// </summary>
      [DataMember]
      public PieceData[] Pieces { get; set; }

      /// <summary>
      /// LaborWorkUnit has no DataContract attribute, so the serializer takes all of its public
      /// read/write properties.
      /// </summary>
      [DataMember]
      public LaborWorkUnit[] DetailedWorkUnits { get; set; }

      /// <summary>
      /// Because this implements ICloneable, the result is typed object and callers cast it back to
      /// ItemData. Any property added to the class must also be copied here, or clones will
      /// silently hold its default.
      /// </summary>
      public object Clone()
      {
         ItemData data = new ItemData();
         data.Id = Id;
         data.Name = Name;
         data.Description = Description;
         data.ItemType = ItemType;
         data.IsSpecialOrder = IsSpecialOrder;
         data.Order = Order;
         data.Quantity = Quantity;
         data.UnitPrice = UnitPrice;
         data.MaterialCost = MaterialCost;
         data.LaborCost = LaborCost;
         data.WorkUnit = WorkUnit;
         data.NominalVolume = NominalVolume;
         data.Weight = Weight;
         data.PartCode = PartCode;
         data.Shape = Shape;
         data.Ply = Ply;
         data.Span = Span;
         data.RightTopPitch = RightTopPitch;
         data.LeftTopPitch = LeftTopPitch;
         data.RightBottomPitch = RightBottomPitch;
         data.LeftBottomPitch = LeftBottomPitch;
         data.RightHeelHeight = RightHeelHeight;
         data.LeftHeelHeight = LeftHeelHeight;
         data.RightOverhang = RightOverhang;
         data.LeftOverhang = LeftOverhang;
         data.ShippingHeight = ShippingHeight;
         data.ShippingLength = ShippingLength;
         data.AlternateHeight = AlternateHeight;
         data.AlternateLength = AlternateLength;
         data.FilePath = FilePath;
         data.CustomField1 = CustomField1;
         data.CustomField2 = CustomField2;
         // The array references are copied, not the arrays themselves. Setting Pieces[0] on the
         // clone therefore also changes the source, and edits to a shared PieceData show through
         // both. A null array stays null.
         data.Pieces = Pieces;
         data.DetailedWorkUnits = DetailedWorkUnits;
         // Each assignment is independent, so the order of these copies does not affect the
         // result.
         data.FloorLevel = FloorLevel;
         return data;
      }
   }
}
