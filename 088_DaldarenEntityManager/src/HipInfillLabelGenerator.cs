using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using ILabelSettings = Daldaren.Shared.DisplayProperties.ILabelSettings;

// The hip infill's label generator, which no file holds: written from the auto-frame manager, which
// labels each hip infill it makes; made as this part's other label generators make labels.
namespace Daldaren.EntityManager
{
    /// <summary>
    /// Makes the labels of hip infills in a job.
    /// </summary>
    internal class HipInfillLabelGenerator
    {
        private readonly IJobPortalEx jobPortal;

        public HipInfillLabelGenerator(IJobPortalEx jobPortal)
        {
            this.jobPortal = jobPortal;
        }

        /// <summary>
        /// Gives the hip infill a new label from the job's hip infill label settings (replacing any
        /// it has), its text parsed from their template, made in the auto-frame view and placed.
        /// </summary>
        public void CreateLabel(HipInfill hipInfill)
        {
            ILabelManager labelManager = jobPortal.Managers.LabelManager;
            ILabelSettings labelSettings = jobPortal.Job.CreatePropertiesFromType(hipInfill.LabelSettingsType) as ILabelSettings;
            hipInfill.Label = labelManager.NewInstance(labelSettings, hipInfill);
            labelManager.ParseAndSetLabel(hipInfill, labelSettings.InternalTemplate);
            hipInfill.Label.ViewTypeCreatedIn = ViewType.AutoFrame;
            hipInfill.Label.CreateLocation();
        }
    }
}
