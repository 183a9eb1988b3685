/*
 * Abstract base for sheathing-cut records whose start point is held as plain doubles rather than
 * CDTValue, so no scheme-based conversion happens at this level.
 */
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;

namespace LormeNix.Production.Output.CDT.Sections.Abstracts
{
    public abstract class CDTSheathingCut
    {
        protected double _xBegin;
        protected double _yBegin;
        protected double _zBegin;

        public CDTSheathingCut()
        {
        }

        public CDTSheathingCut(double xBegin, double yBegin, double zBegin)
        {
            _xBegin = xBegin;
            _yBegin = yBegin;
            _zBegin = zBegin;
        }

        public double XBegin
        {
            get { return _xBegin; }
            set { _xBegin = value; }
        }

        public double YBegin
        {
            get { return _yBegin; }
            set { _yBegin = value; }
        }

        public double ZBegin
        {
            get { return _zBegin; }
            set { _zBegin = value; }
        }

        /// <summary>
        /// Each subclass decides how its start point is converted and formatted when written.
        /// </summary>
        public abstract void Write(CDTWriter writer);
    }
}
