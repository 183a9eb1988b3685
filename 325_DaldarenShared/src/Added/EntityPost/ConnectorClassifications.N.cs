// The connector family's member kinds and characteristics (part 197's holdowns classify their
// material rows by them): written from their callers.
namespace Daldaren.Shared.MemberClassifications
{
    /// <summary>The member kinds of the connector family.</summary>
    public enum ConnectorMemberTypes
    {
        Holddowns
    }

    /// <summary>What sets a connector apart within its kind (none in particular: other).</summary>
    public enum ConnectorCharacteristics
    {
        Other
    }
}
