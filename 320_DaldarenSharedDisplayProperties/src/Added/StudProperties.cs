using System;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a wood wall places its critical studs by itself; the settings do not change once made.
    /// </summary>
    [Serializable]
    public sealed class AutoStudProperties
    {
        private AutoStudProperties()
        {
        }

        private AutoStudProperties(AutoStudProperties source)
        {
            MatUnderUDL = source.MatUnderUDL;
            DistanceToExisting = source.DistanceToExisting;
        }

        public static AutoStudProperties New()
        {
            return new AutoStudProperties();
        }

        public static AutoStudProperties New(AutoStudProperties source)
        {
            return source == null ? new AutoStudProperties() : new AutoStudProperties(source);
        }

        /// <summary>A copy with every material it places studs of set to one.</summary>
        public static AutoStudProperties New_ResetAllMaterials(AutoStudProperties source, NonDesignMaterialSelection material)
        {
            var result = New(source);
            result.MatUnderUDL = material;
            return result;
        }

        /// <summary>The material of the studs under a uniform load.</summary>
        public NonDesignMaterialSelection MatUnderUDL { get; private set; }

        /// <summary>A new stud this close to an existing one is not placed.</summary>
        public float DistanceToExisting { get; private set; }
    }

    /// <summary>
    /// The studs at a wood wall's ends: their materials and how a mitred end is framed. The
    /// settings do not change once made; each New gives a copy with one setting replaced.
    /// </summary>
    [Serializable]
    public sealed class OuterStudProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        /// <summary>The setting a New call replaces; the material selectors are set under either
        /// name.</summary>
        public enum Property
        {
            EndStudMaterial,
            RippedStudMaterial,
            AngledStudMaterial,
            MiteredEnd,
            EndStudMaterialSelector = EndStudMaterial,
            RippedStudMaterialSelector = RippedStudMaterial
        }

        /// <summary>How the end of a wall that meets another on a mitre is framed.</summary>
        public enum MiteredEndStud
        {
            Present,
            Around,
            CornerPost,
            FourFiveFiller,
            Filler45Degrees
        }

        private OuterStudProperties()
        {
        }

        private OuterStudProperties(OuterStudProperties source)
            : base(source)
        {
            EndStudMaterialSelector = source.EndStudMaterialSelector;
            RippedStudMaterialSelector = source.RippedStudMaterialSelector;
            AngledOuterStudMaterialSelector = source.AngledOuterStudMaterialSelector;
            MiteredEnd = source.MiteredEnd;
        }

        public override void InitializeDefaultValues()
        {
        }

        public static OuterStudProperties New()
        {
            return new OuterStudProperties();
        }

        public static OuterStudProperties New(OuterStudProperties source)
        {
            return source == null ? new OuterStudProperties() : new OuterStudProperties(source);
        }

        /// <summary>A copy with one setting replaced; a value of the wrong type throws.</summary>
        public static OuterStudProperties New(OuterStudProperties source, Property property, object value)
        {
            var result = New(source);
            switch (property)
            {
                case Property.EndStudMaterial:
                    result.EndStudMaterialSelector = (NonDesignMaterialSelection)value;
                    break;
                case Property.RippedStudMaterial:
                    result.RippedStudMaterialSelector = (NonDesignMaterialSelection)value;
                    break;
                case Property.AngledStudMaterial:
                    result.AngledOuterStudMaterialSelector = (NonDesignMaterialSelection)value;
                    break;
                case Property.MiteredEnd:
                    result.MiteredEnd = (MiteredEndStud)value;
                    break;
            }
            return result;
        }

        public NonDesignMaterialSelection EndStudMaterialSelector { get; private set; }

        public NonDesignMaterialSelection RippedStudMaterialSelector { get; private set; }

        public NonDesignMaterialSelection AngledOuterStudMaterialSelector { get; private set; }

        public MiteredEndStud MiteredEnd { get; private set; }
    }
}
