/*
 * Holds one undivided zone: the full polygon of a pressure case together with the single pressure
 * acting on it. UnfactoredSnowPressureCase.GetPressureZoneDivisions builds it, and GetPressures
 * returns that pressure as a one-element array.
 */
using System;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;


namespace Daldaren.LoadingStandards.UnfactoredSnow
{
    #region UnfactoredSnowZoneDivision
    internal sealed class UnfactoredSnowZoneDivision : IPressureZoneDivision
    {
        #region instance variables

        private Polygon3DImmutable polygon;
        private UnfactoredSnowPressure pressure;

        #endregion

        #region constructor
        public UnfactoredSnowZoneDivision(Polygon3DImmutable polygon, UnfactoredSnowPressure pressure)
        {
            // Only the polygon is checked. A null pressure is stored as given and later returned
            // inside the GetPressures array.
            if(polygon == null)
            {
                throw new System.ArgumentNullException("polygon");
            }
            this.polygon = polygon;
            this.pressure = pressure;
        }
        #endregion public constructor

        #region IPressureZoneDivision Members
        public Polygon3DImmutable Polygon
        {
            get 
            { 
                return polygon; 
            }
        }

        public ushort RelativeOrder
        {
            get
            {
                // Always 0, since each case produces a single division and there is nothing to
                // order it against.
                return 0;
            }
        }

        public IPressure[] GetPressures()
        {
            return new IPressure[] { this.Pressure };
        }
        #endregion

        #region public properties
        public UnfactoredSnowPressure Pressure
        {
            get { return pressure; }
        }
        #endregion
    }
    #endregion UnfactoredSnowZoneDivision
}
