/*
 * Extends the base conversion data with an untyped list of conversion options. The list starts
 * empty and can be replaced as a whole through the setter.
 */
using LormeNix.ProductionShared.Driver.Convert.ConversionData;
using System.Collections.Generic;

namespace LormeNix.Production.Output.d2mBTL.ConvertS4
{
    public class BTLConversionData : ConversionBaseData
    {
        private List<object> conversionOptions = new List<object>();

        public List<object> ConversionOptions
        {
            get
            {
                return conversionOptions;
            }
            set
            {
                conversionOptions = value;
            }
        }
    }
}
