/*
 * Formats a SupportSolution's load duration factors, controlling combinations, pass flag, bearing
 * lengths, location and reactions as display strings. Each getter reads _results directly with no
 * null check, so a result must be set before any property is read. The unit suffixes differ
 * between properties. Bearing lengths use the enum name, such as "Foot". Location uses the literal
 * " feet", and reactions use " lb" after a pound-force value.
 */
using Lormenix.Design;
using LormeNix.DataProtocol;
using LormeNix.Foundation.Descarted;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Material.Enumerations;
using System.Windows;
using BoiseDesignEngine.Interfaces;

namespace RallaVia
{
    public class SupportSolutionProxy
    {
        private SupportSolution _results;
        private const LengthMeasurementUnit lunit = LengthMeasurementUnit.Foot;

        public SupportSolutionProxy(SupportSolution result)
        {
            SetParent(result);
        }

        /// <summary>
        /// Replaces the wrapped result without raising change notification.
        /// </summary>
        public void SetParent(SupportSolution result)
        {
            _results = result;
        }
        /// <summary>
        /// Load duration factors are unitless and are printed with default ToString.
        /// </summary>
        public string DesignReactionPosLoadDurationFactor
        {
            get
            {
                return (_results.DesignReactionPosLoadDurationFactor.ToString());
            }
        }

        public string DesignReactionNegLoadDurationFactor
        {
            get
            {
                return (_results.DesignReactionNegLoadDurationFactor.ToString());
            }
        }

        public string DesignReactionPosControllingCombination
        {
            get
            {
                // Throws if the result has no controlling combination for this direction.
                return (_results.DesignReactionPosControllingCombination.Name.ToString());
            }
        }
        public string DesignReactionNegControllingCombination
        {
            get
            {
                return (_results.DesignReactionNegControllingCombination.Name.ToString());
            }
        }
        public string Pass
        {
            get
            {
                return (_results.Pass.ToString());
            }
        }

        /// <summary>
        /// Lengths use lunit, which is feet, with the enum name as the suffix.
        /// </summary>
        public string BearingLengthRequired
        {
            get
            {
                {
                    return (_results.BearingLengthRequired(lunit) + " " + lunit.ToString());
                }
            }
        }
        public string BearingLengthWithWebStiffeners
        {
            get
            {
                {
                    // The property name differs from the source method: it shows
                    // RequiredBearingLengthWithWebStiffener.
                    return (_results.RequiredBearingLengthWithWebStiffener(lunit) + " " + lunit.ToString());
                }
            }
        }

        public string ControlBearingLength
        {
            get
            {
                {
                    return (_results.ControlBearingLength(lunit) + " " + lunit.ToString());
                }
            }
        }

        public string Location
        {
            get
            {
                {
                    // Also feet, but with a literal suffix, so it reads "3 feet" rather than "3
                    // Foot".
                    return (_results.Location(lunit) + " feet");
                }
            }
        }

        public string ControlReactionNeg
        {
            get
            {
                {
                    // Reactions are read in pound-force and labeled " lb". Neg and Pos are the two
                    // reaction directions the result reports separately.
                    return (_results.ControlReactionNeg(LormeNix.Foundation.Units.ForceMeasurementUnit.PoundForce) + " lb");
                }
            }
        }

        public string ControlReactionPos
        {
            get
            {
                {
                    return (_results.ControlReactionPos(LormeNix.Foundation.Units.ForceMeasurementUnit.PoundForce) + " lb");
                }
            }
        }

        public string ControlReactionWebStiffenerPos
        {
            get
            {
                {
                    return (_results.ControlReactionWebStiffenerPos(LormeNix.Foundation.Units.ForceMeasurementUnit.PoundForce) + " lb");
                }
            }
        }

        public string DesignReactionNeg
        {
            get
            {
                {
                    return (_results.DesignReactionNeg(LormeNix.Foundation.Units.ForceMeasurementUnit.PoundForce) + " lb");
                }
            }
        }

        public string DesignReactionPos
        {
            get
            {
                {
                    return (_results.DesignReactionPos(LormeNix.Foundation.Units.ForceMeasurementUnit.PoundForce) + " lb");
                }
            }
        }
    }
}
