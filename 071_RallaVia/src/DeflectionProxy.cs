/*
 * Exposes DeflectionResults as display strings for data binding. SetParent swaps the wrapped
 * result and then raises PropertyChanged for every public property, so bound views refresh
 * together. There is no constructor, so every property returns "" until SetParent supplies a
 * result. Lengths are in feet with the unit enum's name appended.
 */
using Lormenix.Design;
using LormeNix.DataProtocol;
using LormeNix.Foundation.Descarted;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Material.Enumerations;
using System.Windows;
using BoiseDesignEngine.Interfaces;
using System.ComponentModel;

namespace RallaVia
{
    public class DeflectionProxy : INotifyPropertyChanged
    {
        private DeflectionResults _results;
        private const LengthMeasurementUnit lunit = LengthMeasurementUnit.Foot;

        public void SetParent(DeflectionResults result)
        {
            _results = result;
            // Raised after the field is set, so handlers that read the properties see the new
            // result.
            FirePropertiesChanged();
        }
        public string AllowableRatio
        {
            get 
            {
                if (_results is null) return "";
                // A ratio of 360 is shown as "L/360".
                return ("L/"+_results.AllowableRatio);
            }
        }
        public string CalculatedRatio
        {
            get 
            {
                if (_results is null) return "";
                return ("L/" + _results.CalculatedRatio);
            }
        }
        public string ControllingCombination
        {
            get 
            {
                if (_results is null) return "";
                return (_results.ControllingCombination.Name);
            }
        }
        public string Pass
        {
            get
            {
                if (_results is null) return "";
                return (_results.Pass.ToString());
            }
        }
        public string Allowable
        {
            get
            {
                if (_results is null) return "";
                // With a value of 0.05, the result reads "0.05 Foot".
                return (_results.Allowable(lunit) + " " + lunit.ToString());
            }
        }
        public string Deflection
        {
            get
            {
                if (_results is null) return "";
                return (_results.Deflection(lunit) + " " + lunit.ToString());
            }
        }
        public string Location
        {
            get
            {
                if (_results is null) return "";
                return (_results.Location(lunit) + " " + lunit.ToString());
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropertiesChanged()
        {
            // Reflects over DeflectionProxy's own public properties rather than the runtime type.
            // An event is raised for each property, whether or not its value changed.
            foreach(var prop in typeof(DeflectionProxy).GetProperties())
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop.Name));
            }
        }

    }
}
