using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry.Objects;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Utilities;

namespace LormeNix.Modifications
{
    /// <summary>
    /// Class represents the Attic profile object in a Truss. This class stores infromation loaded from
    /// Persistence and shows on the User Interface for manipuating an attic.
    /// </summary>
    [Serializable]
    public class ProfAtticInfo : ICloneable, ISerializable
    {
        #region Private Members

        /// <summary>
        /// The room rectangle is recomputed by set_attic_rect; until then it is the value given in
        /// the constructor or by Copy.
        /// </summary>
        private Rect atticRECT;

        private ProfileSegmentInfoList atticProfSegments;

        private ProfAtticPointsList atticProfSegPoints;

        private LormeNix.Defaults.FromDirectionEnum fromDirection = Defaults.FromDirectionEnum.Left;
        private LormeNix.Defaults.AtticMeasureToEnum measureTo = Defaults.AtticMeasureToEnum.Center;
        private float fLocation = 0;
        private float collarTieButtCut = 0;
        private LormeNix.Defaults.AtticFloorTypeEnum floorType;
        private float fFloorTrussDepth = 0;
        private float fDiffMaterialThickness = 0;
        /// <summary>
        /// The material object is not serialized; only materialID is kept, and the Material getter
        /// looks the object up again when needed.
        /// </summary>
        [NonSerialized]
        IMemberMaterial material = null;
        Guid materialID = Guid.Empty;
        private float fRoomHeight = 0;
        private float fRoomWidth = 0;

        private string scheme;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Gets and Sets Profile Attic Rectangle
        /// </summary>
        public Rect AtticRECT
        {
            get
            {
                return atticRECT;
            }
            set
            {
                atticRECT = value;
            }
        }
        /// <summary>
        /// Gets and Sets Profile Scheme
        /// </summary>
        public string Scheme
        {
            get
            {
                return scheme;
            }
            set
            {
                scheme = value;
            }
        }
        /// <summary>
        /// Gets and Sets Profile Multiple Segments Information
        /// </summary>
        public ProfileSegmentInfoList AtticProfSegments
        {
            get
            {
                return atticProfSegments;
            }
            set
            {
                // Null is ignored, so once set this list stays non-null.
                if (value != null) atticProfSegments = value;
            }
        }
        /// <summary>
        /// Gets and Sets Profile Multiple Segments Points
        /// </summary>
        public ProfAtticPointsList AtticProfSegPoints
        {
            get
            {
                return atticProfSegPoints;
            }
            set
            {
                // Null is ignored, so once set this points list stays non-null.
                if (value != null) atticProfSegPoints = value;
            }
        }
        /// <summary>
        /// Gets and Sets From Direction(left or right of the Truss).
        /// </summary>
        public LormeNix.Defaults.FromDirectionEnum FromDirection
        {
            get
            {
                return fromDirection;
            }
            set
            {
                fromDirection = value;
            }
        }
        /// <summary>
        /// Gets and Sets Measure To Location on Truss
        /// </summary>
        public LormeNix.Defaults.AtticMeasureToEnum MeasureTo
        {
            get
            {
                return measureTo;
            }
            set
            {
                measureTo = value;
            }
        }
        /// <summary>
        /// Gets and Sets Location
        /// </summary>
        public float FLocation
        {
            get
            {
                return fLocation;
            }
            set
            {
                fLocation = value;
            }
        }
        /// <summary>
        /// Gets and Sets Collar Tie Height
        /// </summary>
        public float CollarTieButtCut
        {
            get
            {
                return collarTieButtCut;
            }
            set
            {
                collarTieButtCut = value;
            }
        }
        /// <summary>
        /// Gets and Sets The method done to deal with the floor Cord
        /// eg: Floor Truss/Floor Cord/Collar Tie /None
        /// </summary>
        public LormeNix.Defaults.AtticFloorTypeEnum FloorType
        {
            get
            {
                return floorType;
            }
            set
            {
                floorType = value;
            }
        }
        /// <summary>
        /// Gets and Sets Floor Truss Depth
        /// </summary>
        public float FFloorTrussDepth
        {
            get
            {
                return fFloorTrussDepth;
            }
            set
            {
                fFloorTrussDepth = value;
            }
        }
        /// <summary>
        /// Gets and Sets Diiference Material Thickness
        /// </summary>
        public float FDiffMaterialThickness
        {
            get
            {
                return fDiffMaterialThickness;
            }
            set
            {
                fDiffMaterialThickness = value;
            }
        }
        /// <summary>
        /// Gets and Sets Material
        /// </summary>
        public IMemberMaterial Material
        {
            get
            {
                // The lookup is skipped when no id was ever set, so Material stays null with no
                // call to the lookup.
                if (material == null && materialID != Guid.Empty)
                {
                    material = MaterialDeserializeUtils.GetSerializedMaterial(material, materialID) as IMemberMaterial;
                }
                return material;
            }
            set
            {
                material = value;
                // Keeps materialID in step so the material can be found again after
                // deserialization.
                if (material != null)
                    materialID = material.Id;
                else
                    materialID = Guid.Empty;
            }
        }

