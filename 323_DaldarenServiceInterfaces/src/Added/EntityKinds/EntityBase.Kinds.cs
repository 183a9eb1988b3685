using System;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.Settings;

// What the entity kinds (parts 192, 199) take from the entity base: drawing, the mask enums, the
// modes and the copy.
namespace Daldaren.ServiceInterfaces
{
    public abstract partial class EntityBase : ICloneable, ISupportedModes
    {
        /// <summary>
        /// Registers the entity's line enumeration and its default colours with the mask registry;
        /// false when it has none.
        /// </summary>
        public abstract bool RegisterLocalMaskEnums();

        /// <summary>
        /// The entity drawn for a kind of view; the base draws nothing.
        /// </summary>
        public virtual DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            return new DrawingBuffer();
        }

        /// <summary>
        /// The views the entity is not drawn in; the base is drawn in all.
        /// </summary>
        public virtual ViewType ViewsNotValidForDrawing
        {
            get { return 0; }
        }

        public virtual UserMode SupportedUserModes
        {
            get { return UserMode.AllUserModesSupported; }
        }

        public virtual InputMode SupportedInputModes
        {
            get { return InputMode.AllInputModesSupported; }
        }

        /// <summary>
        /// A shallow copy of the entity under a new identity.
        /// </summary>
        public virtual object Clone()
        {
            EntityBase copy = (EntityBase)MemberwiseClone();
            copy.ID = Guid.NewGuid();
            return copy;
        }
    }
}
