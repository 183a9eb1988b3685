using System;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The material of an item counted by the piece (part 197's holdowns): how many, and the
    /// length of one where it has one (0 for a connector). Part 185 lists it as one piece of its
    /// material.
    /// </summary>
    [Serializable]
    public class ActualQuantityMemberMaterialData : MemberMaterialData
    {
        public int Quantity { get; set; }

        public float length;
    }

    /// <summary>
    /// The material of an item measured by its area (part 204's sheet zones): the area, and
    /// whether the item goes into the material list as well as into the model extract (part 185
    /// lists it as one piece of that area).
    /// </summary>
    [Serializable]
    public class AreaMemberMaterialData : MemberMaterialData
    {
        public float area;

        public bool includeInMaterialList = true;
    }
}
