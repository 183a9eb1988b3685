extern alias nimbus;

using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using BelvoDex.Gateways.Designer.Client.UI.Messages;
using Daldaren.Shared;
using LormeNix.Integration.Nimbus.UI.WebBrowser;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 092 (LormeNix.Integration.Nimbus.UI.dll): the cloud browser panel, a Windows Forms
    /// control under the run's X display, and the portal messages it hands to its commands.
    /// </summary>
    public class NimbusUITests
    {
        // The program's browser view: it shows the panel's messages and has no job open.
        private sealed class BrowserView : RealProxy
        {
            public readonly List<CommandStep> Shown = new List<CommandStep>();

            public BrowserView() : base(typeof(nimbus::LormeNix.Integration.Nimbus.INimbusBrowserView)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName == "ShowUserMessage")
                    Shown.Add((CommandStep)call.Args[0]);
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void AttachingTheModelWithNoJobOpenShowsThePublishError()
        {
            var view = new BrowserView();
            var panel = new NimbusCloudControl((nimbus::LormeNix.Integration.Nimbus.INimbusBrowserView)view.GetTransparentProxy(), null, "test");
            var commands = panel.Commands.ToDictionary(command => command.MessageName);
            IDictionary<string, object> data = new ExpandoObject();
            data["salesItemId"] = 7;
            data["modelFileName"] = "House";
            Assert.NotNull(panel.Handle);

            new CommandMessageHandler { Message = "AttachModelToWorkItemMessage", Data = data }.Invoke(commands);
            Application.DoEvents();

            Assert.Equal(new[] { "CreateOrOpenJobMessage", "AttachModelToWorkItemMessage", "ImportAttachmentMessage" }, commands.Keys.ToArray());
            Assert.Equal("PUBLISH_FAILED_NO_ACTIVE_JOB_ERROR", Assert.Single(view.Shown).UserMessage.MessageId);
        }
    }
}
