using System;
using System.Collections.Generic;
using System.Reflection;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The end stud settings part 204's outer stud assemblies read beside the ones of
    /// StudProperties.cs: the angled stud's material under its shorter name, the corner post's
    /// material, whether an end is framed from a junction template, whether two walls in line
    /// share their end studs, and the shared copy of equal settings.
    /// </summary>
    public sealed partial class OuterStudProperties
    {
        private static readonly List<OuterStudProperties> Interned = new List<OuterStudProperties>();

        /// <summary>The angled end stud's material (AngledOuterStudMaterialSelector).</summary>
        public NonDesignMaterialSelection AngledStudMaterialSelector => AngledOuterStudMaterialSelector;

        /// <summary>True when two walls in line that both allow it frame one set of end studs at their joint.</summary>
        public bool CollinearEndsShareStuds { get; set; }

        /// <summary>
        /// The material of the corner post framed at a mitred end (MiteredEnd CornerPost): the
        /// end studs' material. The facility that builds the wall takes it from its own stock of
        /// that selection, so the selection is the same for every facility.
        /// </summary>
        public NonDesignMaterialSelection CornerPostMaterialSelection(Guid facilityId)
        {
            return EndStudMaterialSelector;
        }

        /// <summary>
        /// Whether an end of the given kind is framed from a junction template (a sub-component)
        /// rather than with end studs: a square end by SquareEndFraming, a free end by
        /// FreeEndFraming, a mitred or corner end by AngleEndFraming.
        /// </summary>
        public bool SubcomponentRequired(OuterStudCornerType corner)
        {
            switch (corner)
            {
                case OuterStudCornerType.FreeEnd:
                    return FreeEndFraming == FreeEndFramingType.Subcomponent;
                case OuterStudCornerType.MiteredEnd:
                case OuterStudCornerType.CornerEnd:
                    return AngleEndFraming == AngleEndFramingType.Subcomponent;
                default:
                    return SquareEndFraming == SquareEndFramingType.Subcomponent;
            }
        }

        /// <summary>The shared instance of the settings equal to these (every setting alike): the first of them interned.</summary>
        public static OuterStudProperties Intern(OuterStudProperties properties)
        {
            if (properties == null)
                return null;
            lock (Interned)
            {
                foreach (var shared in Interned)
                {
                    if (SameSettings(shared, properties))
                        return shared;
                }
                Interned.Add(properties);
                return properties;
            }
        }

        private static bool SameSettings(OuterStudProperties a, OuterStudProperties b)
        {
            if (ReferenceEquals(a, b))
                return true;
            foreach (PropertyInfo property in typeof(OuterStudProperties).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.DeclaringType != typeof(OuterStudProperties) || property.GetIndexParameters().Length > 0 || !property.CanRead)
                    continue;
                if (!Equals(property.GetValue(a), property.GetValue(b)))
                    return false;
            }
            return true;
        }
    }
}
