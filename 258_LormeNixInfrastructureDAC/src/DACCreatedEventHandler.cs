/*
 * Declares the handler signature taking a sender object and DACCreatedEventArgs.
 */
namespace LormeNix.Infrastructure.DAC
{
    public delegate void DACCreatedEventHandler(object sender, DACCreatedEventArgs e);
}
