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
    }
}
