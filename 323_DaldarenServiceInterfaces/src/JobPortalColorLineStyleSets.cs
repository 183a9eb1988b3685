// What the layout sheet view (part 020) reads of the job portal: the job's colour and line style
// sets that its sheets print with.
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.ServiceInterfaces
{
    public partial interface IJobPortalEx
    {
        /// <summary>
        /// The job's colour and line style sets (a layout sheet names the one it prints with).
        /// </summary>
        ColorLineStyleSetCollection ColorLineStyleSets { get; }
    }
}
