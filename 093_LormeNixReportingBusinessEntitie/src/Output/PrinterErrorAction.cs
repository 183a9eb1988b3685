/*
 * On a printer error, keep the print job queued or delete it.
 */
namespace LormeNix.Reporting.BusinessEntities.Output
{
    public enum PrinterErrorAction
    {
        KeepThePrintJobInTheProcessingQueue,
        DeleteThePrintJob
    }
}
