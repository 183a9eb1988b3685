using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace BelvoDex.Gateways.Designer.Client
{
  [GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
  public enum FontStyle
  {
    [EnumMember(Value = "Bold")] Bold = 0,
    [EnumMember(Value = "Italic")] Italic = 1,
    [EnumMember(Value = "Underline")] Underline = 2,
    [EnumMember(Value = "Strikeout")] Strikeout = 3,
  }
}
