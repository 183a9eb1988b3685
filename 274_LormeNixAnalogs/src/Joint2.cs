/*
 * Extends the base joint with a lazily created list of hinge and field details, a joint type and
 * three constraints, and works out a lock status from the solid members that meet at the joint.
 * FindJointLockStatus first asks IsStudInControlJoint whether vertical chords match or outnumber
 * the other counted members. It then gathers the lock status of each qualifying member end that
 * touches this joint and ranks the results. Copy, Clone, serialization and undo/redo each carry
 * the hinge list alongside the base data. Cross-stream serialization is passed on to each bearing
 * entry that supports it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;

using LormeNix.FabricatedItems;
using LormeNix.Defaults;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;
using LormeNix.Parts;
using LormeNix.Persistence.Utilities;
using LormeNix.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Analogs
{
    [Serializable]
    public sealed class Joint2 : AlmedexJoint2, ISerializable, ISpecializedUndoRedoMemento, ICrossStreamSerialization
    {
        public const int MAX_WARNING_FLAGS = 2;

        /// <summary>
        /// Gets or Sets the HingeNFieldDetail of this joint.
        /// </summary>
        public List<HingeFieldDetail> HingeAndFieldDetails
        {
            get
            {
                // The list is created on first read, so callers never see null. The backing field
                // stays null until then, and Copy, Clone and GetObjectData check that field
                // directly to tell an unused list from an empty one.
                if (_hingeNField == null)
                    _hingeNField = new List<HingeFieldDetail>();
                return _hingeNField;
            }
            set { _hingeNField = value; }
        }

        private List<HingeFieldDetail> _hingeNField;

        /// <summary>
        /// Gets the lock status of this joint.
        /// </summary>
        public override JointLockStatus JointLockStatus
        {
            // Nothing is cached, so every read scans the joint's members again.
            get { return FindJointLockStatus(this); }
        }


        /// <summary>
        /// Returns true if the first bearing of this joint is released.
        /// </summary>
        public override bool IsGravityBearing
        {
            get
            {
                // Only the first bearing entry is consulted; any others have no effect on the
                // result.
                IBearingInfo bInfo = brgInfo.First() as IBearingInfo;

                return bInfo.Bearing.IsReleasedBearing;  
            }
        }

        /// <summary>
        /// Initializes this joint.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // A fresh JointType starts with every flag false. Copy later relies on iType being a
            // JointType so it can copy the flags in place.
            this.iType = new JointType();

            ConstraintX = new JointConstraint();
            ConstraintY = new JointConstraint();
            ConstraintZ = new JointConstraint();

            // Nulling the field means the next read of HingeAndFieldDetails creates an empty list.
            HingeAndFieldDetails = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Joint2()
            : base()
        {
        }

        /// <summary>
        /// Copies this joint from another joint.
        /// </summary>
        /// <param name="from">The joint to copy this one from.</param>
        public override void Copy(AlmedexJoint2 from)
        {
            // The self-copy guard matters: with this == from, Clear would empty the shared list
            // before AddRange read from it, and all entries would be lost.
            if (from == null || this == from)
                return;

            base.Copy(from);

            // Only a Joint2 source carries type flags and a hinge list. Any other AlmedexJoint2
            // gets the base copy alone.
            Joint2 sjFrom = from as Joint2;
            if (sjFrom != null)
            {
                JointType jt = iType as JointType;

                JointType fromJt = from.iType as JointType;

                if (jt != null && fromJt != null)
                {
                    // The flags are copied into the existing JointType instead of sharing the
                    // reference, so later edits to one joint don't change the other.
                    jt.Copy(fromJt);
                }
         
                // The list entries are added by reference. A null source field leaves this joint's
                // field null as well, which keeps the unused state.
                if (sjFrom._hingeNField != null)
                {
                    this.HingeAndFieldDetails.Clear();
                    this.HingeAndFieldDetails.AddRange(sjFrom.HingeAndFieldDetails);
                }
                else
                    _hingeNField = null;
            }
        }

        /// <summary>
        /// Clones a joint 
        /// </summary>
        /// <returns>A cloned joint.</returns>
        public override object Clone()
        {
            Joint2 clone = (Joint2)base.Clone();
            // The backing field is checked so that reading the property does not create a list on
            // the original. A null source list stays null on the clone.
            clone.HingeAndFieldDetails = _hingeNField != null ? CloneHelper.ShallowClone(HingeAndFieldDetails) : null;
            return clone;
        }
        
        /// <summary>
        /// Verify if the joint is a "Stud In Control Joint"
        /// </summary>
        /// <returns>True if at least as many vertical chord members as other members 
        /// meet at the joint.</returns>
        private static bool IsStudInControlJoint(IJoint2 joint)
        {
            // Non-solid members, warpage members and extended common members are counted on
            // neither side. Example: two vertical chords and one web at a splice joint give 2
            // against 1, reduced to 0 below, so the result is true.
            int trueMembers = 0;
            int otherMembers = 0;

            foreach (IMember mbr in joint.Members)
            {
                Member m = (Member)mbr;
                SolidMember sm = m as SolidMember;
                if (sm == null)
                    continue;

                if (m.InputGroup == InputGroupType.Warpage)
                    continue;

                if (m.MemberType == MemberType.Common && m.InputGroup == InputGroupType.Extended)
                    continue;

                bool gableMbrInControlJoint = m.MemberType == MemberType.Chord && Lines.IsVertical(m.Line[LineLocn.NET_LOCN]);

                if (gableMbrInControlJoint)
                {
                    trueMembers++;
                }
                else
                {
                    otherMembers++;
                }
            }

            Joint2 impl = joint as Joint2;
            if (impl != null)
            {
                // At a splice joint one member is taken off the other side of the count before the
                // comparison.
                if (impl.iType.IsSplice)
                    otherMembers--;
            }

            // A tie counts as true, so a joint with no counted members (0 >= 0) is treated as a
            // stud in control joint.
            return (trueMembers >= otherMembers);
        }

        /// <summary>
        /// Find and report the joint lock status, by looking at all the connecting members.
        /// </summary>
        /// <returns></returns>
        public static JointLockStatus FindJointLockStatus(IJoint2 joint)
        {

            List<JointLockStatus> allEnds = new List<JointLockStatus>();

            // Worked out once before the loop, because it decides whether chord ends are collected
            // at all.
            bool stciJoint = IsStudInControlJoint(joint);

            foreach (IMember imbr in joint.Members)
            {
                Member m = (Member)imbr;
                SolidMember sm = m as SolidMember;
                if (sm == null)
                    continue;

                if (sm.pFromToJts == null)
                    continue;

                if (m.InputGroup == InputGroupType.Warpage)
                {
                    continue;
                }

                //many members that have tails are not actually part of the truss.
                if (m.MemberType == MemberType.Common && m.InputGroup == InputGroupType.Extended)
                    continue;

                if (m.InputGroup == InputGroupType.Color)
                    continue;

                // Only the member end attached to this joint, matched by iID, is recorded. If both
                // ends match, end 0 wins because of the else-if. Chord ends are collected only at
                // stud in control joints.
                if (sm.pFromToJts[0] != null && sm.pFromToJts[0].iID == joint.iID)
                {
                    if (m.MemberType != MemberType.Chord || stciJoint)
                    {
                        allEnds.Add(m.JointLockStatusEnd0);
                    }
                }
                else if (sm.pFromToJts[1] != null && sm.pFromToJts[1].iID == joint.iID)
                {
                    if (m.MemberType != MemberType.Chord || stciJoint)
                    {
                        allEnds.Add(m.JointLockStatusEnd1);
                    }
                }
            }

            // StaticallyLocked outranks Indeterminate. A stud in control joint with no recorded
            // ends is also treated as locked.
            if (allEnds.Contains(JointLockStatus.StaticallyLocked) ||

                //no reported ends on a stud in control joint is treated as statically locked
                (allEnds.Count() == 0 && stciJoint))
            {
                return JointLockStatus.StaticallyLocked;
            }
            else if (allEnds.Contains(JointLockStatus.Indeterminate))
            {
                return JointLockStatus.Indeterminate;
            }

            // This second scan covers all members, including the ones filtered out above, so any
            // Stud member forces StaticallyLocked.
            foreach (IMember imbr in joint.Members)
            {
                if (((Member)imbr).MemberType == MemberType.Stud)
                    return JointLockStatus.StaticallyLocked;
            }

            //all remaining joint lock conditions are UNLOCKED state
            return JointLockStatus.Unlocked;
        }

        public override bool IsGeneralExtendedChordBearingJoint
        {
            get { return isGeneralExtendedChordBearingJoint; }
            set { isGeneralExtendedChordBearingJoint = value; }
        }

        [NonSerialized]
        private bool isGeneralExtendedChordBearingJoint;

        /// <summary>
        /// Gets or Sets the label for this joint.
        /// </summary>
        public override string Label
        {
            // The label is always the joint's id as text, and the setter ignores writes, so the
            // two can't drift apart.
            get { return iID.ToString(); }
            set { /* do nothing */}
        }


        /// <summary>
        /// Unlike the default constructor, this does not call Initialize. Every field comes only
        /// from what SerializationHelper restores.
        /// </summary>
        public Joint2(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Fill out the SerializationInfo with the values from this object.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            //empty lists are not serialized
            if (_hingeNField != null && _hingeNField.Count == 0)
                _hingeNField = null;

            // An empty hinge list has already been set to null on the live object, so it is
            // written as null and becomes an empty list again on first read after loading.
            SerializationHelper.GetFieldData(this, info, context);
        }

        #region ICrossStreamSerializable
        public void SetupCrossStreamSerializationCollection(CrossStreamSerializationCollection data)
        {
            // Entries that don't implement ICrossStreamSerialization are skipped, and a null
            // brgInfo does nothing.
            if (brgInfo != null)
                for (int i = 0; i < brgInfo.Count; ++i)
                {
                    ICrossStreamSerialization iib = brgInfo[i] as ICrossStreamSerialization;
                    if (iib != null)
                        iib.SetupCrossStreamSerializationCollection(data);
                }
        }

        public void RepopulateCrossStreamReferences(CrossStreamSerializationCollection data)
        {
            // Walks the bearing entries in the same order as setup, so each one restores the
            // references it registered.
            if (brgInfo != null)
                for (int i = 0; i < brgInfo.Count; ++i)
                {
                    ICrossStreamSerialization iib = brgInfo[i] as ICrossStreamSerialization;
                    if (iib != null)
                        iib.RepopulateCrossStreamReferences(data);
                }
        }

        #endregion

        #region Memento getter/setters

        protected override Queue UndoReferenceTypeData
        {
            get
            {
                return base.UndoReferenceTypeData;
            }
            set
            {
                base.UndoReferenceTypeData = value;
            }
        }

        protected override Queue UndoValueTypeData
        {
            get
            {
                Queue typeData = base.UndoValueTypeData;

                // The hinge list goes in after all of the base's values. The setter depends on
                // that order to find it.
                typeData.Enqueue(UndoRedoMemento.ToArraySafe(this._hingeNField));

                return typeData;
            }
            set
            {
                base.UndoValueTypeData = value;
                // The base setter dequeues its own entries first, which leaves the hinge array
                // next in the queue. Changing the order in either accessor would misread the data.
                this._hingeNField = UndoRedoMemento.ToListSafe((HingeFieldDetail[])value.Dequeue());
            }
        }

        UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            return base.GetData();
        }

        void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
        {
            base.SetData(memento);
        }


        #endregion

    }
}
