using System.Collections.Generic;

namespace Daldaren.Shared
{
    // The mask names and helpers part 204's wall reads.
    public partial struct Mask
    {
        /// <summary>No switch (None, under the names part 204 reads).</summary>
        public static readonly Mask Off = Zero;

        public static readonly Mask kMaskNone = Zero;

        /// <summary>The switches of all the masks.</summary>
        public static Mask OrAll(IEnumerable<Mask> masks)
        {
            Mask result = Zero;
            if (masks != null)
            {
                foreach (Mask mask in masks)
                    result = result | mask;
            }
            return result;
        }

        /// <summary>The part of the mask that names the entity's own lines (Types.LocalMask: the whole mask).</summary>
        public Mask LocalMask()
        {
            return Daldaren.ServiceInterfaces.Types.LocalMask(this);
        }
    }
}
