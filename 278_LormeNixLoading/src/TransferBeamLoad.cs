namespace LormeNix.Loading
{
    using LormeNix.DisplayProperties;
    using LormeNix.BuildingCode.NorthAmerica.Resources;
    using System;

    /// <summary>
    /// The class is marked Serializable, so the ManualT2TLoadList type must also be serializable,
    /// or serializing it fails.
    /// </summary>
    [Serializable]
    public class TransferBeamLoad : ICloneable
    {
        private string transferBeam;
        private string jointID;
        private float span;
        private float distFromLeft;
        private int applyLoadToChord;
        private string carriedTruss;
        private int carriedTrussJointId;
        private float carriedTrussDistFromLeft;
        private int carriedTrussApplyLoadToSide;
        /// <summary>
        /// The value counts trusses even though the name says Tresses. Renaming the field would
        /// break data that was serialized by field name.
        /// </summary>
        private int numTressesToApply;
        private double verticalDistanceFromLeftBearing;
        private double skewAngle;
        private double carriedTrussSpacing;

        //the T2T loads that are carried by the transfer beam.
        private ManualT2TLoadList carriedLoadList;

        public TransferBeamLoad()
        {
            this.Initialize();
        }

        public virtual void Initialize()
        {
            // Strings start empty, not null, so comparing or showing them right after construction
            // does not throw.
            this.transferBeam = "";
            this.jointID = "";
            this.span = 0.0f;
            this.distFromLeft = 0.0f;
            // Chord and side fields store LoadSideEnum as int, and BackSide (1) is the default for
            // both.
            this.applyLoadToChord = (int)LoadSideEnum.BackSide;

            this.carriedTruss = "";
            this.carriedTrussJointId = 0;
            this.carriedTrussDistFromLeft = 0.0f;
            this.carriedTrussApplyLoadToSide = (int)LoadSideEnum.BackSide;
            this.numTressesToApply = 0;
            this.verticalDistanceFromLeftBearing = 0.0;
            this.skewAngle = 0.0;
            this.carriedTrussSpacing = 0.0;

            // Every instance starts with its own empty list, so CarriedLoadList is never null
            // unless a caller sets it to null.
            this.CarriedLoadList = new ManualT2TLoadList();
        }

        public string TransferBeam
        {
            get
            {
                return this.transferBeam;
            }
            set
            {
                this.transferBeam = value;
            }
        }

        public string JointID
        {
            get
            {
                return this.jointID;
            }
            set
            {
                this.jointID = value;
            }
        }

        public float Span
        {
            get
            {
                return this.span;
            }
            set
            {
                this.span = value;
            }
        }

        public float DistFromLeft
        {
            get
            {
                return this.distFromLeft;
            }
            set
            {
                this.distFromLeft = value;
            }
        }

        public int ApplyLoadToChord
        {
            get
            {
                return this.applyLoadToChord;
            }
            set
            {
                this.applyLoadToChord = value;
            }
        }

        /// <summary>
        /// Carried Truss 
        /// </summary>
        /// <value>
        /// Get: is the truss  that is carried by the Transfer Beam.<br></br>
        /// Set: is the truss  that is carried by the Transfer Beam. <br></br>
        /// </value>
        public string CarriedTruss
        {
            get
            {
                return this.carriedTruss;
            }
            set
            {
                this.carriedTruss = value;
            }
        }

        /// <summary>
        /// Carried Truss Joint ID 
        /// </summary>
        /// <value>
        /// Get: is the joint id of the CarriedTruss that is return to the calling method.<br></br>
        /// Set: is the joint id of the CarriedTruss.<br></br>
        /// </value>
        public int CarriedTrussJointId
        {
            get
            {
                return this.carriedTrussJointId;
            }
            set
            {
                this.carriedTrussJointId = value;
            }
        }

        /// <summary>
        /// Carried Truss Dist From Left  
        /// </summary>
        /// <value>
        /// Get: is the carried truss distance from left that is returned to the calling method.<br></br>
        /// Set: is the carried truss distance from left.<br></br>
        /// </value>
        public float CarriedTrussDistFromLeft
        {
            get
            {
                return this.carriedTrussDistFromLeft;
            }
            set
            {
                this.carriedTrussDistFromLeft = value;
            }
        }
        
        /// <summary>
        /// Carried Truss Apply Load To Side 
        /// </summary>
        /// <value>
        /// Get: is the carried truss apply load to side that is returned to the calling method<br></br>
        /// Set: is the carried truss apply load to side. <br></br>
        /// </value>
        public int CarriedTrussApplyLoadToSide
        {
            get
            {
                return this.carriedTrussApplyLoadToSide;
            }
            set
            {
                this.carriedTrussApplyLoadToSide = value;
            }
        }

        /// <summary>
        /// Number Of Trusses To Apply Loads.
        /// </summary>
        /// <value>
        /// Get: returns the numberof trusses to apply the loads.<br></br>
        /// Set: sets the number of trusses to apply the loads.<br></br>
        /// </value>
        public int NumTressesToApply
        {
            get
            {
                return this.numTressesToApply;
            }
            set
            {
                this.numTressesToApply = value;
            }
        }

        /// <summary>
        /// Vertical Distance From Left Bearing.
        /// </summary>
        /// <value>
        /// Get: returns the vertical distance from the left bearing.<br></br>
        /// Set: sets the vertical distance from the left bearing.<br></br>
        /// </value>
        public double VerticalDistanceFromLeftBearing
        {
            get
            {
                return this.verticalDistanceFromLeftBearing;
            }
            set
            {
                this.verticalDistanceFromLeftBearing = value;
            }
        }

        /// <summary>
        /// Skew Angle.
        /// </summary>
        /// <value>
        /// Get: returns the skewangle.<br></br>
        /// Set: sets the skewangle.<br></br>
        /// </value>
        public double SkewAngle
        {
            get
            {
                return this.skewAngle;
            }
            set
            {
                this.skewAngle = value;
            }
        }

        public double CarriedTrussSpacing
        {
            get
            {
                return carriedTrussSpacing;
            }
            set
            {
                carriedTrussSpacing = value;
            }
        }

        public ManualT2TLoadList CarriedLoadList
        {
            get
            {
                return carriedLoadList;
            }
            set
            {
                carriedLoadList = value;
            }
        }


        /// <summary>
        /// Load Side.
        /// </summary>
        public enum LoadSideEnum
        {
            /// <summary>
            /// LocDisplayName attaches a localized label from the resource string ID to each enum
            /// value for display.
            /// </summary>
            [LocDisplayName(DisplayNameStrings.DisplayNameStringID.IDS_C_FRONT_SIDE)]
            FrontSide,

            [LocDisplayName(DisplayNameStrings.DisplayNameStringID.IDS_C_BACK_SIDE)]
            BackSide,
        }

        /// <summary>
        /// Member Enum.
        /// </summary>
        public enum MemberEnum
        {
            [LocDisplayName(DisplayNameStrings.DisplayNameStringID.IDS_C_TOP_CHORD)]
            TopChord,

            [LocDisplayName(DisplayNameStrings.DisplayNameStringID.IDS_C_BOTTOM_CHORD)]
            BottomChord,
        }

        /// <summary>
        /// Performs a member-wise copy of the class
        /// </summary>
        /// <returns>
        /// Object is a clone of this
        /// </returns>
        public virtual object Clone()
        {
            // MemberwiseClone shares CarriedLoadList, so the clone and the source add to and
            // remove from one list.
            return this.MemberwiseClone();
        }

        // For a cloning a loadset to another without tidying up the cruft like these yucky directreflist pointers.
        public virtual void Copy(TransferBeamLoad from)
        {
            // A null source or a self-copy returns without change, and the null test uses
            // reference equality because this class has no == overload.
            if (from == null || this == from)
            {
                return;
            }

            // Copy leaves VerticalDistanceFromLeftBearing, SkewAngle, CarriedTrussSpacing and
            // CarriedLoadList as they were on this object.
            this.TransferBeam = from.TransferBeam;
            this.JointID = from.JointID;
            this.Span = from.Span;
            this.DistFromLeft = from.DistFromLeft;
            this.ApplyLoadToChord = from.ApplyLoadToChord;
            this.CarriedTruss = from.CarriedTruss;
            this.CarriedTrussJointId = from.CarriedTrussJointId;
            this.CarriedTrussDistFromLeft = from.CarriedTrussDistFromLeft;
            this.CarriedTrussApplyLoadToSide = from.CarriedTrussApplyLoadToSide;
            this.NumTressesToApply = from.NumTressesToApply;
        }

    }
}