        public Guid MaterialID
        {
            get { return materialID; }
        }

        /// <summary>
        /// Gets and Sets Room Height
        /// </summary>
        public float FRoomHeight
        {
            get
            {
                return fRoomHeight;
            }
            set
            {
                fRoomHeight = value;
            }
        }
        /// <summary>
        /// Gets and Sets Room Width
        /// </summary>
        public float FRoomWidth
        {
            get
            {
                return fRoomWidth;
            }
            set
            {
                fRoomWidth = value;
            }
        }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// collarTieButtCut defaults to 0.25 when omitted; material thickness starts at 3.5 and the
        /// rectangle is empty until set_attic_rect is called.
        /// </summary>
        public ProfAtticInfo(float roomWidth, float roomHeight,
            LormeNix.Defaults.FromDirectionEnum fromDirection,
            LormeNix.Defaults.AtticMeasureToEnum measureTo,
            float location,
            LormeNix.Defaults.AtticFloorTypeEnum floorType,
            float floorTrussDepth,
            float collarTieButtCut = 0.25f
            )
        {
            fRoomHeight = roomHeight;
            fRoomWidth = roomWidth;
            this.fromDirection = fromDirection;
            this.measureTo = measureTo;
            fLocation = location;
            this.floorType = floorType;
            fFloorTrussDepth = floorTrussDepth;
            this.collarTieButtCut = collarTieButtCut;
            fDiffMaterialThickness = 3.5f;
            AtticProfSegments = new ProfileSegmentInfoList();
            AtticProfSegPoints = new ProfAtticPointsList();
            AtticRECT = new Rect(0, 0, 0, 0);
        }
        #endregion Constructor

