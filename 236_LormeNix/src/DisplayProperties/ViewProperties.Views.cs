namespace LormeNix.DisplayProperties
{
    // The view settings part 020's elevation view and drawing views read beside the others (written
    // from their callers; no part declares them).
    public partial class ViewProperties
    {
        private int elevationApertureSize = 10;

        /// <summary>
        /// The pick aperture of the elevation view, in pixels round the cursor (10 by default, the
        /// view's own default).
        /// </summary>
        public int ElevationApertureSize
        {
            get { return elevationApertureSize; }
            set { elevationApertureSize = System.Math.Max(1, value); }
        }

        /// <summary>
        /// The view a job file prefers (closing it closes the job, when the close action says so),
        /// kept as the bits of part 325's ViewType, which no lower part knows (325 reads it as
        /// PreferredJobFileView); 0 while none is chosen.
        /// </summary>
        public long PreferredJobFileViewBits { get; set; }
    }
}
