/*
 * Wraps a CantileverReinforcement and exposes its name, type and length as display strings. Each
 * property returns "" while no result is set.
 */
using System;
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
    public class CantileverReinforcementProxy
    {
        private CantileverReinforcement _results;
        /// <summary>
        /// Lengths are given in feet, and the unit enum's name is appended as the suffix.
        /// </summary>
        private const LengthMeasurementUnit lunit = LengthMeasurementUnit.Foot;

        public CantileverReinforcementProxy(CantileverReinforcement result)
        {
            SetParent(result);
        }

        /// <summary>
        /// Can swap the wrapped result later; passing null makes every property return "".
        /// </summary>
        public void SetParent(CantileverReinforcement result)
        {
            _results = result;
        }

        public string Name
        {
            get
            {
                if (_results is null) return "";
                return (_results.Name);
            }
        }
        public string Type
        {
            get
            {
                if (_results is null) return "";
                return (_results.Type.ToString());
            }
        }
        public string Length
        {
            get
            {
                {
                    if (_results is null) return "";
                    // For a length of 2.5, the result reads "2.5 Foot".
                    return (_results.Length(lunit) + " " + lunit.ToString());
                }
            }
        }
    }
}
