namespace Daldaren.Entity
{
    public partial class RoughOpening
    {
        /// <summary>
        /// Moves the opening's centre along its wall by the distance when it then lies within the
        /// range given (its opening assembly's allowed offsets); false, and the opening stays,
        /// when it would leave it.
        /// </summary>
        public bool ShiftInWall(float distance, float allowedOffsetMin, float allowedOffsetMax)
        {
            float center = CenterReferenceLocation + distance;
            if (center < allowedOffsetMin - Daldaren.Shared.Units.ToleranceDistance || center > allowedOffsetMax + Daldaren.Shared.Units.ToleranceDistance)
            {
                return false;
            }
            CenterReferenceLocation = center;
            return true;
        }
    }
}
