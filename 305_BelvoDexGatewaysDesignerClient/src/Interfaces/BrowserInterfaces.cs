using System;

namespace BelvoDex.Gateways.Designer.Client.Interfaces
{
    /// <summary>The portal's address and the account the browser panel signs in with.</summary>
    public interface IBelvoDexSettings
    {
        Uri Url { get; }

        string UserName { get; }

        string Password { get; }
    }

    /// <summary>Where the browser panel is: its home page, the page shown and the settings used.</summary>
    public interface IBelvoDexUrlUIStateHolder
    {
        Uri HomeUrl { get; set; }

        void Update(Uri url);

        void Update(IBelvoDexSettings settings);
    }

    /// <summary>How the embedded browser is started: debugging, its log file and its language.</summary>
    public interface IBrowserConfiguration
    {
        bool EnableDebugSupport { get; }

        string LogFile { get; }

        string LanguageCode { get; }
    }
}
