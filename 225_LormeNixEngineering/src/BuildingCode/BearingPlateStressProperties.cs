/*
 * Holds bearing-plate stress settings: seven float stress values, a material-source choice kept
 * both as an enum and as a derived bool, a stress value category, and joist and truss
 * secondary-loading flags. The main constructor and the enum setter keep the bool in step with the
 * enum, setting it true only for ModeledMember, while the bool setter changes the bool alone. Both
 * serialization directions go through SerializationHelper. After loading, the deserialization
 * constructor patches data from older files: it fills a missing enum from the legacy bool,
 * rescales the stress values when a legacy field is present, and chooses a value category by
 * application.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Settings;

namespace LormeNix.Engineering.BuildingCode
{
    /// <summary>
    /// This class contains bearing stress properties.
    /// </summary>
    [Serializable]
    public class BearingPlateStressProperties : PropertiesBase, ISerializable
    {
        #region serialized fields

        /// <summary>
        /// True exactly when the enum is ModeledMember whenever it is set through the main
        /// constructor or the enum setter; the copy constructor and the bool setter write it
        /// directly instead of deriving it.
        /// </summary>
        private bool bearingPlateUseMaterial;
        /// <summary>
        /// The material-source choice; every path that assigns it also decides the bool, except the
        /// copy constructor, which copies both fields from the source.
        /// </summary>
        private BearingStressMaterialType bearingPlateUseMaterialEnum;
        /// <summary>
        /// Stores a FileVersion as a byte; it is compared only in the deserialization constructor
        /// and then overwritten with Current.
        /// </summary>
        private byte serializedVersion;
        /// <summary>
        /// The main constructor never sets this, so there it keeps the enum's zero value; it is
        /// filled by the copy constructor or, for older files that lack it, by
        /// DeserializeOlderVersions.
        /// </summary>
        private BearingStressValueType bearingStressValueCategory;

        /// <summary>
        /// The seven stress floats are stored as given with no range check; a loaded file
        /// containing _doesVaryAll has all seven multiplied by the same legacy factor.
        /// </summary>
        private float bearingPlateBeamSCL;
        private float bearingPlateBeamDimension;
        private float bearingPlateBeamUDM;
        private float bearingPlateOther;
        private float bearingPlatePlate;
        private float bearingPlateSolidWallPocket;
        private float bearingPlateVerticalMember;
        /// <summary>
        /// Field initializers run before every constructor body, including the deserialization
        /// constructor, so both flags are true before SerializationHelper.SetFields runs.
        /// </summary>
        private bool considerBeamSecondaryLoadingJoist = true;
        private bool considerBeamSecondaryLoadingTruss = true;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the BearingPlateStressProperties class.
        /// </summary>
        public BearingPlateStressProperties(float bpBeamSCL, float bpBeamDimension,
        float bpBeamUDM, float bpOther, float bpPlate, float bpSolidWallPocket,
        float bpMasonryWall, float bpVerticalMember,
        BearingStressMaterialType bpUseMaterialEnum, bool bpConsiderBeamSecondaryLoadingJoist, bool bpConsiderBeamSecondaryLoadingTruss)
        {
            // New objects start at the current version, so only data read from an older file can
            // take the BeforeUseMaterial branch on load.
            this.serializedVersion = (byte)FileVersion.Current;

            this.bearingPlateUseMaterialEnum = bpUseMaterialEnum;
            // Derives the bool from the enum; for example, DefaultJobValues gives false and
            // ModeledMember gives true.
            if (bpUseMaterialEnum == BearingStressMaterialType.ModeledMember)
            {
                this.bearingPlateUseMaterial = true;
            }
            else
            {
                this.bearingPlateUseMaterial = false;
            }

            this.bearingPlateBeamSCL = bpBeamSCL;
            this.bearingPlateBeamDimension = bpBeamDimension;
            this.bearingPlateBeamUDM = bpBeamUDM;
            this.bearingPlateOther = bpOther;
            this.bearingPlatePlate = bpPlate;
            this.bearingPlateSolidWallPocket = bpSolidWallPocket;
            this.bearingPlateVerticalMember = bpVerticalMember;
            this.considerBeamSecondaryLoadingJoist = bpConsiderBeamSecondaryLoadingJoist;
            this.considerBeamSecondaryLoadingTruss = bpConsiderBeamSecondaryLoadingTruss;
        }
        /// <summary>
        /// Creates a copy of the specified BearingPlateStressProperties object. 
        /// </summary>
        /// <param name="source">Specifies the existing BearingPlateStressProperties object to copy.</param>
        public BearingPlateStressProperties(BearingPlateStressProperties source)
        {
            // The version is re-stamped rather than copied, so a copy always reports Current.
            this.serializedVersion = (byte)FileVersion.Current;

            this.bearingPlateUseMaterialEnum = source.BearingPlateUseMaterialEnum;
            this.bearingPlateBeamSCL = source.BearingPlateBeamSCL;
            this.bearingPlateBeamDimension = source.BearingPlateBeamDimension;
            this.bearingPlateBeamUDM = source.BearingPlateBeamUDM;
            this.bearingPlateOther = source.BearingPlateOther;
            this.bearingPlatePlate = source.BearingPlatePlate;
            this.bearingPlateSolidWallPocket = source.BearingPlateSolidWallPocket;
            this.bearingPlateVerticalMember = source.BearingPlateVerticalMember;
            // Reads the source's field directly rather than re-deriving it, so a bool that was set
            // independently of the enum survives the copy.
            this.bearingPlateUseMaterial = source.bearingPlateUseMaterial;
            // The only constructor besides deserialization that gives the category a non-default
            // value.
            this.bearingStressValueCategory = source.BearingStressValueCategory;
            this.considerBeamSecondaryLoadingJoist = source.ConsiderBeamSecondaryLoadingJoist;
            this.considerBeamSecondaryLoadingTruss = source.ConsiderBeamSecondaryLoadingTruss;
        }

        #endregion

        #region Exposed Properties

        /// <summary>
        /// The setter writes only the bool and leaves BearingPlateUseMaterialEnum unchanged.
        /// </summary>
        public bool BearingPlateUseMaterial
        {
            get { return this.bearingPlateUseMaterial; }
            set { this.bearingPlateUseMaterial = value; }
        }

        public BearingStressMaterialType BearingPlateUseMaterialEnum
        {
            get
            {
                return this.bearingPlateUseMaterialEnum;
            }
            set
            {
                // Stores the enum first and then re-derives the bool, so setting ModeledMember
                // makes BearingPlateUseMaterial true and any other value makes it false.
                this.bearingPlateUseMaterialEnum = value;
                if (value == BearingStressMaterialType.ModeledMember)
                {
                    this.bearingPlateUseMaterial = true;
                }
                else
                {
                    this.bearingPlateUseMaterial = false;
                }
            }
        }

        public BearingStressValueType BearingStressValueCategory
        {
            get
            {
                return this.bearingStressValueCategory;
            }
            set
            {
                this.bearingStressValueCategory = value;
            }
        }

        public float BearingPlateBeamSCL
        {
            get
            {
                return this.bearingPlateBeamSCL;
            }
            set
            {
                this.bearingPlateBeamSCL = value;
            }
        }

        public float BearingPlateBeamDimension
        {
            get
            {
                return this.bearingPlateBeamDimension;
            }
            set
            {
                this.bearingPlateBeamDimension = value;
            }
        }

        public float BearingPlateBeamUDM
        {
            get
            {
                return this.bearingPlateBeamUDM;
            }
            set
            {
                this.bearingPlateBeamUDM = value;
            }
        }

        public float BearingPlateOther
        {
            get
            {
                return this.bearingPlateOther;
            }
            set
            {
                this.bearingPlateOther = value;
            }
        }

        public float BearingPlatePlate
        {
            get
            {
                return this.bearingPlatePlate;
            }
            set
            {
                this.bearingPlatePlate = value;
            }
        }

        public float BearingPlateSolidWallPocket
        {
            get
            {
                return this.bearingPlateSolidWallPocket;
            }
            set
            {
                this.bearingPlateSolidWallPocket = value;
            }
        }

        public float BearingPlateVerticalMember
        {
            get
            {
                return this.bearingPlateVerticalMember;
            }
            set
            {
                this.bearingPlateVerticalMember = value;
            }
        }

        public bool ConsiderBeamSecondaryLoadingJoist
        {
            get
            {
                return considerBeamSecondaryLoadingJoist;
            }
            set
            {
                considerBeamSecondaryLoadingJoist = value;
            }
        }

        public bool ConsiderBeamSecondaryLoadingTruss
        {
            get
            {
                return considerBeamSecondaryLoadingTruss;
            }
            set
            {
                considerBeamSecondaryLoadingTruss = value;
            }
        }

        #endregion

        /// <summary>
        /// Empty override; defaults come from constructor arguments and field initializers instead.
        /// </summary>
        public override void InitializeDefaultValues()
        {
        }

        #region ISerializable members

        /// <summary>
        /// Initializes an instance of the BearingPlateStressProperties
        ///     class, using the specified serialization information and streaming context.
        /// </summary>
        /// <param name="info">
        /// A SerializationInfo object that contains the information required to
        /// initialize a new instance of the BearingPlateStressProperties class.
        /// </param>
        /// <param name="context">
        /// The contextual information about the source or destination of the serialization.
        /// </param>
        private BearingPlateStressProperties(
            SerializationInfo info,
            StreamingContext context)
        {
            // Order matters: SetFields loads the stored values first, and DeserializeOlderVersions
            // then overwrites or rescales them based on which names exist in info.
            SerializationHelper.SetFields(this, info, context);
            DeserializeOlderVersions(info);

            // With FileVersion declared in order, this matches only version 0, so the bool is
            // re-derived from the enum for data saved at that version.
            if (this.serializedVersion <= (byte)FileVersion.BeforeUseMaterial)
            {
                //We need to coninue to save both things for now
                this.bearingPlateUseMaterial = (this.bearingPlateUseMaterialEnum == BearingStressMaterialType.ModeledMember);
            }

            // After migration the object reports Current, so re-saved data skips these fixes on
            // its next load.
            this.serializedVersion = (byte)FileVersion.Current;
        }

        /// <summary>
        /// Makes three independent checks, each keyed only on whether a name is present in info.
        /// </summary>
        private void DeserializeOlderVersions(SerializationInfo info)
        {
            if (SerializationHelper.ContainsName(info, "bearingPlateUseMaterial"))
            {
                // A file with only the legacy bool gets the enum mapped from it: true becomes
                // ModeledMember and false becomes DefaultJobValues; when both names exist, neither
                // field changes here.
                if (!SerializationHelper.ContainsName(info, "bearingPlateUseMaterialEnum"))
                {
                    if (!info.GetBoolean("bearingPlateUseMaterial"))
                    {
                        bearingPlateUseMaterialEnum = BearingStressMaterialType.DefaultJobValues;
                    }
                    else
                    {
                        bearingPlateUseMaterialEnum = BearingStressMaterialType.ModeledMember;
                    }
                }
            }
            else
            {
                // Runs whenever the bool name is absent, even if the enum name exists, and
                // replaces whatever SetFields loaded for both fields.
                this.bearingPlateUseMaterial = false;
                this.bearingPlateUseMaterialEnum = BearingStressMaterialType.DefaultJobValues;
            }

            // Only the presence of this name is checked; its value is never read.
            if (SerializationHelper.ContainsName(info, "_doesVaryAll"))
            {
                // This used to be a unit type setting; approximately speaking, 0.0069444445 was the convert-to-inch factor for all units
                float unit2Inch = 0.0069444445F;
                // For example, a stored 1000 becomes about 6.94; the category and the two flags
                // are not scaled.
                this.bearingPlateBeamDimension *= unit2Inch;
                this.bearingPlateBeamSCL *= unit2Inch;
                this.bearingPlateBeamUDM *= unit2Inch;
                this.bearingPlateOther *= unit2Inch;
                this.bearingPlatePlate *= unit2Inch;
                this.bearingPlateSolidWallPocket *= unit2Inch;
                this.bearingPlateVerticalMember *= unit2Inch;

            }
            // For files that lack a value category, MiveLor gets Specified and every other
            // application gets Factored.
            if (!SerializationHelper.ContainsName(info, "bearingStressValueCategory"))
            {
                //For the older files that we have we need to check app settings to try to determine the factored or specified
                if (ApplicationSettings.IsMiveLor)
                {
                    this.bearingStressValueCategory = BearingStressValueType.Specified;
                }
                else
                {
                    this.bearingStressValueCategory = BearingStressValueType.Factored;
                }
            }
        }

        /// <summary>
        /// The counterpart of the deserialization constructor: field data is written through
        /// SerializationHelper and read back by SetFields.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        /// <summary>
        /// Values follow declaration order (BeforeUseMaterial 0, Current 1) and are stored as a
        /// byte, so reordering or inserting members changes how saved versions are interpreted.
        /// </summary>
        enum FileVersion : byte
        {
            BeforeUseMaterial,
            Current
        }
        #endregion
    }
}
