using System;

// Floor truss detail settings that part 006 reads and part 328's type map puts in
// PropertiesFloorContainer, which no part holds: a load support's detail, the step detail of files
// before step details were made one a side, and the key detail as its grid shows it.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a load support detail: the load source the truss carries there. The detail is
    /// not modeled in the truss. Interned.
    /// </summary>
    [Serializable]
    public class LoadSupportDetailProperties : InternedDetailProperties<LoadSupportDetailProperties>
    {
        private Guid loadSourceId;

        protected override object[] Values => new object[] { loadSourceId };

        public Guid LoadSourceId => loadSourceId;

        public override void InitializeDefaultValues()
        {
            loadSourceId = Guid.Empty;
        }
    }

    /// <summary>
    /// A top chord step detail as older files hold it: one detail for both sides of the step. A file
    /// loaded splits it into a step detail a side.
    /// </summary>
    [Serializable]
    public class LegacyTopChordStepDetailProperties : InternedDetailProperties<LegacyTopChordStepDetailProperties>
    {
        private TopChordStepFloorDetailProperties leftProps;
        private TopChordStepFloorDetailProperties rightProps;

        protected override object[] Values => new object[] { leftProps, rightProps };

        public override void InitializeDefaultValues()
        {
            leftProps = TopChordStepFloorDetailProperties.New();
            rightProps = TopChordStepFloorDetailProperties.New();
        }

        /// <summary>
        /// The settings of the step's left or right side.
        /// </summary>
        public TopChordStepFloorDetailProperties GetTopChordStepFloorDetailProperties(bool left)
        {
            return left ? leftProps : rightProps;
        }
    }

    /// <summary>
    /// A key detail's settings as its grid shows them.
    /// </summary>
    public class DisplayKeyDetailProperties
    {
        /// <summary>
        /// The most short end verticals the grid takes in a key's bottom chord end.
        /// </summary>
        public const int MaximumShortEndVerticals = 4;

        public DisplayKeyDetailProperties(KeyDetailProperties properties)
        {
            Properties = properties;
        }

        public KeyDetailProperties Properties { get; }
    }
}
