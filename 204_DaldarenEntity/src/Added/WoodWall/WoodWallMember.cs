using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// A framing member of a wood wall (stud, plate, block, header ply, ...) on the common wall
    /// member: made under the component that holds it (the member factory), copied, or loaded.
    /// So far its making, copying and the wall that holds it; its settings, fabrication depth and
    /// thinning come with its settings type (<c>WallMemberProperties</c>).
    /// </summary>
    [Serializable]
    public partial class WoodWallMember : CommonWallMember, IWoodWallMember
    {
        protected WoodWallMember()
        {
        }

        public WoodWallMember(IEntityParent parent)
            : base(parent)
        {
        }

        public WoodWallMember(WoodWallMember memberToCopy)
            : base(memberToCopy)
        {
        }

        protected WoodWallMember(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>The wall the member stands in, through the components that hold it.</summary>
        public IInteractiveWoodWall ContainingWall
        {
            get { return FindParent<IInteractiveWoodWall>(); }
        }

        public override IEntity CreateCopy()
        {
            return new WoodWallMember(this);
        }
    }
}
