/*
 * A factored load value paired with its duration factor, stored as a percentage.
 */
using System;
using QualaRio.Connections.Interface;
using QualaRio.Connections.Models;

namespace QualaRio.Connections
{
    [Serializable]
    public class FactoredDOL
    {
        public double value { get; set; }
        public double dol { get; set; }
        internal bool isUS;
        internal FactoredDOL(double indol, double invalue, bool inisUS)
        {
            value = invalue;
            dol = indol;
            isUS = inisUS;
        }

        /// <summary>
        /// The load divided by its duration factor: a value of 10 with a dol of 115 gives 10 / 1.15
        /// ≈ 8.70. A dol of zero divides by zero.
        /// </summary>
        public double ratio()
        {
            return value / DOL();
        }

        public double DOL()
        {
            return dol / 100.0;
        }

        internal FactoredDOL Clone()
        {
            return new FactoredDOL(this.dol, this.value, this.isUS);
        }
    }
}
