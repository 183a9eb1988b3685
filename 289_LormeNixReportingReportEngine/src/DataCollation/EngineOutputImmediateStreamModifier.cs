/*
 * A settings-free node modifier written as an OutputImmediateStreamModifier element holding just
 * the base ModifierId. Every override passes straight to EngineNodeModifier, and the as-cast in
 * Equals adds the rule that only a modifier of this type with the same id is equal.
 * IsFunctionallyEquivalent is inherited, so any two instances of this type count as equivalent.
 */
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public class EngineOutputImmediateStreamModifier : EngineNodeModifier, IOutputImmediateStreamModifier
    {
        #region Constructors

        public EngineOutputImmediateStreamModifier()
        {
        }

        public EngineOutputImmediateStreamModifier(XmlNode node)
            : this()
        {
            DeserialiseContent(node);
        }

        #endregion

        #region Properties

        protected override string RootElementName
        {
            get { return "OutputImmediateStreamModifier"; }
        }

        #endregion

        public override bool Equals(object obj)
        {
            var rhs = obj as EngineOutputImmediateStreamModifier;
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
