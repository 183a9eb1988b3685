using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.ModelAccess;
using LormeNix.Common;
using LormeNix.Materials.Common;
using LormeNix.EntityTypes;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessEntities;
using MemberLumberSetting = LormeNix.MaterialManagement.BusinessEntities.MemberLumberSetting;

namespace LormeNix.MaterialManagement.BusinessModel
{
	/// <summary>
	/// Data model class for a material scheme.
	/// </summary>
	public class MaterialDefaultsSchemeModel
	{
		#region member variables
		private readonly TrussMaterialSchemeKey _key;
		private bool _refreshHandle;
		private readonly BlockModel _parent;
		private MaterialDefaultsScheme _entity;
		private MaterialDefaultSchemeHandle _handle;
		private string _name;
		private bool _isDefault;
		#endregion

		#region Public Methods
		//
		// Properties

		/// <summary>
		/// Gets the key.
		/// </summary>
		public TrussMaterialSchemeKey Key
		{
			get { return _key; }
		}

		/// <summary>
		/// Gets the ID.
		/// </summary>
		public Guid Id
		{
			get { return _key.EntityID; }
		}

		/// <summary>
		/// Determines if the model is valid.
		/// </summary>
		public bool IsValid
		{
			// Reading IsValid may trigger the handle lookup, which refreshes Name and IsDefault as
			// a side effect.
			get { return Handle != null; }
		}

		/// <summary>
		/// Gets the parent.
		/// </summary>
		public BlockModel Parent
		{
			get { return _parent; }
		}

		/// <summary>
		/// Gets the entity.
		/// </summary>
		public MaterialDefaultsScheme Entity
		{
			get
			{
				if(_entity == null)
				{
					if(IsValid == false)
					{
						return null;
					}
					else
					{
						// The entity is built once and then cached. Clear is the only shown way to
						// force a rebuild.
						_entity = CreateMaterialDefaultsScheme(_parent.Id, this);
					}
				}

				return _entity;
			}
		}

		/// <summary>
		/// Gets the handle.
		/// </summary>
		public MaterialDefaultSchemeHandle Handle
		{
			get
			{
				if(_refreshHandle)
				{
					// The flag is cleared before the parent check, so a lookup made while the
					// parent is invalid is not retried until Clear sets the flag again.
					_refreshHandle = false;

					if(_parent.IsValid == false)
					{
						return null;
					}

					_handle = _parent.Handle.MaterialDefaultSchemeCollection.Find(Id);

					if(_handle != null)
					{
						// Name and IsDefault are copied only when the handle is found, so a lost
						// handle leaves the values from the last successful lookup.
						_name = _handle.Name;
						_isDefault = _handle.IsDefault;
					}
				}

				return _handle;
			}
		}

		/// <summary>
		/// Gets the name
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets the default flag
		/// </summary>
		public bool IsDefault
		{
			get { return _isDefault; }
		}

		//
		// Constructor

		internal MaterialDefaultsSchemeModel(TrussMaterialSchemeKey key, BlockModel parent)
		{
			_key = key;

			_parent = parent;

			_entity = null;
			_handle = null;
			// Starting with the flag set defers the handle lookup until Handle is first read.
			_refreshHandle = true;

			_name = string.Empty;
			_isDefault = false;
		}

		internal MaterialDefaultsSchemeModel(MaterialDefaultsScheme entity, MaterialDefaultSchemeHandle handle, BlockModel parent)
		{
			// This constructor and the one below it build the key from the parent and the handle,
			// so neither accepts a null argument.
			_key = new TrussMaterialSchemeKey(parent.Id, handle.Id);

			_parent = parent;

			_entity = entity;
			_handle = handle;
			_refreshHandle = false;

			// Name and the default flag come from the entity rather than the handle, so the entity
			// must not be null.
			_name = _entity.Name;
			_isDefault = _entity.IsDefault;
		}

		internal MaterialDefaultsSchemeModel(MaterialDefaultSchemeHandle handle, BlockModel parent)
		{
			_key = new TrussMaterialSchemeKey(parent.Id, handle.Id);

			_parent = parent;

			_entity = null;
			_handle = handle;
			_refreshHandle = false;

			_name = handle.Name;
			_isDefault = handle.IsDefault;
		}

		internal void Clear()
		{
			_entity = null;
			_handle = null;
			// Setting the flag again makes the next read of Handle look up the scheme from the
			// parent once more.
			_refreshHandle = true;

			_name = string.Empty;
			_isDefault = false;
		}

