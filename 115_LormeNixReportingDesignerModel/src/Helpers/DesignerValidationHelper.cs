/*
 * Checks whether a string can serve as an identifier: it must be non-empty, start with a letter or
 * underscore, and continue with only letters, digits or underscores.
 */
using System;
using LormeNix.Reporting.DesignerModel.Layout;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    public static class DesignerValidationHelper
    {
        public static bool IsValidIdentifierName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;

            bool isFirstCharacter = true;
            foreach (char c in name)
            {
                if (isFirstCharacter)
                {
                    isFirstCharacter = false;
                    // Unicode letters count, so "é1" passes while "1a" fails.
                    if (!Char.IsLetter(c) && c != '_')
                        return false;
                }
                else
                {
                    if (!Char.IsLetterOrDigit(c) && c != '_')
                        return false;
                }
            }

            return true;
        }
    }
}
