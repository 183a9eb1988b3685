/*
 * Holds one hanger load: a magnitude, its position, DOL, direction, a reaction modifier and an
 * integer ID, all optional.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class HangerLoad 
    {
        public float? Load { get; set; }

        public float? LoadX { get; set; }

        public float? DOL { get; set; }

        public LoadDirection? Dir { get; set; }

        public int? ReactionModFactor { get; set; }

        public int? ID { get; set; }

        public HangerLoad()
        {
        }

        /// <summary>
        /// Parameter dol is stored in DOL; every other argument maps to its property with the same
        /// name.
        /// </summary>
        public HangerLoad(float? load, float? loadX, float? dol, LoadDirection? dir, int? reactionModFactor, int? id)
        {
            Load = load;
            LoadX = loadX;
            DOL = dol;
            Dir = dir;
            ReactionModFactor = reactionModFactor;
            ID = id;
        }
    }
}
