using System;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// Names a load case: "L"/"Live" for the live case, "Lr"/"Roof Live" for the roof live case.
    /// </summary>
    [Serializable]
    [XmlRepresentable]
    public abstract class LoadCaseIdentifier
    {
        public abstract string NameAbbreviated { get; }

        public abstract string NameGeneral { get; }

        public abstract LoadCase LoadCase { get; }

        /// <summary>True when other is the same kind of identifier for the same load case.</summary>
        public virtual bool SameContents(LoadCaseIdentifier other)
        {
            return other != null && other.GetType() == GetType() && other.LoadCase == LoadCase;
        }

        /// <summary>True when other names the same load case, in whatever pattern.</summary>
        public virtual bool SimilarContents(LoadCaseIdentifier other)
        {
            return other != null && other.LoadCase == LoadCase;
        }
    }
}
