/*
 * Tells apart two control kinds: phone number and postal address.
 */
namespace LormeNix.Common.UI.UserControls
{
    public enum ControlType
    {
        PhoneNumber,
        PostalAddress
    }
}
