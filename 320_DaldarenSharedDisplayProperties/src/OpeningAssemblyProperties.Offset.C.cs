namespace Daldaren.Shared.DisplayProperties
{
    public partial class OpeningAssemblyProperties
    {
        /// <summary>
        /// The range the centre of the opening may take along its wall (between the wall's start
        /// and end) with its stud packs inside the wall: half the rough opening and the start
        /// studs in from the start, half the rough opening and the end studs in from the end. A
        /// wall drawn from its right end (extentsLeft) has its end studs at the start.
        /// </summary>
        public void AllowedOffset(bool extentsLeft, float wallStart, float wallEnd, RoughOpeningProperties roughOpeningProperties,
            out float allowedOffsetMin, out float allowedOffsetMax)
        {
            float halfOpening = roughOpeningProperties == null ? 0f : roughOpeningProperties.RoughOpeningWidth / 2f;
            float studsAtStart = extentsLeft ? EndStudsWidth : StartStudsWidth;
            float studsAtEnd = extentsLeft ? StartStudsWidth : EndStudsWidth;
            allowedOffsetMin = wallStart + studsAtStart + halfOpening;
            allowedOffsetMax = wallEnd - studsAtEnd - halfOpening;
        }
    }
}
