using Daldaren.Shared;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// What a run of the structure integration (part 185's ModelApp, called from another program
    /// with no services of this one) sets up before it reads a job: the drawing colours and the
    /// string aliases.
    /// </summary>
    public class IntegrationServices
    {
        /// <summary>
        /// Gives the drawing the lines' default colours when no settings have given it any.
        /// </summary>
        public void InitializeDrawingData()
        {
            if (RuntimeDrawingDataManager.ColorRuntimeDrawingData.Length == 0)
                RuntimeDrawingDataManager.ColorRuntimeDrawingData = Daldaren.ServiceInterfaces.Types.DefaultColorRuntimeDrawingData();
        }

        /// <summary>
        /// Applies the alias set in use (the screen's or the output's) to every string resource.
        /// </summary>
        public void LoadAliases()
        {
            LormeNix.Infrastructure.Resources.Strings.Strings.ModifyAllWithAlias();
        }
    }
}
