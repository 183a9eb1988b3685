/*
 * Mutable totals for a components breakdown: lineal feet split into roof trusses, floor trusses
 * and panels, a component count, and nominal and actual volume. The parameterless constructor
 * leaves every value at zero, so callers fill it in through the setters, and nothing here checks
 * that the parts add up or that values are non-negative.
 */
using System;

namespace LormeNix.Management.Reporting.Entities
{
    public class ComponentsBreakdownData
    {
        #region Private Fields

        private float _linealFeetRoofTrusses;
        private float _linealFeetFloorTrusses;
        private float _linealFeetPanels;
        private Int32 _componentQuantity;
        private double _nominalVolume;
        private double _actualVolume;

        #endregion

        #region Constructors

        /// <summary>
        /// Sets nothing; all six fields start at their default of zero.
        /// </summary>
        public ComponentsBreakdownData()
        {
        }        
        #endregion

        #region Properties

        public float LinealFeetRoofTrusses 
        {
            get { return _linealFeetRoofTrusses; }
            set { _linealFeetRoofTrusses = value; }
        }

        public float LinealFeetFloorTrusses 
        {
            get { return _linealFeetFloorTrusses; }
            set { _linealFeetFloorTrusses = value; }
        }

        public float LinealFeetPanels 
        {
            get { return _linealFeetPanels; }
            set { _linealFeetPanels = value; }
        }

        public Int32 ComponentQuantity 
        {
            get { return _componentQuantity; }
            set { _componentQuantity = value; }
        }

        public double NominalVolume 
        {
            get { return _nominalVolume; }
            set { _nominalVolume = value; }
        }

        public double ActualVolume 
        {
            get { return _actualVolume; }
            set { _actualVolume = value; }
        }

        #endregion

    }
}
