using System;
using System.Collections.Generic;
using Daldaren.Materials;
using LormeNix.EntityTypes;

namespace Daldaren.Engineering
{
    /// <summary>
    /// The materials an entity's members are designed in, one entry a member type.
    /// </summary>
    public interface IDesignMaterialDefaultsCollection : IEnumerable<DesignMaterialDefaults>
    {
    }

    public class DesignMaterialDefaultsCollection : List<DesignMaterialDefaults>, IDesignMaterialDefaultsCollection
    {
    }

    /// <summary>
    /// The material a member type is designed in: the consider list, the material chosen and its
    /// alternate id, and the analysis settings.
    /// </summary>
    public class DesignMaterialDefaults
    {
        public DesignMaterialDefaults(EntityTypeMember memberType, Guid considerListID, Guid materialID, string alternateID, MaterialAnalysisInfo analysisInfo)
        {
            MemberType = memberType;
            ConsiderListID = considerListID;
            MaterialID = materialID;
            AlternateID = alternateID;
            AnalysisInfo = analysisInfo;
        }

        public EntityTypeMember MemberType { get; }

        public Guid ConsiderListID { get; }

        public Guid MaterialID { get; }

        public string AlternateID { get; }

        public MaterialAnalysisInfo AnalysisInfo { get; }
    }
}
