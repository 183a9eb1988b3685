/*
 * A stud tie wall component that can be distributed on wall break and merge and is flagged when
 * system-generated.
 */
using Daldaren.ConstructionXML.WallData;
using Daldaren.ServiceInterfaces;


namespace Daldaren.Entity
{ 
    public interface IStudTieComponent : IWoodWallComponent,IDistributableOnWoodWallBreak,IDistributableOnWoodWallMerge
    {
        bool SystemGenerated { get; }
    }
}
