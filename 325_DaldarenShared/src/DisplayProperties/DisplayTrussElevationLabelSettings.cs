using System;
using System.ComponentModel;
using System.Runtime.Serialization;

// The label settings of a truss design's elevation that part 215's drawing utility asks the job for:
// the member labels (whether a truss's repeated member names are labelled once) and the design
// information texts. Written from that caller on the pattern of the other label settings wrappers.
namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class TrussElevationMemberLabelSettings : TrussElevationLabelSettingsBase
    {
        public TrussElevationMemberLabelSettings()
        {
        }

        public TrussElevationMemberLabelSettings(TrussElevationMemberLabelSettings settings)
            : base(settings)
        {
            SuppressDuplicateIDsFloor = settings.SuppressDuplicateIDsFloor;
            SuppressDuplicateIDsRoof = settings.SuppressDuplicateIDsRoof;
        }

        protected TrussElevationMemberLabelSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>Whether a floor (detailed) truss's members of one name are labelled once; off by default.</summary>
        public bool SuppressDuplicateIDsFloor { get; set; }

        /// <summary>Whether a roof truss's members of one name are labelled once; off by default.</summary>
        public bool SuppressDuplicateIDsRoof { get; set; }
    }

    [Serializable]
    [Browsable(false)]
    public class DisplayTrussElevationMemberLabelSettings : DisplayLabelSettingsBase
    {
        public DisplayTrussElevationMemberLabelSettings()
        {
            ContainedProps = new TrussElevationMemberLabelSettings();
        }

        public DisplayTrussElevationMemberLabelSettings(TrussElevationMemberLabelSettings settings)
        {
            ContainedProps = new TrussElevationMemberLabelSettings(settings);
        }

        private TrussElevationMemberLabelSettings Settings => (TrussElevationMemberLabelSettings)ContainedProps;

        public bool SuppressDuplicateIDsFloor
        {
            get { return Settings.SuppressDuplicateIDsFloor; }
            set { Settings.SuppressDuplicateIDsFloor = value; }
        }

        public bool SuppressDuplicateIDsRoof
        {
            get { return Settings.SuppressDuplicateIDsRoof; }
            set { Settings.SuppressDuplicateIDsRoof = value; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return "Truss Elevation Member Label Settings"; }
        }
    }

    [Serializable]
    [Browsable(false)]
    public class DisplayTrussElevationDesignInformationLabelSettings : DisplayLabelSettingsBase
    {
        public DisplayTrussElevationDesignInformationLabelSettings()
        {
            ContainedProps = new TrussElevationDesignInformationLabelSettings();
        }

        public DisplayTrussElevationDesignInformationLabelSettings(TrussElevationDesignInformationLabelSettings settings)
        {
            ContainedProps = new TrussElevationDesignInformationLabelSettings(settings);
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return "Truss Elevation Design Information Label Settings"; }
        }
    }
}
