using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;

// The job's truss span set-up and the job's infill input settings as the job's settings hold and
// show them: written from part 088's auto-frame, which reads whether overhangs are kept at internal
// corners and the infill settings a lay-in gable takes.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The job's truss set-up for spans (TrussSetupProperties) as shown.
    /// </summary>
    [Serializable]
    public class DisplayTrussSpanProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayTrussSpanProperties()
            : this(new TrussSetupProperties())
        {
        }

        public DisplayTrussSpanProperties(TrussSetupProperties properties)
        {
            TrussSetupProps = properties ?? new TrussSetupProperties();
        }

        [Browsable(false)]
        public TrussSetupProperties TrussSetupProps { get; }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }

    /// <summary>
    /// Infill settings as shown.
    /// </summary>
    [Serializable]
    public class DisplayInfillProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayInfillProperties()
            : this(new InfillProperties())
        {
        }

        public DisplayInfillProperties(InfillProperties properties)
        {
            ContainedProperties = properties ?? new InfillProperties();
        }

        [Browsable(false)]
        public InfillProperties ContainedProperties { get; }

        /// <summary>
        /// A copy of the infill settings shown.
        /// </summary>
        public InfillProperties GetInfillProperties()
        {
            return new InfillProperties(ContainedProperties);
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }

    /// <summary>
    /// The job's settings for infill input.
    /// </summary>
    [Serializable]
    public class DisplayInputInfillProperties : DisplayInfillProperties
    {
        public DisplayInputInfillProperties()
        {
        }

        public DisplayInputInfillProperties(InfillProperties properties)
            : base(properties)
        {
        }
    }
}
