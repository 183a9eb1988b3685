using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    public abstract partial class CommonWall
    {
        /// <summary>
        /// What the program shows about a wall (the wall kinds' UpdateEntityInfo): its kind and
        /// name (the name left out where it is the kind's, as the components give theirs), and in
        /// short its thickness, height and length in the given units.
        /// </summary>
        protected void FillOutEntityInfo(Units units, Daldaren.Interfaces.EntityInfo entityInfo, float thickness)
        {
            string typeName = EntityTypeName;
            string name = EntityName;
            entityInfo.Name = typeName + (name != typeName ? " - " + name : string.Empty);
            entityInfo.ShortInfo = units.InternalToDisplayString(thickness, Units.Type.Distance, true)
                + " x " + units.InternalToDisplayString(TopHeightLocal() - BottomHeightLocal(), Units.Type.Distance, true)
                + " x " + units.InternalToDisplayString(Length, Units.Type.Distance, true);
            entityInfo.Properties = string.Empty;
        }
    }
}
