using System;
using System.Linq;
using Daldaren.EntityManager;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;

namespace Daldaren.ServiceManager
{
    public partial class Services
    {
        /// <summary>
        /// Each setting marked to be saved on close goes to the user's stored program settings,
        /// one file per settings type.
        /// </summary>
        public void SaveCachedProgramSettings()
        {
            foreach (PropertiesBase setting in ProgramSettings.GetPropertiesToSave())
            {
                new LormenixSuiteUserSettingStorage(setting.GetType().FullName, Guid.Empty, DataCategory.ProgramSettings).SaveData(setting);
            }
        }

        public void UpdateCosts()
        {
            foreach (var job in openedJobs.ToList())
            {
                IJobPortalEx jobPortal = (job.ViewRouter as IViewRouterEx)?.JobPortal;
                jobPortal?.Managers?.ManagerMaterialList?.UpdateCosts();
            }
        }
    }
}
