/*
 * Stores one notch cut as serializable data: its geometry, its identifiers, the member end it
 * belongs to and the piece face it sits on. Clone builds a new instance through the copy
 * constructor.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
   [Serializable]
   public class OutputNotchCut : IOutputNotchCut
   {
      public OutputNotchCut()
      {
      }
      /// <summary>
      /// Copies every property, so any property added later must also be copied here or Clone will
      /// drop it; a null argument throws NullReferenceException.
      /// </summary>
      public OutputNotchCut( OutputNotchCut notchCut )
      {
         Location = notchCut.Location;
         Angle = notchCut.Angle;
         Width = notchCut.Width;
         Length = notchCut.Length;
         Id = notchCut.Id;
         MatchingId = notchCut.MatchingId;
         MemberEnd = notchCut.MemberEnd;
         Face = notchCut.Face;
      }

      public double Location { get; set; }
      public double Angle { get; set; }
      public double Width { get; set; }
      public double Length { get; set; }

      public long Id { get; set; }
      public int MatchingId { get; set; }

      public int MemberEnd { get; set; }
      public PieceFace Face { get; set; }

      /// <summary>
      /// Returns the copy typed as IOutputPieceFeature, so callers can duplicate features without
      /// knowing the concrete type.
      /// </summary>
      public IOutputPieceFeature Clone()
      {
         return new OutputNotchCut( this );
      }
   }
}
