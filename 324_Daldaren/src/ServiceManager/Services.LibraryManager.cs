using Daldaren.EntityManager;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.ServiceManager
{
    public partial class Services
    {
        public void LibraryManagerPropertyGrid(CommandStep step, bool applyResults, IJobPortal jobPortal, bool dialogSuspended = false)
        {
            if (!applyResults)
            {
                LibraryManager.DoLibraryManagerDialog(step, jobPortal);
                return;
            }
            if (step.UserMessage.Buttons != CommandStep.MessageSettings.MessageButtons.Cancel)
                LibraryManager.SaveLibraryManagerDialog(step);
        }

        public void SaveLibraryManagerPropertyGrid(CommandStep step)
        {
            LibraryManager.SaveLibraryManagerDialog(step);
        }
    }
}
