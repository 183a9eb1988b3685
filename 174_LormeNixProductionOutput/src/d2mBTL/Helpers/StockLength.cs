/*
 * Holds one stock length and whether it is precut. It is marked Serializable for .NET
 * serialization, and the parameterless constructor leaves length 0 and IsPrecut false.
 */
using System;

namespace LormeNix.Production.Output.d2mBTL.Helpers
{
    [Serializable]
    public class StockLength
    {
        /// <summary>
        /// Kept as float, so lengths have single precision.
        /// </summary>
        private float _length;
        private bool _isPrecut;

        public StockLength()
        {
        }

        public StockLength(float length, bool isPrecut)
        {
            _length = length;
            _isPrecut = isPrecut;
        }

        public float Length
        {
            get
            {
                return _length;
            }
            set
            {
                _length = value;
            }
        }
        
        public bool IsPrecut
        {
            get
            {
                return _isPrecut;
            }
            set
            {
                _isPrecut = value;
            }
        }
    }
}
