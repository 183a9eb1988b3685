/*
 * Bit flags for connection faces, where combined values are unions: FrontAndBack 0x0c is Front
 * 0x04 plus Back 0x08, and AllFaces is 0x0f.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    [Flags]
    public enum ConnectionFace
    {
        Undefined = 0x00000000,
        Top = 0x00000001,
        Bottom = 0x00000002,
        Front = 0x00000004,
        Back = 0x00000008,
        FrontAndBack = 0x0000000c,
        TopAndBottom = 0x00000003,
        AllFaces = 0x0000000f,
    }
}
