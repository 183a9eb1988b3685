using System;
using System.Collections.Generic;
using Daldaren.Commonwall.Utilities;
using Daldaren.Materials;
using Daldaren.Member;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>Which of the wall's plates a component's members run through.</summary>
    public enum PlatesToExtendComponentsThrough
    {
        None,
        Top,
        Bottom,
        Both
    }

    /// <summary>
    /// One critical stud pack of a wood wall: how many plies, of which material and member kind,
    /// its offset from the place it was put, and the plates it runs through. The settings do not
    /// change once made; each New gives a copy with one setting (or the plies and material)
    /// replaced. Two settings are equal when every setting is.
    /// </summary>
    [Serializable]
    public sealed partial class CriticalStudProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        /// <summary>The setting a New call replaces.</summary>
        public enum Property
        {
            Plies,
            Offset,
            CriticalStudMaterial,
            ExtendPlates
        }

        /// <summary>
        /// How many plies a critical stud gets: a count (None to Four, read as the number), or a
        /// rule that works it out from the width of what it carries (CalculateStudPly).
        /// </summary>
        public enum CriticalStudPlies
        {
            None,
            One,
            Two,
            Three,
            Four,
            // As many plies as cover the width carried, and the extra plies asked for.
            StandardPliesRule,
            // As many plies as fit under the width carried (at least one).
            NoLargerThanLoadMagnitudeRule
        }

        private static readonly List<CriticalStudProperties> Interned = new List<CriticalStudProperties>();

        private CriticalStudProperties()
        {
            Plies = 1;
            Type = MemberType.CriticalStud;
        }

        private CriticalStudProperties(CriticalStudProperties source)
        {
            Plies = source.Plies;
            Type = source.Type;
            CriticalStudMaterialSelector = source.CriticalStudMaterialSelector;
            Offset = source.Offset;
            ExtendPlatesSelector = source.ExtendPlatesSelector;
        }

        public int Plies { get; private set; }

        /// <summary>The member kind the stud's members are made as.</summary>
        public MemberType Type { get; private set; }

        public NonDesignMaterialSelection CriticalStudMaterialSelector { get; private set; }

        /// <summary>The shift of the pack from the place it was put, along the wall.</summary>
        public float Offset { get; private set; }

        public PlatesToExtendComponentsThrough ExtendPlatesSelector { get; private set; }

        /// <summary>The width of one ply (0 with no material chosen).</summary>
        public float StudWidth
        {
            get
            {
                var material = CriticalStudMaterialSelector?.SelectedInstanceMaterial;
                return material == null ? 0f : CommonWallUtilities.GetMaterialWidth(material);
            }
        }

        public static CriticalStudProperties New()
        {
            return new CriticalStudProperties();
        }

        public static CriticalStudProperties New(CriticalStudProperties source)
        {
            return source == null ? new CriticalStudProperties() : new CriticalStudProperties(source);
        }

        /// <summary>A pack of the given plies, member kind and material.</summary>
        public static CriticalStudProperties New(int plies, MemberType type, NonDesignMaterialSelection material)
        {
            return new CriticalStudProperties { Plies = plies, Type = type, CriticalStudMaterialSelector = material };
        }

        /// <summary>A copy with the plies and the material replaced.</summary>
        public static CriticalStudProperties New(CriticalStudProperties source, int plies, NonDesignMaterialSelection material)
        {
            var result = New(source);
            result.Plies = plies;
            result.CriticalStudMaterialSelector = material;
            return result;
        }

        /// <summary>A copy with one setting replaced; a value of the wrong type throws.</summary>
        public static CriticalStudProperties New(CriticalStudProperties source, Property property, object value)
        {
            var result = New(source);
            switch (property)
            {
                case Property.Plies:
                    result.Plies = Convert.ToInt32(value);
                    break;
                case Property.Offset:
                    result.Offset = Convert.ToSingle(value);
                    break;
                case Property.CriticalStudMaterial:
                    result.CriticalStudMaterialSelector = (NonDesignMaterialSelection)value;
                    break;
                case Property.ExtendPlates:
                    result.ExtendPlatesSelector = (PlatesToExtendComponentsThrough)value;
                    break;
            }
            return result;
        }

        /// <summary>
        /// The plies a stud under a width of the given size gets. A count gives itself; the
        /// standard rule covers the width with plies of the material and adds the extra plies;
        /// the no-larger rule takes the plies that fit under the width, at least one. With no
        /// material width the rules give one ply and the extra plies (standard) or one.
        /// </summary>
        public static int CalculateStudPly(float width, CriticalStudPlies rule, int extraPlies, NonDesignMaterialSelection material)
        {
            if (rule != CriticalStudPlies.StandardPliesRule && rule != CriticalStudPlies.NoLargerThanLoadMagnitudeRule)
            {
                return (int)rule;
            }
            var instance = material?.SelectedInstanceMaterial;
            float studWidth = instance == null ? 0f : CommonWallUtilities.GetMaterialWidth(instance);
            float tolerance = Units.ToleranceDistance;
            if (rule == CriticalStudPlies.StandardPliesRule)
            {
                int cover = studWidth > tolerance ? (int)Math.Ceiling((width - tolerance) / studWidth) : 1;
                return Math.Max(1, cover) + Math.Max(0, extraPlies);
            }
            int fit = studWidth > tolerance ? (int)Math.Floor((width + tolerance) / studWidth) : 1;
            return Math.Max(1, fit);
        }

        /// <summary>The shared instance of the settings equal to these: the first of them
        /// interned.</summary>
        public static CriticalStudProperties Intern(CriticalStudProperties properties)
        {
            if (properties == null)
                return null;
            lock (Interned)
            {
                foreach (var shared in Interned)
                {
                    if (shared.Equals(properties))
                        return shared;
                }
                Interned.Add(properties);
                return properties;
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as CriticalStudProperties;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            bool sameMaterial = CriticalStudMaterialSelector == null
                ? other.CriticalStudMaterialSelector == null
                : CriticalStudMaterialSelector.SameContents(other.CriticalStudMaterialSelector);
            return Plies == other.Plies && Type == other.Type && Offset == other.Offset
                && ExtendPlatesSelector == other.ExtendPlatesSelector && sameMaterial;
        }

        public override int GetHashCode()
        {
            return (Plies * 397) ^ (int)Type ^ Offset.GetHashCode() ^ ((int)ExtendPlatesSelector << 8);
        }
    }
}
