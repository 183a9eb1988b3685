using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The job's truss design preferences that part 088's auto-frame, outlooker and gable framing read: the
    /// tributary width a roof truss's bottom chord carries where its container asks for the preference
    /// (a container's width below zero), and the least width an outlooker set's trusses carry. Written
    /// from those callers; the width defaults to the common truss spacing, 24 in. The job's engineering setup
    /// hands them to the engineering (IDesignPreferences): the load smoothing limit and the system load
    /// ignored where loads meet the framing start as the engineering takes them where it reads no preference
    /// (no limit; none ignored).
    /// </summary>
    [Serializable]
    public class DesignPreferencesProperties : PropertiesBase, Daldaren.ServiceInterfaces.IDesignPreferences
    {
        public DesignPreferencesProperties()
        {
            InitializeDefaultValues();
        }

        public DesignPreferencesProperties(DesignPreferencesProperties source)
        {
            RoofBottomChordTributaryWidth = source.RoofBottomChordTributaryWidth;
            MaxAllowableSmoothableLoad = source.MaxAllowableSmoothableLoad;
            SystemLoadIgnoranceAllowance = source.SystemLoadIgnoranceAllowance;
        }

        public override void InitializeDefaultValues()
        {
            RoofBottomChordTributaryWidth = 24f;
            MaxAllowableSmoothableLoad = float.MaxValue;
            SystemLoadIgnoranceAllowance = 0f;
        }

        /// <summary>
        /// The width of ceiling a roof truss's bottom chord carries, in inches.
        /// </summary>
        public float RoofBottomChordTributaryWidth { get; set; }

        public float MaxAllowableSmoothableLoad { get; set; }

        public float SystemLoadIgnoranceAllowance { get; set; }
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
