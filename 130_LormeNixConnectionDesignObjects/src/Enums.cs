using System;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Enumerated type describing condition tokens
    /// </summary>
    public enum ConditionToken
    {
        /// <summary>
        /// A LogicLeaf, with an operator, value, and value type
        /// </summary>
        Condition = 0,
        /// <summary>
        /// Token to COMPARE each child of the node
        /// </summary>
        AND = 1,
        /// <summary>
        /// Token to check ANY of the children of the node
        /// </summary>
        OR = 2,
        LeftParenthesis,
        RightParenthesis,
    }

    /// <summary>
    /// Flags: Single | Overall (3) means both checks apply.
    /// </summary>
    [Flags]
    public enum CapacityCheckingMode
    {
        None = 0,
        Single = 1,
        Overall = 2,
        ccmCheckCapacityAfterConnectorDesignWhenReactionCheckFails = Single | Overall,
        ServiceMode = 4,
        StrengthMode = 8,
        Processed = 16
    }

    /// <summary>
    /// Enumerated type describing the application of a component.
    /// </summary>
    public enum ApplicationType
    {
        /// <summary>
        /// Application type is undefined
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Wall
        /// </summary>
        Wall,
        /// <summary>
        /// Floor
        /// </summary>
        Floor,
        /// <summary>
        /// Infill
        /// </summary>
        Infill,
        /// <summary>
        /// Roof
        /// </summary>
        Roof,
        /// <summary>
        /// Beam
        /// </summary>
        Beam,
        /// <summary>
        /// Ledger
        /// </summary>
        Ledger,
        /// <summary>
        /// post
        /// </summary>
        Post,
        /// <summary>
        /// I Joist
        /// </summary>
        IJoist,
        Old = -1,
        Any = 9,
        Blocking,
        Joist,
        Nogging,
        TieDown,
        Truss,
        // Read by part 108 (connection design of a truss's hangers).
        Multi,
        RoofAndFloor,
    }

    [Flags]
    public enum ConnectedConstructType
    {
        /// <summary>
        /// Combinable flags; Any (7) is Truss | Wall | Beam, and adding a new value means changing
        /// Any too.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// LormeNix.ConnectionDesign.Objects.ConstructType.Truss type
        /// </summary>
        Truss = 1,
        /// <summary>
        /// LormeNix.ConnectionDesign.Objects.ConstructType.Wall type
        /// </summary>
        Wall = 2,
        /// <summary>
        /// Beam
        /// </summary>
        Beam = 4,
        /// <summary>
        /// This means truss, wall or beam
        /// aka CanBeConnected
        /// </summary>
        Any = 7,
        OneSolePlate = 8,
        TwoSolePlate = 16,
        ThreeSolePlate = 32,
        All = Any | OneSolePlate | TwoSolePlate | ThreeSolePlate,
        Material = 64,
        SingleMember = 128
    }
}
