using System.Collections.Generic;
using LormeNix.Foundation.Units;

namespace LormeNix.Support
{
    /// <summary>
    /// A bearing of a member from Start to End, modelled in the analysis by its default nodes; a
    /// long support has more than one.
    /// </summary>
    public interface ISupport
    {
        IEnumerable<INode> DefaultNodes { get; }

        float Start(LengthMeasurementUnit lengthUnit);

        float End(LengthMeasurementUnit lengthUnit);

        // What a design engine reads of the bearing (part 071): how the member sits on it, what it
        // is made of and the connector that hangs the member.
        SupportType Type { get; }

        SupportCondition Condition { get; }

        SupportConfigurationType Configuration { get; }

        SupportFixity Fixity { get; }

        BearingLengthCondition BearingCondition { get; }

        CompressiveStrengthType CompressiveStrength { get; }

        SupportMaterialType MaterialType { get; }

        string MaterialTypeDescription { get; }

        bool MaterialStrengthParallel { get; }

        bool SupportStrengthFromMaterial { get; }

        bool DesignOnSupporting { get; }

        bool SeatLengthIsUserDefined { get; }

        string ConnectorManuf { get; }

        string ConnectorName { get; }

        Lormenix.Design.ConnectorInformation Connector { get; }

        float NotchingHeight(LengthMeasurementUnit lengthUnit);

        float WallWidth(LengthMeasurementUnit lengthUnit);

        float Strength(PressureMeasurementUnit pressureUnit);
    }
}
