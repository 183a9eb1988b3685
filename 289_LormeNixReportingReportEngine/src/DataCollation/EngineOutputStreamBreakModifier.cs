/*
 * A node modifier stored as an OutputStreamBreakModifier element with no content beyond the base
 * ModifierId. The overrides only delegate to EngineNodeModifier. Equals adds a type check so that
 * a different modifier kind sharing the id is not equal, and the inherited same-type test makes
 * any two instances functionally equivalent.
 */
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public class EngineOutputStreamBreakModifier : EngineNodeModifier, IOutputStreamBreakModifier
    {
        #region Constructors

        public EngineOutputStreamBreakModifier()
        {
        }

        public EngineOutputStreamBreakModifier(XmlNode node)
            : this()
        {
            DeserialiseContent(node);
        }

        #endregion

        #region Properties

        protected override string RootElementName
        {
            get { return "OutputStreamBreakModifier"; }
        }

        #endregion

        public override bool Equals(object obj)
        {
            var rhs = obj as EngineOutputStreamBreakModifier;
            return rhs != null && base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        protected override void WriteContent(XmlWriter writer)
        {
            base.WriteContent(writer);
        }

        protected override bool TryParseElement(XmlNode node)
        {
            return base.TryParseElement(node);
        }
    }
}
