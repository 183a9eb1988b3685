namespace LormeNix.MaterialManagement.BusinessEntities
{
    // The material classes of the older engineering material system that the costing and type
    // tables (ConstantTable) key on: MaterialClassType and MATERIAL_TYPE map to them, and their
    // costing units are looked up by them. This assembly creates none of them and reads none of
    // their members; the tables only name the classes.

    /// <summary>Materials costed by the piece: metal plain steel joists, load bearing walls and floors, secondary truss members.</summary>
    public abstract class EngineeringMaterial { }

    public class TCSPlainMaterial : EngineeringMaterial { }

    public class LoadbearingWallFloor : EngineeringMaterial { }

    public class SecondaryTrussMember : EngineeringMaterial { }

    /// <summary>Connector plates and parts.</summary>
    public class MetalConnectorPlate { }

    /// <summary>Column members: rectangular, round and sawn engineered wood.</summary>
    public class ColumnMember { }

    /// <summary>Engineered wood boards.</summary>
    public abstract class BEWPMaterial { }

    public class VeneererPlywoodMaterial : BEWPMaterial { }

    /// <summary>Engineered wood beams.</summary>
    public abstract class BeamBeveledMaterial { }

    public class GlulamBeam : BeamBeveledMaterial { }

    public class PSLBeam : BeamBeveledMaterial { }

    /// <summary>Engineered wood sills and headers.</summary>
    public abstract class SillHeaderMaterial { }

    public class EwpChannel { }

    /// <summary>Materials not costed by volume: truss connectors, shingles, sheathing and I-joist sheet material.</summary>
    public abstract class StandardMaterial { }

    public class WallSheathing : StandardMaterial { }

    public class IIJoistMaterial : StandardMaterial { }

    public class VolumeBasedMaterial { }

    public class AFMMaterial { }

    /// <summary>Wall studs, shear wall members and light gauge studs and tracks.</summary>
    public abstract class MemberIntersectMaterial { }

    public class StudMember : MemberIntersectMaterial { }

    public class ShearWallMember : MemberIntersectMaterial { }

    public class StandardMember { }

    public class TrussMember { }

    public class TrainingTruss { }

    public class TccJoist { }

    /// <summary>Stair framing.</summary>
    public abstract class LineAssemblyMaterial { }

    /// <summary>Fascia members.</summary>
    public abstract class FaciaMemberMaterial { }
}
