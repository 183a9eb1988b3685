using Daldaren.Shared;
using LormeNix.Settings;

namespace Daldaren.ServiceInterfaces
{
    // The job keeps the common job settings and makes their display properties
    // (CreatePropertiesType): entities that report their material pass their job where a settings
    // container is asked for (part 204's sheet zones, strip bracing and wall material strings;
    // part 020 casts the job so).
    public partial interface IJob : IPropertiesContainer<ICommonJobSettings>
    {
    }
}
