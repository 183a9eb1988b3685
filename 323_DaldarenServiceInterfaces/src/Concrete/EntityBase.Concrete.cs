using System;
using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    public partial class BribeLio
    {
        /// <summary>
        /// The display properties of the type, made from the settings of the level's job.
        /// </summary>
        public TProperties CreatePropertiesType<TProperties>()
        {
            return ContainingJob.CreatePropertiesType<TProperties>();
        }

        public object CreatePropertiesFromType(Type propertiesType)
        {
            return ContainingJob.CreatePropertiesFromType(propertiesType);
        }
    }

    public partial interface IJob
    {
        /// <summary>Tells the job that the entity changed, and how (part 210).</summary>
        void EntityChanged(IEntity entity, EntityChangeType changeType);
    }

    public partial interface IModify
    {
        bool Cut();

        bool AssignToLevel(BribeLio level);

        /// <summary>Raises the entity by the distance; false when it can't be.</summary>
        bool Elevate(float distance);
    }

    public abstract partial class BaseCommand
    {
        public virtual bool MouseMove(UserInput info)
        {
            return false;
        }

        public virtual bool InputEvent(UserInput info)
        {
            return false;
        }
    }
}

namespace Daldaren.Entity
{
    using Daldaren.ServiceInterfaces;

    public partial interface ILabel
    {
        /// <summary>The label's switch and colour masks (its kind's label line).</summary>
        Mask Mask { get; set; }

        Mask ColorMask { get; set; }

        /// <summary>A copy of the label for another entity (the entity's copy).</summary>
        ILabel CreateCopy(IEntityLabel owner);

        /// <summary>Places the label at its entity's default label location.</summary>
        void CreateLocation();

        /// <summary>Moves the label with its entity.</summary>
        void TransformLocation(ITransform transform);

        /// <summary>Puts the label's anchor back on its entity after the entity's outline changed.</summary>
        void UpdateAnchor();
    }
}

namespace Daldaren.ServiceInterfaces
{
    using Daldaren.Shared.DisplayProperties;

    public partial interface ILabelManager
    {
        /// <summary>A new label of the entity, made from the label settings given.</summary>
        Daldaren.Entity.ILabel NewInstance(DisplayLabelSettingsBase labelSettings, IEntityLabel entity);

        /// <summary>A new label of the entity, made from the label settings given (part 088 holds them by their contract).</summary>
        Daldaren.Entity.ILabel NewInstance(ILabelSettings labelSettings, IEntityLabel entity);

        /// <summary>The label text the template gives the entity, and its place in the label sequence.</summary>
        string ParseLabel(IEntityLabel entity, string internalTemplate, out int index);

        void SetLabelText(IEntityLabel entity, string text, int index);

        /// <summary>Parses the template for the entity and sets the text it gives.</summary>
        void ParseAndSetLabel(IEntityLabel entity, string internalTemplate);
    }
}
