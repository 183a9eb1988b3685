using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace BelvoDex.Gateways.Designer.Client
{
  [GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
  public enum HorizontalTextAlignment
  {
    [EnumMember(Value = "Left")] Left,
    [EnumMember(Value = "Center")] Center,
    [EnumMember(Value = "Right")] Right,
  }
}
