/*
 * Keeps a header of start and base points, first and last numbers, a unit type and a read
 * location, plus a growable list of JigSetInfo entries indexed from zero. The indexer grows the
 * list on demand through EnsureCapacity and creates an empty entry the first time a slot is read,
 * so reads never return null. Instances come only from NewInstance or Clone because the
 * constructor is private; Copy deep-copies the entries by cloning each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Information
{
   /// <summary>
   /// FractionalInches and In are aliases that share the numeric values of FINS and READ_IN.
   /// </summary>
   public enum JigUnitType { CLICKS = 0, FINS = 1, FractionalInches = FINS }
   public enum JigReadLocation { READ_IN = 0, READ_OUT = 1, In = READ_IN }

   /// <summary>
   /// Summary description for JigSetInfoList.
   /// </summary>
   /// 
   /// 
   [Serializable]
   public class JigSetInfoList
   {
      #region	storage
      private float startPt;
      private float basePt;
      private int firstNum;
      private int lastNum;
      private JigUnitType isFINS;
      private JigReadLocation isReadIn;
      private List<JigSetInfo> jigs;
      #endregion

      #region	inteface
      public static JigSetInfoList NewInstance()
      {
         var list = new JigSetInfoList();
         list.Initialize();
         return list;
      }

      #endregion //inteface

      private JigSetInfoList() { }

      #region	implementation
      /// <summary>
      /// Initializes the <see cref="JigSetInfoList"/> instace.
      /// </summary>
      public void Initialize()
      {
         StartPt = 0;
         BasePt = 0;
         FirstNum = 0;
         LastNum = 0;
         IsFINS = JigUnitType.CLICKS;
         IsReadIn = JigReadLocation.READ_IN;
         // The entry list starts unallocated; the first indexer access, or a Copy from a list that
         // has entries, creates it.
         jigs = null;
      }
      #endregion //implementation

      #region	accessor/mutator methods for member variables
      public float StartPt
      {
         get { return startPt; }
         set { startPt = value; }
      }
      public float BasePt
      {
         get { return basePt; }
         set { basePt = value; }
      }
      public int FirstNum
      {
         get { return firstNum; }
         set { firstNum = value; }
      }
      public int LastNum
      {
         get { return lastNum; }
         set { lastNum = value; }
      }
      public JigUnitType IsFINS
      {
         get { return isFINS; }
         set { isFINS = value; }
      }
      public JigReadLocation IsReadIn
      {
         get => isReadIn;
         set => isReadIn = value;
      }
      #endregion //accessor/mutator methods for member variables

      public JigSetInfoList Clone()
      {
         // Initialize is not called here; Copy sets every header field, and jigs stays null when
         // the source has none.
         var list = new JigSetInfoList();
         list.Copy(this);
         return list;
      }

      public void Copy(JigSetInfoList from)
      {
         if (from == null) return;
         if (Object.ReferenceEquals(this, from))
            return;
         StartPt = from.StartPt;
         BasePt = from.BasePt;
         FirstNum = from.FirstNum;
         LastNum = from.LastNum;
         IsFINS = from.IsFINS;
         IsReadIn = from.IsReadIn;
         if (null != from.jigs)
         {
            // Dropping the old list first makes EnsureCapacity allocate a new one of at least 100
            // slots, so no entries from this instance survive; if the source list is null, this
            // instance keeps its current entries.
            jigs = null;
            EnsureCapacity(from.jigs.Count);
            for (int i = 0; i < from.jigs.Count; i++)
            {
               var jig = from.jigs[i];
               jigs[i] = jig != null ? (JigSetInfo)jig.Clone() : null;
            }
         }
      }

      public JigSetInfo this[int index]
      {
         get
         {
            EnsureCapacity(index + 1);
            var jig = jigs[index];
            if (jig == null)
            {
               jig = new JigSetInfo();
               jigs[index] = jig;
            }
            return jig;
         }
         set
         {
            EnsureCapacity(index + 1);
            jigs[index] = value;
         }
      }

      private void EnsureCapacity(int count)
      {
         // Example: count 5 on a fresh list gives 100 null slots, while count 150 on a 100-slot
         // list adds 50; the 100 floor applies only on first allocation.
         var desiredCapacity = Math.Max(count, 100);

         if (null == jigs)
         {
            jigs = Enumerable.Repeat((JigSetInfo)null, desiredCapacity).ToList();
         }
         else if (count > jigs.Count)
         {
            jigs.AddRange(Enumerable.Repeat((JigSetInfo)null, count - jigs.Count));
         }
      }
   }
}
