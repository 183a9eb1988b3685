/*
 * Names the web message a command class answers to. Because it is inherited, subclasses of an
 * attributed abstract command report the base's name.
 */
using System;

namespace BelvoDex.Gateways.Designer.Client.UI.Messages
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class CefSharpMessageAttribute : Attribute
    {
        public CefSharpMessageAttribute(string messageName)
        {
            MessageName = messageName;
        }

        public string MessageName { get; }
    }
}
