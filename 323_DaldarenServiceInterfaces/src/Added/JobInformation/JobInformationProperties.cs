using System;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A job's information kept with its settings: who designed it (part 283's ShopNet export
    /// writes the designer into the job's element). No file gives a default: none is recorded
    /// until one is set.
    /// </summary>
    [Serializable]
    public class JobInformationProperties : PropertiesBase
    {
        public JobInformationProperties()
        {
            InitializeDefaultValues();
        }

        public JobInformationProperties(JobInformationProperties source)
        {
            Designer = source?.Designer ?? string.Empty;
        }

        /// <summary>The person who designed the job; empty when none is recorded.</summary>
        public string Designer { get; set; }

        public override void InitializeDefaultValues()
        {
            Designer = string.Empty;
        }
    }

    /// <summary>The job's information as the job keeps it among its settings.</summary>
    [Serializable]
    public class DisplayJobInformationProperties : DisplayPropertiesBase, ICommonJobSettings
    {
        private readonly JobInformationProperties _properties;

        public DisplayJobInformationProperties() : this(new JobInformationProperties())
        {
        }

        public DisplayJobInformationProperties(JobInformationProperties properties)
        {
            _properties = properties ?? throw new ArgumentNullException("properties");
        }

        /// <summary>The person who designed the job; empty when none is recorded.</summary>
        public string Designer
        {
            get { return _properties.Designer; }
            set { _properties.Designer = value ?? string.Empty; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return _properties;
        }

        public override string DisplayPropertyName
        {
            get { return "Job Information"; }
        }

        public override string DisplayPropertyTypeName
        {
            get { return nameof(DisplayJobInformationProperties); }
        }
    }

    /// <summary>What part 283's export reads of a job: its information.</summary>
    public static class JobInformationMembers
    {
        extension(IJob job)
        {
            /// <summary>The job's information among its settings; an empty one (no designer
            /// recorded) when the job keeps none.</summary>
            public DisplayJobInformationProperties JobInfoProperties
            {
                get { return job.GetSettings<DisplayJobInformationProperties>() ?? new DisplayJobInformationProperties(); }
            }
        }
    }
}
