namespace Lormenix.Design.Resources
{
    /// <summary>
    /// The ids of the member design texts, read from the resource
    /// "DesignInterface.Resources.MemberDesignStrings" (see <see cref="MemberDesignStringFactory"/>).
    /// No part in the build reads one yet; the ids and their texts come with the design engine that
    /// reads them (part 184).
    /// </summary>
    public enum MemberDesignStrings
    {
    }
}
