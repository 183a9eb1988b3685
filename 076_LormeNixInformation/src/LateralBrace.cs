/*
 * Describes one lateral brace as an immutable record: a member label, three placement flags and
 * exactly four brace points fixed at construction. All fields are readonly, so Clone hands back
 * the same instance, and the undo/redo memento supplies UndoRedoMemento.Empty and ignores incoming
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Geometry;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Information
{
   /// <summary>
   /// Summary description for LateralBrace.
   /// </summary>
   [Serializable]
   public sealed class LateralBrace : System.ICloneable, ISpecializedUndoRedoMemento
   {
      #region	storage
      private readonly bool onTopChord;
      private readonly string memberInternalLabel;
      private readonly bool onBotChord;
      private readonly bool onJoint;
      private readonly Point2D[] bracePointHolder;
      #endregion //storage

      public LateralBrace(string internalMemberLabel, bool onTC, bool onBC, bool onJnt, Point2D[] bracePoints)
      {
         memberInternalLabel = internalMemberLabel;
         onTopChord = onTC;
         onBotChord = onBC;
         onJoint = onJnt;
         // The array is copied only when exactly four points are given; null or any other length
         // yields four default entries, so BracePointHolder always has four items.
         bracePointHolder = bracePoints != null && bracePoints.Length == 4
                                ? bracePoints.ToArray()
                                : new Point2D[4];
      }

      #region	accessor/mutator methods for member variables
      public bool OnTopChord
      {
         get { return onTopChord; }
      }
      public bool OnBotChord
      {
         get { return onBotChord; }
      }
      public bool OnJoint
      {
         get { return onJoint; }
      }
      public string MemberInternalLabel
      {
         get { return memberInternalLabel; }
      }
      /// <summary>
      /// Returns the stored array typed as IReadOnlyList, without copying it.
      /// </summary>
      public IReadOnlyList<Point2D> BracePointHolder
      {
         get { return bracePointHolder; }
      }
      #endregion //accessor/mutator methods for member variables

      #region	implementation
      /// <summary>
      /// ICloneable Member: Returns the LateralBrace instace itself.
      /// </summary>
      /// <returns></returns>
      public object Clone()
      {
         return this;
      }
      #endregion
      #region ISpecializedUndoRedoMemento members

      UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
      {
         return UndoRedoMemento.Empty;
      }

      void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
      {
      }
      #endregion
   }
}