        /// <summary>
        /// Deserialization constructor; the lists are set only if SerializationHelper restores
        /// them, since no defaults are created here.
        /// </summary>
        public ProfAtticInfo(SerializationInfo info, StreamingContext context)
        {
            // collects the info
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// RECT properties are based on TopChord, RoomWidth,RoomHeight and roomLocation
        /// </summary>
        public void set_attic_rect(float fSpan)
        {
            float offset = 0;
            // Any other direction or measure leaves offset at 0.
            if (FromDirection == Defaults.FromDirectionEnum.Left)
            {
                if (MeasureTo == Defaults.AtticMeasureToEnum.Center)
                {
                    offset = (fLocation);
                }
                else if (MeasureTo == Defaults.AtticMeasureToEnum.AtMidPointOfWalls)
                {
                    offset = fLocation - 0.5f * (fRoomWidth);
                }
                else if (MeasureTo == Defaults.AtticMeasureToEnum.AtOutsideFace)
                {
                    offset = (fLocation - fRoomWidth);
                }
            }
            else if (FromDirection == Defaults.FromDirectionEnum.Right)
            {
                if (MeasureTo == Defaults.AtticMeasureToEnum.Center)
                {
                    offset = (fSpan - fLocation);
                }
                else if (MeasureTo == Defaults.AtticMeasureToEnum.AtMidPointOfWalls)
                {
                    offset = fSpan - fLocation - 0.5f * fRoomWidth;
                }
                else if (MeasureTo == Defaults.AtticMeasureToEnum.AtOutsideFace)
                {
                    offset = (fSpan - fLocation - fRoomWidth);
                }
            }
            atticRECT.X = offset;
            // Room height plus floor truss depth. Example: 8 and 1 give 9, regardless of
            // FloorType.
            atticRECT.Height = fRoomHeight + fFloorTrussDepth;
            // Y is set to the height, the top of the room in an upward-Y system, rather than to a
            // floor level.
            atticRECT.Y = atticRECT.Height;
            atticRECT.Width = fRoomWidth;

        }

        /// <summary>
        /// Use this version if you have exact width measurements for your attic members
        /// </summary>
        public void set_attic_rect(float fSpan, float fDefWallWidth, float fBottomWidth, float fCollarWidth)
        {
            float offset = 0;
            if (FromDirection == Defaults.FromDirectionEnum.Left)
            {
                if (MeasureTo == Defaults.AtticMeasureToEnum.Center)
                {
                    offset = (fLocation);
                }
                else if (MeasureTo == Defaults.AtticMeasureToEnum.AtMidPointOfWalls)
                {
                    offset = fLocation - 0.5f * (fRoomWidth);
                }
                else if (MeasureTo == Defaults.AtticMeasureToEnum.AtOutsideFace)
                {
                    offset = (fLocation - fRoomWidth);
                }
            }
            else if (FromDirection == Defaults.FromDirectionEnum.Right)
            {
                if (MeasureTo == Defaults.AtticMeasureToEnum.Center)
                {
                    offset = (fSpan - fLocation);
                }
                else if (MeasureTo == Defaults.AtticMeasureToEnum.AtMidPointOfWalls)
                {
                    offset = fSpan - fLocation - 0.5f * fRoomWidth;
                }
                else if (MeasureTo == Defaults.AtticMeasureToEnum.AtOutsideFace)
                {
                    offset = (fSpan - fLocation - fRoomWidth);
                }
            }

            // The height depends on FloorType; see GetCollarTieHeight.
            float fHeight = GetCollarTieHeight(fBottomWidth);
            atticRECT.X = offset;
            atticRECT.Height = fHeight;
            atticRECT.Y = atticRECT.Height;
            atticRECT.Width = fRoomWidth;
        }
        /// <summary>
        /// Clears the profile points.
        /// </summary>
        public void clear_atticProfile_points()
        {
            atticProfSegPoints.Clear();
        }
        /// <summary>
        /// Clears the profile segments.
        /// </summary>
        public void clear_atticProfile_segments()
        {
            atticProfSegments.Clear();
        }
        /// <summary>
        /// Return Attic RECT Left
        /// </summary>
        public float getRectLeft()
        {
            return (float)atticRECT.Left;
        }
        /// <summary>
        /// Return Attic RECT Right
        /// </summary>
        public float getRectRight()
        {
            return (float)atticRECT.Right;
        }
        /// <summary>
        /// Return Attic RECT Height
        /// </summary>
        public float getRectHeight()
        {
            return (float)atticRECT.Height;
        }
        /// <summary>
        /// Return Attic RECT Width
        /// </summary>
        public float getRectWidth()
        {
            return (float)atticRECT.Width;
        }

        /// <summary>
        /// Returns Collar Tie Height
        /// </summary>
        public float GetCollarTieHeight(float fBottomWidth)
        {
            float height = 0;
            if (FloorType == Defaults.AtticFloorTypeEnum.FloorTrussEnum)
            {
                height = FRoomHeight + FFloorTrussDepth;
            }
            else if (FloorType == Defaults.AtticFloorTypeEnum.FloorTrussCord)
            {
                height = FRoomHeight + FDiffMaterialThickness;
            }
            else if (FloorType == Defaults.AtticFloorTypeEnum.Tie || FloorType == Defaults.AtticFloorTypeEnum.Seat)
            {
                // Reads through the Material property, so a material that exists only as a saved
                // id is looked up here; the 2 × bottom-width branch is used when none is found.
                if (Material != null)
                {
                    height = FRoomHeight + this.Material.Depth + fBottomWidth;
                }
                else
                    height = FRoomHeight + 2 * fBottomWidth;
            }
            else
            {
                // Math.Abs keeps the result non-negative even when the sum is negative.
                height = Math.Abs(FRoomHeight + fBottomWidth);
            }
            return height;
        }
        #region IClonable Methods

        /// <summary>
        /// Shallow Copy Method which returns an shallow copy of the current instance.
        /// </summary>
        /// <returns>Shallow Copy of the current instance</returns>
        public object Clone()
        {
            // MemberwiseClone would share the two lists, so each is replaced with its own clone;
            // the material object is still shared.
            ProfAtticInfo clone = (ProfAtticInfo)this.MemberwiseClone();
            clone.AtticProfSegments = (ProfileSegmentInfoList)this.atticProfSegments.Clone();
            clone.AtticProfSegPoints = (ProfAtticPointsList)this.atticProfSegPoints.Clone();
            return clone;
        }
        /// <summary>
        /// Copy Method which makes a copy of the passed argument instance to the current instance.
        /// </summary>
        /// <param name="from">Source Profile Attic to Copy</param>
        public virtual void Copy(ProfAtticInfo from)
        {
            if (from == null || this == from)
                return;

            // Rect is a struct, so the rectangle is copied by value.
            this.AtticRECT = from.AtticRECT;
            this.FromDirection = from.FromDirection;
            this.MeasureTo = from.MeasureTo;
            this.FLocation = from.FLocation;
            this.FloorType = from.FloorType;
            this.FFloorTrussDepth = from.FFloorTrussDepth;
            this.FDiffMaterialThickness = from.FDiffMaterialThickness;
            this.FRoomHeight = from.FRoomHeight;
            this.FRoomWidth = from.FRoomWidth;
            this.CollarTieButtCut = from.CollarTieButtCut;
            // Assigned through the property so materialID follows the source's material.
            this.Material = from.Material;
            // The list contents are copied into this object's existing lists; Scheme is not
            // copied.
            this.AtticProfSegments.Copy(from.AtticProfSegments);
            this.AtticProfSegPoints.Copy(from.AtticProfSegPoints);
        }
        #endregion

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // collects the information seriablized
            SerializationHelper.GetFieldData(this, info, context);
        }
    }
}
