using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// Makes the code that consolidates labels of like members (the outlooker fascia's, part 004),
    /// which no part holds: written from that caller on the pattern of the other members' codes (the
    /// material's sort id at the label length), with the way the member is listed after it, so that
    /// members of one material and length listed differently stay apart.
    /// </summary>
    public sealed class MaterialConsolidationCodeHelper
    {
        public static MaterialConsolidationCodeHelper Instance { get; } = new MaterialConsolidationCodeHelper();

        private MaterialConsolidationCodeHelper()
        {
        }

        public string CreateConsolidationCode(IEntity entity, IMaterial product, float length, FabricationType fabricationType)
        {
            return product.GenerateSortID(UnitsFactory.DefaultInstance, length) + fabricationType;
        }
    }
}
