/*
 * Base for project services that persist on demand. Its constructor subscription makes every
 * OnSave from the shared save-and-load service call the subclass's Save.
 */
using System;

namespace LormeNix.Management.Projects.UI.Services
{
    public abstract class SavableProjectService : BaseProjectService
    {
        protected SavableProjectService(ISaveAndLoadService saveAndLoadService) : base(saveAndLoadService)
        {
            saveAndLoadService.OnSave += SaveAndLoadService_OnSave;
        }

        protected abstract void Save();

        private void SaveAndLoadService_OnSave(object sender, EventArgs e)
        {
            Save();
        }
    }
}
