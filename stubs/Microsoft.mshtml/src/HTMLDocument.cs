// Stand-in for Microsoft.mshtml: the document, element and style interfaces of a hosted browser's
// page, as the reporting file viewer (part 022) sets a CSS attribute on its body. The page's COM
// objects come from the browser; nothing here makes one.
namespace mshtml
{
    public interface HTMLDocument
    {
        IHTMLElement body { get; }
    }

    public interface IHTMLElement
    {
        IHTMLStyle style { get; }
    }

    public interface IHTMLStyle
    {
        void setAttribute(string strAttributeName, object AttributeValue, int lFlags = 1);
    }
}