		#endregion

		// Misc methods

		/// <summary>
		/// Builds a new material scheme from what is stored in the model.
		/// </summary>
		/// <param name="idBlock">The id of the block</param>
		/// <param name="model">The model</param>
		public static MaterialDefaultsScheme CreateMaterialDefaultsScheme(Guid idBlock, MaterialDefaultsSchemeModel model)
		{
			if(model.IsValid == false)
			{
				return null;
			}

			MaterialDefaultSchemeHandle handle = model.Handle;
			List<TrussLumberDefaults> lumberDefaultCollection = handle.TrussLumberDefaultCollection.Select(t =>
			{
				return CreateTrussLumberDefaults(idBlock, t);
			}).ToList();

			MaterialDefaultsScheme result = new MaterialDefaultsScheme(handle.Id, idBlock, handle.Name, handle.IsDefault, lumberDefaultCollection);

			return result;
		}

		/// <summary>
		/// Build a new tusslumberdefault from what is in the handle.
		/// </summary>
		/// <param name="idBlock">The id of the block</param>
		/// <param name="handle">The handle holding the data</param>
		public static TrussLumberDefaults CreateTrussLumberDefaults(Guid idBlock, TrussLumberDefaultHandle handle)
		{
			List<MemberLumberSetting> memberLumberSetting = handle.MemberLumberSettingCollection.Select(s =>
			{
				return CreateMemberLumberSetting(idBlock, s);
			}).Where(s => s != null).ToList();
			// Sorting by member type gives each truss type's settings a fixed order, whatever
			// order the handle stored them in. The subtraction cannot overflow because member
			// types are small enumeration values.
			memberLumberSetting.Sort((a, b) => a.EntityTypeMember - b.EntityTypeMember);

			TrussLumberDefaults result = new TrussLumberDefaults(handle.Id, handle.TrussTypeID, memberLumberSetting);

			return result;
		}

		/// <summary>
		/// Builds a new memberdefaults from what is stored in the handle.
		/// </summary>
		/// <param name="idBlock">The id of the block</param>
		/// <param name="handle">The handle holding the data</param>
		public static MemberLumberSetting CreateMemberLumberSetting(Guid idBlock, MemberLumberSettingHandle handle)
		{
			ConsiderListModel cataloggroup = DataModel.Instance.ConsiderListCache[new ConsiderGroupKey(idBlock, handle.ConsiderListID)];
			// The group's entity is taken even when the group is invalid, so the setting may carry
			// a null catalog group.
			ConsiderList dbCataloggroup = cataloggroup.Entity;
			var dbMaterial = DataModel.Instance.MaterialCache[handle.DefaultMaterialID].Entity;
			if(dbMaterial == null)
			{
				// lets just bail if this is broken.
				return null;
			}

			Guid applicationCategoryID;
			// A valid catalog group supplies its own application category. Otherwise the category
			// is chosen from the member type.
			if(cataloggroup.IsValid)
			{
				applicationCategoryID = cataloggroup.Handle.ApplicationCategoryID;
			}
			else
			{
				applicationCategoryID = GetApplicationCategoryID((EntityTypeMember)handle.EntityTypeMember);
			}
			var appCategory = DataModel.Instance.ApplicationCategoryCache[applicationCategoryID].Entity;
			MemberLumberSetting result = new MemberLumberSetting(handle.Id, handle.Fixity.ToMutable(), dbCataloggroup, dbMaterial, (LormeNix.MaterialManagement.BusinessEntities.OrientationOptionsEnum)handle.Orientation, (EntityTypeMember)handle.EntityTypeMember, appCategory);
			return result;
		}

		// static methods
		public static Guid GetApplicationCategoryID(EntityTypeMember fabmbr)
		{
			// Filler shares the sheathing category, and every member type not listed falls back to
			// truss members.
			switch(fabmbr)
			{
			case EntityTypeMember.SHEATHING:
			case EntityTypeMember.FILLER:
				return ApplicationCategoryIds.Sheathing;
			case EntityTypeMember.MetalWeb:
				return ApplicationCategoryIds.MetalWeb;
			case EntityTypeMember.BRACINGLAT:
				return ApplicationCategoryIds.TrussBracing;
			default:
				return ApplicationCategoryIds.TrussMembers;
			}
		}

	}
}
