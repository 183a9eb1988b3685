using System;

namespace LormeNix.Production.Output.XML
{
    /// <summary>How the layout labels and marks the members of one type; read from the panel scheme.</summary>
    [Serializable]
    public class PartDefinitionMember
    {
        public string PartType { get; set; }

        public string Label { get; set; }

        public string MarkingSymbol { get; set; }
    }
}
