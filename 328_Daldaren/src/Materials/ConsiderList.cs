using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using Daldaren.Settings;
using Daldaren.Shared;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using Daldaren.Materials.DAL;

namespace Daldaren.Materials
{
	/// <summary>
	/// Represents the highest level of material selection available to a user, used to bucket materials by substrate,
	/// job, or manufaturer, for example.  This is the factory through which <c>IMaterial</c> objects are retrieved
	/// according to their <c>MaterialApplicationCategory</c> </summary>
	[Serializable]
	public class ConsiderList : Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable, System.Runtime.Serialization.IObjectReference
	{
		[NonSerialized] bool _isPerm = false;
		[NonSerialized] bool _isModified = false;
		[NonSerialized] readonly Guid _costCategoryID = Guid.Empty;
		/// <summary>
		/// These static ids are parsed from localized strings once, when the class is first used.
		/// </summary>
		[NonSerialized]
		static Guid _lormenixGuid = new Guid(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ID_LormeNix));
		[NonSerialized]
		static Guid _daltatoGuid = new Guid(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ID_Simpson));
		[NonSerialized]
		private IMaterial[] _licensedInstanceMaterials = null;
	    Guid _id;
		string _name;
		MaterialApplicationCategory _appCat;

		InventoryMaterial[] _materials = new InventoryMaterial[0];
		MaterialCategory _materialCategory;
		string _displayName;
		Guid _facilityId;

		/// <summary>
		/// Get the IsPerm flag
		/// </summary>
		public bool IsFresh => _isPerm;
        /// <summary>
        /// Set the IsPerm flag
        /// </summary>
        /// <remarks>Only internal methods are allowed to set this Flag</remarks>
        internal bool IsPerm { get => _isPerm;
	        set => _isPerm = value;
	    }
	    public bool IsModified => _isModified;

	    void Modified() {_isModified = true;}

		/// <summary>
		/// Implement IPersist properties
		/// </summary>
		public Guid ID => _id;

	    public string Name => _name;

	    public Guid CostCategoryID => _costCategoryID;

	    public MaterialApplicationCategory ApplicationCategory => _appCat;

	    public MaterialCategory MaterialCategory => _materialCategory;

        /// <summary>
        /// All materials of this list, for internal use.
        /// </summary>
        internal InventoryMaterial[] AllMaterials => _materials;

        /// <summary>
        /// Used internally to return all licensed materials
        /// </summary>
        /// <remarks>Typically this is what external callers will want. For code saftey, all external
        /// callers should use <see cref="LicensedMaterials"/> instead.</remarks>
        internal InventoryMaterial[] InternalLicensedMaterials => _materials;

	    public string DisplayName => _displayName;

	    public IInventoryMaterial[] LicensedInventoryMaterials {
	        get {
	            IInventoryMaterial[] allLicensed = InternalLicensedMaterials;
	            return allLicensed;
	        }
	    }

	    public IMaterial[] LicensedMaterials
		{
			get {
				// Instances are built once and cached; AddMaterial does not clear this cache, so
				// materials added after the first call are missing from it.
				if (_licensedInstanceMaterials == null)
				{
				    var instanceMaterials = new List<IMaterial>();

				    foreach (var mat in InternalLicensedMaterials)
					{
						instanceMaterials.Add(MaterialsFactory.CreateMaterialInstance(mat,
							MatCatHelper.IsAutoRotated(mat.MaterialType, _appCat)));
					}

					_licensedInstanceMaterials = instanceMaterials.ToArray();
				}

				return _licensedInstanceMaterials;
			}
		}

        public Guid FacilityId => _facilityId;

        #region Constructor
		/// <summary>
		/// Constructor for the ConsiderList object, accepts an ID used for persistance name and constructs
		/// the ConsiderList.
		/// </summary>
		/// <param name="ID">ConsiderList ID</param>
		public ConsiderList(Guid id, string name, MaterialApplicationCategory appCat, bool isDefault,
			MaterialCategory materialCategory, InventoryMaterials materials, bool isPerm, Guid facilityId)
		{
			_id = id;
			_name = MatCatHelper.GetRawCLName( name, appCat );
			_appCat = appCat;
			_materialCategory = materialCategory;
			_materials = materials.InternalToArray();
			_isPerm = isPerm;
		    _facilityId = facilityId;

            Init();
		}

        /// <summary>
        /// Construct from Suite objects.
        /// </summary>
        public ConsiderList(ConsiderGroupHandle cl, MaterialApplicationCategory appCat, 
                     InventoryMaterials materials, Guid facilityId)
        {
            _id = cl.Id;
            _name = cl.Name;
            _appCat = appCat;
            _materials = materials.InternalToArray();
            // Only this constructor sets the cost category; the other constructors leave it empty
            // and skip the raw-name conversion.
            _costCategoryID = cl.ApplicationCategoryID;
            _facilityId = facilityId;

            Init();
        }

	    /// <summary>
		/// Constructor for the ConsiderList object, accepts an ID used for persistance name and constructs
		/// the ConsiderList.
		/// </summary>
		/// <remarks>This method is available only to InventoryMaterials in order to avoid deep copying.</remarks>
		/// <param name="ID">ConsiderList ID</param>
		internal ConsiderList(Guid id, string name, MaterialApplicationCategory appCat, bool isDefault,
			MaterialCategory materialCategory, InventoryMaterial[] materials, bool isPerm, Guid facilityId)
		{
			_id = id;
			_name = MatCatHelper.GetRawCLName( name, appCat );
			_appCat = appCat;
			_materialCategory = materialCategory;
			// The caller's array is kept as is, not copied, so changes to it show through this
			// list.
			_materials = materials;
			_isPerm = isPerm;
            _facilityId = facilityId;

            Init();
		}
		#endregion Constructor

		/// <summary>
		///  Test whether two ConsiderList classes are the same
		/// </summary>
		/// <param name="considerList">ConsiderList to test against this one</param>
		/// <returns>true if ConsiderList have the same name and material IDs</returns>
		public bool IsSame(ConsiderList considerList)
		{
			if (considerList != null)
			{
				// Materials are matched by id regardless of order; with equal lengths, duplicate
				// ids on one side can still report a match.
				if (_id == considerList._id && _name == considerList._name && _appCat == considerList._appCat &&
					_materialCategory == considerList._materialCategory && _materials.Length == considerList._materials.Length)
				{
					foreach (var materialInQuestion in _materials)
					{
						Guid aID = materialInQuestion.ID;
					    bool found = false;
					    foreach (InventoryMaterial material in considerList._materials)
					    {
					        if (aID == material.ID)
					        {
					            found = true;
					            break;
					        }
					    }

					    if (!found)
					        return false;
					}

					return true;
				}	
			}

			return false;
		}

		public bool ContainsMaterial(Guid id)
		{
			if (_materials != null)
			{
				for (int i = 0; i < _materials.Length; i++)
				{
					if (_materials[i].ID == id)
						return true;
				}
			}
			
			return false;
		}

		public bool ContainsLicensedMaterial(Guid id)
		{
			foreach (var licMat in InternalLicensedMaterials )
			{
				if (licMat.ID == id)
					return true;
			}

			return false;
		}

		internal bool Contains(InventoryMaterial material)
		{
			return ContainsMaterial(material.ID);
		}

		public bool ContainsLicensedMaterial(IInventoryMaterial materialInQuestion)
		{
			return ContainsLicensedMaterial(materialInQuestion.ID);
		}

	    /// <summary>
		/// Returns resulting instance of a licensed material.
		/// </summary>
        /// <remarks> Unlike ContainsLicensedMaterial, this method does work, thus its return value should be
        /// checked for null.</remarks>
		public IMaterial FindLicensedMaterial(Guid id)
		{
			foreach (var licMat in InternalLicensedMaterials)
			{
				if (licMat.ID == id)
					return MaterialsFactory.CreateMaterialInstance(licMat,false);
			}

			return null;
		}


        public IInventoryMaterial FindLicensedInventoryMaterial(Guid id)
        {
            foreach (IInventoryMaterial licMat in InternalLicensedMaterials)
            {
                if (licMat.ID == id)
                    return licMat;
            }

            return null;
        }
		/// <summary>
		/// Returns resulting instance of any material.
		/// </summary>
		/// <remarks> This works like ContainsLicensedMaterial unlike FindLicensed</remarks>
		internal InventoryMaterial Find(Guid id)
		{
			for (int i = 0; i < _materials.Length; i++)
			{
				if (_materials[i].ID == id)
					return _materials[i];
			}

			return null;
		}

		internal void AddMaterial(InventoryMaterial material)
		{
			// Adding a material already present by id does nothing and does not mark the list
			// modified.
			if (Contains(material))
				return;

			if(_materials != null)
			{
				int last = _materials.Length;
				// The array is replaced rather than resized in place, so references taken earlier
				// through AllMaterials keep the old contents.
				InventoryMaterial[] temp = new InventoryMaterial[last+1];
				System.Array.Copy(_materials,temp,last);
                temp[last] = material;
                _materials = temp;
			}
			else
			{
				_materials = new InventoryMaterial[]{material};
			}

		    Modified();
		}

		private void Init()
		{
			_displayName = _name;
		}

		public string GetHangerManufacturer()
		{
			if (Configuration.ConfigurationRouter.ReadFromDB)
			{
				// The first material whose manufacturer qualifies decides the result, even if that
				// manufacturer is not found in DataMap.
				foreach (var mat in AllMaterials)
				{
					if (mat.Manufacturer != null)
					{
						Guid id = mat.Manufacturer.ID;

						if (id != Guid.Empty && (
							MaterialManufacturers.IsSimpsonManufacturer(id)
							|| id == MaterialManufacturers.CullenID 
							|| id == MaterialManufacturers.LormeNixID
							|| Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.LormeNix20_20)
							))
						{
							var manufact = DataMap.Manufacturers.Where(man => man.ID == id).FirstOrDefault() as MaterialManufacturer;
							if (manufact != null)
								return manufact.Name;
							else
								return string.Empty;
						}
					}
				}
			}

			return string.Empty;
		}

		public string GetFastenerManufacturer()
		{
			if (Configuration.ConfigurationRouter.ReadFromDB)
			{
				// Only the first fastener is looked at; its manufacturer decides the result.
				var mat = AllMaterials.FirstOrDefault(mat1 => mat1.MaterialType == MaterialType.Fastener);
				if (mat == null || mat.Manufacturer == null) return string.Empty;
				Guid id = mat.Manufacturer.ID;
				var man = DataMap.Manufacturers.Where(man1 => man1.ID == id).FirstOrDefault() as MaterialManufacturer;
				if (man != null)
					return man.Name;
				else
					return string.Empty;
			}

			return string.Empty;
		}


		public override string ToString()
		{
			return _displayName;
		}

		#region Legacy Serialization
		private ConsiderList(SerializationInfo info, StreamingContext context)
		{
            SerializeHelper.DataIn(this, info, context);
		}

	    public void GetObjectData(SerializationInfo info, StreamingContext context)
	    {
			var hold = _appCat;
			// The category is swapped to a legacy-safe value only while writing and then restored;
			// an exception during the write would leave the swapped value in place.
			_appCat = MatCatHelper.EnsureMatCatIsLegacySafe(_appCat);

	        SerializeHelper.DataOut(this, info, context);

			// restore the original application category
			_appCat = hold;
	    }
		#endregion

        #region IObjectReference Members

        /// <summary>
        /// After deserialization, the list stored in the DB takes the place of the deserialized one
        /// when it can be found.
        /// </summary>
        object IObjectReference.GetRealObject(StreamingContext context)
        {
            return GetRefreshedConsiderList(this);
        }

        private static ConsiderList GetRefreshedConsiderList(ConsiderList considerList)
        {
            //  Refresh from DB

            ConsiderList result = null;

			// Subset considerlists won't deserialize without this...
		    if (considerList.FacilityId.Equals(Guid.Empty))
		    {
                Guid result1 = DataMap.FindConsiderListFacilityId(considerList.ID);
	            considerList._facilityId = result1;
		    }

            if (Daldaren.Configuration.ConfigurationRouter.ReadFromDB)
            {
                result = DataMap.GetConsiderLists(considerList.FacilityId).GetConsiderList(considerList.ApplicationCategory, considerList.ID);
                // If the DB no longer has this list, the deserialized copy is used as it is.
                if (result == null)
                {
                    result = considerList;
                }
            }
            else
            {
                result = considerList;
            }

            return result;
        }

        #endregion

    }
}
