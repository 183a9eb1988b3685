/*
 * Describes one preset sent-date filter, with a display name, an image and an offset counted in
 * days, weeks, months or years. CreateFilter turns the preset into a ranged search filter on the
 * sent date. Property changes raise notifications through Set.
 */
using System;
using System.Globalization;
using System.Windows.Media.Imaging;
using LormeNix.Foundation.Utilities;
using LormeNix.TransferCenter.SharedTypes.Search;

namespace LormeNix.TransferCenter.Logic.UI
{
    internal sealed class JobSentDateFilter : ObservableObject
    {
        #region Instance Properties

        public string DisplayName
        {
            get { return _displayName; }
            // Null is stored as an empty string, so DisplayName is never null.
            set { Set(ref _displayName, value ?? string.Empty); }
        }

        public BitmapImage Image
        {
            get { return _image; }
            set { Set(ref _image, value); }
        }

        public int Offset
        {
            get { return _offset; }
            set { Set(ref _offset, value);  }
        }

        public DateOffsetUnit OffsetUnit
        {
            get { return _offsetUnit; }
            set { Set(ref _offsetUnit, value);  }
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Both bounds come from one reading of the clock. Offset is added as is, so a negative
        /// value looks back; for example, Offset -2 with Week puts the lower bound 14 days before
        /// today.
        /// </summary>
        public RangedJobFilter CreateFilter()
        {
            var now = DateTime.Now;
            DateTime sent;

            switch (_offsetUnit)
            {
                case DateOffsetUnit.Day: sent = now.AddDays(_offset); break;
                case DateOffsetUnit.Week: sent = now.AddDays(_offset * 7); break;
                case DateOffsetUnit.Month: sent = now.AddMonths(_offset); break;
                case DateOffsetUnit.Year: sent = now.AddYears(_offset); break;
                // An unrecognized unit leaves both bounds on today's date.
                default: sent = now; break;
            }

            // The invariant short date pattern (MM/dd/yyyy) keeps the strings the same whatever
            // the user's regional settings.
            var dateFormat = DateTimeFormatInfo.InvariantInfo;
            var format = dateFormat.ShortDatePattern;

            return new RangedJobFilter
            {
                Field = SearchableRangedField.SentDate,
                UpperValue = now.ToString(format, dateFormat),
                LowerValue = sent.ToString(format, dateFormat)
            };
        }

        #endregion

        #region Instance Data

        private string _displayName = string.Empty;
        private BitmapImage _image;
        private int _offset;
        private DateOffsetUnit _offsetUnit;

        #endregion
    }
}
