using System;
using System.Collections.Generic;
using System.ComponentModel;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Where a custom component shoulder takes its studs' material and plies: from the job's
    /// material categories, or from the opening load chart (its plies, or its user-defined studs).
    /// </summary>
    public enum ComponentShoulderMaterialMethod
    {
        MaterialCategory,
        PlyOrUserDefined
    }

    /// <summary>
    /// One stud assembly of a custom component shoulder: its material and how many plies.
    /// </summary>
    [Serializable]
    public class CustomComponentStudAssemblyProperties
    {
        public CustomComponentStudAssemblyProperties(NonDesignMaterialSelection material, int ply)
        {
            Material = material;
            Ply = ply;
        }

        public CustomComponentStudAssemblyProperties(CustomComponentStudAssemblyProperties source)
            : this(source.Material, source.Ply)
        {
        }

        public NonDesignMaterialSelection Material { get; set; }

        public int Ply { get; set; }

        public bool EquivalentProperties(CustomComponentStudAssemblyProperties other)
        {
            return other != null && Ply == other.Ply && Equals(Material, other.Material);
        }
    }

    /// <summary>
    /// The settings of a custom component template's shoulder: its name in the template, where its
    /// studs take their material, the sill's slope, and one stud assembly of each kind (start, end,
    /// king stud, trimmer, cripples). Written from its callers (part 204's custom component, its
    /// shoulder and its cripple template member).
    /// </summary>
    [Serializable]
    public class CustomComponentShoulderProperties : LormeNix.DisplayProperties.PropertiesBase, ICustomComponentMemberProperties
    {
        private Dictionary<ComponentStudAssemblyType, CustomComponentStudAssemblyProperties> studAssemblies =
            new Dictionary<ComponentStudAssemblyType, CustomComponentStudAssemblyProperties>();

        public CustomComponentShoulderProperties(string componentName)
        {
            ID = Guid.NewGuid();
            ComponentName = componentName;
        }

        public CustomComponentShoulderProperties(CustomComponentShoulderProperties source)
        {
            ID = source.ID;
            ComponentName = source.ComponentName;
            MaterialMethod = source.MaterialMethod;
            SlopeSill = source.SlopeSill;
            SillAngle = source.SillAngle;
            foreach (KeyValuePair<ComponentStudAssemblyType, CustomComponentStudAssemblyProperties> entry in source.studAssemblies)
            {
                studAssemblies.Add(entry.Key, new CustomComponentStudAssemblyProperties(entry.Value));
            }
        }

        public override void InitializeDefaultValues()
        {
        }

        public Guid ID { get; set; }

        public string ComponentName { get; set; }

        public ComponentShoulderMaterialMethod MaterialMethod { get; set; }

        /// <summary>Whether the sill under the shoulder slopes, at SillAngle (radians).</summary>
        public bool SlopeSill { get; set; }

        public float SillAngle { get; set; }

        /// <summary>
        /// The stud assembly of the kind; one of a single ply and no material is made the first time
        /// a kind is asked for.
        /// </summary>
        public CustomComponentStudAssemblyProperties GetContainedProperties(ComponentStudAssemblyType type)
        {
            CustomComponentStudAssemblyProperties properties;
            if (!studAssemblies.TryGetValue(type, out properties))
            {
                properties = new CustomComponentStudAssemblyProperties(null, 1);
                studAssemblies.Add(type, properties);
            }
            return properties;
        }

        public void SetStudPly(ComponentStudAssemblyType type, int ply)
        {
            GetContainedProperties(type).Ply = ply;
        }

        public void SetStudMaterial(ComponentStudAssemblyType type, NonDesignMaterialSelection material)
        {
            GetContainedProperties(type).Material = material;
        }

        /// <summary>
        /// Whether the other settings make the same shoulder: same name, material method, sill and
        /// stud assemblies (a kind one side has not set counts as a single ply of no material).
        /// </summary>
        public bool EquivalentProperties(ICustomComponentMemberProperties other)
        {
            CustomComponentShoulderProperties shoulder = other as CustomComponentShoulderProperties;
            if (shoulder == null || ComponentName != shoulder.ComponentName || MaterialMethod != shoulder.MaterialMethod
                || SlopeSill != shoulder.SlopeSill || Math.Abs(SillAngle - shoulder.SillAngle) > 1e-6f)
            {
                return false;
            }
            foreach (ComponentStudAssemblyType type in Enum.GetValues(typeof(ComponentStudAssemblyType)))
            {
                CustomComponentStudAssemblyProperties mine, theirs;
                studAssemblies.TryGetValue(type, out mine);
                shoulder.studAssemblies.TryGetValue(type, out theirs);
                mine = mine ?? new CustomComponentStudAssemblyProperties(null, 1);
                theirs = theirs ?? new CustomComponentStudAssemblyProperties(null, 1);
                if (!mine.EquivalentProperties(theirs))
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// A custom component shoulder's settings in the grid, edited on a copy.
    /// </summary>
    [Serializable]
    public class DisplayCustomComponentShoulderProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        private readonly CustomComponentShoulderProperties properties;

        /// <param name="properties">The shoulder's settings.</param>
        /// <param name="inComponent">Whether the shoulder is shown as a piece of a placed component (its name is then fixed).</param>
        public DisplayCustomComponentShoulderProperties(CustomComponentShoulderProperties properties, bool inComponent)
        {
            this.properties = new CustomComponentShoulderProperties(properties);
            InComponent = inComponent;
        }

        [Browsable(false)]
        public bool InComponent { get; }

        public string ComponentName
        {
            get { return properties.ComponentName; }
            set
            {
                if (!InComponent)
                {
                    properties.ComponentName = value;
                }
            }
        }

        public ComponentShoulderMaterialMethod MaterialMethod
        {
            get { return properties.MaterialMethod; }
            set { properties.MaterialMethod = value; }
        }

        public bool SlopeSill
        {
            get { return properties.SlopeSill; }
            set { properties.SlopeSill = value; }
        }

        public float SillAngle
        {
            get { return properties.SillAngle; }
            set { properties.SillAngle = value; }
        }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => properties.ComponentName ?? DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
