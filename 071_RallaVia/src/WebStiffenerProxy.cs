/*
 * Exposes a WebStiffener's name and location as display strings, with the location in feet.
 * Getters read _results without a null check, so a stiffener must be set first.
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
    public class WebStiffenerProxy
    {
        private WebStiffener _results;
        private const LengthMeasurementUnit lunit = LengthMeasurementUnit.Foot;

        public WebStiffenerProxy(WebStiffener stiff)
        {
            SetParent(stiff);
        }

        public void SetParent(WebStiffener result)
        {
            _results = result;
        }
        public string Name
        {
            get { return (_results.Name); }
        }

        public string Location
        {
            get
            {
                {
                    // A location of 1.25 reads "1.25 Foot".
                    return (_results.Location(lunit) + " " + lunit.ToString());
                }
            }
        }
    }
}
