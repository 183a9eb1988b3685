/*
 * Builds a short dimension label for a digital-thread item: wall panels show overall size and stud
 * spacing, parts show length, and subassemblies, None or any other category get an empty string.
 */
namespace Daldaren.ServiceInterfaces
{
    public static class DigitalThreadItemDimensionUtility
    {
        public static string GetDimensionsString(DigitalThreadCategory category, float dimension1, float dimension2 = 0)
        {
            // A negative value in either argument empties the result, even for Part, which never
            // uses dimension2.
            if (dimension1 < 0 || dimension2 < 0) return string.Empty;

            // Formatting the string based on the dimensions provided
            switch (category)
            {
                case DigitalThreadCategory.WallPanel:
                    return string.Format("OA: {0}; Stud Spacing: {1}", dimension1, dimension2);
                case DigitalThreadCategory.Subassembly:
                    return string.Empty;
                case DigitalThreadCategory.Part:
                    return string.Format("Length: {0}", dimension1);
                case DigitalThreadCategory.None:
                    return string.Empty;
                default:
                    return string.Empty;
            }
        }
    }
}
