using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A rectangular tray's display properties (part 007): the tray is made from them and holds
    /// them; its callers read none of their members yet.
    /// </summary>
    [Serializable]
    public class TrayProperties
    {
    }

    /// <summary>
    /// A polygon tray's display properties (part 007): the tray is made from them and holds them;
    /// its callers read none of their members yet.
    /// </summary>
    [Serializable]
    public class PolygonTrayProperties
    {
    }
}
