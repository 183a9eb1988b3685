// The scheme and template setting types of the service manager (part 324, not yet in the build) that
// the settings' defaults initializer (part 292) names; it only tells them apart from other types.
namespace Daldaren.ServiceManager.SchemesTemplates
{
    public class JobStyle
    {
    }

    public class LevelStyle
    {
    }

    public class BuildingStyle
    {
    }

    public class Template
    {
        /// <summary>
        /// The filters the template gives a job's synchronization with the framing model (the
        /// release, production and delivery groups, levels, packages and shopping cart groups it
        /// passes on); part 185 reads them from a job file's defaults.
        /// </summary>
        public LormeNix.Integration.FramingModel.IModelSyncFilters ModelSyncFilters { get; set; }
    }
}
