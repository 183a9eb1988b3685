
namespace Daldaren.Shared.DisplayProperties
{
    public partial class RibbonsLayoutDetailSettings
    {
        /// <summary>
        /// The suite's default ribbon layout XML as it was when the user's layout was last saved
        /// (part 020's main window keeps it with the user's layout as it closes); null where none
        /// was kept.
        /// </summary>
        public byte[] LormeNixDefaultStream { get; set; }
    }
}
