using System;
using System.Collections.Generic;
using Daldaren.Materials;
using LormeNix.Foundation.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A sloped pitch break of a wood wall (where its top changes slope): the ply and material
    /// of the stud under the break, and whether that stud is also placed above an opening. The
    /// settings do not change once made; equal settings are shared (Intern).
    /// </summary>
    [Serializable]
    public sealed class SlopedPitchBreakProperties
    {
        private static readonly FlyweightPool<SlopedPitchBreakProperties> pool = new FlyweightPool<SlopedPitchBreakProperties>(EqualityComparer<SlopedPitchBreakProperties>.Default, true);

        private SlopedPitchBreakProperties(int ply, NonDesignMaterialSelection studMaterialSelector, bool createPitchBreakStudAboveOpening)
        {
            Ply = ply;
            StudMaterialSelector = studMaterialSelector;
            CreatePitchBreakStudAboveOpening = createPitchBreakStudAboveOpening;
        }

        /// <summary>A single stud, its material not chosen yet, placed above openings too.</summary>
        public static SlopedPitchBreakProperties NewInstance()
        {
            return Intern(new SlopedPitchBreakProperties(1, null, true));
        }

        public static SlopedPitchBreakProperties NewInstance(SlopedPitchBreakProperties source)
        {
            return source == null ? NewInstance() : Intern(source);
        }

        public static SlopedPitchBreakProperties NewInstance(int ply, NonDesignMaterialSelection studMaterialSelector, bool createPitchBreakStudAboveOpening)
        {
            return Intern(new SlopedPitchBreakProperties(ply, studMaterialSelector, createPitchBreakStudAboveOpening));
        }

        public static SlopedPitchBreakProperties Intern(SlopedPitchBreakProperties source)
        {
            return source == null ? null : pool.Intern(source);
        }

        public int Ply { get; }

        public NonDesignMaterialSelection StudMaterialSelector { get; }

        public bool CreatePitchBreakStudAboveOpening { get; }

        public override bool Equals(object obj)
        {
            return obj is SlopedPitchBreakProperties other && Ply == other.Ply && Equals(StudMaterialSelector, other.StudMaterialSelector)
                && CreatePitchBreakStudAboveOpening == other.CreatePitchBreakStudAboveOpening;
        }

        public override int GetHashCode()
        {
            return Ply * 397 ^ (StudMaterialSelector?.GetHashCode() ?? 0) ^ CreatePitchBreakStudAboveOpening.GetHashCode();
        }
    }

    /// <summary>
    /// A stepped pitch break of a wood wall (where its top steps up or down): the materials of
    /// the studs left and right of the step. The settings do not change once made.
    /// </summary>
    [Serializable]
    public sealed class SteppedPitchBreakProperties
    {
        private static readonly FlyweightPool<SteppedPitchBreakProperties> pool = new FlyweightPool<SteppedPitchBreakProperties>(EqualityComparer<SteppedPitchBreakProperties>.Default, true);

        private SteppedPitchBreakProperties(NonDesignMaterialSelection leftStudMaterialSelector, NonDesignMaterialSelection rightStudMaterialSelector)
        {
            LeftStudMaterialSelector = leftStudMaterialSelector;
            RightStudMaterialSelector = rightStudMaterialSelector;
        }

        public static SteppedPitchBreakProperties NewInstance()
        {
            return Intern(new SteppedPitchBreakProperties(null, null));
        }

        public static SteppedPitchBreakProperties NewInstance(SteppedPitchBreakProperties source)
        {
            return source == null ? NewInstance() : Intern(source);
        }

        public static SteppedPitchBreakProperties NewInstance(NonDesignMaterialSelection leftStudMaterialSelector, NonDesignMaterialSelection rightStudMaterialSelector)
        {
            return Intern(new SteppedPitchBreakProperties(leftStudMaterialSelector, rightStudMaterialSelector));
        }

        public static SteppedPitchBreakProperties Intern(SteppedPitchBreakProperties source)
        {
            return source == null ? null : pool.Intern(source);
        }

        public NonDesignMaterialSelection LeftStudMaterialSelector { get; }

        public NonDesignMaterialSelection RightStudMaterialSelector { get; }

        public override bool Equals(object obj)
        {
            return obj is SteppedPitchBreakProperties other && Equals(LeftStudMaterialSelector, other.LeftStudMaterialSelector)
                && Equals(RightStudMaterialSelector, other.RightStudMaterialSelector);
        }

        public override int GetHashCode()
        {
            return (LeftStudMaterialSelector?.GetHashCode() ?? 0) * 397 ^ (RightStudMaterialSelector?.GetHashCode() ?? 0);
        }
    }

    /// <summary>A wood wall's settings for new pitch breaks, sloped and stepped.</summary>
    [Serializable]
    public sealed class PitchBreakProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        public override void InitializeDefaultValues()
        {
        }

        private PitchBreakProperties(SlopedPitchBreakProperties slopeProps, SteppedPitchBreakProperties steppedProps)
        {
            SlopeProps = slopeProps;
            SteppedProps = steppedProps;
        }

        public static PitchBreakProperties NewInstance()
        {
            return new PitchBreakProperties(SlopedPitchBreakProperties.NewInstance(), SteppedPitchBreakProperties.NewInstance());
        }

        public static PitchBreakProperties NewInstance(SlopedPitchBreakProperties slopeProps, SteppedPitchBreakProperties steppedProps)
        {
            return new PitchBreakProperties(slopeProps, steppedProps);
        }

        public SlopedPitchBreakProperties SlopeProps { get; }

        public SteppedPitchBreakProperties SteppedProps { get; }
    }

    /// <summary>The view of a pitch break's settings: the sloped or the stepped ones.</summary>
    [Serializable]
    public class DisplayPitchBreakProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayPitchBreakProperties(PitchBreakProperties properties, bool isSloped)
        {
            ContainedProps = properties;
            IsSloped = isSloped;
        }

        /// <summary>True when the view is of a sloped pitch break.</summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsSloped { get; }

        [System.ComponentModel.Browsable(false)]
        public PitchBreakProperties ContainedProps { get; }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return ContainedProps;
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
