using Daldaren.Autoframe;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The roofscapes the auto-frame works with (part 088's manager fills it from the job's roofscape
    /// library the first time it needs them, sorted, and reads and sorts it after).
    /// </summary>
    public static class RoofscapeContainer
    {
        private static RoofscapeCollection roofscapes = new RoofscapeCollection();

        /// <summary>
        /// The roofscapes (an empty collection until they are loaded; setting null empties it).
        /// </summary>
        public static RoofscapeCollection Roofscapes
        {
            get { return roofscapes; }
            set { roofscapes = value ?? new RoofscapeCollection(); }
        }

        /// <summary>
        /// The roofscape of the id, or null.
        /// </summary>
        public static Roofscape Find(System.Guid roofscapeID)
        {
            foreach (Roofscape roofscape in roofscapes)
            {
                if (roofscape.ID == roofscapeID)
                    return roofscape;
            }
            return null;
        }
    }
}
