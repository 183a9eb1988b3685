/*
 * Holds the inputs for a member snow-load report behind IMemberSnowLoadReportData: ground snow
 * load, rain load, an importance factor, the factors named Ca, Cb, Cw, Cs and Ct, and average
 * winter temperature and wind speed. Every property is a plain auto-property, so callers set
 * values directly and nothing is checked or derived here.
 */
namespace Daldaren.Engineering
{
    using System;
    using Daldaren.Engineering;
    using Daldaren.ServiceInterfaces;

    public sealed class MemberSnowLoadReportData : IMemberSnowLoadReportData
    {
        /// <summary>
        /// Most factors start at 1.0. Ca is not set and keeps the double default of 0.0. The two
        /// winter climate values start as NaN, so a reader can test double.IsNaN to tell "not
        /// supplied" apart from zero.
        /// </summary>
        public MemberSnowLoadReportData()
        {
            this.SnowLoadImportanceFactor = 1.0;
            this.Cb = 1.0;
            this.Cw = 1.0;
            this.Cs = 1.0;
            this.Ct = 1.0;
            this.AvgWinterTemperature = Double.NaN;
            this.AvgWinterWindSpeed = Double.NaN;
        }

        public double GroundSnowLoad
        {
            get;
            set;
        }

        public double RainLoad
        {
            get;
            set;
        }

        public double SnowLoadImportanceFactor
        {
            get;
            set;
        }

        public double Ca
        {
            get;
            set;
        }

        public double Cb
        {
            get;
            set;
        }

        public double Cw
        {
            get;
            set;
        }

        public double Cs
        {
            get;
            set;
        }

        public double Ct
        {
            get;
            set;
        }

        public double AvgWinterTemperature
        {
            get;
            set;
        }

        public double AvgWinterWindSpeed
        {
            get;
            set;
        }
    }
}
