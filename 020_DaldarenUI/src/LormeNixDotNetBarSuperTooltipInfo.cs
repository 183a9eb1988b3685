/*
 * A DotNetBar super tooltip that shows a fixed default text or, when the expanded hover-over
 * setting is on, help text fetched from an online help service. The fetch happens once, lazily,
 * from BeforeShown: the tooltip identifier is sent with product, region and version details, the
 * call waits up to two seconds, and any result becomes markup with a summary and a list of related
 * links. HeaderText and BodyText check the setting and the cached text on every read.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DevComponents.DotNetBar;
using LormeNix.Foundation.OnlineHelpClient;
using LormeNix.Infrastructure.ProductInfo;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.ViewProperties;
using ProgramSettings = LormeNix.DisplayProperties.ProgramSettings;

namespace Daldaren.UI
{
    public class LormeNixDotNetBarSuperTooltipInfo : SuperTooltipInfo
    {
        private string _defaultText = null;
        private string _onlineText = null;
        /// <summary>
        /// An empty Guid means no online lookup is ever made, so the tooltip always shows only the
        /// default text.
        /// </summary>
        private Guid _toolTipIdentifer = default(Guid);
        /// <summary>
        /// Set after the first attempt even when the fetch fails or times out, so the service is
        /// asked at most once per instance.
        /// </summary>
        private bool _initialized = false;

        public LormeNixDotNetBarSuperTooltipInfo(string defaultText, Guid toolTipIdentifer)
        {
            _initialized = false;
            _onlineText = null;
            _defaultText = defaultText;
             _toolTipIdentifer = toolTipIdentifer;
            base.Color = DevComponents.DotNetBar.eTooltipColor.Orange;
        }

        public override string HeaderText
        {
            get 
            {
                // The default text moves to the header only when online text exists; otherwise the
                // header is empty and the default text becomes the body.
                if (ProgramSettings.ViewProperties.UseExpandedHoverOver && !string.IsNullOrWhiteSpace(_onlineText))
                {
                    return _defaultText;
                }
                else
                {
                    return string.Empty;
                }
            }
            // Assigned values are discarded; the shown text comes only from the default text and
            // the fetched online text.
            set {}
        }

        public override string BodyText
        {
            get 
            {
                if (ProgramSettings.ViewProperties.UseExpandedHoverOver && !string.IsNullOrWhiteSpace(_onlineText))
                {
                    return _onlineText;
                }
                else
                {
                    return _defaultText;
                }

                
            }
            set {}
        }

        public string DefaultText
        {
            get { return _defaultText; }
            set { _defaultText=value;}
        }

        /// <summary>
        /// Called before a tooltip is visualized on screen.
        /// </summary>
        public override void BeforeShown()
        {
            OnExpandedTextAccess();
        }
        
        private void OnExpandedTextAccess()
        {
            if (!_initialized)
            {
                // When this check fails, _onlineText stays null, so both getters fall back to the
                // default-text layout.
                if (_toolTipIdentifer!=default(Guid))
                {
                    ToolTip onlineToolTip = GetOnlineHelpToolTip();
                    _onlineText = GetOnlineText(onlineToolTip);
                }
                _initialized = true;
            }
        }

        private ToolTip GetOnlineHelpToolTip()
        {
            ToolTip onlineToolTip = null;
            using (OnlineHelpClient client = new OnlineHelpClient(LormeNixProductInformation.Instance.UpdateURL))
            {
                TooltipParameters parameters = new TooltipParameters(_toolTipIdentifer.ToString());
                parameters.ProductName = "Structure";
                parameters.RegionType = (byte)LormeNixProductInformation.Instance.Dataset;
                parameters.Version = LormeNixProductInformation.AssemblyVersion.ToString(3);

                // Running the call on a pool thread lets Wait bound how long the caller blocks,
                // even if GetToolTip itself does not return.
                Task<ToolTip> getToolTipTask = Task.Run(() => client.GetToolTip(parameters));
                try
                {
                    // Wait throws AggregateException when the task faults; it is ignored here
                    // because the status check below still rejects that case.
                    getToolTipTask.Wait(2000);
                }
                catch (AggregateException)
                {
                }
                // A task still running after two seconds, or one that faulted, leaves
                // onlineToolTip null.
                if (getToolTipTask.Status == TaskStatus.RanToCompletion)
                {
                    onlineToolTip = getToolTipTask.Result;
                }

                return onlineToolTip;
            }
        }

        private string GetOnlineText(ToolTip onlineToolTip)
        {
            // The empty string counts as whitespace in the getters, so a failed fetch shows the
            // default text.
            if (onlineToolTip == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            // The description flag decides both whether a summary section is written and whether a
            // blank line separates it from the links.
            bool needNewLine = !string.IsNullOrWhiteSpace(onlineToolTip.Description);
            if (needNewLine)
            {
                sb.Append("<b>" + Strings.Text(Strings.ID.SharedSummary) + "</b><br/>" + onlineToolTip.Description + "<br/>");
            }
            if (onlineToolTip.LinkedResources != null && onlineToolTip.LinkedResources.Any())
            {
                if (needNewLine)
                {
                    sb.Append("<br/>");
                }
                sb.Append("<b>" + Strings.Text(Strings.ID.SharedRelatedLinks) + "</b><br/>");
                foreach (ToolTipResource resource in onlineToolTip.LinkedResources)
                {
                    sb.Append("<a href=\"" + resource.URL + "\">" + resource.Description + "</a>" + GetOnlineResourceType(resource) + "<br/>");
                }
            }
            return sb.ToString();
        }

        private string GetOnlineResourceType(ToolTipResource onlineResource)
        {
            string type;

            // A type of 0 or 1 appends a localized label in parentheses after the link; for any
            // other value nothing is appended.
            switch (onlineResource.Type)
            {
                case (0):
                    {
                        type = Strings.Text(Strings.ID.SharedImage);
                        break;
                    }
                case (1):
                    {
                        type = Strings.Text(Strings.ID.SharedVideo);
                        break;
                    }
                default: 
                    {
                        return string.Empty;
                    }
            }

            return " (" + type + ")";
        }
    }
}
