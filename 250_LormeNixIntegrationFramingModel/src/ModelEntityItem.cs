using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using LormeNix.FabricatedItems;
using LormeNix.Defaults;

using LormeNix.Geometry;

using LormeNix.TrussBase;

using LormeNix.Materials.Common;

namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Base for walls, roof planes and trusses: holds the item's own member pieces, its sub-items
    /// in Parts, attachments, connections and holes.
    /// </summary>
    [Serializable()]
    public class ModelEntityItem : EntityItem, IModelEntityItem
    {
        private bool _designByOthers = false;

        /// <summary>
        /// This one list backs both MemberPieces and MemberPieceList, so adding through
        /// MemberPieceList shows up in MemberPieces.
        /// </summary>
        private List<IMemberPiece> _pieces = new List<IMemberPiece>();

        private List<IAttachable> _attachableObjects = new List<IAttachable>();

        private SimpleDesignStatus _simpleDesignStatus = SimpleDesignStatus.None;

        private TrussType.FabricatedType _fabricatedType = TrussType.FabricatedType.FieldFramed;

        private List<ConnectionDetails> _connectingEntities = new List<ConnectionDetails>();

        private IEnumerable<IMemberHole> _memberHoles = new List<IMemberHole>();

        public ModelEntityItem()
        {
            // Parts starts as an empty list so GetAllPieces can walk sub-items without a null
            // check.
            this.Parts = new List<IEntityItem>();
        }

        public IEnumerable<IMemberPiece> MemberPieces
        {
            get { return this._pieces; }
        }

        public Guid ApplicationCategoryId
        {
            get;
            set;
        }

        /// <summary>
        /// The simple design status.
        /// </summary>
        public SimpleDesignStatus SimpleDesignStatus
        {
            get { return this._simpleDesignStatus; }
            set { this._simpleDesignStatus = value; }
        }

        /// <summary>
        /// The Fabricated Type.
        /// </summary>
        public TrussType.FabricatedType FabricatedType
        {
            get { return this._fabricatedType; }
            set { this._fabricatedType = value; }
        }

        public List<ConnectionDetails> ConnectingEntities
        {
            get { return this._connectingEntities; }
            set { this._connectingEntities = value; }
        }

        public IEnumerable<IMemberHole> MemberHoles
        {
            get
            {
                return this._memberHoles;
            }
            set
            {
                this._memberHoles = value;
            }
        }

        /// <summary>
        /// If True, this item is to be designed by others.
        /// </summary>
        public bool DesignByOthers
        {
            get
            {
                return this._designByOthers;
            }
            set
            {
                this._designByOthers = value;
            }
        }

        public IList<IEntityItem> SubitemList
        {
            get
            {
                return this.Parts;
            }
        }

        public IList<IMemberPiece> MemberPieceList
        {
            get
            {
                return this._pieces;
            }
        }

        /// <summary>
        /// The interface gets a read-only view of the same list that the public AttachedObjects
        /// exposes.
        /// </summary>
        IEnumerable<IAttachable> IModelEntityItem.AttachedObjects
        {
            get
            {
                return this._attachableObjects;
            }
        }
     
        // Use list as workaround for serialization problem
        public IList<IAttachable> AttachedObjects
        {
            get
            {
                return this._attachableObjects;
            }
        }

        /// <summary>
        /// Returns all member pieces belong to this item and to its subitems.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IPiece> GetAllPieces()
        {
            // Collects this item's own pieces first, then each sub-item's pieces depth-first in
            // Parts order. An item with no pieces and no parts gives an empty list, never null.
            List<IPiece> alist = new List<IPiece>();
            alist.AddRange(this.GetPieces());
            foreach (IEntityItem ii in this.Parts)
            {
                // Recursive: each sub-item returns its own pieces and those of its sub-items.
                alist.AddRange(ii.GetAllPieces());
            }
            return alist;

        } // end of GetAllPieces

        /// <summary>
        /// Returns the member pieces belong to this entity item.
        /// </summary>
        /// <returns>The member pieces of this entity item. Will not be null.</returns>
        public override IEnumerable<IPiece> GetPieces()
        {
            // Cast gives a lazy view over the live list, so pieces added after this call still
            // show up when it is enumerated.
            return this._pieces.Cast<IPiece>();
        }

        /// <summary>
        /// The id of the fabricated item this model entity is: its own id.
        /// </summary>
        public Guid ItemId
        {
            get { return ID; }
        }
    }
}
