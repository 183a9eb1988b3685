/*
 * Holds one job's default settings as seven parts of generic types: general settings, shape and
 * detail basics, roof and floor design info, building-code settings and connection options.
 * Construction runs Initialize, which gives each part a fresh instance from its parameterless
 * constructor. Spacing, RoofPitch and CeilingPitch are read through BasicsShape. Clone returns a
 * copy whose parts are cloned, while Copy takes only the general settings from another instance.
 */
using System;
using LormeNix.Defaults;

namespace LormeNix.JobBase
{
    [Serializable]
    public abstract class AlmedexJobDefaults<TGeneralSettings, TBasics, TDesignInfo, TBuildingCodeSettings, TExternalConnectionOptionsCollection> : IJobData, ICloneable
        where TGeneralSettings : AlmedexGeneralSettings, new()
        where TBasics : IBasics, new()
        where TDesignInfo : IDesignInfo, new()
        where TBuildingCodeSettings : IBuildingCodeSettings, new()
        where TExternalConnectionOptionsCollection : ExternalConnectionOptionsCollection, new()
    {
        private TGeneralSettings _generalSettings;
        /// <summary>
        /// Shape and detail are separate TBasics objects, so changing one leaves the other as it
        /// was.
        /// </summary>
        private TBasics _basicsShape;
        private TBasics _basicsDetail;
        private TDesignInfo _designInfoRoof;
        private TDesignInfo _designInfoFloor;
        private TBuildingCodeSettings _buildingCodeSettings;
        private TExternalConnectionOptionsCollection _externalConnectionOptions;
        public TGeneralSettings GeneralSettings
        {
            get { return _generalSettings; }
            set { _generalSettings = value; }
        }
        public TBasics BasicsShape
        {
            get { return _basicsShape; }
            set { _basicsShape = value; }
        }

        public TBasics BasicsDetail
        {
            get { return _basicsDetail; }
            set { _basicsDetail = value; }
        }

        public TDesignInfo DesignInfoRoof
        {
            get { return _designInfoRoof; }
            set { _designInfoRoof = value; }
        }
        public TDesignInfo DesignInfoFloor
        {
            get { return _designInfoFloor; }
            set { _designInfoFloor = value; }
        }
        public TBuildingCodeSettings BuildingCodeSettings
        {
            get { return _buildingCodeSettings; }
            set { _buildingCodeSettings = value; }
        }
        public TExternalConnectionOptionsCollection ExternalConnectionOptionsCollection
        {
            get { return _externalConnectionOptions; }
            set { _externalConnectionOptions = value; }
        }
        public abstract float FloorDepth
        {
            get;
        }
        public abstract bool IsGirder
        {
            get;
        }

        /// <summary>
        /// Gives IJobData callers the typed settings under the interface type, without a second
        /// field.
        /// </summary>
        IBuildingCodeSettings IJobData.BuildingCodeSettings
        {
            get { return BuildingCodeSettings; }
        }

        public float Spacing
        {
            // Reads through the shape basics, so replacing BasicsShape changes Spacing, RoofPitch
            // and CeilingPitch at once.
            get { return BasicsShape.Spacing; }
        }
        public float RoofPitch
        {
            get { return BasicsShape.TopSlope; }
        }
        public float CeilingPitch
        {
            get { return BasicsShape.BottomSlope; }
        }

        public AlmedexJobDefaults()
        {
            // Initialize is virtual, so an override runs before the derived class's constructor
            // body and cannot rely on fields set there.
            Initialize();
        }

        /// <summary>
        /// Calling this again replaces every part with a new object; code still holding the old
        /// parts keeps them, now detached from these defaults.
        /// </summary>
        public virtual void Initialize()
        {
            GeneralSettings = new TGeneralSettings();
            BasicsShape = new TBasics();
            BasicsDetail = new TBasics();
            DesignInfoRoof = new TDesignInfo();
            DesignInfoFloor = new TDesignInfo();
            BuildingCodeSettings = new TBuildingCodeSettings();
            ExternalConnectionOptionsCollection = new TExternalConnectionOptionsCollection();
        }

        /// <summary>
        /// A memberwise copy whose parts are clones of this instance's, so the two can be edited
        /// apart; derived defaults clone their own options after this.
        /// </summary>
        public virtual object Clone()
        {
            // MemberwiseClone keeps the runtime type, so the cast holds for derived classes;
            // derived fields still share their objects until an override clones them.
            var clone = (AlmedexJobDefaults<TGeneralSettings, TBasics, TDesignInfo, TBuildingCodeSettings, TExternalConnectionOptionsCollection>)MemberwiseClone();
            clone.GeneralSettings = (TGeneralSettings)GeneralSettings.Clone();
            clone.BasicsShape = (TBasics)BasicsShape.Clone();
            clone.BasicsDetail = (TBasics)BasicsDetail.Clone();
            clone.DesignInfoRoof = (TDesignInfo)DesignInfoRoof.Clone();
            clone.DesignInfoFloor = (TDesignInfo)DesignInfoFloor.Clone();
            clone.BuildingCodeSettings = (TBuildingCodeSettings)BuildingCodeSettings.Clone();
            clone.ExternalConnectionOptionsCollection = (TExternalConnectionOptionsCollection)ExternalConnectionOptionsCollection.Clone();
            return clone;
        }

        public virtual void Copy(AlmedexJobDefaults<TGeneralSettings, TBasics, TDesignInfo, TBuildingCodeSettings, TExternalConnectionOptionsCollection> from)
        {
            // Copying from null or from the same instance returns without changing anything.
            if (from == null || this == from)
                return;

            // Only the general settings are copied, through their own Copy; the other six parts
            // stay as they were.
            GeneralSettings.Copy(from.GeneralSettings);
        }
    }
}
