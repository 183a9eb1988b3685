using System;
using System.Runtime.Serialization;

using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;

namespace LormeNix.Truss
{
   /// <summary>
   /// <p class="generatesummaryfortype">Defines a connection between a piggyback truss and its supporting truss. </p>
   /// </summary>
   [Serializable]
   public class StructurePiggyBackTrussConnection : StructureTrussConnection
   {
      /// <summary>
      /// Set only by the public constructors and never changed afterwards. The slopes are top chord
      /// pitches and are compared with the angle tolerance. The heel heights are compared with the
      /// general comparison tolerance.
      /// </summary>
      private readonly float leftSlope;
      private readonly float rightSlope;
      private readonly float leftHeelHeight;
      private readonly float rightHeelHeight;

      /// <summary>
      /// <p class="summaryfortype">Creates a <see cref="StructurePiggyBackTrussConnection"/>. </p>
      /// <p class="summaryforconstructor">Constructor for the <see cref="StructurePiggyBackTrussConnection"/> class.</p>
      /// </summary>
      /// <param name="piggyInfo"><para>The structure truss basic information.</para></param>
      /// <param name="trussConnection"><para>The specialties info object.</para></param>
      public StructurePiggyBackTrussConnection(StructureTrussBasics piggyInfo,
                                               StructureTrussConnection trussConnection)
         : base(trussConnection)
      {
         // Copies the four values out of piggyInfo. Later changes to piggyInfo do not reach this
         // connection.
         leftHeelHeight = piggyInfo.LeftHeelHeight;
         rightHeelHeight = piggyInfo.RightHeelHeight;
         // The stored slopes are the top chord pitches of the stacked truss.
         leftSlope = piggyInfo.LeftTopChordPitch;
         rightSlope = piggyInfo.RightTopChordPitch;
      }

      /// <summary>
      /// <p class="summaryfortype">Creates a <see cref="StructurePiggyBackTrussConnection"/>. </p>
      /// <p class="summaryforconstructor">Constructor for the <see cref="StructurePiggyBackTrussConnection"/> class.</p>
      /// </summary>
      /// <param name="piggyInfo"><para>The structure truss basic information.</para></param>
      /// <param name="trussConnection"><para>The specialties info object.</para></param>
      public StructurePiggyBackTrussConnection(StructureTrussBasics piggyInfo,
                                               ITrussConnection trussConnection)
         : base(trussConnection)
      {
         leftHeelHeight = piggyInfo.LeftHeelHeight;
         rightHeelHeight = piggyInfo.RightHeelHeight;
         leftSlope = piggyInfo.LeftTopChordPitch;
         rightSlope = piggyInfo.RightTopChordPitch;
      }

      #region Serializable Methods
      
      private StructurePiggyBackTrussConnection(SerializationInfo info,
                                                StreamingContext context)
         : base(info, context)
      {
      }

      #endregion

      /// <summary>
      /// Gets the left slope.
      /// </summary>
      /// <value>A float value.</value>
      public float LeftSlope
      {
         get
         {
            return leftSlope;
         }
      }

      /// <summary>
      /// Gets the right slope.
      /// </summary>
      /// <value>A float value.</value>
      public float RightSlope
      {
         get
         {
            return rightSlope;
         }
      }

      /// <summary>
      /// Gets the left heel height.
      /// </summary>
      /// <value>A float value.</value>
      public float LeftHeelHeight
      {
         get
         {
            return leftHeelHeight;
         }
      }

      /// <summary>
      /// Gets the right heel height.
      /// </summary>
      /// <value>A float value.</value>
      public float RightHeelHeight
      {
         get
         {
            return rightHeelHeight;
         }
      }

      /// <summary>
      /// Compares the specified <see cref="StructureTrussConnection"/> object with this instance of <see cref="StructurePiggyBackTrussConnection"/>.
      /// </summary>
      /// <param name="other"><para>The <see cref="StructureTrussConnection"/> object to be compared with this instance of <see cref="StructurePiggyBackTrussConnection"/>.</para></param>
      /// <returns>
      /// <para><c>true</c> if the specified <see cref="StructureTrussConnection"/> object is equal to this instance of <see cref="StructurePiggyBackTrussConnection"/>.</para>
      /// <para>Otherwise <c>false</c>.</para></returns>
      public override bool AreSame(StructureTrussConnection other)
      {
         // Yields null both for a null argument and for any connection that is not a piggyback
         // one. So a plain connection never matches, even when its shared details are equal.
         StructurePiggyBackTrussConnection piggyTrussConnection = other as StructurePiggyBackTrussConnection;
         // The other is not a piggyback truss connection or it is null.
         if (piggyTrussConnection == null)
         {
            return false;
         }
         // Compare the left slope.
         if (Math.Abs(leftSlope - piggyTrussConnection.leftSlope) > Tolerance.Angle)
         {
            return false;
         }
         // Compare the right slope.
         if (Math.Abs(rightSlope - piggyTrussConnection.rightSlope) > Tolerance.Angle)
         {
            return false;
         }
         // Compare the left heel height.
         if (Math.Abs(leftHeelHeight - piggyTrussConnection.leftHeelHeight) > Tolerance.ComparisonTolerance)
         {
            return false;
         }
         // Compare the right heel height.
         if (Math.Abs(rightHeelHeight - piggyTrussConnection.rightHeelHeight) > Tolerance.ComparisonTolerance)
         {
            return false;
         }
         // The shared connection details are compared only after all four stacked-truss values
         // have matched.
         return base.AreSame(other);
      }
   }
}
