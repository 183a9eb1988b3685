/*
 * Exposes one shared IDesignerAppInfo reporting a fixed application name and the running process's
 * product version.
 */
using System.Diagnostics;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace LormeNix.Integration.Nimbus
{
  public class DesignerAppInfo : IDesignerAppInfo
  {
    public static IDesignerAppInfo Instance { get; } = new DesignerAppInfo();

    private DesignerAppInfo()
    {
    }

    public string AppName => _appName;

    public string AppVersion => _appVersion;

    private static readonly string _appName = "Structure";

    /// <summary>
    /// Evaluated once at type initialization, from the host executable's version info rather than
    /// from this assembly's.
    /// </summary>
    private static readonly string _appVersion = Process.GetCurrentProcess().MainModule.FileVersionInfo.ProductVersion;
  }
}
