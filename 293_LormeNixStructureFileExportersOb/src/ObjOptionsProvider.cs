/*
 * Holds the export scale, which defaults to 1. A zero or near-zero scale is rejected with an
 * ArgumentException when the object is constructed.
 */
using System;

namespace LormeNix.Structure.FileExporters.ObjExporter
{
    public sealed class ObjOptionsProvider
    {
        internal float Scale { get; private set; } = 1f;

        public ObjOptionsProvider(float scale = 1f)
        {
            if (Math.Abs(scale) < float.Epsilon)
                throw new ArgumentException(nameof(scale));

            Scale = scale;
        }
    }
}
