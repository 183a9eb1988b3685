namespace BelvoDex.Gateways.Designer.Client.Export
{
    // The kinds of line item that LineItemDtoFactory maps; each carries only the common
    // ILineItemAdapter members.
    public interface IHangerLineItemAdapter : ILineItemAdapter
    {
    }

    public interface IConnectorLineItemAdapter : ILineItemAdapter
    {
    }

    public interface IDeckingLineItemAdapter : ILineItemAdapter
    {
    }

    public interface ISheetingLineItemAdapter : ILineItemAdapter
    {
    }

    public interface ILooseTimberLineItemAdapter : ILineItemAdapter
    {
    }

    public interface ISundryLineItemAdapter : ILineItemAdapter
    {
    }
}
