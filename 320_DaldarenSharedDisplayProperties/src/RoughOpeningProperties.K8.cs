namespace Daldaren.Shared.DisplayProperties
{
    // The label and the combination window's size that the component reports (part 186) read of
    // an opening's settings.
    public partial class RoughOpeningProperties
    {
        private string label;

        /// <summary>The opening's label: its own when given, else its template's.</summary>
        public string Label
        {
            get { return label ?? Template?.Label ?? string.Empty; }
            set { label = value; }
        }

        /// <summary>The height of a combination opening's window.</summary>
        public float CombinationWindowHeight { get; set; }

        /// <summary>The room left above a combination opening's window, below its top.</summary>
        public float WindowToleranceTop { get; set; }

        /// <summary>The room left below a combination opening's window, above its sill.</summary>
        public float WindowToleranceBottom { get; set; }

        private void CopyReportedFrom(RoughOpeningProperties source)
        {
            label = source.label;
            CombinationWindowHeight = source.CombinationWindowHeight;
            WindowToleranceTop = source.WindowToleranceTop;
            WindowToleranceBottom = source.WindowToleranceBottom;
        }
    }
}
