using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.DisplayProperties;


namespace Daldaren.EntityManager
{
    /// <summary>
    /// Codes are split into a letter part and a digit part wherever the digits appear, so "A1B" and
    /// "AB1" share both parts.
    /// </summary>
    public class WebBracingTypeCodeComparer : IComparer<string>
    {

        /// <summary>
        /// Order file elements in alphanumeric order
        /// if A10 and A01 this is better sorted as A01 then A10
        /// </summary>
        SortOrder _sortOrder;
        SortOrder SortOrder
        {
            get { return _sortOrder; }
        }

        public WebBracingTypeCodeComparer()
        {
            _sortOrder = SortOrder.Ascending;
        }
        public WebBracingTypeCodeComparer(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        public int Compare(string x, string y)
        {
            // Identical codes return 0 at once; ordinal equality is not required, so culture-equal
            // strings also skip the letter and number split.
            int returnResult = x.CompareTo(y);
            if (returnResult != 0)
            {
                // Sort on the non-number part first, then on the number part
                string lettersInformationX = new string(x.Where(c => !char.IsDigit(c)).ToArray());
                string lettersInformationY = new string(y.Where(c => !char.IsDigit(c)).ToArray());

                returnResult = lettersInformationX.CompareTo(lettersInformationY);
                if (returnResult == 0)
                {
                    string numericalInformationX = new string(x.Where(c => char.IsDigit(c)).ToArray());
                    string numericalInformationY = new string(y.Where(c => char.IsDigit(c)).ToArray());
                    // A shorter digit run sorts first, so "A9" comes before "A10"; equal-length
                    // runs then compare as text, which matches numeric order.
                    returnResult = numericalInformationX.Length.CompareTo(numericalInformationY.Length);
                    if (returnResult == 0)
                    {
                        returnResult = numericalInformationX.CompareTo(numericalInformationY);
                    }
                }
                else
                {
                    // When the letter parts differ, the shorter one sorts first, so "B" comes
                    // before "AA"; parts of equal length keep their alphabetical order, so "AB"
                    // comes before "AC".
                    if (lettersInformationX.Length != lettersInformationY.Length)
                        returnResult = lettersInformationX.Length.CompareTo(lettersInformationY.Length);
                }
                // Descending only negates a non-zero result, so equal codes stay 0 in both orders.
                if (SortOrder == SortOrder.Descending)
                {
                    returnResult = returnResult * -1;
                }
            }
            return returnResult;
        }
    }
}
