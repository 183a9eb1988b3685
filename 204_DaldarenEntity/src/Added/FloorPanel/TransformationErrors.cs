using System;

namespace Daldaren.Entity
{
    /// <summary>
    /// What kept a floor panel's fastener transformation from being made (part 185's floor panel
    /// nailing export and parts 058/171's panel exports test the flags; the bit values are not given
    /// in the files).
    /// </summary>
    [Flags]
    public enum TransformationErrors
    {
        None = 0,
        NoJoist = 1,
        NoParallelTruss = 2,
        PanelHasNormalEdges = 4,
        WidthLengthErrors = 8,
        InvalidJoistTransformation = 16,
        InvalidDeckingTransformation = 32
    }
}
