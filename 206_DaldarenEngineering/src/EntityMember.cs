using System;
using Daldaren.ServiceInterfaces;
using LormeNix.Engineering.BuildingCode;

namespace Daldaren.Engineering
{
    /// <summary>
    /// What the export writes of one designable solid member: its identity, product, plies, cut
    /// length, kind of member problem, supports and loads, and the building code it is designed to.
    /// </summary>
    public class EntityMember
    {
        private EntityMember()
        {
        }

        public Guid ID { get; private set; }
        public string Label { get; private set; }
        public string EntityType { get; private set; }
        public float Length { get; private set; }
        public int Ply { get; private set; }
        public string ProductID { get; private set; }
        public string ProductName { get; private set; }
        public MemberProblemType MemberType { get; private set; }
        public int SupportCount { get; private set; }
        public int LoadCount { get; private set; }
        public string BuildingCode { get; private set; }

        public static EntityMember CreateEntityMember(IExposesMemberProblemSolid entity, float length, IBuildingCode buildingCode)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");
            IMemberProblem memberProblem = entity.MemberProblem;
            var material = entity.SolidDesignMaterial;
            return new EntityMember
            {
                ID = entity.ID,
                Label = entity.EntityName,
                EntityType = entity.EntityTypeName,
                Length = length,
                Ply = entity.Ply,
                ProductID = material?.SelectedInstanceMaterial?.AlternateID,
                ProductName = material?.SelectedMaterialName,
                MemberType = memberProblem.TypeOfMember,
                SupportCount = memberProblem.GetSupports()?.Length ?? 0,
                LoadCount = memberProblem.GetLoads()?.Length ?? 0,
                BuildingCode = buildingCode?.Name,
            };
        }
    }
}
