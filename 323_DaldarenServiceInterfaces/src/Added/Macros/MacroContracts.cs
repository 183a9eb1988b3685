using System;
using System.Collections.Generic;
using LormeNix.Utilities.XmlComparison;

// The macro recorder's contracts that part 332's validations and macro steps (and part 020's
// recorder windows) call; written from their callers, no part declares them.
namespace Daldaren.Interfaces
{
    /// <summary>
    /// A node of the validations a macro may record: a group of child nodes, or the data one
    /// validation is made from (part 020 lists them in a tree).
    /// </summary>
    public interface IMacroValidationNode
    {
        string Name { get; }

        string HelpText { get; }

        /// <summary>
        /// The nodes under this one; null for a node that holds validation data.
        /// </summary>
        List<IMacroValidationNode> ChildNodes { get; }

        object ValidationData { get; }

        /// <summary>
        /// What is loaded under the node once the user selects it.
        /// </summary>
        LoadAfterSelection PostSelectionLoad { get; }
    }

    /// <summary>
    /// Loads the nodes that come under a node once it is selected; the callbacks let the loader
    /// show the program's wait cursor.
    /// </summary>
    public delegate IEnumerable<IMacroValidationNode> LoadAfterSelection(IMacroValidationNode node, IUIMacroCallbacks callbacks);

    /// <summary>
    /// What the macro recorder's window lets a validation loader do to it.
    /// </summary>
    public interface IUIMacroCallbacks
    {
        /// <summary>
        /// Shows the wait cursor; null when the window has none.
        /// </summary>
        Action Cursor { get; }
    }

    /// <summary>
    /// How a user's input reached the view (a macro replays it the same way).
    /// </summary>
    public enum InputType
    {
        MouseButton,
        MouseMove,
        OtherInput,
        Mouse,
        Event
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The parts of a truss that its automation XML holds.
    /// </summary>
    [Flags]
    public enum XmlTrussOuputTypes
    {
        None = 0,
        GenerericData = 1 << 0,
        Details = 1 << 1
    }

    /// <summary>
    /// The parts of a wall that its automation XML holds.
    /// </summary>
    [Flags]
    public enum XmlWallOutputTypes
    {
        None = 0,
        Members = 1 << 0
    }

    /// <summary>
    /// The parts of a single member (ledger, roof beam) that its automation XML holds.
    /// </summary>
    [Flags]
    public enum XmlSingleMemberOuputTypes
    {
        None = 0
    }

    /// <summary>
    /// The kinds of snow zone the automation XML writes; a zone is of one kind.
    /// </summary>
    [Flags]
    public enum XmlSnowZoneOutputTypes
    {
        ZeroSnowZones = 0,
        BalancedSnowZones = 1 << 0,
        ObstructedSnowZones = 1 << 1,
        DriftSnowZones = 1 << 2,
        UnbalancedSnowZones = 1 << 3
    }

    /// <summary>
    /// The kinds of wind zone the automation XML writes; internal pressure is the empty kind (it
    /// is validated with the roof's parallel zones).
    /// </summary>
    [Flags]
    public enum XmlWindZoneOutputTypes
    {
        InternalPressure = 0,
        RoofWindward = 1 << 0,
        RoofLeeward = 1 << 1,
        RoofParallelGable = 1 << 2,
        RoofParallelHip = 1 << 3,
        EaveOverhangWindward = 1 << 4,
        EaveOverhangLeeward = 1 << 5,
        EaveOverhangParallel = 1 << 6,
        NonEaveOverhang = 1 << 7,
        VerticalWindward = 1 << 8,
        VerticalLeeward = 1 << 9,
        VerticalParallel = 1 << 10
    }

    public partial interface IAutomationXmlTrussOutput
    {
        /// <summary>
        /// The truss's automation XML, with the parts the filter names.
        /// </summary>
        XmlComparableBase GetXmlTrussOuput(XmlTrussOuputTypes outputValueTypes);
    }

    /// <summary>
    /// A single member (ledger, roof beam) that writes its automation XML (part 332).
    /// </summary>
    public interface IAutomationXmlSingleMemberOutput
    {
        XmlComparableBase GetXmlOutput(XmlSingleMemberOuputTypes outputValueTypes);
    }

    /// <summary>
    /// A snow or wind pressure zone that writes its automation XML (part 332).
    /// </summary>
    public interface IAutomationXmlPressureZoneOutput
    {
        /// <summary>
        /// The zone's kind: an <see cref="XmlSnowZoneOutputTypes"/> or an
        /// <see cref="XmlWindZoneOutputTypes"/>.
        /// </summary>
        Enum OutputType { get; }

        /// <summary>
        /// The zone's automation XML, with the parts the filter (of the zone's kind) names.
        /// </summary>
        XmlComparableBase GetXmlPressureZoneOutput(Enum outputValueTypes);
    }
}
