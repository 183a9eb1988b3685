// The size a view saves its picture at (written from part 020's views; no part declares it).
namespace Daldaren.Interfaces
{
    public enum ImageSize
    {
        /// <summary>The usual resolution (1024 pixels along the longer side).</summary>
        Normal,
        /// <summary>The largest resolution (4800 pixels along the longer side).</summary>
        Max
    }
}
