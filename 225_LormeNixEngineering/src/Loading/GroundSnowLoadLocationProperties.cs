/*
 * Stores named ground snow load locations and groups them in a named collection that also serves
 * as a library setting. Each location adds a name, a default flag and a Kp gradient/intercept pair
 * to the regional snow fields. Items enter the collection through Add, which rejects other types,
 * or through Update, which rebuilds everything from display objects. The indexer, GetItem and
 * FindCopy hand out fresh copies, so a caller edits a copy and must write it back through the
 * indexer setter. Serialization writes only the non-default entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Settings;
using LormeNix.Engineering.Loading.Display;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Foundation.Units;

namespace LormeNix.Engineering.Loading
{
   [Serializable]
	public class GroundSnowLoadLocationProperties : RegionGroundSnowLoadingProperties
	{
      /// <summary>
      /// Reports the same value as IsDefault; there is no separate read-only state.
      /// </summary>
      public bool ReadOnly
      {
         get { return IsDefault; }
      }

      public bool IsDefault
      {
         get { return isDefault; }
      }

      #region Construction
      public GroundSnowLoadLocationProperties()
         : this(GeneralRegionType.AS)
      {
      }

      /// <summary>
      /// The base constructor chain reaches the virtual InitializeDefaultValues, so this class's
      /// override has already set Location to the localized default text and both Kp values to zero
      /// before generalRegion is assigned.
      /// </summary>
      public GroundSnowLoadLocationProperties(GeneralRegionType generalRegion)
         : base(generalRegion)
      {
         // Entries made this way start as non-default, so they are editable and get written when
         // the collection is serialized.
         isDefault = false;
      }

      /// <summary>
      /// The implicit base constructor applies defaults first, then CopyProps overwrites every
      /// field of both classes, including the default flag.
      /// </summary>
      public GroundSnowLoadLocationProperties(GroundSnowLoadLocationProperties props)
      {
         this.CopyProps(props);
      }

      /// <summary>
      /// This base constructor does not call InitializeDefaultValues, and _userOverrideGroundSnow
      /// is stored without the clamp that the GroundSnowLoad setter applies.
      /// </summary>
      public GroundSnowLoadLocationProperties(string _location,
                                              GeneralRegionType _generalRegion,
                                              float _altitude,
                                              RegionType _region,
                                              SnowRegionType _snowRegion,
                                              TerrainCategoryType _terrainCategory,
                                              float _userOverrideGroundSnow,
                                              bool _isDefault,
                                              float _kpSnowLoadGradient,
                                              float _kpSnowLoadYIntercept)
         : base(_generalRegion, _region, _altitude, _snowRegion, _terrainCategory, _userOverrideGroundSnow)
      {
         this.Location = _location;
         this.isDefault = _isDefault;
         this.KpSnowLoadGradient = _kpSnowLoadGradient;
         this.KpSnowLoadYIntercept = _kpSnowLoadYIntercept;
      }

      #endregion // Construction

      #region Serialization
      private GroundSnowLoadLocationProperties(SerializationInfo info, StreamingContext context) : base(info, context)
      {
         // Migrates data that saved the flag under the older name readOnly; a stream holding both
         // keys keeps its isDefault value.
         if (SerializationHelper.ContainsName(info, "readOnly") && !SerializationHelper.ContainsName(info, "isDefault"))
         {
            bool oldIsDefault = (bool)info.GetValue("readOnly", typeof(bool));
            this.isDefault = oldIsDefault;
         }
      }
      #endregion // Serialization

      /// <summary>
      /// Also runs from the base default constructor, so these assignments happen before any
      /// constructor body in this class.
      /// </summary>
      public override void InitializeDefaultValues()
      {
         base.InitializeDefaultValues();
         location = Strings.Text(BuildingCodeStrings.Default);
         kpSnowLoadGradient = 0;
         kpSnowLoadYIntercept = 0;
      }

      /// <summary>
      /// Any other display type leaves the entry unchanged; the copy includes the displayed entry's
      /// default flag.
      /// </summary>
      public override void Update(IDisplayPropertiesBase idp)
      {
         DisplayGroundSnowLoadLocationProperties ds = idp as DisplayGroundSnowLoadLocationProperties;
         if (ds == null)
            return;
         CopyProps(ds.GroundSnowLoadLocProps);
      }

      #region Data
      private bool isDefault;
		private string location;
      private float kpSnowLoadGradient;
      private float kpSnowLoadYIntercept;
      #endregion // Data

      #region Properties
      public string Location
      {
         get
         {
            return location;
         }
         set
         {
            location = value;
         }
      }

      /// <summary>
      /// Appends the localized overridden suffix; Find matches on the plain Location, not on this
      /// form.
      /// </summary>
      public string LocationDisplayName
      {
         get
         {
            return location + Strings.Text(BuildingCodeStrings.Overridden);
         }
      }

      public float KpSnowLoadGradient
      {
         get { return kpSnowLoadGradient; }
         set { kpSnowLoadGradient = value; }
      }

      public float KpSnowLoadYIntercept
      {
         get { return kpSnowLoadYIntercept; }
         set { kpSnowLoadYIntercept = value; }
      }
      #endregion //Properties

      private void CopyProps(GroundSnowLoadLocationProperties props)
      {
         base.CopyProps(props);
         this.isDefault = props.isDefault;
         this.location = props.location;
         this.kpSnowLoadGradient = props.kpSnowLoadGradient;
         this.kpSnowLoadYIntercept = props.kpSnowLoadYIntercept;
      }

      /// <summary>
      /// With retainDefaultFlag true, the entry keeps its own flag, e.g. a non-default entry that
      /// copies a default one stays non-default.
      /// </summary>
      public void CopyProps(GroundSnowLoadLocationProperties props, bool retainDefaultFlag)
      {
         bool oldDefaultFlag = IsDefault;
         CopyProps(props);
         if (retainDefaultFlag)
         {
            isDefault = oldDefaultFlag;
         }
      }
   }

   /// <summary>
   /// If either argument is not a location entry, the pair counts as equal (0).
   /// </summary>
   internal class GroundSnowLoadLocationPropsLocNameComparer : IComparer
   {
      public int Compare(object x, object y)
      {
         GroundSnowLoadLocationProperties a = x as GroundSnowLoadLocationProperties;
         GroundSnowLoadLocationProperties b = y as GroundSnowLoadLocationProperties;
         if (a == null || b == null)
         {
            return 0;
         }
         else
         {
            return string.Compare(a.Location, b.Location);
         }
      }
   }

   [Serializable]
   public class GroundSnowLoadLocationPropsCollection : PropertiesBase, ISerializable, ILibrarySettingsAccess, ISaveLibrarySettings
   {
      public string Name
      {
         get { return name; }
      }
      #region Construction

      public GroundSnowLoadLocationPropsCollection()
      {
         name = string.Empty;
      }

      public GroundSnowLoadLocationPropsCollection(string _name)
      {
         name = _name;
      }

      /// <summary>
      /// Deep copy: each location entry is duplicated through its copy constructor, and items of
      /// any other type are skipped.
      /// </summary>
      public GroundSnowLoadLocationPropsCollection(GroundSnowLoadLocationPropsCollection props)
      {
         this.name = props.name;
         foreach (object o in props)
         {
            GroundSnowLoadLocationProperties a = o as GroundSnowLoadLocationProperties;
            if (a != null)
            {
               GroundSnowLoadLocationProperties b = new GroundSnowLoadLocationProperties(a);
               this.Add(b);
            }
         }
      }
      #endregion // Construction

      #region Serialization
      protected GroundSnowLoadLocationPropsCollection(SerializationInfo info, StreamingContext context)
      {
         SerializationHelper.SetFields(this, info, context);
      }
      
      /// <summary>
      /// Default entries are removed before writing, so only user entries are stored. i-- steps
      /// back after RemoveAt so the element that shifts into slot i is checked too, e.g. defaults
      /// at 0 and 1 are both removed. The defaults are appended again afterwards as the copies
      /// returned by the indexer, so they end up after the non-default ones.
      /// </summary>
      public void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         List<GroundSnowLoadLocationProperties> defaults = new List<GroundSnowLoadLocationProperties>();
         for (int i = 0; i < this.Count; ++i)
         {
            if (((GroundSnowLoadLocationProperties)this[i]).IsDefault)
            {
               defaults.Add(this[i] as GroundSnowLoadLocationProperties);
               this.RemoveAt(i--);
            }
         }
         SerializationHelper.GetFieldData(this, info, context);
         base.AddRange(defaults);
      }
      #endregion // Serialization

		/// <summary>
		/// Returns -1 without adding when the item is not a location entry; this keeps the casts in
		/// the indexer, GetObjectData and Find valid.
		/// </summary>
		public override int Add(PropertiesBase a)
      {
			if ( !( a is GroundSnowLoadLocationProperties ) )
				return -1;
			return base.Add( a );
      }

		public override void InitializeDefaultValues()
		{
		}

		/// <summary>
		/// Replaces the name and the whole contents; each display item becomes a fresh default
		/// entry filled by its Update, and display items of other types are skipped.
		/// </summary>
		public override void Update( IDisplayPropertiesBase idp )
		{
			DisplayGroundSnowLoadLocationPropsCollection ds = idp as DisplayGroundSnowLoadLocationPropsCollection;
			if (ds == null)
				return;

			name = ds.ContainedProps.Name;

			base.Clear();

			foreach (IDisplayProperties d in ds)
			{
				DisplayGroundSnowLoadLocationProperties gs = d as DisplayGroundSnowLoadLocationProperties;
				if (gs == null)
					continue;

				GroundSnowLoadLocationProperties gp = new GroundSnowLoadLocationProperties();
				gp.Update(gs);
				Add(gp);
			}
		}

		/// <summary>
		/// Returns a new copy, so changes made by the caller don't reach the stored entry; the
		/// indexer getter does the same.
		/// </summary>
		public override PropertiesBase GetItem(int index)
		{
			GroundSnowLoadLocationProperties props = (GroundSnowLoadLocationProperties)base.GetItem(index);
			if ( null == props )
				return null;

			return new GroundSnowLoadLocationProperties( props );
		}

      public override PropertiesBase this[int index]
		{
			get
			{
				GroundSnowLoadLocationProperties props = (GroundSnowLoadLocationProperties)base[index];
				if ( null == props )
					return null;

				return new GroundSnowLoadLocationProperties( props );
			}
			set
			{
				// Stores the given object itself, not a copy, and skips Add's type check.
				base[index] = value;
			}
		}


		public DisplayPropertiesBase GetDisplaySetting()
		{
			return null;
		}
	
		public bool IsModified
		{
			get { return false; }
			set { }
		}

	   public string SettingName
	   {
		  get { return Name; }
		  set { }
	   }
   
	   public ILibrarySettingsPropertyBuilder GetContainerBuilder()
	   {
		  return new LoadingCategoriesLibraryBuilder(); 
	   }

		#region Data

      string name;
		#endregion // Data

	   /// <summary>
	   /// Default entries are listed by plain Location and the others by LocationDisplayName, then
	   /// the list is sorted.
	   /// </summary>
	   public List<string> GroundSnowLoadLocationNameList
      {
         get
         {
            List<string> groundSnowLoadNames = new List<string>();
            foreach (PropertiesBase element in this)
            {
               GroundSnowLoadLocationProperties locationProperty = element as GroundSnowLoadLocationProperties;
               if (locationProperty != null)
               {
				   if (locationProperty.IsDefault)
				   {
					   groundSnowLoadNames.Add(locationProperty.Location);
				   }
				   else
				   {
					   groundSnowLoadNames.Add(locationProperty.LocationDisplayName);
				   }
               }
            }
			groundSnowLoadNames.Sort();
            return groundSnowLoadNames;
         }
      }

	   /// <summary>
	   /// Returns the first entry whose Location equals locationName exactly, or null.
	   /// </summary>
	   private GroundSnowLoadLocationProperties Find(string locationName)
      {
         foreach (GroundSnowLoadLocationProperties element in this)
         {
            if (element.Location == locationName)
            {
               return element;
            }
         }
         return null;
      }

      /// <summary>
      /// Hands out a copy of the match, so the stored entry can't be changed through the result.
      /// </summary>
      public GroundSnowLoadLocationProperties FindCopy(string locationName)
      {
         GroundSnowLoadLocationProperties groundSnowLoadLocationProps = Find(locationName);
         return (null == groundSnowLoadLocationProps) ? null : new GroundSnowLoadLocationProperties(groundSnowLoadLocationProps);
      }
	}
}
