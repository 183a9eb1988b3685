using LormeNix.Common.UI.Shared;

namespace LormeNix.Common.UI
{
    /// <summary>
    /// Injects the dependencies of a gadget and its view (see <see cref="GadgetInitializer"/>).
    /// </summary>
    public interface IGadgetInitializer
    {
        void Initialize(IGadget gadget);
    }
}
