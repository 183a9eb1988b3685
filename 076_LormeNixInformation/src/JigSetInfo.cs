/*
 * Holds one jig entry made of an x value, four float y values, four integer counterparts, a flag
 * and a line number, all plain get/set properties. Because every field is a value type, the
 * MemberwiseClone in Clone yields a fully independent copy, and Copy assigns all eleven fields
 * into an existing instance.
 */
using System;

namespace LormeNix.Information
{
   /// <summary>
   /// Summary description for JigSetInfo.
   /// </summary>
   /// 
   [Serializable]
   public class JigSetInfo : System.ICloneable
   {
      #region	storage
      /// <summary>
      /// Each field is read and written only through its same-named property.
      /// </summary>
      private float x;
      private float y1;
      private float y2;
      private float iy1;
      private float iy2;
      private int cy1;
      private int cy2;
      private int icy1;
      private int icy2;
      private bool flag;
      private int lineNumber;
      #endregion

      #region	accessor/mutator methods for member variables
      public float X
      {
         get { return x; }
         set { x = value; }
      }
      public float Y1
      {
         get { return y1; }
         set { y1 = value; }
      }
      public float Y2
      {
         get { return y2; }
         set { y2 = value; }
      }
      public float IY1
      {
         get { return iy1; }
         set { iy1 = value; }
      }
      public float IY2
      {
         get { return iy2; }
         set { iy2 = value; }
      }
      public int CY1
      {
         get { return cy1; }
         set { cy1 = value; }
      }
      public int CY2
      {
         get { return cy2; }
         set { cy2 = value; }
      }
      public int ICY1
      {
         get { return icy1; }
         set { icy1 = value; }
      }
      public int ICY2
      {
         get { return icy2; }
         set { icy2 = value; }
      }
      public bool Flag
      {
         get { return flag; }
         set { flag = value; }
      }
      public int LineNumber
      {
         get { return lineNumber; }
         set { lineNumber = value; }
      }
      #endregion //accessor/mutator methods for member variables

      #region ICloneable members

      /// <summary>
      /// JigSetInfoList.Copy calls this to duplicate each stored entry.
      /// </summary>
      public virtual object Clone()
      {
         return MemberwiseClone();
      }

      /// <summary>
      /// Returns without change when the source is null or is this same instance, so Copy never
      /// throws in either case.
      /// </summary>
      public virtual void Copy(JigSetInfo from)
      {
         if (from == null) return;
         if (Object.ReferenceEquals(this, from))
            return;
         X = from.X;
         Y1 = from.Y1;
         Y2 = from.Y2;
         IY1 = from.IY1;
         IY2 = from.IY2;
         CY1 = from.CY1;
         CY2 = from.CY2;
         ICY1 = from.ICY1;
         ICY2 = from.ICY2;
         Flag = from.Flag;
         LineNumber = from.LineNumber;
      }

      #endregion
   }
}
