using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The id an outside system (a manufacturer, by its mapping code) gives a material.
    /// </summary>
    public class ExternalMaterialMapping
    {
        private readonly Guid _id;
        private readonly Guid _externalMappingCode;
        private readonly string _externalMappingId;
        private readonly Guid _materialId;
        private readonly int _materialDbId;

        public Guid Id => _id;
        public Guid ExternalMappingCode => _externalMappingCode;
        public string ExternalMappingId => _externalMappingId;
        public Guid MaterialId => _materialId;
        public int MaterialDbId => _materialDbId;

        public ExternalMaterialMapping(Guid id, Guid externalMappingCode, string externalMappingId, Guid materialId, int materialDbId)
        {
            _id = id;
            _externalMappingCode = externalMappingCode;
            _externalMappingId = externalMappingId;
            _materialId = materialId;
            _materialDbId = materialDbId;
        }
    }
}
