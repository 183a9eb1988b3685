/*
 * Stores the geometry of an angular dimension as a radius, an angle, a completion flag and six
 * small float arrays, two of three entries and four of two. It builds Point2D values on demand
 * from the first two entries of the two-entry arrays. Clone and Copy both duplicate every array,
 * so two instances never share array storage after either call.
 */
using System;
using LormeNix.Geometry;
using LormeNix.TrussBase;

namespace LormeNix.Information
{
   /// <summary>
   /// Summary description for DimensionAngle.
   /// </summary>
   /// 
   [Serializable]
   public class DimensionAngle : IDimensionAngle, System.ICloneable
   {
      #region	storage
      private float rediu;
      private float angle;
      private bool complete;
      private float[] line1 = new float[3];
      private float[] line2 = new float[3];
      private float[] lineAngle = new float[2];
      private float[] interSec = new float[2];
      private float[] startAngle = new float[2];
      private float[] endAngle = new float[2];
      #endregion

      #region	accessor/mutator methods for member variables
      public float[] Line1 { get => line1; set => line1 = value; }
      public float[] Line2 { get => line2; set => line2 = value; }
      public float[] LineAngle { get => lineAngle; set => lineAngle = value; }
      public float[] InterSec { get => interSec; set => interSec = value; }
      public float[] StartAngle { get => startAngle; set => startAngle = value; }
      public float[] EndAngle { get => endAngle; set => endAngle = value; }
      public float Radius
      {
         get { return rediu; }
         set { rediu = value; }
      }
      public float Angle
      {
         get { return angle; }
         set { angle = value; }
      }
      public bool Complete
      {
         get { return complete; }
         set { complete = value; }
      }
      #endregion //accessor/mutator methods for member variables
      public virtual object Clone()
      {
         // MemberwiseClone copies the scalars but leaves the arrays shared, so each array is then
         // replaced with its own copy.
         DimensionAngle item = (DimensionAngle)this.MemberwiseClone();

         item.Line1 = (float[])this.line1.Clone();
         item.Line2 = (float[])this.line2.Clone();
         item.LineAngle = (float[])this.lineAngle.Clone();
         item.InterSec = (float[])this.interSec.Clone();
         item.StartAngle = (float[])this.startAngle.Clone();
         item.EndAngle = (float[])this.endAngle.Clone();

         return item;
      }

      /// <summary>
      /// Assumes every array on the source is non-null; a null array set through a property makes
      /// the Clone calls below throw NullReferenceException.
      /// </summary>
      public virtual void Copy(DimensionAngle from)
      {
         if (from == null) return;
         if (ReferenceEquals(this, from))
            return;

         Radius = from.Radius;
         Angle = from.Angle;
         Complete = from.Complete;
         Line1 = (float[])from.line1.Clone();
         Line2 = (float[])from.line2.Clone();
         LineAngle = (float[])from.lineAngle.Clone();
         InterSec = (float[])from.interSec.Clone();
         StartAngle = (float[])from.startAngle.Clone();
         EndAngle = (float[])from.endAngle.Clone();
      }

      /// <summary>
      /// A new Point2D is built on each read from entries 0 and 1, so changing the returned point
      /// does not affect StartAngle.
      /// </summary>
      public Point2D StartPoint
      {
         get { return new Point2D(StartAngle[0], StartAngle[1]); }
      }

      public Point2D EndPoint
      {
         get { return new Point2D(EndAngle[0], EndAngle[1]); }
      }

      public Point2D IntersectionPoint
      {
         get { return new Point2D(InterSec[0], InterSec[1]); }
      }
   }
}
