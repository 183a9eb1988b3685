/*
 * Keeps an observable list of report categories and exposes their names as one display string.
 * Every collection change also raises a change for DisplayText, so bound views refresh the joined
 * text. AddRange ignores null input and null items, adding the rest one at a time.
 */
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace LormeNix.Reporting.ComposerModel
{
    /// <summary>
    /// A list of ReportDefinitionCategory objects.
    /// </summary>
    public class ComposedReportCategories : ObservableCollection<ReportDefinitionCategory>
    {
        public ComposedReportCategories() : base() { }
        public ComposedReportCategories(IEnumerable<ReportDefinitionCategory> initialCategories) : base(initialCategories) { }

        /// <summary>
        /// Computed from ToString on each read, so it holds no state of its own.
        /// </summary>
        public string DisplayText { get { return ToString(); } }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            // DisplayText has no setter, so without this bindings would never learn that its text
            // changed.
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(DisplayText)));
        }

        public void AddRange(IEnumerable<ReportDefinitionCategory> categories)
        {
            if (categories != null)
            {
                foreach (ReportDefinitionCategory category in categories)
                {
                    if (category != null)
                    {
                        Add(category);
                    }
                }
            }
        }

        /// <summary>
        /// Joins UiName values with the current UI culture's list separator plus a space; with ","
        /// and categories A and B this gives "A, B". An empty collection gives an empty string.
        /// </summary>
        public override string ToString()
        {
            bool addLabel = true;
            StringBuilder sb = new StringBuilder();
            string separator = CultureInfo.CurrentUICulture.TextInfo.ListSeparator;
            foreach (ReportDefinitionCategory category in this)
            {
                // The flag marks the first item so no separator comes before it.
                if (addLabel)
                {
                    addLabel = false;
                }
                else
                {
                    sb.Append(separator);
                    sb.Append(' ');
                }
                sb.Append(category.UiName);
            }
            return sb.ToString();
        }
    }
}
