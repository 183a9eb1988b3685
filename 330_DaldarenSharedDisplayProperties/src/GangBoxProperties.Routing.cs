namespace Daldaren.Shared.DisplayProperties
{
    public partial class GangBoxProperties
    {
        /// <summary>True when the box's hole is routed its tolerances larger (part 283's export
        /// widens a plain hole by them); off unless set, as the tolerances are only then used.</summary>
        public bool IncludeRoutingTolerance { get; set; }

        /// <summary>The text marked on the stud the box is fixed to (part 283's export writes it as
        /// the hole's attachment, as a receptacle record carries it); none unless set.</summary>
        public string StudMarkingText { get; set; }
    }
}
