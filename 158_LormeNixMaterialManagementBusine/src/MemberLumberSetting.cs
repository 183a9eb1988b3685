/*
 * Holds the lumber material settings for one member: its orientation (flat or edge), its entity
 * type member, and two non-serialized links (entity type member option and application category).
 * The fixity, material list and default material are passed to the base MaterialSetting.
 * Orientation, IsFlatOrientation, EntityTypeMember and EntityTypeMemberOption change through the
 * base Set helper with a property name, while ApplicationCategory is a plain assignment. Equality
 * and hashing combine the base result with orientation and entity type member, and Clone copies
 * the two non-serialized fields itself after the base clone.
 */
using System;
using System.Runtime.Serialization;
using MGC = LormeNix.Materials.Common;
using LormeNix.Materials.Common.Truss;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.Manufacturing;
using LormeNix.MaterialManagement.BusinessInterfaces;
using MemberSpecies = LormeNix.MaterialManagement.BusinessInterfaces.IMaterialSpecies;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Utilities.Serialization;
using System.Xml.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces.Mapping;
using LormeNix.Foundation.Utilities;
using LormeNix.MaterialManagement.Manufacturing;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// Contains the lumber material settings for a member
	/// </summary>
	[Serializable]
	[PersistentlySerializable()]
	public class MemberLumberSetting : MaterialSetting
	{
		private OrientationOptionsEnum			_orientation;
        /// <summary>
        /// Marked NonSerialized, so this field and _applicationCategory come back with their
        /// default values after a serialization round trip and must be reassigned by the caller.
        /// </summary>
        [NonSerialized]
        private EntityTypeMemberOption          _entityTypeMemberOption;
        private EntityTypeMember                _entityTypeMember;
        [NonSerialized]
        private IApplicationCategory            _applicationCategory;

		#region Constructors
		
		/// <summary>
		/// Chains through the two-argument constructor, so the result is a MainTruss setting with
		/// empty fixity, no material list, the null material, Edge orientation and no application
		/// category.
		/// </summary>
		public MemberLumberSetting()
            : this(EntityTypeMember.MainTruss, null)
		{

		}
		public MemberLumberSetting(LormeNix.MaterialManagement.BusinessInterfaces.IFixity fixity, IConsiderList materialList, IMaterial defaultMaterial,
                     OrientationOptionsEnum orientation, EntityTypeMember entityTypeMember, IApplicationCategory applicationCategory)
            : base(fixity, materialList, defaultMaterial)
        {
			_orientation = orientation;
            _entityTypeMember = entityTypeMember;
            ApplicationCategory = applicationCategory;
		}
        public MemberLumberSetting(MGC.Truss.Fixity fixity, IConsiderList materialList, IMaterial defaultMaterial,
                     OrientationOptionsEnum orientation, EntityTypeMember entityTypeMember, IApplicationCategory applicationCategory)
            : base(fixity, materialList, defaultMaterial)
        {
            _orientation = orientation;
            _entityTypeMember = entityTypeMember;
            ApplicationCategory = applicationCategory;
        }
        public MemberLumberSetting(Guid id, LormeNix.MaterialManagement.BusinessInterfaces.IFixity fixity, IConsiderList materialList, IMaterial defaultMaterial,
                     OrientationOptionsEnum orientation, EntityTypeMember entityTypeMember, IApplicationCategory applicationCategory)
            : base(id, fixity, materialList, defaultMaterial)
        {
			_orientation = orientation;
            _entityTypeMember = entityTypeMember;
            ApplicationCategory = applicationCategory;
		}

        /// <summary>
        /// Fills the material part with empty values: Fixity.Empty, no list,
        /// MaterialCategory.NullMaterial and Edge orientation.
        /// </summary>
        public MemberLumberSetting(EntityTypeMember entityTypeMember, IApplicationCategory applicationCategory)
            : this(MGC.Truss.Fixity.Empty, null, MaterialCategory.NullMaterial, OrientationOptionsEnum.Edge, entityTypeMember, applicationCategory)
        {
            
        }

        /// <summary>
        /// Sets none of this class's fields itself.
        /// </summary>
        protected MemberLumberSetting(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
		#endregion

		#region Publics

		public OrientationOptionsEnum Orientation { 
			get { return _orientation; } 
			set { Set(ref _orientation, value, "Orientation"); }
		}

        public bool IsFlatOrientation
        {
            get { return Orientation == OrientationOptionsEnum.Flat; }
            set
            {
                // Because == binds tighter than !=, this asks whether the current flat state
                // differs from value. For example, Edge with value true becomes Flat and raises
                // both the Orientation and IsFlatOrientation notifications. Setting false on any
                // orientation other than Flat does nothing.
                if (Orientation == OrientationOptionsEnum.Flat != value)
                {
                    Orientation = value ? OrientationOptionsEnum.Flat : OrientationOptionsEnum.Edge;
                    OnPropertyChanged("IsFlatOrientation");
                }
            }
        }

        public EntityTypeMemberOption EntityTypeMemberOption
        {
            get { return _entityTypeMemberOption; }
            // Only code in the same assembly can assign the option.
            internal set { Set(ref _entityTypeMemberOption, value, "EntityTypeMemberOption"); }
        }

        public EntityTypeMember EntityTypeMember
        {
            get { return _entityTypeMember; }
            set { Set(ref _entityTypeMember, value, "EntityTypeMember"); }
        }

        public IApplicationCategory ApplicationCategory
        {
            get { return _applicationCategory; }
            // Unlike the other setters, this raises no change notification.
            set { _applicationCategory = value; }
        }

        public override void Copy(MaterialSetting srcSetting)
        {
			base.Copy(srcSetting);
			// The cast throws if srcSetting is not a MemberLumberSetting. Only orientation is
			// copied here, not the entity type member or the application category.
			Orientation = ((MemberLumberSetting)srcSetting).Orientation;
		}

        public override bool Equals(object obj)
        {
            // The base comparison must pass before the member fields are read.
            // EntityTypeMemberOption and ApplicationCategory take no part in equality.
            if (!base.Equals(obj))
                return false;

            var member = obj as MemberLumberSetting;
            return _orientation == member.Orientation
                && _entityTypeMember == member.EntityTypeMember;
        }

        public override int GetHashCode()
        {
            // Uses the same fields as Equals, so settings that compare equal also hash equally.
            return _orientation.GetHashCode()
                ^ _entityTypeMember.GetHashCode()
                ^ base.GetHashCode();
        }

        public override object Clone()
        {
            // The cast expects the base clone to be of this same type.
            var memberSetting = (MemberLumberSetting)base.Clone();
            memberSetting._entityTypeMemberOption = _entityTypeMemberOption;
            memberSetting._applicationCategory = _applicationCategory;

            return memberSetting;
        }

		#endregion
	}
}
