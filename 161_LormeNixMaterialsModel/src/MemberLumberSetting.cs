namespace LormeNix.Materials.Model
{
    /// <summary>
    /// A member lumber setting of a truss lumber default, as its provider reads and stores it.
    /// </summary>
    public class MemberLumberSetting
    {
    }
}
