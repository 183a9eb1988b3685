/*
 * Base for commands sent from page script. The message name comes from the CefSharpMessage
 * attribute, and Invoke binds the raw message data to a typed argument object before calling
 * Execute.
 */
using CefSharp.JavascriptBinding;
using CefSharp.ModelBinding;
using System.Linq;

namespace BelvoDex.Gateways.Designer.Client.UI.Messages
{
    public abstract class MessageCommand<TArgs> : IMessageCommand where TArgs : class, IMessageCommandArgs
    {
        public string MessageName
        {
            get
            {
                var customAttributes = GetType().GetCustomAttributes(typeof(CefSharpMessageAttribute), true);
                // First throws if neither the class nor a base carries the attribute, so every
                // concrete command needs one.
                return customAttributes.OfType<CefSharpMessageAttribute>().First().MessageName;
            }
        }

        public void Invoke(object messageData)
        {
            var binder = new DefaultBinder((IJavascriptNameConverter)null);

            // The as cast yields null instead of throwing when binding produces something other
            // than TArgs, so Execute can receive null.
            var args = binder.Bind(messageData, typeof(TArgs)) as TArgs;
            Execute(args);
        }

        public abstract void Execute(TArgs args);
    }
}
