using System;

namespace LormeNix.Reporting.ReportEngine.DataProvider {
    /// <summary>
    /// Only the generic DataProvider, which relies on the IUdxProvider as an interface for creating real DataProvider instances fromm ODBS,OLEDB or other schema.
    /// Hence, all generic DataProviders support this interface and can be passed a prefer API to use when it is instancing such adapters.
    /// </summary>
    public interface IUsesPreferredAdaptor {
        /// <summary>
        /// The preferred adaptor is passed as a plain string used when the generic provider
        /// instances its adapters.
        /// </summary>
        void AcquirePreferredAdaptor (String preferredAdaptor);
    }
}
