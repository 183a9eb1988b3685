/*
 * List of strings reduced to one display string. It is empty when there are no entries, equals the
 * shared text when all entries match, and otherwise becomes the resource text saying the values
 * differ.
 */
using System.Collections.Generic;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View
{
    public class TextList : List<string>
    {
        public string GetDisplayString()
        {           
            string displayString = string.Empty;

            if (Count > 0)
            {
                displayString = this[0];
                for (int x = 1; x < Count; x++)
                {
                    if (this[x] != displayString)
                    {
                        displayString = Resource.MMS_Text_Differs;
                        break;
                    }
                 }           
            }
            return displayString;
        }
    }
}
