using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The job's truss design preferences that part 088's auto-frame, outlooker and gable framing read: the
    /// tributary width a roof truss's bottom chord carries where its container asks for the preference
    /// (a container's width below zero), and the least width an outlooker set's trusses carry. Written
    /// from those callers; the width defaults to the common truss spacing, 24 in.
    /// </summary>
    [Serializable]
    public class DesignPreferencesProperties : PropertiesBase
    {
        public DesignPreferencesProperties()
        {
            InitializeDefaultValues();
        }

        public DesignPreferencesProperties(DesignPreferencesProperties source)
        {
            RoofBottomChordTributaryWidth = source.RoofBottomChordTributaryWidth;
        }

        public override void InitializeDefaultValues()
        {
            RoofBottomChordTributaryWidth = 24f;
        }

        /// <summary>
        /// The width of ceiling a roof truss's bottom chord carries, in inches.
        /// </summary>
        public float RoofBottomChordTributaryWidth { get; set; }
    }

    /// <summary>
    /// The grid wrapper of the job's design preferences.
    /// </summary>
    [Serializable]
    public class DisplayDesignPreferencesProperties : DisplayPropertiesBase
    {
        private DesignPreferencesProperties properties;

        public DisplayDesignPreferencesProperties()
            : this(new DesignPreferencesProperties())
        {
        }

        public DisplayDesignPreferencesProperties(DesignPreferencesProperties properties)
        {
            this.properties = new DesignPreferencesProperties(properties);
        }

        [Browsable(false)]
        public DesignPreferencesProperties Properties => properties;

        public override PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
