using System.Windows;
using System.Collections.Generic;

using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.ReportEngine.DataProvider {
    /// <summary>
    /// UdxProviders are used by the UDX engine to supply alternative adapters/adapters.  This is an extensibility device for supplying more service UDX adapters. An adapter is
    /// anythng that can supply the first two functions: AvailableConnections and LoadDescriptor, Anything offering the possibility of sufficient information to be
    /// deduced to something that behaves like a IVD UDX override.
    /// </summary>
    public interface IUdxProvider {
        /// <summary>
        /// This function lists all the connections descriptos the UDX provider member can make available.
        /// </summary>
        IEnumerable<UdxDescriptor> AvailableConnections ();
        /// <summary>
        /// This provides a function for supporting a load on demand scheme, as is used in those RChain/UdxProviders that support very large collection of UDXO IVD/XVD files.
        /// </summary>
        /// <param name="name">The display name (that part displayed to user of the structure &lt;display name&gt;:&lt;connection name&gt;.  </param>
        UdxDescriptor LoadDescriptor (string name);
    }
}
