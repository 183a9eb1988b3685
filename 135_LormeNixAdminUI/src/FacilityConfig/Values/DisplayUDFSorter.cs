/*
 * Orders display fields so that nulls go last and fields that have a facility configuration come
 * before those without one. Among configured fields, active ones are ordered by FieldSort. Every
 * other pair falls back to a name comparison in CompareWithNullOrEmptyString.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Admin.UI.FacilityConfig.Values
{
    public class DisplayUDFSorter : IComparer<DisplayUserDefinedField>
    {
        public int Compare(DisplayUserDefinedField x, DisplayUserDefinedField y)
        {
            if (x == null)
            {
                // Two nulls compare equal; a null x sorts after any non-null y.
                return y == null ? 0 : 1;
            }

            if (y == null)
            {
                return -1;
            }

            if (x.ConfigUDF != null && y.ConfigUDF != null)
            {
                if (x.ConfigUDF.IsActiveForFacility && y.ConfigUDF.IsActiveForFacility)
                {
                    return x.ConfigUDF.FieldSort.CompareTo(y.ConfigUDF.FieldSort);
                }

                if (x.ConfigUDF.IsActiveForFacility != y.ConfigUDF.IsActiveForFacility)
                {
                    return x.ConfigUDF.IsActiveForFacility ? -1 : 1;
                }

                // Active fields sort ahead of inactive ones; among inactive fields, names decide the
                // order. So an inactive field's FieldSort never affects its position.
                return CompareWithNullOrEmptyString(x.UserDefinedField.FieldName, y.UserDefinedField.FieldName);
            }

            // A configured x sorts before an unconfigured y. The final return 1 covers the reverse
            // case.
            if (x.ConfigUDF != null && y.ConfigUDF == null)
            {
                return -1;
            }

            if (x.ConfigUDF == null && y.ConfigUDF == null)
            {
                // UserDefinedField is not null-checked here because the DisplayUserDefinedField
                // constructor rejects a null field.
                return CompareWithNullOrEmptyString(x.UserDefinedField.FieldName, y.UserDefinedField.FieldName);
            }

            return 1;
        }

        private static int CompareWithNullOrEmptyString(string x, string y)
        {
            // Null and empty names are treated alike and sort first: "" against "Age" gives -1,
            // and null against "" gives 0.
            if (string.IsNullOrEmpty(x))
            {
                if (!string.IsNullOrEmpty(y))
                {
                    return -1;
                }

                return 0;
            }

            if (string.IsNullOrEmpty(y))
            {
                return 1;
            }

            // string.CompareTo uses the current culture, so the order of non-empty names can vary
            // with culture settings.
            return x.CompareTo(y);
        }
    }
}
