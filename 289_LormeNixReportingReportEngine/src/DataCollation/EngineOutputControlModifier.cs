/*
 * A node modifier with no settings of its own, stored as an OutputControlModifier element that
 * carries only the base ModifierId. Its overrides only delegate to EngineNodeModifier, so
 * equality, hashing and XML content come from the id alone. The type check in Equals keeps it from
 * matching another modifier kind that shares the same id.
 */
using System;
using System.Xml;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public class EngineOutputControlModifier : EngineNodeModifier, IOutputControlModifier
    {
        #region Constructors

        public EngineOutputControlModifier()
        {
        }

        public EngineOutputControlModifier(XmlNode node)
            : this()
        {
            DeserialiseContent(node);
        }

        #endregion

        #region Properties

        protected override string RootElementName
        {
            get { return "OutputControlModifier"; }
        }

        #endregion

        public override bool Equals(object obj)
        {
            var rhs = obj as EngineOutputControlModifier;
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
