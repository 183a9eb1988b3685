using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

// The job's information (its sixteen user labels with their values, two dated entries and its
// designer), which the job report (part 186's JobQuery) lists; no part holds it: written from
// that caller.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The job's user labels and values, its two dated entries and its designer. A label's value
    /// can be "dynamic": taken from the management model the job belongs to, when the program
    /// that holds that model gives a source for it (DynamicModelAttributeSource).
    /// </summary>
    [Serializable]
    public class JobInformationProperties : PropertiesBase
    {
        /// <summary>The number of user labels (and values) a job has.</summary>
        public const int UserLabelCount = 16;

        private string[] labels = new string[UserLabelCount];
        private string[] values = new string[UserLabelCount];

        public JobInformationProperties()
        {
            InitializeDefaultValues();
        }

        public JobInformationProperties(JobInformationProperties src)
        {
            labels = (string[])src.labels.Clone();
            values = (string[])src.values.Clone();
            Designer = src.Designer;
            DateLabel1 = src.DateLabel1;
            DateLabel2 = src.DateLabel2;
            DateValue1 = src.DateValue1;
            DateValue2 = src.DateValue2;
        }

        public string UserLabel1 { get { return labels[0]; } set { labels[0] = value; } }

        public string UserValue1 { get { return values[0]; } set { values[0] = value; } }

        public string UserLabel2 { get { return labels[1]; } set { labels[1] = value; } }

        public string UserValue2 { get { return values[1]; } set { values[1] = value; } }

        public string UserLabel3 { get { return labels[2]; } set { labels[2] = value; } }

        public string UserValue3 { get { return values[2]; } set { values[2] = value; } }

        public string UserLabel4 { get { return labels[3]; } set { labels[3] = value; } }

        public string UserValue4 { get { return values[3]; } set { values[3] = value; } }

        public string UserLabel5 { get { return labels[4]; } set { labels[4] = value; } }

        public string UserValue5 { get { return values[4]; } set { values[4] = value; } }

        public string UserLabel6 { get { return labels[5]; } set { labels[5] = value; } }

        public string UserValue6 { get { return values[5]; } set { values[5] = value; } }

        public string UserLabel7 { get { return labels[6]; } set { labels[6] = value; } }

        public string UserValue7 { get { return values[6]; } set { values[6] = value; } }

        public string UserLabel8 { get { return labels[7]; } set { labels[7] = value; } }

        public string UserValue8 { get { return values[7]; } set { values[7] = value; } }

        public string UserLabel9 { get { return labels[8]; } set { labels[8] = value; } }

        public string UserValue9 { get { return values[8]; } set { values[8] = value; } }

        public string UserLabel10 { get { return labels[9]; } set { labels[9] = value; } }

        public string UserValue10 { get { return values[9]; } set { values[9] = value; } }

        public string UserLabel11 { get { return labels[10]; } set { labels[10] = value; } }

        public string UserValue11 { get { return values[10]; } set { values[10] = value; } }

        public string UserLabel12 { get { return labels[11]; } set { labels[11] = value; } }

        public string UserValue12 { get { return values[11]; } set { values[11] = value; } }

        public string UserLabel13 { get { return labels[12]; } set { labels[12] = value; } }

        public string UserValue13 { get { return values[12]; } set { values[12] = value; } }

        public string UserLabel14 { get { return labels[13]; } set { labels[13] = value; } }

        public string UserValue14 { get { return values[13]; } set { values[13] = value; } }

        public string UserLabel15 { get { return labels[14]; } set { labels[14] = value; } }

        public string UserValue15 { get { return values[14]; } set { values[14] = value; } }

        public string UserLabel16 { get { return labels[15]; } set { labels[15] = value; } }

        public string UserValue16 { get { return values[15]; } set { values[15] = value; } }

        public string Designer { get; set; }

        public string DateLabel1 { get; set; }

        public string DateLabel2 { get; set; }

        public string DateValue1 { get; set; }

        public string DateValue2 { get; set; }

        /// <summary>
        /// Empty labels and values, no designer and no dates.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            for (int i = 0; i < UserLabelCount; i++)
            {
                labels[i] = string.Empty;
                values[i] = string.Empty;
            }
            Designer = string.Empty;
            DateLabel1 = string.Empty;
            DateLabel2 = string.Empty;
            DateValue1 = string.Empty;
            DateValue2 = string.Empty;
        }

        /// <summary>
        /// Gives the value of a dynamic user label: the model's attribute of that label's name for
        /// the structure and facility the arguments name, or null when the model has none (the
        /// stored value then stands). Set by the program that reaches the management model; while
        /// none is set, every label keeps its stored value.
        /// </summary>
        public static Func<DynamicModelUpdateArgs, string, string> DynamicModelAttributeSource { get; set; }

        /// <summary>
        /// Takes each labelled user value that the model gives for the job's structure from the
        /// model (see DynamicModelAttributeSource); other values are left as stored.
        /// </summary>
        public void UpdateDynamicModelAttributes(DynamicModelUpdateArgs args)
        {
            Func<DynamicModelUpdateArgs, string, string> source = DynamicModelAttributeSource;
            if (args == null || source == null)
            {
                return;
            }
            for (int i = 0; i < UserLabelCount; i++)
            {
                if (string.IsNullOrEmpty(labels[i]))
                {
                    continue;
                }
                string value = source(args, labels[i]);
                if (value != null)
                {
                    values[i] = value;
                }
            }
        }

        /// <summary>
        /// The management structure and facility whose model the dynamic user labels are read from.
        /// </summary>
        public class DynamicModelUpdateArgs
        {
            public DynamicModelUpdateArgs(Guid structureId, Guid facilityId)
            {
                StructureId = structureId;
                FacilityId = facilityId;
            }

            public Guid StructureId { get; }

            public Guid FacilityId { get; }
        }
    }

    /// <summary>
    /// The job's information as the job keeps and shows it.
    /// </summary>
    [Serializable]
    public class DisplayJobInformationProperties : DisplayPropertiesBase, ICommonJobSettings
    {
        public DisplayJobInformationProperties() : this(new JobInformationProperties())
        {
        }

        public DisplayJobInformationProperties(JobInformationProperties properties)
        {
            ContainedProperties = properties ?? throw new ArgumentNullException("properties");
        }

        [Browsable(false)]
        public JobInformationProperties ContainedProperties { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }
}
