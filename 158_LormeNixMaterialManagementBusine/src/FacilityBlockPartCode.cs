using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// What a facility part code is given for: a material at a stock length and its usage.
    /// </summary>
    [Serializable]
    public class FacilityBlockPartCode : IFacilityBlockPartCode
    {
        private readonly Guid _materialsId;
        private readonly Usage _stockLengthUsage;
        private readonly float _stockLength;

        public FacilityBlockPartCode(Guid materialsId, Usage stockLengthUsage, float stockLength)
        {
            _materialsId = materialsId;
            _stockLengthUsage = stockLengthUsage;
            _stockLength = stockLength;
        }

        public Guid MaterialId => _materialsId;

        public Usage StockLengthUsage => _stockLengthUsage;

        public float StockLength => _stockLength;
    }
}
