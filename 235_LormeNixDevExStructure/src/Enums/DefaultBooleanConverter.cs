/*
 * Converts the three-state DefaultBoolean of DevExpress.Utils to and from the
 * LormeNixDevExDefaultBoolean wrapper, matching Default, False and True by name in both
 * directions.
 */
using DevExpress.Utils;

namespace LormeNix.DevEx.Structure.Enums
{
    internal static class DefaultBooleanConverter
    {
        internal static LormeNixDevExDefaultBoolean ConvertFromDevExpress(this DefaultBoolean toConvert)
        {
            switch (toConvert)
            {
                case DefaultBoolean.Default:
                    return LormeNixDevExDefaultBoolean.Default;
                case DefaultBoolean.False:
                    return LormeNixDevExDefaultBoolean.False;
                case DefaultBoolean.True:
                    return LormeNixDevExDefaultBoolean.True;
            }
            // Any value that none of the three cases name, such as an integer cast to the enum,
            // becomes Default rather than True or False.
            return LormeNixDevExDefaultBoolean.Default;
        }

        internal static DefaultBoolean ConvertFromLormeNix(this LormeNixDevExDefaultBoolean toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExDefaultBoolean.Default:
                    return DefaultBoolean.Default;
                case LormeNixDevExDefaultBoolean.False:
                    return DefaultBoolean.False;
                case LormeNixDevExDefaultBoolean.True:
                    return DefaultBoolean.True;
            }
            // Undefined wrapper values likewise become DefaultBoolean.Default.
            return DefaultBoolean.Default;
        }
    }
}
