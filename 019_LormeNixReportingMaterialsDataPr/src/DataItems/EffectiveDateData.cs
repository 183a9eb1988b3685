/*
 * Holds a read-only pair of an identifier and a date-time. The Guid is converted to its string
 * form once, in the constructor, and Id always returns that string.
 */
using System;

namespace LormeNix.Reporting.MaterialsDataProvider.DataItems
{
    public class EffectiveDateData
    {
        private readonly string _id;
        private readonly DateTime _dateTime;

        public EffectiveDateData(Guid id, DateTime dateTime)
        {
            _id = id.ToString();
            _dateTime = dateTime;
        }

        public string Id
        {
            get { return _id; }
        }

        public DateTime DateTime
        {
            get { return _dateTime; }
        }
    }
}
