/*
 * Groups the detail updates to apply to one general framing container.
 */
using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces;

public interface IGeneralFramingContainerUpdateArgs
{
    IContainGeneralFramingMembers Container { get; }
    IEnumerable<IGeneralFramingDetailUpdateArgs> DetailUpdates { get; }
}
