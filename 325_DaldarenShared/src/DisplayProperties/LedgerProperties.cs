using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.Shared.DisplayProperties.ObjectJustification;
using LormeNix.DisplayProperties;
using ServiceLevel = Lormenix.Design.ServiceLevel;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Which side of its support a ledger (or a stud tie) is attached to, and how a wood wall's
    /// sheets and strapping are attached: fixed to the wall, nailed, on a ledger board, or
    /// loose. The names from Internal to NOT_ATTACHED are the ones other callers give the same
    /// values; None and Wall, after them, are a wall member's own.
    /// </summary>
    public enum Attachment
    {
        Interior,
        Exterior,
        Attached,
        Loose,
        Nail,
        LedgerBoard,
        // A wall member's attachment (part 204's member settings): none, or fixed to the wall.
        None = 6,
        Wall = 7,
        // Part 204's attachments: a packer below or above (on top of) its plate, a sheet zone's
        // bottom, top, normal and opening attachment, a strip brace on the stud edge, blocking
        // notched out, a shear panel's plank, a bottom plate packer on the bottom plates or on the
        // studs and sheathing, and a material list item built in the shop or in the field.
        Below,
        Top,
        Bottom,
        Normal,
        Opening,
        Edge,
        NotchedOut,
        Plank,
        BottomPlates,
        StudsAndSheathing,
        shopBuilt,
        fieldBuilt,
        // Part 185's and part 186's names: a tensioner fitted in the wall factory is attached; a
        // receptacle attached to a member or free, and a loose member with a toe kick, are
        // attachments of their own (the reports show the first two by name).
        Member = 20,
        Free = 21,
        WithToekick = 22
    }

    /// <summary>
    /// How an elevation offset is measured.
    /// </summary>
    public enum OffsetMethods
    {
    }

    /// <summary>
    /// What an object's elevation is measured from.
    /// </summary>
    public enum ElevationReferenceStyles
    {
        // Part 088's framing sets: from a plane, from the linked entity, or from the knee wall.
        Plane,
        Entity,
        KneeWall
    }

    /// <summary>
    /// How a ledger is input.
    /// </summary>
    public enum LedgerInputType
    {
    }

    /// <summary>
    /// The additional products (specifications of products added to an object).
    /// </summary>
    [Serializable]
    public partial class ProductSpecificationCollection : System.Collections.CollectionBase
    {
    }

    /// <summary>
    /// The settings of a ledger: its material, attachment and justification, elevations and
    /// offsets, support spacings, end cuts of a sloped ledger, service level, scheme and
    /// additional products.
    /// </summary>
    [Serializable]
    public class LedgerProperties : PropertiesBase, IPersist, ISerializable
    {
        /// <summary>
        /// How a sloped ledger's ends are cut.
        /// </summary>
        public enum EndCut
        {
            Custom
        }

        public LedgerProperties()
        {
            InitializeDefaultValues();
        }

        public LedgerProperties(LedgerProperties source) : base(source)
        {
            Material = source.Material;
            IsGenericMaterial = source.IsGenericMaterial;
            HideGenericLabel = source.HideGenericLabel;
            Plies = source.Plies;
            AttachmentType = source.AttachmentType;
            SelectedInputMethod = source.SelectedInputMethod;
            LedgerType = source.LedgerType;
            LedgerEdgeJustification = source.LedgerEdgeJustification;
            ElevationReferenceStyle = source.ElevationReferenceStyle;
            StartElevation = source.StartElevation;
            EndElevation = source.EndElevation;
            OffsetDistance = source.OffsetDistance;
            OffsetMethod = source.OffsetMethod;
            WallDefaultSupportSpacing = source.WallDefaultSupportSpacing;
            BeamDefaultSupportSpacing = source.BeamDefaultSupportSpacing;
            SlopedLedger = source.SlopedLedger;
            StartLocationEndCut = source.StartLocationEndCut;
            EndLocationEndCut = source.EndLocationEndCut;
            ServiceLevel = source.ServiceLevel;
            SchemeUsed = source.SchemeUsed;
            SchemeID = source.SchemeID;
            AdditionalProducts = source.AdditionalProducts;
        }

        private LedgerProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        public DesignMaterialSelection Material { get; set; }

        public bool IsGenericMaterial { get; set; }

        public bool HideGenericLabel { get; set; }

        public int Plies { get; set; }

        public Attachment AttachmentType { get; set; }

        public LedgerInputType SelectedInputMethod { get; set; }

        /// <summary>
        /// How the ledger sits against its support's face.
        /// </summary>
        public MedialPosition LedgerType { get; set; }

        public LateralPosition LedgerEdgeJustification { get; set; }

        public ElevationReferenceStyles ElevationReferenceStyle { get; set; }

        public float StartElevation { get; set; }

        public float EndElevation { get; set; }

        public float OffsetDistance { get; set; }

        public OffsetMethods OffsetMethod { get; set; }

        public float WallDefaultSupportSpacing { get; set; }

        public float BeamDefaultSupportSpacing { get; set; }

        public bool SlopedLedger { get; set; }

        public EndCut StartLocationEndCut { get; set; }

        public EndCut EndLocationEndCut { get; set; }

        public ServiceLevel ServiceLevel { get; set; }

        public string SchemeUsed { get; set; }

        public Guid SchemeID { get; set; }

        public ProductSpecificationCollection AdditionalProducts { get; set; }

        public override void InitializeDefaultValues()
        {
            Material = DesignMaterialSelection.NewInstance(MaterialApplicationCategory.Ledgers, Guid.Empty);
            IsGenericMaterial = false;
            HideGenericLabel = false;
            Plies = 1;
            AttachmentType = Attachment.Interior;
            SchemeUsed = string.Empty;
            SchemeID = Guid.NewGuid();
            AdditionalProducts = new ProductSpecificationCollection();
        }
    }
}
