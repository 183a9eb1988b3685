/*
 * Describes a panel between two connection joints, held in a fixed two-slot array, with the
 * members lying in it and an optional link to a further panel. The array must exist before
 * Initialize runs, which is why the constructor builds it first. Clone and Copy share the joint
 * objects with the source rather than duplicating them.
 */
using System;
using System.Collections.Generic;
using LormeNix.Defaults;
using LormeNix.Pieces;

namespace LormeNix.Analogs
{
    /// <summary>
    /// The ConnectionPanel class defines the on-screen location of individual panels.
    /// The class is used for Visual Editor data only. The panel is the region between
    /// two attached joints.
    /// </summary>
    [Serializable]
    public abstract class AlmedexConnectionPanel : ICloneable
    {
        #region Constructor(s)

        public AlmedexConnectionPanel()
        {
            // Initialize reads joints[0] and joints[1], so the array has to be created before the
            // call or it would throw NullReferenceException.
            joints = new AlmedexConnectionJoint[2];
            joints[0] = null;
            joints[1] = null;
            members = new List<Member>();
            Initialize();
        }

        #endregion

        #region Initializers

        public virtual void Initialize()
        {
            // Joints already in the slots are reset in place, which also resets them for any other
            // panel sharing the same connection joint objects.
            if (joints[0] != null)
                joints[0].Initialize();
            if (joints[1] != null)
                joints[1].Initialize();

            if (members == null)
                members = new List<Member>();
            else
                members.Clear();

            nextConnectionPanel = null;
        }

        #endregion

        #region Public Operators

        public virtual object Clone()
        {
            AlmedexConnectionPanel connectionpanel = (AlmedexConnectionPanel)MemberwiseClone();
            // A new array lets the clone's slots be reassigned without affecting this panel, while
            // the joint objects in the slots stay shared.
            connectionpanel.joints = new AlmedexConnectionJoint[2];
            connectionpanel.joints[0] = joints[0];
            connectionpanel.joints[1] = joints[1];
            connectionpanel.members = CloneHelper.ShallowClone(members);
            return (connectionpanel);
        }

        public virtual void Copy(AlmedexConnectionPanel from)
        {
            if (from == null || this == from)
                return;

            nextConnectionPanel = from.nextConnectionPanel;
            // Iterates over this panel's array length, so the source's joints array must be at
            // least as long; slots receive the source's joint objects, not copies.
            for (int i = 0; i < joints.Length; i++)
                joints[i] = from.joints[i];

            members.Clear();
            members.AddRange(from.members);
        }

        #endregion

        #region Private Fields

        private AlmedexConnectionJoint[] _joints;
        private List<Member> _members;
        private AlmedexConnectionPanel _nextConnectionPanel;

        #endregion

        #region Properties
        public AlmedexConnectionJoint[] joints
        {
            get { return _joints; }
            set { _joints = value; }
        }

        public AlmedexConnectionJoint[] jpArray
        {
            get { return (joints); }
        }

        public List<Member> members
        {
            get { return _members; }
            set { _members = value; }
        }

        public List<Member> mpArray
        {
            get { return members; }
        }

        /// <summary>
        /// If the analog model uses a merged panel for analog processing, this will point
        /// to the sub panels that actually exist in the full model.
        /// </summary>
        public AlmedexConnectionPanel nextConnectionPanel
        {
            get
            {
                return _nextConnectionPanel;
            }

            set
            {
                _nextConnectionPanel = value;
            }
        }

        public AlmedexConnectionPanel ppNext
        {
            get { return nextConnectionPanel; }
            set { nextConnectionPanel = value; }
        }

        #endregion
    }
}
