/*
 * Represents a sheathing piece on a truss: its outline polygon, area, text anchor and several
 * two-point arrays. A SheathingSetting supplies its material, side and ply count. Label, Material,
 * Weight, SheathingArea and SheathingPly all read through that setting, so it must be present
 * first. Initialize builds empty defaults, Clone makes an independent copy of the setting, polygon
 * and arrays, and Copy fills an existing instance from another. Serialization goes through
 * SerializationHelper, with an empty polygon written as null and recreated empty on the next read.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.Utilities;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Parts
{
    [Serializable]
    public class Sheathing : Piece, ICloneable, ISerializable, ISheathingData
    {
        #region Data Members

        private SheathingSetting setting;
        private bool exist;
        private float area;
        private Polygon2D sheathingPoints;
        private Point2D sheathInfoTextPoint;

        private Point2D[] leftDistancePoints;
        private Point2D[] rightDistancePoints;
        private Point2D[] cathedralPeakPoints;
        private Point2D[] startAtDistancePoints;
        private Point2D[] endAtDistancePoints;

        #endregion
        #region Interface Implementation

        #region Name Prop
        /// <summary>
        /// Reads through setting.MaterialInfo.Sheathing, so a null setting or null material info
        /// throws instead of giving an empty name.
        /// </summary>
        public override string Label
        {
            get { return this.setting.MaterialInfo.Sheathing.Name; }
        }
        #endregion Name Prop

        #region Material Prop
        /// <summary>
        /// The material always comes from the setting, and the setter ignores its value. Change the
        /// sheathing material through Setting.MaterialInfo instead.
        /// </summary>
        public override IMaterial Material
        {
            get
            {
                return (this.setting.MaterialInfo.Sheathing as IMaterial);
            }
            set
            {

            }
        }
        #endregion Material Prop

 
        #endregion Interface Implementation

        #region Properties
		
        /// <summary>
        /// SheathingSetting - contains setting data for the sheathing like cathedral peak, distance, sheathing option
        /// </summary>
        public SheathingSetting Setting
        {
            get { return setting; }
            set { setting = value; }
        }

        /// <summary>
        /// Exist = true if product accepts, Exist = false if product does not accept
        /// </summary>
        public bool Exist
        {
            get { return exist; }
            set { exist = value; }
        }

        /// <summary>
        /// Area = area of the sheathing in units of sq.in
        /// </summary>
        public float Area
        {
            get { return area; }
            set { area = value; }
        }

        /// <summary>
        /// Polygon representing the sheathing in front of the truss
        /// </summary>
        public Polygon2D SheathingPoints
        {
            // Creates an empty polygon when none is held. This restores the field after
            // GetObjectData nulls it, or when deserialization leaves it unset.
            get
            {
                if(sheathingPoints == null)
                {
                    sheathingPoints = new Polygon2D();
                }

                return sheathingPoints;
            }

            set
            {
                sheathingPoints = value;
            }
        }

        /// <summary>
        /// SheathingArea - Used with material view. Enum determines which side of the truss, Front or Back, that the sheathing is located.  
        /// </summary>
        public SheathArea SheathingArea
        {
            // Maps SheathSide to SheathArea by its offset from FrontSide plus one. FrontSide gives
            // SheathArea value 1, the next SheathSideEnum value gives 2, and so on.
            get
            {
                return (SheathArea)((int)Setting.SheathSide - (int)SheathSideEnum.FrontSide + 1);
            }
        }

        /// <summary>
        /// The number of plies
        /// </summary>
        public int SheathingPly
        {
            get { return Setting.Plies; }
        }

        /// <summary>
        /// The material of the sheathing
        /// </summary>
        public IMaterial SheathingMaterial
        {
            get { return Material; }
        }

        /// <summary>
        /// Location of the sheathing information text (sheathing name, location, and ply)
        /// </summary>
        public Point2D SheathInfoTextPoint
        {
            get { return sheathInfoTextPoint; }
            set { sheathInfoTextPoint = value; }
        }

        public Point2D[] LeftDistancePoints
        {
            get { return leftDistancePoints; }
            set { leftDistancePoints = value; }
        }

        public Point2D[] StartAtDistancePoints
        {
            get { return startAtDistancePoints; }
            set { startAtDistancePoints = value; }
        }
        public Point2D[] EndAtDistancePoints
        {
            get { return endAtDistancePoints; }
            set { endAtDistancePoints = value; }
        }

        public Point2D[] RightDistancePoints
        {
            get { return rightDistancePoints; }
            set { rightDistancePoints = value; }
        }
        public Point2D[] CathedralPeakPoints
        {
            get{return cathedralPeakPoints;}
            set{cathedralPeakPoints = value;}
        }

        /// <summary>
        /// sheathing weight for each sheathing.
        /// </summary>
        public float Weight
        {
            // Returns 0 when the sheathing material is not an ISheet. Otherwise the result is mass
            // per unit area × area × 144 × plies; for example, 0.5 × 2 × 144 × 2 plies = 288.
            get
            {
                ISheet sheet = this.setting.MaterialInfo.Sheathing as ISheet;

                if (sheet == null)
                {
                    return 0.0f;
                }

                return sheet.MassPerUnitArea * this.area * 144.0f * this.setting.Plies;
            }
        }

        #endregion

        #region Constructors

        public Sheathing()
        {
        }

        /// <summary>
        /// Initialize the object
        /// </summary>
        public override void Initialize()
        {
            // Replaces the setting with a fresh default one and gives each point array two empty
            // slots, so Copy and Clone find non-null arrays.
            base.Initialize();
            Setting = new SheathingSetting();
            Exist = false;
            Area = 0;
            SheathingPoints = new Polygon2D();
            SheathInfoTextPoint = new Point2D();
            LeftDistancePoints = new Point2D[2];
            RightDistancePoints = new Point2D[2];
            CathedralPeakPoints = new Point2D[2];
            StartAtDistancePoints = new Point2D[2];
            EndAtDistancePoints = new Point2D[2];

        }



        #region Serialization
        /// <summary>
        /// Serialization constructor
        /// </summary>
        public Sheathing(SerializationInfo info, StreamingContext context)
        {
            // Initialize is not run here, so any field that SetFields leaves unset keeps its
            // language default. For sheathingPoints, the SheathingPoints getter covers that case.
            SerializationHelper.SetFields(this, info, context);
        }

        #endregion Serialization
        #endregion

        #region ICloneable
		/// <summary>
		/// Clone the Sheathing object
		/// </summary>
        public object Clone()
        {
            // MemberwiseClone shares every reference, so the setting, the polygon and each array
            // are then replaced with copies, and a null member stays null. Array.Clone gives a new
            // array with the same elements, so reassigning a slot in the clone leaves the original
            // array as it was.
            Sheathing sheathing = (Sheathing)(MemberwiseClone());
            sheathing.setting = this.setting != null ? (SheathingSetting)this.setting.Clone() : null;
            sheathing.sheathingPoints = (this.sheathingPoints != null) ?  (Polygon2D)this.sheathingPoints.Clone() : null;

            sheathing.leftDistancePoints = (this.leftDistancePoints != null)
                                               ? (Point2D[])this.leftDistancePoints.Clone()
                                               : null;
            sheathing.rightDistancePoints = (this.rightDistancePoints != null)
                                               ? (Point2D[])this.rightDistancePoints.Clone()
                                               : null;
            sheathing.cathedralPeakPoints = (this.cathedralPeakPoints != null)
                                               ? (Point2D[])this.cathedralPeakPoints.Clone()
                                               : null;
            sheathing.startAtDistancePoints = (this.startAtDistancePoints != null)
                                               ? (Point2D[])this.startAtDistancePoints.Clone()
                                               : null;
            sheathing.endAtDistancePoints = (this.endAtDistancePoints != null)
                                               ? (Point2D[])this.endAtDistancePoints.Clone()
                                               : null;

            return sheathing;
        }
 #endregion

        /// <summary>
        /// Copy the Sheathing object
        /// </summary>
		public virtual void Copy(Sheathing from)
        {
            if (from == null || this == from)
            {
                return;
            }

            // Needs this Setting and the source's five point arrays to be non-null, as Initialize
            // leaves them. The setting and polygon are filled in place, while each array is
            // replaced with a copy of the source's.
            Exist = from.Exist;
            Area = from.Area;
            SheathInfoTextPoint = from.SheathInfoTextPoint;

            //Copy Setting
            Setting.Copy(from.Setting);
            SheathingPoints.Copy(from.SheathingPoints);

            //Copy LeftDistancePoints[]
            LeftDistancePoints = (Point2D[])from.LeftDistancePoints.Clone();

            //Copy RightDistancePoints
            RightDistancePoints = (Point2D[])from.RightDistancePoints.Clone();

            //Copy CathedralPoints
            CathedralPeakPoints = (Point2D[])from.CathedralPeakPoints.Clone();

            StartAtDistancePoints = (Point2D[])from.StartAtDistancePoints.Clone();

            EndAtDistancePoints = (Point2D[])from.EndAtDistancePoints.Clone();

        }

        #region ISerializable Members
        /// <summary>
        /// Get object data for serialization and ensure not empty sheathingpoints get passed as null
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // An empty polygon is set to null before writing, so it is stored as null. The field
            // stays null on this object afterwards, but the SheathingPoints getter recreates an
            // empty one on the next read.
            if (this.sheathingPoints != null && this.SheathingPoints.Count == 0)
            {
                this.sheathingPoints = null;
            }
            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion
    }
}
