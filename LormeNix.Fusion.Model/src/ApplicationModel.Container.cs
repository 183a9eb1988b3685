using Unity;

namespace LormeNix.Fusion.Model
{
    /// <summary>
    /// The application's container, as the management screens (parts 144, 153, 156, 182) read it
    /// to resolve services outside constructor injection: set once by whoever starts the
    /// application (153's model initializer makes one where none is set yet).
    /// </summary>
    public sealed partial class ApplicationModel
    {
        public static IUnityContainer UnityContainer { get; set; }
    }
}
