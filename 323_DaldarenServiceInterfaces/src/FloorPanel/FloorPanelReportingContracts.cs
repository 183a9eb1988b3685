using System;
using System.Collections.Generic;
using Daldaren.Geometry;

// What the framing model (part 185) and the reports (part 186) read of a floor panel and of its
// decking region. Written from their callers, with only the members called.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IFloorPanel
    {
        /// <summary>The panel's outline in plan.</summary>
        PolygonN Polygon { get; }

        /// <summary>The weight of the panel with all it holds (a force; part 185 turns it into a mass).</summary>
        float PanelWeight { get; }

        /// <summary>The area of the panel's outline, as the reports give it.</summary>
        float ReportablePanelArea { get; }

        /// <summary>The entities the reports list for the panel: what it holds, with its decking sheets.</summary>
        IEnumerable<IEntity> ReportableEntities { get; }

        /// <summary>The panel's decking region (the container of its decking sheets); null before one is set.</summary>
        IEntityContainer DeckingRegion { get; }

        /// <summary>Whether the sheet lies in one of the panel's decking regions.</summary>
        bool IsMyDeckingSheet(Daldaren.Entity.IFloorDeckingSheet sheet);
    }
}

namespace Daldaren.Entity
{
    using Daldaren.ServiceInterfaces;

    /// <summary>
    /// A decking region of a floor (a floor panel's decking): the container of its decking sheets,
    /// laid within its outline in plan.
    /// </summary>
    [Serializable]
    public partial class FloorDeckingContainer : EntityParentBase, IEntityContainer, IFloorSheathing
    {
        [NonSerialized]
        private EntityCollection internalEntities = new EntityCollection();

        public override EntityCollection InternalEntities
        {
            get { return internalEntities ?? (internalEntities = new EntityCollection()); }
        }

        public override string EntityName => EntityTypeName;

        public override string EntityTypeName => "Floor Decking";
    }

    /// <summary>A sheet of decking (a floor's decking sheets are of this kind).</summary>
    public partial interface IDeckingSheet : IEntity
    {
    }

    /// <summary>A joist of a floor as an entity (the add-in reads it as IAddinFloorJoist).</summary>
    public interface IFloorJoist : IAddinFloorJoist
    {
    }

    /// <summary>A floor's sheathing: a decking region of its panels.</summary>
    public interface IFloorSheathing : IEntity
    {
    }

    /// <summary>
    /// A special floor sheathing region (the "Special Floor Sheathing" entity kind): sheathing laid
    /// apart from the floor's normal decking, whose sheets still belong to the floor panel they are
    /// associated with (part 171 writes them with that panel).
    /// </summary>
    public interface ISpecialFloorSheathing : IFloorSheathing
    {
    }
}
