/*
 * Carries consider-list data that is read back when old member settings are deserialized; the
 * shown code reads only id, name, applicationCategoryID and materialDefs.
 */
using System;
using System.Collections.Generic;

namespace Daldaren.SuiteHelpers
{
#pragma warning disable CS0169 // The field is never used
    [Serializable]
    internal class SuiteConsiderListDefinition
    {// mirrors the legacy APIs AnonymousConsiderList
        public readonly Guid id;
        public readonly string name;
        private readonly string description;
        private readonly string note;
        public readonly Guid applicationCategoryID;
        /// <summary>
        /// Each entry supplies a material id, which OnDeserialized of
        /// SuiteMemberLumberSettingDefinition resolves through the data map.
        /// </summary>
        public readonly List<SuiteMaterialDefinition> materialDefs;
        private readonly Guid materialCostCategoryId;
    }
#pragma warning restore CS0169 // The field is never used
}
