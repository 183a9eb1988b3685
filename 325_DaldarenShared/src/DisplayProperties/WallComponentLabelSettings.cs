using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The side of the wall a wall component's label is put on.
    /// </summary>
    public enum ComponentLabelWallSide
    {
        Inside,
        Outside,
        Exterior,
        Left,
        Top
    }

    /// <summary>
    /// The label settings of a component of a wall (sheathing, bracing, tie plates, …): the side
    /// of the wall the label goes on, its distance from the wall, and whether labels are numbered
    /// in one incremental sequence.
    /// </summary>
    [Serializable]
    public abstract class WallComponentLabelSettings : LabelSettingsBase
    {
        protected WallComponentLabelSettings()
        {
        }

        protected WallComponentLabelSettings(WallComponentLabelSettings settings) : base(settings)
        {
            LabelWallSide = settings.LabelWallSide;
            LabelOffsetDist = settings.LabelOffsetDist;
            MustUseIncrementalSequence = settings.MustUseIncrementalSequence;
        }

        protected WallComponentLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ComponentLabelWallSide LabelWallSide { get; set; }

        /// <summary>
        /// The label's distance from the wall, in internal units.
        /// </summary>
        public float LabelOffsetDist { get; set; }

        public bool MustUseIncrementalSequence { get; set; }

        /// <summary>
        /// Labels are numbered in sequence unless a kind turns it off (only solid sheathing keeps it).
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
            LabelWallSide = ComponentLabelWallSide.Inside;
            LabelOffsetDist = 0f;
            MustUseIncrementalSequence = true;
        }
    }

    /// <summary>
    /// A wall component's label settings in the property grid.
    /// </summary>
    [Serializable]
    public abstract class DisplayWallComponentLabelSettings : DisplayLabelSettingsBase
    {
    }

    /// <summary>
    /// The label settings of a wall.
    /// </summary>
    [Serializable]
    public class WallLabelSettings : LabelSettingsBase
    {
        public WallLabelSettings()
        {
            InitializeDefaultValues();
        }

        public WallLabelSettings(WallLabelSettings source) : base(source)
        {
        }

        protected WallLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Whether the label shows the wall's design tag.
        /// </summary>
        public virtual bool HasDesignTag
        {
            get { return false; }
        }

        /// <summary>
        /// Two wall label settings are equal when they label alike.
        /// </summary>
        public override bool Equals(object o)
        {
            var settings = o as WallLabelSettings;
            return settings != null && GetType() == settings.GetType()
                && Template == settings.Template && Symbol == settings.Symbol
                && Font?.ToString() == settings.Font?.ToString() && SuppressLabels == settings.SuppressLabels
                && SuppressLeaders == settings.SuppressLeaders && IsPinned == settings.IsPinned
                && LeaderEndStyle == settings.LeaderEndStyle;
        }

        public override int GetHashCode()
        {
            return (Template ?? string.Empty).GetHashCode() ^ Symbol.GetHashCode();
        }
    }
}
