/*
 * Properties object for rules that carry no settings. It holds no state, so its copy constructor
 * has nothing to copy and ToXml always yields the same empty element.
 */
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;

namespace LormeNix.Materials.Model
{
    public sealed class PreconfiguredRuleProperties : IAccumulationRuleProperties
    {
        #region XELabels
        private const string XE_PreconfiguredRuleProperties = nameof(PreconfiguredRuleProperties);
        #endregion

        public PreconfiguredRuleProperties() { }

        [SuppressMessage("CodeQuality", "IDE0060:Remove unused parameter", Justification = "copy constructor")]
        public PreconfiguredRuleProperties(PreconfiguredRuleProperties other)
        {
        }

        /// <summary>
        /// Produces &lt;PreconfiguredRuleProperties /&gt; because the element has no content or
        /// attributes.
        /// </summary>
        public string ToXml() => new XElement(XE_PreconfiguredRuleProperties).ToString();
    }
}
