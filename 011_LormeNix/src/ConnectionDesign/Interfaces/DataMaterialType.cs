/*
 * Combinable bit flags for material types. The low flags name support materials; AllTypes joins
 * the first nine into 0x2FF. The later flags from NonWood upward are separate bits outside
 * AllTypes, so a test against AllTypes does not cover them.
 */
using System;

namespace LormeNix.ConnectionDesign.Interfaces
{
    [Flags]
    public enum DataMaterialType
    {
        Undefined = 0x00,
        Timber = 0x01,
        Steel = 0x02,
        Brick = 0x04,
        Concrete = 0x08,
        BlockLow = 0x10,
        BlockMed = 0x20,
        BlockHigh = 0x40,
        IJoist = 0x80,
        UnknownNailerSupport = 0x200,
        /// <summary>
        /// AllTypes works out to 0xFF | 0x200 = 0x2FF, so none of the flags declared below it are
        /// part of it.
        /// </summary>
        AllTypes = Timber | Steel | Brick | Concrete | BlockLow | BlockMed | BlockHigh | IJoist | UnknownNailerSupport,
        NonWood = 0x400,
        Oriented = 0x800,
        pSL = 0x1000,
        pBA = 0x2000,
        PosiStrut = 0x4000,
        Regular = 0x8000,
        HDWood = 0x10000,
        Optional = 0x20000,
        Custom = 0x40000,
        StickBuilt = 0x80000,
        // Read by part 108 (connection design of a truss's hangers).
        Chord = 0x100000,
        Web = 0x200000,
        Factor = 0x400000,
        EngineeredWoodProduct = 0x800000,
    }
}
