/*
 * Translates property values between integer text and enum member names for a fixed set of twelve
 * enum types, each picked by its type name as a string. ConvertToEnumNameString turns a number
 * such as "2" into the member name. ConvertFromEnumNameString turns a member name back into its
 * integer text. ConvertToEnum yields the boxed enum value itself. All three methods repeat the
 * same list of type names in their switches, so a new enum type must be added to each of them, or
 * it falls through and is treated as untyped.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Materials.ModelAccess
{
    internal static class UDMPropertyValueHelper
    {
        /// <summary>
        /// Returns the member name for integer text. It returns the input unchanged when the type
        /// name is empty or not in the list, or when the value is not an integer. The int is cast
        /// without a range check, and ToString of an undefined value gives back its digits, so "99"
        /// stays "99" when no member has the value 99.
        /// </summary>
        internal static string ConvertToEnumNameString(string enumTypeName, string value)
        {
            // An empty type name marks a property with no enum type. A null type name also passes
            // through, since no case in the switch matches it.
            if (enumTypeName == string.Empty) return value;
            string toString = value;
            int enumValue;
            // Text that fails Int32.TryParse comes back untouched, such as null or a name that was
            // already converted. So a second call on the same value returns it unchanged.
            if (Int32.TryParse(value, out enumValue))
            {
                switch (enumTypeName)
                {
                    case "AngleAndStrapGroupEnum":
                        toString = ((AngleAndStrapGroupEnum)enumValue).ToString();
                        break;
                    case "ColumnCapAndBaseGroupEnum":
                        toString = ((ColumnCapAndBaseGroupEnum)enumValue).ToString();
                        break;
                    case "ConcreteAndMasonryGroupEnum":
                        toString = ((ConcreteAndMasonryGroupEnum)enumValue).ToString();
                        break;
                    case "DesignUsage":
                        toString = ((DesignUsage)enumValue).ToString();
                        break;
                    case "FastenerTypesEnum":
                        toString = ((FastenerTypesEnum)enumValue).ToString();
                        break;
                    case "GeneralHardwareTypeEnum":
                        toString = ((GeneralHardwareTypeEnum)enumValue).ToString();
                        break;
                    case "HangerGroupEnum":
                        toString = ((HangerGroupEnum)enumValue).ToString();
                        break;
                    case "HoldownGroupEnum":
                        toString = ((HoldownGroupEnum)enumValue).ToString();
                        break;
                    case "PlateKindsEnum":
                        toString = ((PlateKindsEnum)enumValue).ToString();
                        break;
                    case "SheetProductTypeEnum":
                        toString = ((SheetProductTypeEnum)enumValue).ToString();
                        break;
                    case "SteelShapeEnum":
                        toString = ((SteelShapeEnum)enumValue).ToString();
                        break;
                    case "TrussAndRafterTiedownGroupEnum":
                        toString = ((TrussAndRafterTiedownGroupEnum)enumValue).ToString();
                        break;
                }
            }
            return toString;
        }
            
        /// <summary>
        /// Reverses ConvertToEnumNameString: a member name that the chosen type knows becomes its
        /// integer text, so a name whose member has value 3 becomes "3". Enum.TryParse here is
        /// case-sensitive and also accepts numeric text, so "3" comes back as "3" whether or not a
        /// member has that value. An unknown name, a null value, or a type name outside the list
        /// returns the input unchanged.
        /// </summary>
        internal static string ConvertFromEnumNameString(string enumTypeName, string value)
        {
            if (enumTypeName == string.Empty) return value;
            // Starts as the input, so every path that matches nothing returns the value as given.
            string toString = value;
            int enumValue;
            // Unlike the other two methods, the switch runs even for non-numeric input, because
            // each case parses the text against its own type.
            switch (enumTypeName)
            {
                case "AngleAndStrapGroupEnum":
                    if (Enum.TryParse(value, out AngleAndStrapGroupEnum angleAndStrapGroupEnum))
                    {
                        enumValue = (int)angleAndStrapGroupEnum;
                        toString = enumValue.ToString();
                    }
                    break;
                case "ColumnCapAndBaseGroupEnum":
                    if (Enum.TryParse(value, out ColumnCapAndBaseGroupEnum columnCapAndBaseGroupEnum))
                    {
                        enumValue = (int)columnCapAndBaseGroupEnum;
                        toString = enumValue.ToString();
                    }
                    break;
                case "ConcreteAndMasonryGroupEnum":
                    if (Enum.TryParse(value, out ConcreteAndMasonryGroupEnum concreteAndMasonryGroupEnum))
                    {
                        enumValue = (int)concreteAndMasonryGroupEnum;
                        toString = enumValue.ToString();
                    }
                    break;
                case "DesignUsage":
                    if (Enum.TryParse(value, out DesignUsage designUsage))
                    {
                        enumValue = (int)designUsage;
                        toString = enumValue.ToString();
                    }
                    break;
                case "FastenerTypesEnum":
                    if (Enum.TryParse(value, out FastenerTypesEnum fastenerTypesEnum))
                    {
                        enumValue = (int)fastenerTypesEnum;
                        toString = enumValue.ToString();
                    }
                    break;
                case "GeneralHardwareTypeEnum":
                    if (Enum.TryParse(value, out GeneralHardwareTypeEnum generalHardwareTypeEnum))
                    {
                        enumValue = (int)generalHardwareTypeEnum;
                        toString = enumValue.ToString();
                    }
                    break;
                case "HangerGroupEnum":
                    if (Enum.TryParse(value, out HangerGroupEnum hangerGroupEnum))
                    {
                        enumValue = (int)hangerGroupEnum;
                        toString = enumValue.ToString();
                    }
                    break;
                case "HoldownGroupEnum":
                    if (Enum.TryParse(value, out HoldownGroupEnum holdownGroupEnum))
                    {
                        enumValue = (int)holdownGroupEnum;
                        toString = enumValue.ToString();
                    }
                    break;
                case "PlateKindsEnum":
                    if (Enum.TryParse(value, out PlateKindsEnum plateKindsEnum))
                    {
                        enumValue = (int)plateKindsEnum;
                        toString = enumValue.ToString();
                    }
                    break;
                case "SheetProductTypeEnum":
                    if (Enum.TryParse(value, out SheetProductTypeEnum sheetProductTypeEnum))
                    {
                        enumValue = (int)sheetProductTypeEnum;
                        toString = enumValue.ToString();
                    }
                    break;
                case "SteelShapeEnum":
                    if (Enum.TryParse(value, out SteelShapeEnum steelShape))
                    {
                        enumValue = (int)steelShape;
                        toString = enumValue.ToString();
                    }
                    break;
                case "TrussAndRafterTiedownGroupEnum":
                    if (Enum.TryParse(value, out TrussAndRafterTiedownGroupEnum trussAndRafterTiedownGroupEnum))
                    {
                        enumValue = (int)trussAndRafterTiedownGroupEnum;
                        toString = enumValue.ToString();
                    }
                    break;
            }

            return toString;
        }

        /// <summary>
        /// Builds the boxed enum value of the chosen type from integer text, with no range check,
        /// so an undefined number still yields a value of that type. It returns null when the type
        /// name is empty or unknown, or when the value is not integer text. Unlike the string
        /// methods, it never hands back the input.
        /// </summary>
        internal static Enum ConvertToEnum(string enumTypeName, string value)
        {
            if (enumTypeName == string.Empty) return null;
            Enum e = null;
            int enumValue;
            // Member names are not accepted here: a name instead of its number gives null, so
            // callers must pass the integer form, for instance the output of
            // ConvertFromEnumNameString.
            if (Int32.TryParse(value, out enumValue))
            {
                switch (enumTypeName)
                {
                    case "AngleAndStrapGroupEnum":
                        e = (AngleAndStrapGroupEnum)enumValue;
                        break;
                    case "ColumnCapAndBaseGroupEnum":
                        e = (ColumnCapAndBaseGroupEnum)enumValue;
                        break;
                    case "ConcreteAndMasonryGroupEnum":
                        e = (ConcreteAndMasonryGroupEnum)enumValue;
                        break;
                    case "DesignUsage":
                        e = (DesignUsage)enumValue;
                        break;
                    case "FastenerTypesEnum":
                        e = (FastenerTypesEnum)enumValue;
                        break;
                    case "GeneralHardwareTypeEnum":
                        e = (GeneralHardwareTypeEnum)enumValue;
                        break;
                    case "HangerGroupEnum":
                        e = (HangerGroupEnum)enumValue;
                        break;
                    case "HoldownGroupEnum":
                        e = (HoldownGroupEnum)enumValue;
                        break;
                    case "PlateKindsEnum":
                        e = (PlateKindsEnum)enumValue;
                        break;
                    case "SheetProductTypeEnum":
                        e = (SheetProductTypeEnum)enumValue;
                        break;
                    case "SteelShapeEnum":
                        e = (SteelShapeEnum)enumValue;
                        break;
                    case "TrussAndRafterTiedownGroupEnum":
                        e = (TrussAndRafterTiedownGroupEnum)enumValue;
                        break;
                }
            }
            return e;
        }
    }
}
