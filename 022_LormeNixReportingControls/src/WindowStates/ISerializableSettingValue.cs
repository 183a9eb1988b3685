/*
 * Wraps a setting value for custom XML serialization, keeping the value and its type.
 */
namespace LormeNix.Reporting.Controls.WindowStates
{
    using System;
    using System.Xml.Serialization;

    public interface ISerializableSettingValue : IXmlSerializable
    {
        object OriginalValue { get; set; }
        Type OriginalType { get; }
    }
}
