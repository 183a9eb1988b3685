using System.ComponentModel;
using LormeNix.DisplayProperties;

// A wood wall's common stud settings and its automatic sheathing zone's settings as the grid
// shows them, each a part of the wall's settings display (part 204's wall hands them to
// DisplayWoodWallProperties and shows the sheathing part in its composite). Written from those
// callers.
namespace Daldaren.Shared.DisplayProperties
{
    public class DisplayCommonStudProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayCommonStudProperties(CommonStudProperties properties)
        {
            ContainedProps = properties;
        }

        [Browsable(false)]
        public CommonStudProperties ContainedProps { get; set; }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }

    public class DisplayAutoSheetZoneProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayAutoSheetZoneProperties(AutoSheetZoneProperties properties)
        {
            ContainedProps = properties;
        }

        [Browsable(false)]
        public AutoSheetZoneProperties ContainedProps { get; set; }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
