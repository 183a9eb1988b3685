using System;
using System.Collections.Generic;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.ReportEngine.Integration;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    /// <summary>
    /// One value of a custom report item's settings, as its CriSettingValue element stores it;
    /// read and written as the report engine's runtime setting value is.
    /// </summary>
    [Serializable]
    public class CriSettingValue : BaseEntity
    {
        private readonly RuntimeCriSettingValue _value;

        public CriSettingValue(string group, string name, string value)
        {
            _value = new RuntimeCriSettingValue(group, name, value);
        }

        public CriSettingValue(XmlNode node)
        {
            _value = new RuntimeCriSettingValue(node);
        }

        public string Group => _value.Group;

        public string Name => _value.Name;

        public string Value => _value.Value;

        public bool Invalid => _value.Invalid;

        public bool IsMergeable
        {
            get { return _value.IsMergeable; }
            set { _value.IsMergeable = value; }
        }

        public List<string> MergeableValues => _value.MergeableValues;

        /// <summary>
        /// The less specific value's merged values and its own value become this value's merged
        /// values.
        /// </summary>
        public void SetMergeableValues(List<string> mergeableValues, string value)
        {
            _value.SetMergeableValues(MergeableValueList.Combine(mergeableValues, value));
        }

        public void ToXml(XmlWriter writer)
        {
            _value.ToXml(writer);
        }
    }
}
