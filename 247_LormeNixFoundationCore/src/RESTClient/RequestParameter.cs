/*
 * A key and value pair, set only by its constructor, that RESTClient.AppendQueryString writes into
 * a URL's query.
 */
namespace LormeNix.Foundation.Core.RESTClient
{
    public sealed class RequestParameter
    {
        public string Key { get; private set; }
        public string Value { get; private set; }

        public RequestParameter(string key, string value)
        {
           Key = key;
           Value = value;
        }
    }
}
