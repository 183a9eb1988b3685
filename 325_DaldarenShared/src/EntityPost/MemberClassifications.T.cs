namespace Daldaren.Shared
{
    /// <summary>
    /// A beam that tells its kind within the beam family (part 204's beam pocket looks for the
    /// beams above it, capping plates left out).
    /// </summary>
    public interface IBeamMemberTypes
    {
        MemberClassifications.BeamMemberTypes GetBeamMemberType { get; }
    }
}

namespace Daldaren.Shared.MemberClassifications
{
    /// <summary>
    /// The member kinds of the connector family (part 197's holdowns).
    /// </summary>
    public enum ConnectorMemberTypes
    {
        Holddowns
    }

    /// <summary>
    /// What a connector does beyond its kind.
    /// </summary>
    public enum ConnectorCharacteristics
    {
        Other
    }

    /// <summary>
    /// A member of the connector family.
    /// </summary>
    [System.Serializable]
    public class ConnectorClassification : MemberClassification
    {
        public ConnectorClassification(ConnectorMemberTypes memberType, ConnectorCharacteristics characteristic)
        {
            MemberType = memberType;
            Characteristic = characteristic;
        }

        public ConnectorMemberTypes MemberType { get; }

        public ConnectorCharacteristics Characteristic { get; }
    }
}
