using System;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The job's settings for the wall's plates where panels meet and members interfere (part 204):
    /// the panel break markers and panel end indicators drawn at a panel's ends, whether loose
    /// materials show in the cut list, the material tried when a void is filled, and whether
    /// rebated members take a substitute material (and within which tolerance).
    /// </summary>
    [Serializable]
    public partial class PlateInterferenceSettings : LormeNix.DisplayProperties.PropertiesBase
    {
        public PlateInterferenceSettings()
        {
        }

        public PlateInterferenceSettings(PlateInterferenceSettings source)
        {
            if (source == null)
                return;
            CreatePanelBreakMarkers = source.CreatePanelBreakMarkers;
            PanelBreakMarkerOffset = source.PanelBreakMarkerOffset;
            PanelBreakMarkerWidth = source.PanelBreakMarkerWidth;
            PanelBreakMarkerLength = source.PanelBreakMarkerLength;
            CreatePanelEndIndicators = source.CreatePanelEndIndicators;
            PanelEndIndicatorOffset = source.PanelEndIndicatorOffset;
            PanelEndIndicatorWidth = source.PanelEndIndicatorWidth;
            PanelEndIndicatorLength = source.PanelEndIndicatorLength;
            PanelLeftEndIndicatorOffset = source.PanelLeftEndIndicatorOffset;
            PanelLeftEndIndicatorRotation = source.PanelLeftEndIndicatorRotation;
            DisplayLooseMaterialsInCutlist = source.DisplayLooseMaterialsInCutlist;
            AlternateConsiderListPicker = source.AlternateConsiderListPicker;
            SubstituteMaterialRebatedMembers = source.SubstituteMaterialRebatedMembers;
            SubstituteMaterialRebatedMembersTolerance = source.SubstituteMaterialRebatedMembersTolerance;
            CopyMirroringFrom(source);
        }

        public override void InitializeDefaultValues()
        {
        }

        public bool CreatePanelBreakMarkers { get; set; }

        public float PanelBreakMarkerOffset { get; set; }

        public float PanelBreakMarkerWidth { get; set; }

        public float PanelBreakMarkerLength { get; set; }

        public bool CreatePanelEndIndicators { get; set; }

        public float PanelEndIndicatorOffset { get; set; }

        public float PanelEndIndicatorWidth { get; set; }

        public float PanelEndIndicatorLength { get; set; }

        public float PanelLeftEndIndicatorOffset { get; set; }

        /// <summary>The left end indicator's turn, in the unit the transform's Rotate takes.</summary>
        public float PanelLeftEndIndicatorRotation { get; set; }

        public bool DisplayLooseMaterialsInCutlist { get; set; }

        public NonDesignMaterialSelection AlternateConsiderListPicker { get; set; }

        public bool SubstituteMaterialRebatedMembers { get; set; }

        public float SubstituteMaterialRebatedMembersTolerance { get; set; }
    }

    /// <summary>The job's plate interference settings as the job's settings hold and show them.</summary>
    [Serializable]
    public class DisplayPlateInterferenceSettings : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayPlateInterferenceSettings()
            : this(new PlateInterferenceSettings())
        {
        }

        public DisplayPlateInterferenceSettings(PlateInterferenceSettings properties)
        {
            Properties = new PlateInterferenceSettings(properties);
        }

        [System.ComponentModel.Browsable(false)]
        public PlateInterferenceSettings Properties { get; }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return Properties;
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }

    /// <summary>
    /// The job's blocking settings (part 204's block fabricator, part 186's production report):
    /// the shortest block cut, and whether blocks fill in, run in junctions and run through flat
    /// members.
    /// </summary>
    [Serializable]
    public class BlockingSettings : LormeNix.DisplayProperties.PropertiesBase
    {
        public BlockingSettings()
        {
        }

        public BlockingSettings(BlockingSettings source)
        {
            if (source == null)
                return;
            MinimumBlockLength = source.MinimumBlockLength;
            AllowInfillBlocking = source.AllowInfillBlocking;
            AllowBlockingInJunctions = source.AllowBlockingInJunctions;
            RunThroughFlatMembers = source.RunThroughFlatMembers;
        }

        public override void InitializeDefaultValues()
        {
        }

        public float MinimumBlockLength { get; set; }

        public bool AllowInfillBlocking { get; set; }

        public bool AllowBlockingInJunctions { get; set; }

        public bool RunThroughFlatMembers { get; set; }
    }

    /// <summary>The job's blocking settings as the job's settings hold and show them.</summary>
    [Serializable]
    public class DisplayBlockingSettings : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayBlockingSettings()
            : this(new BlockingSettings())
        {
        }

        public DisplayBlockingSettings(BlockingSettings properties)
        {
            Properties = new BlockingSettings(properties);
        }

        [System.ComponentModel.Browsable(false)]
        public BlockingSettings Properties { get; }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return Properties;
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
