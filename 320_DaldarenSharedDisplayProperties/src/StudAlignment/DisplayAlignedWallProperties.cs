namespace Daldaren.Shared.DisplayProperties.StudAlignment
{
    using System;
    using DisplayProperties.Grouping;

    /// <summary>
    /// The properties of the aligned walls to be added, in the property grid: the level they go on.
    /// </summary>
    [Serializable]
    public class DisplayAlignedWallProperties : DisplayGroupedEntityProperties
    {
        public DisplayAlignedWallProperties(AlignedWallProperties properties)
            : base(properties)
        {
        }

        public string Level
        {
            get { return ((AlignedWallProperties)ContainedEntityProps).Level; }
            set { ((AlignedWallProperties)ContainedEntityProps).Level = value; }
        }
    }
}
