using System;
using System.Collections.Generic;
using System.ComponentModel;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
using Daldaren.Shared.DisplayProperties.Wall.Blocking.Rim;

// The safety rails of an opening (part 204): rows of blocking across the opening, each at its
// height above the wall's bottom, made as safety rail blocking. A new opening takes the level's
// safety rail settings (only an interior wall's openings keep their rails); an opening's rails may
// each take another material. Written from their callers.
namespace Daldaren.Shared.DisplayProperties.Wall.Blocking.Rim
{
    /// <summary>
    /// One safety rail across an opening: a row of blocking, of its material, at its height above
    /// the wall's bottom, placed as the row settings say.
    /// </summary>
    [Serializable]
    public class SafetyRailBlockingProperties : IBlockingProperties
    {
        public SafetyRailBlockingProperties()
        {
        }

        public SafetyRailBlockingProperties(IBlockingProperties source)
        {
            if (source == null)
                return;
            BlockingMaterialSelector = source.BlockingMaterialSelector;
            Height = source.Height;
            FaceIsPrimary = source.FaceIsPrimary;
            DistanceFromWallSide = source.DistanceFromWallSide;
            LetIn = source.LetIn;
            BlockingAtCrippleBays = source.BlockingAtCrippleBays;
            ReferenceSide = source.ReferenceSide;
            Justification = source.Justification;
            Spacing = source.Spacing;
            Staggered = source.Staggered;
            StaggerDistance = source.StaggerDistance;
            BlockPlacement = source.BlockPlacement;
            AlternateBlockingMaterialSelector = source.AlternateBlockingMaterialSelector;
        }

        /// <summary>The rail's material (an opening's rails may each take another).</summary>
        public NonDesignMaterialSelection BlockingMaterialSelector { get; set; }

        public float Height { get; set; }

        public bool FaceIsPrimary { get; set; }

        public float DistanceFromWallSide { get; set; }

        public bool LetIn { get; set; }

        public bool BlockingAtCrippleBays { get; set; }

        public BlockingJustification ReferenceSide { get; set; }

        public MemberJustification Justification { get; set; }

        public float Spacing { get; set; }

        public bool Staggered { get; set; }

        public float StaggerDistance { get; set; }

        public BlockPlacement BlockPlacement { get; set; }

        public NonDesignMaterialSelection AlternateBlockingMaterialSelector { get; set; }

        /// <summary>A rail runs level: its end at its height.</summary>
        public bool IsSloped => false;

        public float EndHeight => Height;
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The safety rails of an opening (none by default), each a row of blocking across it.
    /// </summary>
    [Serializable]
    public class SafetyRailSettings : LormeNix.DisplayProperties.PropertiesBase
    {
        public SafetyRailSettings()
        {
            InitializeDefaultValues();
        }

        /// <summary>A copy of the settings, each rail copied (none when there are no settings).</summary>
        public SafetyRailSettings(SafetyRailSettings source)
        {
            InitializeDefaultValues();
            if (source == null)
                return;
            foreach (SafetyRailBlockingProperties rail in source.RailPropsCollection)
            {
                RailPropsCollection.Add(new SafetyRailBlockingProperties(rail));
            }
        }

        public List<SafetyRailBlockingProperties> RailPropsCollection { get; private set; }

        public override void InitializeDefaultValues()
        {
            RailPropsCollection = new List<SafetyRailBlockingProperties>();
        }
    }

    /// <summary>
    /// A level's safety rail settings in the grid, from which new openings take their rails.
    /// </summary>
    [Serializable]
    public class DisplaySafetyRailSettings : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        private readonly SafetyRailSettings settings;

        public DisplaySafetyRailSettings()
            : this(new SafetyRailSettings())
        {
        }

        public DisplaySafetyRailSettings(SafetyRailSettings settings)
        {
            this.settings = settings ?? new SafetyRailSettings();
        }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return settings;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => "Safety Rail Settings";

        [Browsable(false)]
        public override string DisplayPropertyTypeName => DisplayPropertyName;
    }

    public partial class OpeningAssemblyProperties
    {
        private SafetyRailSettings safetyRailProps = new SafetyRailSettings();

        /// <summary>The opening's safety rails (none unless given).</summary>
        public SafetyRailSettings SafetyRailProps
        {
            get { return safetyRailProps ?? (safetyRailProps = new SafetyRailSettings()); }
            set { safetyRailProps = value; }
        }
    }
}
