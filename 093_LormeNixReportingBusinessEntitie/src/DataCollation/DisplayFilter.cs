/*
 * Wraps a data filter together with the value configured for it, as a serialisable entity whose
 * configured value raises change notification.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.ReportEngine.DataCollation;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    [System.Serializable]
    public class DisplayFilter : BaseEntity
    {
        /// <summary>
        /// Set only through the two-argument constructor; the parameterless one leaves it null, and
        /// no setter exists.
        /// </summary>
        private DataFilter _filter;
        private string _configuredValue;

        public DataFilter Filter
        {
            get { return _filter; }
        }

        public string ConfiguredValue
        {
            get
            {
                return _configuredValue;
            }
            set
            {
                // Notifies only on an actual change, so assigning the same string raises nothing.
                if (_configuredValue != value)
                {
                    _configuredValue = value;
                    OnPropertyChanged("ConfiguredValue");
                }
            }
        }
        
        public DisplayFilter()
        {
        }

        public DisplayFilter(DataFilter filter, string configuredValue)
            : this()
        {
            _filter = filter;
            _configuredValue = configuredValue;
        }

        public override string ToString()
        {
            return _filter.Name;
        }
    }
}
