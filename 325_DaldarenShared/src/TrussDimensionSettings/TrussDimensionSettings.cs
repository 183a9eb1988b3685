using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.Utilities;

namespace Daldaren.Shared.TrussDimensionSettings
{
    /// <summary>
    /// The report drawings that trusses' dimension lines are set for.
    /// </summary>
    public enum ReportDrawingType
    {
        Elevation,
        Shop,
        Engineering,
        Estimating,
        Other
    }

    /// <summary>
    /// A family of trusses that has dimension settings of its own: one per kind of truss of the
    /// model (floor, roof), with a fixed id made from its name.
    /// </summary>
    public sealed class TrussDimensionFamilyType
    {
        private TrussDimensionFamilyType(string familyName, Guid familyID)
        {
            FamilyName = familyName;
            FamilyID = familyID;
        }

        public string FamilyName { get; }

        public Guid FamilyID { get; }

        /// <summary>
        /// No family.
        /// </summary>
        public static TrussDimensionFamilyType Empty { get; } = new TrussDimensionFamilyType(string.Empty, Guid.Empty);

        public static IEnumerable<TrussDimensionFamilyType> AllFamilyTypes
        {
            get
            {
                foreach (TrussType trussType in Enum.GetValues(typeof(TrussType)))
                    yield return new TrussDimensionFamilyType(trussType.ExtractDisplayName(), IdOf(trussType.ToString()));
            }
        }

        private static Guid IdOf(string name)
        {
            using (MD5 md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("TrussDimensionFamily:" + name)));
            }
        }
    }

    /// <summary>
    /// The dimension lines a truss report drawing leaves out (all others it shows).
    /// </summary>
    [Serializable]
    public class TrussDimensionSettings : PropertiesBase, IPersist
    {
        private ReportDrawingType _reportType;
        private List<string> _excludedDimensionLines = new List<string>();

        public TrussDimensionSettings() : this(ReportDrawingType.Elevation)
        {
        }

        public TrussDimensionSettings(ReportDrawingType reportType)
        {
            _reportType = reportType;
        }

        public TrussDimensionSettings(TrussDimensionSettings source)
        {
            _reportType = source._reportType;
            _excludedDimensionLines = new List<string>(source._excludedDimensionLines);
        }

        public ReportDrawingType ReportType
        {
            get { return _reportType; }
        }

        /// <summary>
        /// Sets the report type of settings saved before they held it.
        /// </summary>
        public void FixUpSettingType(ReportDrawingType reportType)
        {
            _reportType = reportType;
        }

        /// <summary>
        /// Whether the drawing shows the dimension line (the name of its id).
        /// </summary>
        public bool IncludeDimension(string trussDimensionLineID)
        {
            return !_excludedDimensionLines.Contains(trussDimensionLineID);
        }

        public void SetIncludeDimension(string trussDimensionLineID, bool include)
        {
            _excludedDimensionLines.Remove(trussDimensionLineID);
            if (!include)
                _excludedDimensionLines.Add(trussDimensionLineID);
        }

        public override void InitializeDefaultValues()
        {
            _excludedDimensionLines = new List<string>();
        }
    }

    /// <summary>
    /// A report drawing's dimension settings in the property grid: one yes/no per dimension line
    /// (TrussDimensionSettingsBuilder), under the line's category; editable when shown as settings.
    /// </summary>
    public class DisplayTrussDimensionSettings : DisplayPropertiesBase
    {
        private readonly TrussDimensionSettings _settings;
        private readonly bool _showAsSettings;

        public DisplayTrussDimensionSettings(TrussDimensionSettings settings, bool showAsSettings)
        {
            _settings = settings;
            _showAsSettings = showAsSettings;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return _settings.ReportType.ToString(); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.TrussDimensionGroup); }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return _settings;
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = base.GetProperties(attributes);
            List<PropertyDescriptor> all = properties.Cast<PropertyDescriptor>().ToList();
            foreach (RuntimeTrussDimensionSettingInfo info in TrussDimensionSettingsBuilder.TrussDimensionSettingData)
                all.Add(new DimensionLineDescriptor(info, _showAsSettings));
            return new PropertyDescriptorCollection(all.ToArray());
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        private sealed class DimensionLineDescriptor : PropertyDescriptor
        {
            private readonly RuntimeTrussDimensionSettingInfo _info;
            private readonly bool _editable;

            public DimensionLineDescriptor(RuntimeTrussDimensionSettingInfo info, bool editable)
                : base(info.DimensionLineID.GetType().Name + "." + info.DimensionLineID, new Attribute[]
                {
                    new CategoryAttribute(info.DimensionDisplayCategory is Strings.ID ? Strings.Text((Strings.ID)info.DimensionDisplayCategory) : info.DimensionDisplayCategory.ToString()),
                    new DisplayNameAttribute(string.IsNullOrEmpty(info.DimensionDisplayName) ? info.DimensionLineID.ToString() : info.DimensionDisplayName)
                })
            {
                _info = info;
                _editable = editable;
            }

            private string LineID
            {
                get { return _info.DimensionLineID.ToString(); }
            }

            public override Type ComponentType
            {
                get { return typeof(DisplayTrussDimensionSettings); }
            }

            public override bool IsReadOnly
            {
                get { return !_editable; }
            }

            public override Type PropertyType
            {
                get { return typeof(YesNo); }
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override object GetValue(object component)
            {
                return new YesNo(((DisplayTrussDimensionSettings)component)._settings.IncludeDimension(LineID));
            }

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
                ((DisplayTrussDimensionSettings)component)._settings.SetIncludeDimension(LineID, ((YesNo)value).Value);
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }
    }
}
