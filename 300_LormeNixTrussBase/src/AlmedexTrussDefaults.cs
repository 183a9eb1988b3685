using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using LormeNix.Defaults;

namespace LormeNix.TrussBase
{
    /// <summary>
    /// Describes a collection of AlmedexTrussDefaults data used during the design.
    /// </summary>
    [Serializable]
    public abstract class AlmedexTrussDefaults<TGeneralSettings, TBasics, TDesignInfo, TBuildingCodeSettings, TEndInformation, TExternalConnectionOptionsCollection, TWebOptimisationOptions> : AlmedexGeneralDefaults<TGeneralSettings, TDesignInfo, TBuildingCodeSettings, TEndInformation, TExternalConnectionOptionsCollection, TWebOptimisationOptions>, IAlmedexTrussDefaults
        where TGeneralSettings : AlmedexGeneralSettings
        where TBasics : IAlmedexBasics
        where TDesignInfo : IAlmedexDesignInfo
        where TBuildingCodeSettings : IBuildingCodeSettings
        where TExternalConnectionOptionsCollection : ExternalConnectionOptionsCollection
        where TWebOptimisationOptions : AlmedexWebOptimisationOptions
    {
        /// <summary>
        /// Holds the basics object; Initialize resets it to the default of TBasics, so it is null
        /// for reference types until set.
        /// </summary>
        private TBasics _basics;
        /// <summary>
        /// Gets the live load for the bottom chord.
        /// </summary>
        public virtual float BottomChordLiveLoad => (float)BuildingCodeSettings.LoadingOptions.BotLive;

        /// <summary>
        /// Gets the dead load for the bottom chord.
        /// </summary>
        public virtual float BottomChordDeadLoad => (float)BuildingCodeSettings.LoadingOptions.BotDead;

        /// <summary>
        /// Gets the initial top chord live load value.
        /// </summary>
        public virtual float TopChordLiveLoad => (float)BuildingCodeSettings.LoadingOptions.TopLive;

        /// <summary>
        /// Gets the initial top chord dead load value.
        /// </summary>
        public virtual float TopChordDeadLoad => (float)BuildingCodeSettings.LoadingOptions.TopDead;

        /// <summary>
        /// Basics is not copied by Copy, so a copied instance keeps its own Basics value.
        /// </summary>
        public TBasics Basics
        {
            get { return _basics; }
            set { _basics = value; }
        }
        /// <summary>
        /// Explicit interface members expose Basics and DesignInfo through the interface types;
        /// they read the same stored values as the typed properties.
        /// </summary>
        IAlmedexBasics IAlmedexTrussDefaults.Basics => Basics;
        IAlmedexDesignInfo IAlmedexTrussDefaults.DesignInfo => DesignInfo;
        /// <summary>
        /// Read straight from the field, so this always matches Basics.
        /// </summary>
        IBasics ITrussDefaults.Basics => _basics;

        /// <summary>
        /// Gets the collection of optional default settings.
        /// </summary>
        public virtual OptionalDefaults OptionalDefaults => null;

        /// <summary>
        /// Gets the settings for special quantities.
        /// </summary>
        public virtual ISpecialQuantities GetSpecialQuantities => null;

        /// <summary>
        /// Gets or sets the vibration options used in the design.
        /// </summary>
        public virtual LormeNix.Defaults.Interfaces.Desinfo.IVibrationOptions VibrationOptions
        {
            // The base class has no vibration options: the getter always returns null and the
            // setter discards the value, so derived classes must override both to keep one.
            get { return null; }
            set { }
        }

        /// <summary>
        /// Calls the virtual Initialize from the constructor, so an override runs before the
        /// derived constructor body has set its own fields.
        /// </summary>
        public AlmedexTrussDefaults()
        {
            Initialize();
        }

        /// <summary>
        /// Constructor used in serialization and deserialization. This constructor
        /// should be declared as protected and call the AlmedexGeneralDefaults(SerializationInfo,
        /// StreamContext) constructor to deserialize the base class.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">The streaming context.</param>
        protected AlmedexTrussDefaults(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Initializes the default values of this instance.
        /// </summary>
        public override void Initialize()
        {
            // Base defaults are set first so the base state is in place before Basics is cleared.
            base.Initialize();
            Basics = default(TBasics);
        }

        /// <summary>
        /// Copies the specified AlmedexTrussDefaults.
        /// </summary>
        /// <param name="from">The AlmedexTrussDefaults from which to copy the member data.</param>
        public virtual void Copy(AlmedexTrussDefaults<TGeneralSettings, TBasics, TDesignInfo, TBuildingCodeSettings, TEndInformation,
            TExternalConnectionOptionsCollection, TWebOptimisationOptions> from)
        {
            // Null and self copies are ignored; copying onto itself would be a no-op anyway.
            if (from == null || ReferenceEquals(this, from))
                return;
            // Only base data is copied; Basics is left as it was in this instance.
            base.Copy(from);
        }
    }
}
