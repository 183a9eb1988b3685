/*
 * Orders cap-and-post inventory items by four keys in turn: tube dimension ascending, collar
 * dimension ascending, factored resistance descending, then assembly max height ascending. Each
 * key is compared only when all earlier keys tie, so two items equal on all four compare as zero.
 */
using System;
using System.Collections.Generic;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    public class ColumnMaterialComparer : IComparer<IInventoryCapAndPost>
    {
        public int Compare(IInventoryCapAndPost column1, IInventoryCapAndPost column2)
        {
            float pipeDimension1 = column1.TubeDim3;
            float pipeDimension2 = column2.TubeDim3;
            float width1 = column1.CollarDim1;
            float width2 = column2.CollarDim1;
            float resistance1 = column1.LSDColumnFactoredResistance;
            float resistance2 = column2.LSDColumnFactoredResistance;
            float height1 = column1.AssemblyMaxHeight;
            float height2 = column2.AssemblyMaxHeight;

            int compareValue = pipeDimension1.CompareTo(pipeDimension2);
            if (compareValue == 0)
            {
                compareValue = width1.CompareTo(width2);
                if (compareValue == 0)
                {
                    // Negating flips the order so higher resistance sorts first; for resistances
                    // 12 and 10, CompareTo gives 1, which becomes -1.
                    compareValue = resistance1.CompareTo(resistance2) * -1;
                    if (compareValue == 0)
                    {
                        compareValue = height1.CompareTo(height2);
                    }
                }
            }
            return compareValue;
        }
    }
}
