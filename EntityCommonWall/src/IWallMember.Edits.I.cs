namespace Daldaren.Entity
{
    /// <summary>A wall member is an entity of its wall (part 204's components read the component
    /// that holds it), and can be made anew from its settings after they change.</summary>
    public partial interface IWallMember : Daldaren.ServiceInterfaces.IEntity
    {
        /// <summary>Makes the member's outline anew from its settings; false when it can't be.</summary>
        bool Refabricate();
    }

    public abstract partial class CommonWallMember
    {
        /// <summary>Makes the member anew from its settings (the kinds of member build their outline).</summary>
        public abstract bool Refabricate();
    }
}
