/*
 * Holds parsed metadata for an odd-size lumber material: the parent lumber id, odd and nominal
 * width and depth, and treatment and camber details. The setters are internal, so only code in
 * this assembly, such as the metadata translator, fills the values.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// Contains metadata about an OddSizeLumber entity.
    /// </summary>
    [Serializable]
    internal class OddSizeLumberMetadata : IMaterialMetadata
    {
        public Guid ParentLumberId { get; internal set; }

        public float OddWidth { get; internal set; }

        public float OddDepth { get; internal set; }

        public float OddNominalWidth { get; internal set; }

        public float OddNominalDepth { get; internal set; }

        public OddSizeTreatmentType TreatmentType { get; internal set; }

        public string TreatmentCode { get; internal set; }

        public bool IsCambered { get; internal set; }

        public float CamberRadius { get; internal set; }
    }
}
