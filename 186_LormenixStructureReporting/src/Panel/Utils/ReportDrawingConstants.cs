// The report drawings' fixed limits, which no part holds: written from their callers (the truss
// drawing's dimension placement, src/Truss/TrussDisplay_simply_partial.cs). The namespace holder
// LormeNix.Constants of part 331, which hid this class from the unqualified callers, is dropped
// (331's one file that imported it used none of its types).
namespace LormeNix.Structure.Reporting.Panel.Utils
{
    public static class Constants
    {
        /// <summary>
        /// How many times a dimension (a group of dimension primitives, or a primitive collection)
        /// is moved on to get clear of the dead zones of the drawing before it is left where it is;
        /// texts get half as many. No file gives the value: ten moves (to check).
        /// </summary>
        public const int MAXIMUM_DEADZONE_CHECKS = 10;
    }
}
