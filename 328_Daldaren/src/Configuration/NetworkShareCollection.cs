using System;
using System.Collections.ObjectModel;

namespace Daldaren.Configuration
{
    /// <summary>
    /// The network shares (UNC paths) that the configuration names.
    /// </summary>
    [Serializable]
    public class NetworkShareCollection : Collection<string>
    {
    }
}
