/*
 * Validation state: IsValid can only be read, while ValidationError can also be set.
 */
namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    public interface IValidatable
    {
        bool IsValid { get; }
        string ValidationError { get; set; }
    }
}
