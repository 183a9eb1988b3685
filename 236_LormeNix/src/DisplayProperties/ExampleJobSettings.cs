using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Represents a collection of settings about a given project.
    /// </summary>
    [Serializable]
    public class ExampleJobSettings : PropertiesBase, ISerializable
    {

        #region Fields
        /// <summary>
        /// Every field is copied in the copy constructor and reset in InitializeDefaultValues. A
        /// new field must be added to both.
        /// </summary>
        private float distanceTest;
        private float bigDistanceTest;
        private float angleTest;
        private float slopeTest;

        private float areaLoadTest;
        private float forcePerUnitLengthTest;
        private float bigForcePerUnitLengthTest;
        private float concentratedLoadTest;

        private float decimalQuantityTest;
        private int quantityTest;
        private float percentTest;
        /// <summary>
        /// Starts as true here and in InitializeDefaultValues; keep the two in step.
        /// </summary>
        private bool yesNoTest = true;
        /// <summary>
        /// Not initialized, so a new instance starts at StandardDisplay, the enum's zero value,
        /// matching InitializeDefaultValues.
        /// </summary>
        private EnumTestValues enumTest;


        private float deflectionTest;
        private float speedTest;
        private float pressureTest;
        private float stressTest;

        private float areaTest;
        private float volumeTest;
        private float densityTest;
        private float bigDensityTest;

        private float massTest;

        /// <summary>
        /// Display names come from the localized resources through LocDisplayName. StandardDisplay
        /// must stay first so it remains the zero and default value.
        /// </summary>
        public enum EnumTestValues
        {
            // Defines what is displayed in the properties grid for a displaying one value of the enumeration.
            [LocDisplayName((ExamplePropertyStrings.PropertyEnumPickerTest_StandardDisplay))]
            StandardDisplay,
            
            // Use LocDisplayNameAttribute on the item to load the display name from the language resource string file.
            [LocDisplayName((ExamplePropertyStrings.PropertyEnumPickerTest_MakeYesNoReadonly))]
            MakeYesNoReadonly,

            // Below the "MakeYesNoNonBrowsable" is not displayed in the properties grid.
            [LocDisplayName((ExamplePropertyStrings.PropertyEnumPickerTest_MakeYesNoNonBrowsable))]
            MakeYesNoNonBrowsable,
        };

        #endregion Fields

        #region Construction
        //=============================================================================

        // Default constructor
        public ExampleJobSettings()
        {
        }

        // Copy constructor
        public ExampleJobSettings(ExampleJobSettings src)
        {
            // Plain value copies; every field is a float, an int, a bool or an enum, so the copy
            // shares nothing with the source.
            this.distanceTest = src.distanceTest;
            this.bigDistanceTest = src.bigDistanceTest;
            this.angleTest = src.angleTest;
            this.slopeTest = src.slopeTest;

            this.areaLoadTest = src.areaLoadTest;
            this.forcePerUnitLengthTest = src.forcePerUnitLengthTest;
            this.bigForcePerUnitLengthTest = src.bigForcePerUnitLengthTest;
            this.concentratedLoadTest = src.concentratedLoadTest;

            this.decimalQuantityTest = src.decimalQuantityTest;
            this.quantityTest = src.quantityTest;
            this.percentTest = src.percentTest;
            this.yesNoTest = src.yesNoTest;
            this.enumTest = src.enumTest;

            this.deflectionTest = src.deflectionTest;
            this.speedTest = src.speedTest;
            this.pressureTest = src.pressureTest;
            this.stressTest = src.stressTest;

            this.areaTest = src.areaTest;
            this.volumeTest = src.volumeTest;
            this.densityTest = src.densityTest;
            this.bigDensityTest = src.bigDensityTest;

            this.densityTest = src.densityTest;
            this.massTest = src.massTest;
        }
        #endregion Construction

        #region Public functions

        /// <summary>
        /// DistanceTest property
        /// </summary>
        public float DistanceTest
        {
            get { return distanceTest; }
            set { distanceTest = value; }
        }

        /// <summary>
        /// Big DistanceTest property
        /// </summary>
        public float BigDistanceTest
        {
            get { return bigDistanceTest; }
            set { bigDistanceTest = value; }
        }

        /// <summary>
        /// AngleTest property
        /// </summary>
        public float AngleTest
        {
            get { return angleTest; }
            set { angleTest = value; }
        }

        /// <summary>
        /// SlopeTest property
        /// </summary>
        public float SlopeTest
        {
            get { return slopeTest; }
            set { slopeTest = value; }
        }

        /// <summary>
        /// AreaLoadTest property
        /// </summary>
        public float AreaLoadTest
        {
            get { return areaLoadTest; }
            set { areaLoadTest = value; }
        }

        /// <summary>
        /// ForcePerUnitLengthTest property
        /// </summary>
        public float ForcePerUnitLengthTest
        {
            get { return forcePerUnitLengthTest; }
            set { forcePerUnitLengthTest = value; }
        }

        /// <summary>
        /// big ForcePerUnitLengthTest property
        /// </summary>
        public float BigForcePerUnitLengthTest
        {
            get { return bigForcePerUnitLengthTest; }
            set { bigForcePerUnitLengthTest = value; }
        }

        /// <summary>
        /// ConcentratedLoadTest property
        /// </summary>
        public float ConcentratedLoadTest
        {
            get { return concentratedLoadTest; }
            set { concentratedLoadTest = value; }
        }

        /// <summary>
        /// DecimalQuantityTest property
        /// </summary>
        public float DecimalQuantityTest
        {
            get { return decimalQuantityTest; }
            set { decimalQuantityTest = value; }
        }

        /// <summary>
        /// QuantityTest property
        /// </summary>
        public int QuantityTest
        {
            get { return quantityTest; }
            set { quantityTest = value; }
        }

        /// <summary>
        /// PercentTest property
        /// </summary>
        public float PercentTest
        {
            get { return percentTest; }
            set { percentTest = value; }
        }

        /// <summary>
        /// YesNoTest property
        /// </summary>
        public bool YesNoTest
        {
            get { return yesNoTest; }
            set { yesNoTest = value; }
        }

        /// <summary>
        /// EnumTest property
        /// </summary>
        public EnumTestValues EnumTest
        {
            get { return enumTest; }
            set { enumTest = value; }
        }

        /// <summary>
        /// DeflectionTest property
        /// </summary>
        public float DeflectionTest
        {
            get { return deflectionTest; }
            set { deflectionTest = value; }
        }

        /// <summary>
        /// SpeedTest property
        /// </summary>
        public float SpeedTest
        {
            get { return speedTest; }
            set { speedTest = value; }
        }

        /// <summary>
        /// PressureTest property
        /// </summary>
        public float PressureTest
        {
            get { return pressureTest; }
            set { pressureTest = value; }
        }

        /// <summary>
        /// StressTest property
        /// </summary>
        public float StressTest
        {
            get { return stressTest; }
            set { stressTest = value; }
        }

        /// <summary>
        /// AreaTest property
        /// </summary>
        public float AreaTest
        {
            get { return areaTest; }
            set { areaTest = value; }
        }

        /// <summary>
        /// VolumeTest property
        /// </summary>
        public float VolumeTest
        {
            get { return volumeTest; }
            set { volumeTest = value; }
        }

        /// <summary>
        /// DensityTest property
        /// </summary>
        public float DensityTest
        {
            get { return densityTest; }
            set { densityTest = value; }
        }

        /// <summary>
        /// BigDensityTest property
        /// </summary>
        public float BigDensityTest
        {
            get { return bigDensityTest; }
            set { bigDensityTest = value; }
        }

        /// <summary>
        /// MassTest property
        /// </summary>
        public float MassTest
        {
            get { return massTest; }
            set { massTest = value; }
        }

        /// <summary>
        /// This function initializes all of the variables to their default settings
        /// </summary>
        public override void InitializeDefaultValues()
        {
            // Zero is the default for every numeric quantity. Only yesNoTest starts as true.
            this.distanceTest = 0;
            this.bigDistanceTest = 0;
            this.angleTest = 0;
            this.slopeTest = 0;

            this.areaLoadTest = 0;
            this.forcePerUnitLengthTest = 0;
            this.bigForcePerUnitLengthTest = 0;
            this.concentratedLoadTest = 0;

            this.decimalQuantityTest = 0;
            this.quantityTest = 0;
            this.percentTest = 0;
            this.yesNoTest = true;
            this.enumTest = EnumTestValues.StandardDisplay;

            this.deflectionTest = 0;
            this.speedTest = 0;
            this.pressureTest = 0;
            this.stressTest = 0;

            this.areaTest = 0;
            this.volumeTest = 0;
            this.densityTest = 0;
            this.bigDensityTest = 0;

            this.densityTest = 0;
            this.massTest = 0;
        }
        #endregion Public functions

        #region Serialization
        //=============================================================================

        /// <summary>
        /// This serialization function allows us the ability to modify the way the
        /// object is serialized in the future since it gives us the ability to
        /// hook into everything that gets serialized into this structure
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writing is delegated entirely to SerializationHelper. The private constructor below
            // must read with the matching SetFields so written and read data agree.
            SerializationHelper.GetFieldData(this, info, context);
        }

        // Private constructor used to serialize the data back into the class
        private ExampleJobSettings(SerializationInfo info, StreamingContext context)
        {
            // Because the class implements ISerializable, the formatter calls this constructor
            // when deserializing, and fails without it. Field initializers such as yesNoTest =
            // true run before SetFields.
            SerializationHelper.SetFields(this, info, context);
        }
        #endregion Serialization
    }
}
