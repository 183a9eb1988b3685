namespace Daldaren.ServiceInterfaces
{
    public static partial class StructuralUtilities
    {
        /// <summary>
        /// Whether the structural is a fascia (part 088 leaves fascias out of the supports a gap
        /// fill detects; StructuralExtensions answers).
        /// </summary>
        public static bool IsFascia(IStructural structural)
        {
            return StructuralExtensions.IsFascia(structural);
        }
    }
}
