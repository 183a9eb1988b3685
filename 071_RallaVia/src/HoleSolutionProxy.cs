/*
 * Formats a HoleSolution's shear, moment, pass flag and location as strings, with the unit enum's
 * name as the suffix. Every getter reads _results without a null check, so a result must be set
 * through the constructor or SetParent before any property is read.
 */
using Lormenix.Design;
using LormeNix.DataProtocol;
using LormeNix.Foundation.Descarted;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Material.Enumerations;
using System.Windows;
using BoiseDesignEngine.Interfaces;
using RallaVia.Properties;

namespace RallaVia
{
    public class HoleSolutionProxy
    {
        private HoleSolution _results;
        private const LengthMeasurementUnit lunit = LengthMeasurementUnit.Foot;
        /// <summary>
        /// Moments are given in pound-force feet and forces in pound-force; the suffixes are the
        /// enum names, such as "PoundForce".
        /// </summary>
        private const MomentMeasurementUnit munit = MomentMeasurementUnit.PoundForceFoot;
        private const ForceMeasurementUnit funit = ForceMeasurementUnit.PoundForce;

        public HoleSolutionProxy(HoleSolution result)
        {
            SetParent(result);
        }

        public void SetParent(HoleSolution result)
        {
            // Replaces the wrapped result without raising any change notification, so bound views
            // are not refreshed.
            _results = result;
        }
        public string ControlShear
        {
            get
            {
                {
                    // Both shear values come from the result's Shear object, and both moment
                    // values from its Moment object.
                    return (_results.Shear.ControlShear(funit) + " " + funit.ToString());
                }
            }
        }
        public string DesignShear
        {
            get
            {
                {
                    return (_results.Shear.DesignShear(funit) + " " + funit.ToString());
                }
            }
        }
        public string ControlMoment
        {
            get
            {
                {
                    return (_results.Moment.ControlMoment(munit) + " " + munit.ToString());
                }
            }
        }
        public string DesignMoment
        {
            get
            {
                {
                    return (_results.Moment.DesignMoment(munit) + " " + munit.ToString());
                }
            }
        }
        public string Pass
        {
            get
            {
                {
                    return (_results.Pass.ToString());
                }
            }
        }

        public string Location
        {
            get
            {
                {
                    // Location is given in feet, for example "4.5 Foot".
                    return (_results.Location(lunit) + " " + lunit.ToString());
                }
            }
        }
    }
}
