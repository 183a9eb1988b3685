using Daldaren.Shared.DisplayProperties.Wall.Blocking;

namespace Daldaren.Shared.DisplayProperties
{
    // The wall's stud settings are kept and compared as settings (PropertiesBase) like the
    // wall's other settings: an option's state holds them (part 204's critical studs), and a
    // wall component's settings of any kind are passed as PropertiesBase.
    public sealed partial class AutoStudProperties
    {
        /// <summary>The settings of a new wall (as New gives them), before a stored one is read.</summary>
        public override void InitializeDefaultValues()
        {
            PliesUDL = CriticalStudProperties.CriticalStudPlies.One;
            PlyUnderBeampocket = CriticalStudProperties.CriticalStudPlies.StandardPliesRule;
            PlyUnderGirder = CriticalStudProperties.CriticalStudPlies.StandardPliesRule;
            PlyUnderTruss = CriticalStudProperties.CriticalStudPlies.One;
            PlyUnderLoadTransferStud = CriticalStudProperties.CriticalStudPlies.StandardPliesRule;
            PlyUnderManualStud = CriticalStudProperties.CriticalStudPlies.One;
            PlyUnderOpening = CriticalStudProperties.CriticalStudPlies.None;
            NailingStudPly = 1;
            JoiningStudPly = 1;
            EdgeStudPly = 1;
            CreateCriticalCrippleDirectLoad = true;
            CreateCriticalCrippleIndirectLoad = true;
        }
    }

    public sealed partial class CriticalStudProperties
    {
        /// <summary>A one-ply critical stud (as New gives it), before a stored one is read.</summary>
        public override void InitializeDefaultValues()
        {
            Plies = 1;
            Type = Daldaren.Member.MemberType.CriticalStud;
        }
    }

    public partial class JunctionProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        /// <summary>A junction's settings start empty (no template, materials or plies chosen).</summary>
        public override void InitializeDefaultValues()
        {
        }
    }

    public partial class OpeningAssemblyProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        /// <summary>A new opening's settings (as the constructor gives them), before a stored one is read.</summary>
        public override void InitializeDefaultValues()
        {
            IncludeHeader = true;
            WallHeaderProperties = HeaderProperties.NewInstance();
            TrenchingProps = new OpeningTrenchingProperties();
            FillerBottomMultiPlyMaterialMap = new MultiPlyMaterialMap();
            SillMultiPlyMaterialMap = new MultiPlyMaterialMap();
            OpeningStrapBlockingProperties = new OpeningStrapBlockingProperties();
            SideBlockingProperties = new OpeningSideBlockingProperties();
        }
    }
}
