using System;
using System.Data.SqlTypes;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common.Truss;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// Serializable Entity class to solve serialization problem on getting Considerlist.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	public abstract class MaterialSetting : BaseEntity
	{
		IFixity _fixity;

		/// <summary>
		/// The list object is not serialized; only its id survives, so after deserialization
		/// ConsiderList is null while ConsiderListsId still answers from the stored id.
		/// </summary>
		[NonSerialized] IConsiderList _considerList;

		Guid _considerListId;

		/// <summary>
		/// Like the consider list, only the material id is serialized; the object is reattached
		/// after loading.
		/// </summary>
		[NonSerialized] IMaterial _defaultMaterial;

		Guid _defaultMaterialId;

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		protected MaterialSetting(IFixity fixity, IConsiderList considerList, IMaterial material)
		{
			Fixity = fixity;
			ConsiderList = considerList;
			DefaultMaterial = material;
		}

		/// <summary>
		/// Immutable Constructor
		/// </summary>
		protected MaterialSetting(LormeNix.Materials.Common.Truss.Fixity fixity, IConsiderList considerList, IMaterial material)
		{
			ImmutableFixity = fixity;
			ConsiderList = considerList;
			DefaultMaterial = material;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		protected MaterialSetting(Guid id, IFixity fixity, IConsiderList considerList, IMaterial material) : base(id)
		{
			Fixity = fixity;
			ConsiderList = considerList;
			DefaultMaterial = material;
		}

		/// <summary>
		/// Deserialization Constructor
		/// </summary>
		protected MaterialSetting(SerializationInfo info, StreamingContext context)
		{
		}
		#endregion

		#region Members

		/// <summary>
		/// Gets or sets the ConsiderLists parid.
		/// </summary>
		/// <value>The ConsiderLists parid.</value>
		public Guid ConsiderListsId
		{
			// Prefers the attached object's id so the answer stays right even if that object's id
			// changes after it was assigned.
			get
			{
				if (_considerList != null)
					return _considerList.Id;
				return _considerListId;
			}

			set
			{
				// Setting an id that differs from the attached list's id drops the stale object,
				// so the id and the object never disagree; the same id leaves the object in place.
				if (Set(ref _considerListId, value, "ConsiderListsId") && _considerList != null)
					if (_considerList.Id != _considerListId)
					{
						_considerList = null;
						OnPropertyChanged("ConsiderList");
					}
			}
		}

		/// <summary>
		/// Gets or sets the considerlist
		/// </summary>
		/// <value>The considerlist.</value>
		public IConsiderList ConsiderList
		{
			get
			{
				return _considerList;
			}

			set
			{
				if (Set(ref _considerList, value, "ConsiderList"))
				{
					// Keeps the stored id in step with the object; assigning null clears the id to
					// Guid.Empty rather than leaving the old one.
					_considerListId = (_considerList == null) ? Guid.Empty : _considerList.Id;
					OnPropertyChanged("ConsiderListsId");
				}
			}
		}

		/// <summary>
		/// Gets or sets the default materials parid.
		/// </summary>
		/// <value>The default materials parid.</value>
		public Guid DefaultMaterialsId
		{
			get
			{
				if (_defaultMaterial != null)
					return _defaultMaterial.Id;
				return _defaultMaterialId;
			}

			set
			{
				// Same rule as ConsiderListsId: a new id that no longer matches the attached
				// material detaches it.
				if (Set(ref _defaultMaterialId, value, "DefaultMaterialsId") && _defaultMaterial != null)
					if (_defaultMaterial.Id != _defaultMaterialId)
					{
						_defaultMaterial = null;
						OnPropertyChanged("DefaultMaterial");
					}
			}
		}

		/// <summary>
		/// Gets or sets the default material.
		/// </summary>
		/// <value>The default material.</value>
		public IMaterial DefaultMaterial
		{
			get
			{
				return _defaultMaterial;
			}

			set
			{
				if (Set(ref _defaultMaterial, value, "DefaultMaterial"))
				{
					// Null material resets the id to Guid.Empty, so a later deserialization cannot
					// bring back a removed default.
					_defaultMaterialId = (_defaultMaterial == null) ? Guid.Empty : _defaultMaterial.Id;
					OnPropertyChanged("DefaultMaterialsId");
				}
			}
		}

		/// <summary>
		/// Gets or sets the fixity.
		/// </summary>
		/// <value>The fixity.</value>
		public IFixity Fixity
		{
			get
			{
				return _fixity;
			}
			set
			{
				_fixity = value;
			}
		}

		/// <summary>
		/// Gets or sets the fixity.
		/// </summary>
		/// <value>The fixity.</value>
		public LormeNix.Materials.Common.Truss.Fixity ImmutableFixity
		{
			get
			{
				// Hands out an immutable snapshot, so callers cannot change this setting's fixity
				// through the returned value; null stays null.
				return _fixity?.ToImmutable();
			}
			set
			{
				// Stores a mutable copy made from the immutable value, so later changes here do
				// not reach the caller's object.
				_fixity = value is null ? null : value.ToMutable();
			}
		}
		#endregion

		/// <summary>
		/// Returns the field after assignment, which is the value now held whether or not Set
		/// reported a change.
		/// </summary>
		internal IMaterial SetDefaultMaterial(IMaterial material)
		{
			DefaultMaterial = material;
			return _defaultMaterial;
		}

		internal IConsiderList SetConsiderList(IConsiderList considerList)
		{
			ConsiderList = considerList;
			return _considerList;
		}


		/// <summary>
		/// Shallow clones this setting and gives the clone its own copy of the fixity.
		/// </summary>
		public BaseEntity ShallowCloneButFixity()
		{
			MaterialSetting ms = (MaterialSetting)ShallowClone();
			// The clone shares the material and consider list but gets its own fixity, so editing
			// the clone's fixity leaves this one alone. The fixity must derive from BaseEntity, or
			// the cast yields null and Clone throws.
			ms.Fixity = _fixity == null ? null : (IFixity)((_fixity as BaseEntity).Clone());

			return ms;
		}

		/// <summary>
		/// Copies the member values from the passed in object.
		/// </summary>
		/// <param name="srcSetting"></param>
		public virtual void Copy(MaterialSetting srcSetting)
		{
			if (srcSetting != null)
			{
				DefaultMaterial = srcSetting.DefaultMaterial;
				ConsiderList = srcSetting.ConsiderList;
				// Copying through ImmutableFixity gives this setting its own fixity instead of
				// sharing the source's instance.
				ImmutableFixity = srcSetting.ImmutableFixity;
			}
		}

		/// <summary>
		/// Compares two MaterialSetting objects for equality
		/// </summary>
		/// <param name="obj">An object to compare</param>
		/// <returns>true if objects are equal</returns>
		public override bool Equals(object obj)
		{
			if (obj == null || obj.GetType() != GetType())
				return false;

			MaterialSetting other = (MaterialSetting)obj;

			// Compares by ids, not object references, so a detached setting that holds only ids
			// equals an attached one with the same ids.
			if (DefaultMaterialsId != other.DefaultMaterialsId)
				return false;

			if (ConsiderListsId != other.ConsiderListsId)
				return false;

			bool fs = _fixity == null;
			bool fos = other._fixity == null;
			if (fs != fos)
				return false;
			// Two null fixities count as equal; a null and a non-null never do.
			if (!fs && !_fixity.Equals(other._fixity)) // Only compare fixities if they both aren't null
				return false;

			return true;
		}

		/// <summary>
		/// For comaparison
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Uses the same ids and fixity as Equals, so equal settings hash alike.
			int hashCode = DefaultMaterialsId.GetHashCode();
			hashCode ^= ConsiderListsId.GetHashCode();

			if (_fixity != null)
				hashCode ^= _fixity.GetHashCode();

			return hashCode;
		}

		public override object Clone()
		{
			MaterialSetting copy = (MaterialSetting)base.Clone();
			// Non-serialized fields are copied by hand so the clone keeps the attached list and
			// material references.
			copy._considerList = _considerList;
			copy._defaultMaterial = _defaultMaterial;
			return copy;
		}
	}
}
