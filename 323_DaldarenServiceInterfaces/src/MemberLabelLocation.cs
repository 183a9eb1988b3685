namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Which of a material list item's label places is asked for (part 204's walls find a
    /// member's label by its callout label's place).
    /// </summary>
    public enum MemberLabelLocation
    {
        CalloutLabel
    }
}
