// Stand-in for DevComponents.Editors' enums (DevComponents.DotNetBar2).
namespace DevComponents.Editors
{
    public enum eDateTimePickerFormat { Long, Short, ShortTime, LongTime, Custom }
    public enum eHorizontalAlignment { Left, Center, Right }
}
