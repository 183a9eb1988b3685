using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>A wood wall is auto dimensioned (its class, WoodWall, is an IAutoDimensionable; part
    /// 186's production report asks the dimension manager for a wall's complete auto dimension).</summary>
    public partial interface IWoodWall : IAutoDimensionable
    {
    }
}
