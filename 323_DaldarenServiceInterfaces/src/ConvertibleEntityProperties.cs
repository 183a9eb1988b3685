using Daldaren.Conversion;
using Daldaren.Materials;
using Daldaren.Geometry;
using Daldaren.EditPoints;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Holds information used to convert between different entity types.
    /// </summary>
    public class ConvertibleEntityProperties
    {
        /// <summary>
        /// The material associated with the entities.
        /// </summary>
        private DesignMaterialSelection material;
        /// <summary>
        /// The number of plies that the resulting entities should have.
        /// </summary>
        private int plies;
        /// <summary>
        /// Can be used to determine what type of end cut the resulting entities may have.
        /// Currently used in input collection from user.
        /// </summary>
        public enum VerticalEndCut { Undefined = -1, Square, DoubleBevel, SingleBevel, Scruffy };
        /// <summary>
        /// The vertical end cut to the left side of the entity.
        /// </summary>
        private VerticalEndCut leftVerticalEndCut = VerticalEndCut.Square;
        /// <summary>
        /// The vertical end cut to the right side of the entity.
        /// </summary>
        private VerticalEndCut rightVerticalEndCut = VerticalEndCut.Square;
        /// <summary>
        /// The bottom height of the wall.
        /// </summary>
        private float bottomHeight = 0.0f;
        /// <summary>
        /// The member entity can be used to fetch relevant information from the original entity type.
        /// </summary>
        private object entityMember = null;

        /// <summary>
        /// The currently assigned design material selection.
        /// </summary>
        public DesignMaterialSelection Material
        {
            get { return material; }
            set { material = value; }
        }

        /// <summary>
        /// The number of plies the resulting entity should have.
        /// </summary>
        public int Plies
        {
            get { return plies; }
            set { plies = value; }
        }

        /// <summary>
        /// The end cut to use on the left side of the portal.
        /// </summary>
        /// <seealso cref="VerticalEndCut"/>
        public VerticalEndCut LeftVerticalEndCut
        {
            get { return leftVerticalEndCut; }
            set { leftVerticalEndCut = value; }
        }

        /// <summary>
        /// The end cut to use on the right side of the portal.
        /// </summary>
        /// <seealso cref="VerticalEndCut"/>
        public VerticalEndCut RightVerticalEndCut
        {
            get { return rightVerticalEndCut; }
            set { rightVerticalEndCut = value; }
        }

        /// <summary>
        /// The bottom height of the wall.
        /// </summary>
        public float BottomHeight
        {
            get { return bottomHeight; }
            set { bottomHeight = value; }
        }

        /// <summary>
        /// The member entity can be used to fetch relevant information from the original entity type.
        /// </summary>
        public object EntityMember
        {
            get { return entityMember; }
            set { entityMember = value; }
        }
    }
}
