/*
 * Carries material data read back when old member settings are deserialized; the shown code reads
 * only id, which is used to look up inventory materials.
 */
using System;

namespace Daldaren.SuiteHelpers
{
#pragma warning disable CS0169 // The field is never used
    [Serializable]
    internal class SuiteMaterialDefinition
    {
        public readonly Guid id;
        private readonly string name;
        private readonly string description;
        private readonly bool isUserdefined;
        private readonly bool isComposite;
        private readonly bool isObsolete;
    }
#pragma warning restore CS0169 // The field is never used
}
