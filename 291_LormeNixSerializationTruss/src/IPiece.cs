/*
 * Contract that requires a read-only System.Type property named Type.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    public interface IPiece
    {
        Type Type { get; }
    }
}
