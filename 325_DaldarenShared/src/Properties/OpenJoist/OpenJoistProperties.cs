using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.Properties.OpenJoist
{
    /// <summary>
    /// Whether a joist is an open (web) joist.
    /// </summary>
    [Serializable]
    public class OpenJoistProperties : PropertiesBase
    {
        public OpenJoistProperties()
        {
            InitializeDefaultValues();
        }

        public OpenJoistProperties(OpenJoistProperties src)
        {
            IsOpenJoist = src.IsOpenJoist;
        }

        public bool IsOpenJoist { get; set; }

        public override void InitializeDefaultValues()
        {
            IsOpenJoist = false;
        }
    }

    /// <summary>
    /// The open joist settings of a member in the property grid; its owner says whether the joist
    /// type can be changed.
    /// </summary>
    public class DisplayOpenJoistProperties : DisplayPropertiesBase
    {
        public delegate bool DynamicReadOnlyHandler();

        public event DynamicReadOnlyHandler JoistTypeIsReadOnly;

        private readonly OpenJoistProperties _properties;

        public DisplayOpenJoistProperties(OpenJoistProperties properties)
        {
            _properties = properties;
        }

        [Browsable(false)]
        public Enum CategoryName { get; set; }

        [Browsable(false)]
        public ushort CategorySortHint { get; set; }

        [Browsable(false)]
        public bool IsJoistTypeReadOnly
        {
            get { return JoistTypeIsReadOnly != null && JoistTypeIsReadOnly(); }
        }

        [DynamicReadOnly("IsJoistTypeReadOnly")]
        [RefreshProperties(RefreshProperties.All)]
        public bool IsOpenJoist
        {
            get { return _properties.IsOpenJoist; }
            set { _properties.IsOpenJoist = value; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return _properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }
}
