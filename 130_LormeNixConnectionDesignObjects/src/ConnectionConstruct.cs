using System;
using LormeNix.ConnectionDesign.Interfaces;
using System.Collections.Generic;
using System.Drawing;
using LormeNix.EntityTypes;
using LormeNix.Geometry.Utilities;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Defines a connection construct object
    /// </summary>
    [Serializable]
    public class ConnectionConstruct : IConnectionConstruct, IComparable
    {
        #region Fields

        /// <summary>
        /// A new ID is generated for every instance, so two freshly built constructs are never
        /// Equal until one takes the other's ID.
        /// </summary>
        Guid _id = Guid.NewGuid();
        string _constructName;
        string _description;
        ConstructSupportType _supportType;
        Image _image;
        EntityMemberTypeListGuidMap _entityTypeIDsAndMembersTable;
        DataMaterialType _materialTypes;

        #endregion

        #region Constructor

        /// <summary>
        /// Connection Construct constructor
        /// </summary>
        public ConnectionConstruct()
        {
            _constructName = string.Empty;
            _description = string.Empty;
            _supportType = ConstructSupportType.None;
            _image = null;
            _entityTypeIDsAndMembersTable = new EntityMemberTypeListGuidMap();
            // The zero value of the DataMaterialType enum, meaning no material set.
            _materialTypes = default(DataMaterialType);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connectionConstruct"></param>
        public ConnectionConstruct(ConnectionConstruct connectionConstruct)
            : this()
        {
            Copy(connectionConstruct);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the construct id
        /// </summary>
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Gets the entity type IDs that are assoicated with this construct.
        /// </summary>
        public List<Guid> EntityTypes
        {
            // Returns the map's live list, so changes made through it change this construct.
            get { return _entityTypeIDsAndMembersTable.EntityTypeIDList; }
        }

        /// <summary>
        /// Gets or set the name of this connection construct.
        /// </summary>
        public string ConstructName
        {
            get { return _constructName; }
            set { _constructName = value; }
        }

        /// <summary>
        /// Gets or set the description of this connection construct.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Gets or sets what type of support that this connection construct provides.
        /// </summary>
        public ConstructSupportType SupportType
        {
            get { return _supportType; }
            set { _supportType = value; }
        }

        /// <summary>
        /// Gets or set the construct's display image.
        /// </summary>
        public Image Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// Gets or sets Identified object containing Entity MemberTypes Lists..
        /// </summary>
        public EntityMemberTypeListGuidMap EntityTypeIDsAndMembersTable
        {
            get { return _entityTypeIDsAndMembersTable; }
            set { _entityTypeIDsAndMembersTable = value; }
        }

        /// <summary>
        /// Gets or sets material type
        /// </summary>
        public DataMaterialType MaterialTypes
        {
            get { return _materialTypes; }
            set { _materialTypes = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determine of two objects of this type are equal
        /// </summary>
        /// <param name="obj">the other object of this type</param>
        /// <returns>a boolean indicating whether obj equals this instance</returns>
        public override bool Equals(object obj)
        {
            bool equal = false;
            if (obj is ConnectionConstruct)
            {
                ConnectionConstruct connectionConstruct = obj as ConnectionConstruct;
                // Images are compared by format, size and flags only (see AreSame), so two
                // different pictures with the same shape still count as equal.
                equal = (_id == connectionConstruct._id) && (_constructName == connectionConstruct._constructName) &&
                        (_description == connectionConstruct._description) && (_supportType == connectionConstruct._supportType) &&
                        (_materialTypes == connectionConstruct._materialTypes) && AreSame(_image, connectionConstruct._image);
                if (equal)
                {
                    // The entity type ID lists are compared ignoring order, then the flattened
                    // member lists the same way.
                    if ((_entityTypeIDsAndMembersTable != null) && (connectionConstruct._entityTypeIDsAndMembersTable != null))
                    {
                        List<Guid> myGuids = new List<Guid>(_entityTypeIDsAndMembersTable.EntityTypeIDList);
                        List<Guid> otherGuids = new List<Guid>(connectionConstruct._entityTypeIDsAndMembersTable.EntityTypeIDList);
                        if (myGuids.Count != otherGuids.Count)
                        {
                            equal = false;
                        }
                        else
                        {
                            // Copies of the maps' lists are sorted, so the stored entity type IDs
                            // keep their order.
                            myGuids.Sort();
                            otherGuids.Sort();
                            for (int i = 0; i < myGuids.Count; i++)
                            {
                                if (myGuids[i] != otherGuids[i])
                                {
                                    equal = false;
                                    break;
                                }
                            }
                            if (equal)
                            {
                                // GetAllEntityTypeMembers drops duplicates, so maps that differ
                                // only in repeated members compare equal.
                                List<EntityTypeMember> myMembers = _entityTypeIDsAndMembersTable.GetAllEntityTypeMembers();
                                List<EntityTypeMember> otherMembers = connectionConstruct._entityTypeIDsAndMembersTable.GetAllEntityTypeMembers();
                                if (myMembers.Count != otherMembers.Count)
                                {
                                    equal = false;
                                }
                                else
                                {
                                    // Sorting members needs EntityTypeMember to be comparable;
                                    // otherwise List.Sort throws InvalidOperationException.
                                    myMembers.Sort();
                                    otherMembers.Sort();
                                    for (int i = 0; i < myMembers.Count; i++)
                                    {
                                        if (myMembers[i] != otherMembers[i])
                                        {
                                            equal = false;
                                            break;
                                        }
                                    }

                                }
                            }
                        }
                    }
                    else if ((_entityTypeIDsAndMembersTable == null && connectionConstruct._entityTypeIDsAndMembersTable != null) ||
                             (_entityTypeIDsAndMembersTable != null && connectionConstruct._entityTypeIDsAndMembersTable == null))
                    {
                        equal = false;
                    }
                }
            }
            return equal;
        }

        /// <summary>
        /// Two nulls count as the same, and a null never matches a non-null image.
        /// </summary>
        private bool AreSame(Image image1, Image image2)
        {
            if (image1 == null || image2 == null)
                return image1 == image2;

            return image1.RawFormat.Guid == image2.RawFormat.Guid
                && image1.PixelFormat == image2.PixelFormat
                && image1.Flags == image2.Flags
                && image1.Height == image2.Height
                && image1.Width == image2.Width;
        }

        /// <summary>
        /// Compare to objects of this type
        /// </summary>
        /// <param name="obj">the other object of this type</param>
        /// <returns>negative 1 if this instance is less than obj, 
        /// zero if this instance is equal to obj, and 1 if this instance is greater than obj.</returns>
        public int CompareTo(object obj)
        {
            // Every instance compares as equal, so sorting by this comparison leaves order
            // unchanged.
            return 0;
        }

        /// <summary>
        /// Get an integer suitable for use as a key in a hash table
        /// </summary>
        /// <returns>the key as an integer</returns>
        public override int GetHashCode()
        {
            // Based on the ID, which Equals requires to match, so equal objects hash alike.
            return _id.GetHashCode();
        }

        /// <summary>
        /// Copies a ConnectionConstruct to another in this ConnectionConstructCollection
        /// </summary>
        /// <param name="from">the ConnectionConstruct to copy</param>
        public void Copy(ConnectionConstruct from)
        {
            if (from != null && this != from)
            {
                _id = from.ID;
                _constructName = from.ConstructName;
                _description = from.Description;
                // The image is shared by reference, not duplicated.
                _image = from.Image;
                _supportType = from.SupportType;
                // Entity types are copied into this object's own map, so later changes to the
                // source map do not show here. If the map was set to null this call throws.
                _entityTypeIDsAndMembersTable.Copy(from.EntityTypeIDsAndMembersTable);
                _materialTypes = from.MaterialTypes;
            }
        }

        /// <summary>
        /// Create a new instance of this object with different memory references
        /// </summary>
        /// <returns>a ConnectionConstruct copy of this object</returns>
        public object Clone()
        {
            // Shallow: the clone shares the image and the entity type map with this instance, so
            // changing the map in one changes both.
            return this.MemberwiseClone();
        }

        #endregion
    }
}
