/*
 * Holds the settings of a repair scab as one RepairScabInfo record, along with the job it belongs
 * to and a material picker. Each constructor fills the record in its own way: default values for a
 * new scab (which also stores the job), the record of another instance, a given record, or fields
 * copied from an IRepairScab with an origin worked out from them. Serialization sends the whole
 * object through a shared helper, both when writing and when reading.
 */
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using System;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.FabricatedItems;
using System.Runtime.Serialization;
using Daldaren.Factory;
using LormeNix.MaterialManagement.BusinessInterfaces;
using Daldaren.Geometry;

namespace MemberProblem.TrussDesignEngine.Properties.Repairs
{
    [Serializable]
    public class TrussDesignRepairScabProperties : PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        #region Member Variables

        /// <summary>
        /// Every constructor and InitializeDefaultValues replaces this record as a whole rather
        /// than changing its fields one by one.
        /// </summary>
        private RepairScabInfo _scabInfo;
        private NonDesignMaterialSelection _materialPicker;
        private IJob _containingJob;

        #endregion

        #region Properties

        public RepairScabInfo ScabInfo
        {
            get
            {
                return _scabInfo;
            }
            set
            {
                _scabInfo = value;
            }
        }

        public NonDesignMaterialSelection MaterialPicker
        {
            get
            {
                return _materialPicker;
            }
            set
            {
                _materialPicker = value;
            }
        }

        public IJob ContainingJob
        {
            get
            {
                return _containingJob;
            }
            set
            {
                _containingJob = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// This is the only constructor that sets ContainingJob; none of the constructors set
        /// MaterialPicker.
        /// </summary>
        public TrussDesignRepairScabProperties(IJob job)
        {
            // for add member operations
            InitializeDefaultValues(job);
        }

        /// <summary>
        /// Only the scab record is taken from props; its ContainingJob and MaterialPicker are not
        /// brought over.
        /// </summary>
        public TrussDesignRepairScabProperties(TrussDesignRepairScabProperties props)
        {
            _scabInfo = props._scabInfo;
        }

        public TrussDesignRepairScabProperties(RepairScabInfo repairScab)
        {
            _scabInfo = repairScab;
        }

        //Convert from IRepairScab to an redundant scabInfo object.
        public TrussDesignRepairScabProperties(IRepairScab scab, Guid considerListID)
        {
            RepairScabInfo tmp = new RepairScabInfo();

            float offset = scab.ParallelOffset;
            // The origin is RefPoint1 moved by ParallelOffset in the direction of Angle, which
            // Math.Cos and Math.Sin read as radians. For example, RefPoint1 (10,5) with offset 2
            // gives (12,5) at angle 0 and (10,7) at angle π/2.
            LormeNix.Geometry.Point2D origin = new LormeNix.Geometry.Point2D((float)(scab.RefPoint1.X + Math.Cos(scab.Angle) * offset), (float)(scab.RefPoint1.Y + Math.Sin(scab.Angle) * offset));
            tmp.Label = scab.Label;
            tmp.IsStructural = true;
            tmp.PerpendicularOffset = scab.PerpendicularOffset;
            tmp.RefPoint1 = scab.RefPoint1; // Holding onto original reference point.
            tmp.Origin = origin; 
            tmp.LineType = scab.RepairLineDefinition;
            // The offset direction is always set to Negative here, whatever the source scab holds.
            tmp.OffsetDirection = RepairOffsetDir.Negative;
            tmp.Length = scab.Length;
            tmp.RepairSizeDetermination = scab.RepairSizeDetermination;
            tmp.Angle = scab.Angle;
            tmp.ApplicationFace = scab.ApplicationFace;

            tmp.Material = scab.Material;
            // scab.Material cannot be null here, because its Name is read straight away.
            tmp.MaterialName = scab.Material.Name;

            tmp.LateralJustification = scab.ScabLateralPosition;
            tmp.MedialJustification = scab.ScabMedialPosition;
            tmp.ParallelOffset = scab.ParallelOffset;
            tmp.PerpendicularOffset = scab.PerpendicularOffset;
            // The consider list ID is taken from the argument, not from the scab.
            tmp.ConsiderListID = considerListID;

            this.ScabInfo = tmp;
        }


        #endregion

        #region Methods
        /// <summary>
        /// The record is reset to defaults first, and then the job reference is stored.
        /// </summary>
        public void InitializeDefaultValues(IJob job)
        {
            InitializeDefaultValues();
            InitializeConsiderList(job);
        }

        /// <summary>
        /// Method which initializes the scab attributes to their default state.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            RepairScabInfo tmp = new RepairScabInfo();

            tmp.Label = "Repair Scab";
            tmp.Angle = 0; 
            tmp.IsStructural = true;
            // The default length of 4 feet is converted into internal length units before it is
            // stored.
            tmp.Length = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(4, LengthMeasurementUnit.Feet);
            tmp.RefPoint1 = new LormeNix.Geometry.Point2D();
            tmp.PerpendicularOffset = 0;
            tmp.ParallelOffset = 0;
            // The shared load starts at 0, while its minimum is set to 0.25.
            tmp.PercentSharedLoad = 0;
            tmp.MinPercentSharedLoad = 0.25f;
            tmp.RepairSizeDetermination = RepairSize.GrainCut;
            tmp.ApplicationFace = RepairApplicationFace.Both;
            // No material is chosen by default, and MaterialName is left unset as well.
            tmp.Material = null;
            tmp.MedialJustification = RepairMedialJustification.Midpoint;
            tmp.LateralJustification = RepairLateralJustification.Center;

            this.ScabInfo = tmp;
        }

        #endregion
        #region Private Configuration Methods

        /// <summary>
        /// Initialize the containing job reference.
        /// </summary>
        /// <param name="job"></param>
        public void InitializeConsiderList(IJob job)
        {
            ContainingJob = job;
        }
        #endregion Private Configuration Methods

        #region Serialization
        /// <summary>
        /// On deserialization the fields get only what SerializeHelper.DataIn restores;
        /// InitializeDefaultValues is not called.
        /// </summary>
        private TrussDesignRepairScabProperties(SerializationInfo info, StreamingContext context)
        {
            Daldaren.Serialization.SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the object with DataOut, the counterpart of the DataIn call in the
            // deserialization constructor.
            Daldaren.Serialization.SerializeHelper.DataOut(this, info, context);
        }
        #endregion Serialization
    }
}
