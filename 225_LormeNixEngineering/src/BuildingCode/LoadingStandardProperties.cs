/*
 * Abstract base for loading-standard settings: subclasses must supply copying, display-property
 * creation, the standard type and wind and snow values. They may also override wind-loading
 * enablement, building class name, importance level and standard-specific defaults. The only state
 * held here is an optional pressure-mode configuration, which the copy constructor duplicates
 * through its own Copy.
 */
namespace LormeNix.Engineering.BuildingCode
{
    using System;
    using LormeNix.DisplayProperties;

    [Serializable]
    public abstract class LoadingStandardProperties : PropertiesBase
    {
        #region Member Variables

        /// <summary>
        /// May be null; the parameterless constructor leaves it unset.
        /// </summary>
        private PressureModeConfiguration pressureModeConfiguration;

        #endregion

        #region Public Methods

        public abstract LoadingStandardProperties Copy();
        public abstract DisplayPropertiesBase CreateDisplayProperties();

        #endregion

        #region Public Properties

        public abstract LoadingStandardType LoadingStandard { get; }

        #endregion

        #region Public Methods

        public abstract float GetWindSpeed();
        public abstract float GetWindVelocityPressure();
        public abstract float GetGroundSnowLoad();
        #endregion

        #region Protected Constructors

        protected LoadingStandardProperties()
        {
            // This is a virtual call made from a constructor, so a subclass override runs before
            // that subclass's constructor body.
            this.InitializeDefaultValues();
        }

        protected LoadingStandardProperties(LoadingStandardProperties source)
            : base(source)
        {
            // A null source configuration stays null; otherwise the copy gets its own instance
            // rather than a shared reference.
            if (source.pressureModeConfiguration != null)
            {
                this.pressureModeConfiguration = source.pressureModeConfiguration.Copy();
            }
        }

        #endregion

        #region Public Methods

        public override void InitializeDefaultValues()
        {
        }

        #endregion

        #region Public Properties
        public virtual bool IsUserWindLoadingEnabled
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// The current pressure mode being used for calculations.
        /// </summary>
        public PressureModeConfiguration CurrentPressureModeConfiguration
        {
            get { return this.pressureModeConfiguration; }
            // The setter stores the reference as given, without copying it.
            set { this.pressureModeConfiguration = value; }
        }

        public virtual string BuildingClassName
        {
            get { return "unknown"; }
        }

        /// <summary>
        /// -1 and "unknown" are what callers get from a standard that does not override these.
        /// </summary>
        public virtual short ImportanceLevelValue
        {
            get { return -1; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Empty hook; nothing in this class calls it.
        /// </summary>
        public virtual void InitializeLoadingStandardSpecificDefaults()
        {
        }

        #endregion
    }
}
