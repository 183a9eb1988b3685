/*
 * Pairs a data sort with its place in the sort sequence, a configured value and an ascending or
 * descending order. Each setter raises change notification only when the value actually changes.
 * SortOrderName and ToString turn the order into localised text through the resource helper, so
 * both depend on the current resource lookup.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.Resources;
using System;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    [System.Serializable]
    public class DisplaySort : BaseEntity
    {
        private DataSort _sort;
        private int _sequence;
        private string _configuredValue;
        private DataSortOrder _sortOrder;

        public DataSort Sort
        {
            get { return _sort; }
        }

        public int Sequence
        {
            get
            {
                return _sequence;
            }
            set
            {
                if (_sequence != value)
                {
                    _sequence = value;
                    OnPropertyChanged("Sequence");
                }
            }
        }

        public string ConfiguredValue
        {
            get
            {
                return _configuredValue;
            }
            set
            {
                if (_configuredValue != value)
                {
                    _configuredValue = value;
                    OnPropertyChanged("ConfiguredValue");
                }
            }
        }

        public DataSortOrder SortOrder
        {
            get
            {
                return _sortOrder;
            }
            set
            {
                if (_sortOrder != value)
                {
                    _sortOrder = value;
                    OnPropertyChanged("SortOrder");
                    // SortOrderName is computed from _sortOrder, so listeners bound to it must be
                    // told here as well.
                    OnPropertyChanged("SortOrderName");
                }
            }
        }

        public String SortOrderName
        {
            get
            {
                // Any order other than Descending, including Ascending, yields the ascending text.
                if (_sortOrder == DataSortOrder.Descending)
                {
                    return ReportingResourceHelper.GetResourceString("DataSortOrder_Descending");
                }
                return ReportingResourceHelper.GetResourceString("DataSortOrder_Ascending");
            }
        }
        
        public DisplaySort()
        {
        }

        /// <summary>
        /// Assigns the fields directly, so construction raises no change notifications.
        /// </summary>
        public DisplaySort(DataSort sort, int sequence, string configuredValue, DataSortOrder sortOrder)
            : this()
        {
            _sort = sort;
            _sequence = sequence;
            _configuredValue = configuredValue;
            _sortOrder = sortOrder;
        }

        public override string ToString()
        {
            // Appends the localised descending label in parentheses only for descending order. For
            // example, a sort named Date gives "Date (…)" when descending and plain "Date" when
            // ascending.
            return _sort.Name + (_sortOrder == DataSortOrder.Descending ? " (" + ReportingResourceHelper.GetResourceString("DataSortOrder_Descending") + ")" : string.Empty);
        }
    }
}
