using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A wood wall's automatic brickwork: whether it is laid, how high it reaches, and the size
    /// of its bricks and mortar joints.
    /// </summary>
    [Serializable]
    public sealed class AutoBrickworkProperties
    {
        /// <summary>What the brickwork's top is measured from: the wall's own top, or the level
        /// height of its parent wall's level.</summary>
        public enum HeightType
        {
            WALL_HEIGHT,
            PARENTWALL_HEIGHT
        }

        /// <summary>The size of a brick and of the mortar joint beside it.</summary>
        [Serializable]
        public sealed class BrickSizeProperties
        {
            public float BrickLength { get; set; }

            public float BrickWidth { get; set; }

            public float MortarWidth { get; set; }
        }

        public bool AutoBrick { get; set; }

        public HeightType Height { get; set; }

        /// <summary>How far the brickwork's top stays below the height it is measured to.</summary>
        public float HeightOffset { get; set; }

        public BrickSizeProperties BrickSizeProps { get; set; } = new BrickSizeProperties();
    }
}
