using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Bearings;
using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Analogs
{
    /// <summary>
    /// Contains bearing information for bearing joint structes in a analog model for
    /// a truss design.
    /// </summary>
    [Serializable]
    public abstract class AlmedexBearingInfo : IBearingInfo, ICloneable, ISerializable
    {
        #region IBearingInfo implementation
        IBearing IBearingInfo.Bearing => bp;

        BearingWarningsEnum IBearingInfo.BearingDesignWarnings => bearingDesignWarnings;
        #endregion

        #region Constructor(s)

        public AlmedexBearingInfo()
        {
            Initialize();
        }

        /// <summary>
        /// Defaults are set before the stored fields are applied, so fields missing from the stream
        /// keep their initial values.
        /// </summary>
        public AlmedexBearingInfo(SerializationInfo info, StreamingContext context)
        {
            Initialize();
            SerializationHelper.SetFields(this, info, context);
        }
        #endregion

        #region Initializers

        public virtual void Initialize()
        {
            bp = null;
            bearingDesignWarnings = BearingWarningsEnum.NoWarnings;
            _joints = new List<IJoint2>();
            _members = new List<ITrussMember>();
            bEnd = new List<bool>();
        }
        #endregion

        #region Serializable methods

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        [System.Runtime.Serialization.OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {

        }
        #endregion
        #region Public Operators

        /// <summary>
        /// The joint, member and end-flag lists are new but hold the same items as the source. The
        /// bearing is shared.
        /// </summary>
        public virtual object Clone()
        {
            AlmedexBearingInfo bearinginfo = (AlmedexBearingInfo)MemberwiseClone();
            bearinginfo._joints = CloneHelper.ShallowClone(_joints);
            bearinginfo.mp = CloneHelper.ShallowClone(mp);
            bearinginfo.bEnd = CloneHelper.ShallowClone(bEnd);
            return (bearinginfo);
        }

        public virtual void Copy(AlmedexBearingInfo from)
        {
            if (from == null || this == from)
                return;

            bp = from.bp;
            bearingDesignWarnings = from.bearingDesignWarnings;
            _joints.Clear();
            // Throws if the list was set to null through a setter. bEnd is expected to be indexed
            // in the same order as the members.
            _joints.AddRange(from.jpArray);
            mpArray.Clear();
            mpArray.AddRange(from.mpArray);
            bEnd.Clear();
            bEnd.AddRange(from.bEnd);
        }
        #endregion

        #region Private Fields
        private AlmedexBearing _bearing;
        private List<IJoint2> _joints;
        private List<ITrussMember> _members;
        private List<bool> _bearingAtMemberEnd;
        private BearingWarningsEnum _bearingDesignWarnings;

        #endregion

        #region Properties
        /// <summary>
        /// Bearing object in Analog.
        /// </summary>
        public AlmedexBearing bp
        {
            get { return _bearing; }
            set { _bearing = value; }
        }
        public BearingWarningsEnum bearingDesignWarnings
        {
            get { return _bearingDesignWarnings; }
            set { _bearingDesignWarnings = value; }
        }
        /// <summary>
        /// Joints associated with this bearing API.
        /// <para>Renamed from jntPtr</para>
        /// </summary>
        public List<IJoint2> jpArray
        {
            get { return (_joints); }
            set { _joints = value; }
        }

        /// <summary>
        /// Joints associated with this bearing API.
        /// <para>Deprecated</para>
        /// </summary>
        public List<IJoint2> jntPtr
        {
            // Shares its field with jpArray; setting either one replaces both.
            get { return (_joints); }
            set { _joints = value; }
        }

        /// <summary>
        /// Number of joints to which the bearing is attached.
        /// </summary>
        public int nJnts
        {
            get { return (jntPtr.Count); }
        }

        /// <summary>
        /// Members to which the bearing is attached.
        /// <para>renamed from mpPtr</para>
        /// </summary>
        public List<ITrussMember> mp
        {
            get
            {
                return _members;
            }
            set
            {
                _members = value;
            }
        }


        /// <summary>
        /// Members to which the bearing is attached.
        /// Renamed from mp
        /// </summary>
        public List<ITrussMember> mpArray
        {
            // Shares its field with mp; setting either one replaces both.
            get
            {
                return _members;
            }
            set
            {
                _members = value;
            }
        }

        /// <summary>
        /// Number of members to which the bearing is attached.
        /// </summary>
        public int nMbrs
        {
            get { return (mp.Count); }
        }

        /// <summary>
        /// Flags whether the bearing sits at the end of each member.
        /// </summary>
        public List<bool> bEnd
        {
            get { return (_bearingAtMemberEnd); }
            set { _bearingAtMemberEnd = value; }
        }

        #endregion
    }
}
