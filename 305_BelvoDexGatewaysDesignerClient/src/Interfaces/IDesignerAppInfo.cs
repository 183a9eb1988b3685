namespace BelvoDex.Gateways.Designer.Client.Interfaces
{
    /// <summary>
    /// The name and version of the designer program that talks to the cloud (part 266's DesignerAppInfo).
    /// </summary>
    public interface IDesignerAppInfo
    {
        string AppName { get; }

        string AppVersion { get; }
    }
}
