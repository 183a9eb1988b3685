using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The job's hanger settings as the job's settings hold and show them (part 204's opening
    /// assembly reads the job's ply-to-ply lamination settings through it when it reads an old
    /// file).
    /// </summary>
    [Serializable]
    public class DisplayHangerJobProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayHangerJobProperties()
            : this(new HangerJobProperties())
        {
        }

        public DisplayHangerJobProperties(HangerJobProperties properties)
        {
            ContainedProperties = properties ?? new HangerJobProperties();
        }

        [Browsable(false)]
        public HangerJobProperties ContainedProperties { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
