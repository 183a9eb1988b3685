/*
 * Stores attic profile defaults: the measuring point, floor type and depths, habitable height and
 * width limits, a material, and a consider list. The material and consider list fields are
 * NonSerialized, so only their Guid ids are persisted. The getters rebuild each object from its id
 * on first use through MaterialDeserializeUtils, and the setters keep each id in step with its
 * object. InitializeConsiderLists later checks the chosen list against a facility's lists and
 * switches to the first of them if the current id is not among them.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Common;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.Utilities;

namespace LormeNix.Defaults
{
	[Serializable]
	public class AtticProfileDefaults : ICloneable, ISerializable
	{
		private AtticMeasureToEnum measureTo;
		private AtticFloorTypeEnum floorType;
		private float fFloorTrussDepth;

		private float fDiffMaterialThickness;

		[NonSerialized]
		private IMaterial material;
		/// <summary>
		/// Guid.Empty here means no material is chosen.
		/// </summary>
		private Guid materialID;

		[NonSerialized]
		private IConsiderList _considerList;

		private Guid _considerListID;

		private bool bApplyHabitableHeight;

		private bool bApplyHabitableWidth;

		private float fHabitableHeight;

		private float fHabitableWidth;

		public AtticMeasureToEnum MeasureTo
		{
			get { return measureTo; }
			set { measureTo = value; }
		}

		public AtticFloorTypeEnum FloorType
		{
			get { return floorType; }
			set { floorType = value; }
		}

		public float FFloorTrussDepth
		{
			get { return fFloorTrussDepth; }
			set { fFloorTrussDepth = value; }
		}

		public float FDiffMaterialThickness
		{
			get { return fDiffMaterialThickness; }
			set { fDiffMaterialThickness = value; }
		}

		public IMaterial Material
		{
			get
			{
				// The lookup runs only while the object is null, so after it resolves, later reads
				// return the same instance.
				if (material == null)
				{
					material = MaterialDeserializeUtils.GetSerializedMaterial(material, materialID);
				}

				return material;
			}
			set
			{
				material = value;
				if (material != null)
				{
					materialID = material.Id;
				}
				else
				{
					materialID = Guid.Empty;
				}
			}
		}

		public Guid MaterialID 
		{
			get { return materialID; }
		}

		public IConsiderList ConsiderList
		{
			get
			{
				if (_considerList == null)
				{
					_considerList = MaterialDeserializeUtils.GetSerializedConsiderList(_considerList, _considerListID, ApplicationCategoryEnum.AtticWeb);
				}

				// The default AtticWeb list is used only when no id was stored; a non-empty id
				// that cannot be resolved makes the getter return null.
				if (_considerList == null && _considerListID == Guid.Empty)
				{
					InitializeConsiderList(ApplicationCategoryEnum.AtticWeb, out _considerListID, out _considerList);
				}

				return _considerList;
			}
			set
			{
				_considerList = value;
				if (_considerList != null)
				{
					_considerListID = _considerList.Id;
				}
				else
				{
					_considerListID = Guid.Empty;
				}
			}
		}

		public Guid ConsiderListID 
		{
			get { return _considerListID; }
		}

		public bool BApplyHabitableHeight
		{
			get { return bApplyHabitableHeight; }
			set { bApplyHabitableHeight = value; }
		}

		public bool BApplyHabitableWidth
		{
			get { return bApplyHabitableWidth; }
			set { bApplyHabitableWidth = value; }
		}

		public float FHabitableHeight
		{
			get { return fHabitableHeight; }
			set { fHabitableHeight = value; }
		}

		public float FHabitableWidth
		{
			get { return fHabitableWidth; }
			set { fHabitableWidth = value; }
		}

		public AtticProfileDefaults()
		{
			Initialize();
		}

		/// <summary>
		/// Assigning null through Material and ConsiderList also sets both ids to Guid.Empty, so
		/// the next read of ConsiderList falls back to the default list.
		/// </summary>
		public virtual void Initialize()
		{
			MeasureTo = AtticMeasureToEnum.Center;
			FloorType = AtticFloorTypeEnum.TrussBotChordEnum;
			FFloorTrussDepth = 16f;
			
			FDiffMaterialThickness = 3.5f;
			Material = null;
			ConsiderList = null;
			
			BApplyHabitableHeight = true;
			BApplyHabitableWidth = true;
			FHabitableHeight = 84f;
			FHabitableWidth = 60f;
		}

		/// <summary>
		/// Defaults are set before SerializationHelper.SetFields receives the stream data, so any
		/// field that call leaves untouched keeps its default.
		/// </summary>
		public AtticProfileDefaults(SerializationInfo info, StreamingContext context)
		{
			Initialize();
			SerializationHelper.SetFields(this, info, context);
		}

		/// <summary>
		/// Shallow copy: the clone shares the source's material and consider list instances.
		/// </summary>
		public virtual object Clone()
		{
			return this.MemberwiseClone();
		}

		public virtual void Copy(AtticProfileDefaults from)
		{
			if (from == null || this == from)
			{
				return;
			}

			MeasureTo = from.MeasureTo;
			FloorType = from.FloorType;
			FFloorTrussDepth = from.FFloorTrussDepth;
			FDiffMaterialThickness = from.FDiffMaterialThickness;
			// Reading from.Material and from.ConsiderList can trigger their lazy lookups on the
			// source, and the setters here copy the matching ids as well.
			Material = from.Material;
			ConsiderList = from.ConsiderList;
			BApplyHabitableHeight = from.BApplyHabitableHeight;
			BApplyHabitableWidth = from.BApplyHabitableWidth;
			FHabitableHeight = from.FHabitableHeight;
			FHabitableWidth = from.FHabitableWidth;
		}

		/// <summary>
		/// Asks for the category's list with an empty id and the engineering materials facility;
		/// the id comes back as Guid.Empty when no list is returned.
		/// </summary>
		private void InitializeConsiderList(ApplicationCategoryEnum categoryEnum, out Guid considerListID, out IConsiderList considerList)
		{
			IApplicationCategory category = MaterialApi.MaterialLists.GetApplicationCategory(categoryEnum);
			considerList = MaterialApi.MaterialLists.GetConsiderList(Guid.Empty, category, Materials.EngMaterialsAPI.EngMaterialApi.Instance.Facility, false);
			considerListID = considerList != null ? considerList.Id : Guid.Empty;
		}
		/// <summary>
		/// Example: if the facility has lists [A, B] and the current id matches neither, A becomes
		/// current; if the id matches, the choice is kept. When the facility has no lists, nothing
		/// changes.
		/// </summary>
		public void InitializeConsiderLists(IOrganization facility)
		{
			var considerLists = MaterialApi.MaterialLists.GetConsiderLists(MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryEnum.AtticWeb), facility);
			if (considerLists.Count < 1)
			{
				return;
			}
			if (_considerListID == Guid.Empty)
			{
				this.ConsiderList = considerLists[0];
			}
			else
			{
				bool consiederFound = false;
				foreach (IConsiderList currentConsiderlist in considerLists)
				{
					if (currentConsiderlist.Id.Equals(ConsiderListID))
					{
						consiederFound = true;
						break;
					}
				}
				if (!consiederFound)
				{
					this.ConsiderList = considerLists[0];
				}
			}
			if (_considerList != null)
			{
				_considerListID = _considerList.Id;
			}
		}
			
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}
	}
}
