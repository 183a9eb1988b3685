using System.Collections.Generic;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// A part of a wood wall component that holds members of its own (a row of plates in the plates
    /// component): the component draws, weighs and sorts it with its members.
    /// </summary>
    public interface IWoodWallSubComponent
    {
        Region2DCollection Regions { get; }

        EntityCollection InternalEntities { get; }
    }

    /// <summary>
    /// The base of a wood wall component's parts (a plate row): a component held by another, which
    /// it takes its kind, order and breaking from and hands its material changes to; its members
    /// may be drawn with colours and switches of their own (a row marks its loose members).
    /// </summary>
    public abstract class WoodWallSubComponent : WoodWallComponentEntity, IWoodWallSubComponent
    {
        protected WoodWallSubComponent()
        {
        }

        protected WoodWallSubComponent(WoodWallSubComponent toCopy) : base(toCopy)
        {
        }

        /// <summary>Takes out the part's members (and those of its own parts), keeping the parts
        /// and its material layers, as the holding component does when it rebuilds.</summary>
        public void ClearMembers()
        {
            ClearMembers(false);
        }

        /// <summary>The component that holds this part.</summary>
        public WoodWallComponentEntity ParentWallComponent
        {
            get { return Parent as WoodWallComponentEntity; }
        }

        public override int SortValue
        {
            get { return ParentWallComponent?.SortValue ?? 0; }
        }

        public override bool CanBeBroken
        {
            get { return ParentWallComponent != null && ParentWallComponent.CanBeBroken; }
        }

        public override bool CanBeAutoBroken
        {
            get { return ParentWallComponent != null && ParentWallComponent.CanBeAutoBroken; }
        }

        public override WoodWallComponent ComponentTypeName
        {
            get { return ParentWallComponent.ComponentTypeName; }
        }

        /// <summary>The material is the holding component's setting: the change goes to it.</summary>
        public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
        {
            ParentWallComponent?.ReplaceMaterial(memberType, replacementMaterial);
        }

        /// <summary>The colour the member is drawn in when this part gives it one of its own.</summary>
        public virtual bool GetMemberSpecificColorMask(ViewType viewType, IWoodWallMember member, out Mask mask)
        {
            mask = Mask.Zero;
            return false;
        }

        /// <summary>The switch the member is shown under when this part gives it one of its own.</summary>
        public virtual bool GetMemberSpecificSwitchMask(ViewType viewType, IWoodWallMember member, out Mask mask)
        {
            mask = Mask.Zero;
            return false;
        }

        /// <summary>Draws the part as a component does, then gives each member the colour and switch
        /// this part names for it.</summary>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer buffer = base.GetDrawingBuffer(viewType, args);
            foreach (IWoodWallMember member in EntityEnumerableUtilities.Filter(InternalEntities, false, typeof(IWoodWallMember)))
            {
                Mask colorMask, switchMask;
                bool hasColor = GetMemberSpecificColorMask(viewType, member, out colorMask);
                bool hasSwitch = GetMemberSpecificSwitchMask(viewType, member, out switchMask);
                if (!hasColor && !hasSwitch)
                    continue;
                PrimitiveBuffer drawn = ((EntityBase)member).LastDrawnPrimitives.GetBuffer(viewType);
                if (drawn == null)
                    continue;
                foreach (Primitive primitive in drawn)
                {
                    if (hasColor)
                        primitive.ColorMask = colorMask;
                    if (hasSwitch)
                        primitive.Mask = switchMask;
                }
            }
            return buffer;
        }
    }
}
