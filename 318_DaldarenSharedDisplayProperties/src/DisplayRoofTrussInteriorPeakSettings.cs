using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Daldaren.LocalizedStrings;

using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// A class to display and edit the truss detail types properties of the IRoofTrussDetailProperty.
	/// </summary>
	[Serializable()]


	public class DisplayRoofTrussInteriorPeakSettings : CompositeDisplayProperties, IRoofTrussDetailSettings, ILibrarySettingsAccessorConsumer
	{

		#region Private fields
		private RoofTrussInteriorPeakSettings _containedProperties;
		private ArrayList _dispTrussDetailTypes;
		private ILibrarySettingsAccessor _librarySettingsAccessor;
		#endregion

		#region Public Properties

		/// <summary>
		/// Property to get the underlying IEnumerator properties.
		/// </summary>
		/// 
		[System.ComponentModel.Browsable(false)]
		public RoofTrussInteriorPeakSettings ContainedProperties
		{
			get  { return _containedProperties; }
		}

		/// <summary>
		/// Get the collection of DisplayTrussTypeInteriorPeakSettings.
		/// </summary>
		/// <returns></returns>
		[System.ComponentModel.Browsable(false)]
		public ArrayList DisplayTrussDetailTypes
		{
			get
			{
				return _dispTrussDetailTypes;
			}
			set
			{
				// Copies the list, so later changes to the caller's list do not reach the grid.
				_dispTrussDetailTypes = new ArrayList(value);
				ResetCompositeProperties();
			}
		}
		#endregion

		#region Construction
		/// <summary>
		/// Default constructor.
		/// </summary>
		public DisplayRoofTrussInteriorPeakSettings() : base()
		{
			_containedProperties = new RoofTrussInteriorPeakSettings();
			InitializeChildDisplaySettings(ContainedProperties);
		}
		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="dispProps">The object to copy.</param>
		public DisplayRoofTrussInteriorPeakSettings(DisplayRoofTrussInteriorPeakSettings dispProps) : this(dispProps.ContainedProperties)
		{
			RecursivelySetFacilityAccessor(dispProps.FacilityAccessor);
		}

		/// <summary>
		/// Constructor taking underlying properties.
		/// </summary>
		/// <param name="props">The EndDetailSettings properties.</param>
		public DisplayRoofTrussInteriorPeakSettings(RoofTrussInteriorPeakSettings props) : base()
		{
			if (props == null)
				_containedProperties = new RoofTrussInteriorPeakSettings();
			else
				_containedProperties = new RoofTrussInteriorPeakSettings(props);
			InitializeChildDisplaySettings(_containedProperties);
		}
		#endregion

		#region Invariant

		/// <summary>
		/// Get/set the library settings accessor.
		/// <remarks>This call initializes the detail settings when they don't exist yet.</remarks>
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public ILibrarySettingsAccessor LibrarySettingsAccessor
		{
			get {return _librarySettingsAccessor;}
			set
			{
				_librarySettingsAccessor = value;
				// Builds the child rows only if none exist yet, so setting the accessor again
				// keeps current rows.
				if (DisplayTrussDetailTypes == null)
					InitializeChildDisplaySettings(_containedProperties);
			}
		}
		#endregion

		public override PropertiesBase GetBaseProperties()
		{
			return ContainedProperties;
		}

		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return Strings.Text(Strings.ID.TRUSSDETAILTYPEOVERRIDE); }
		}

		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(Strings.ID.TRUSSDETAILTYPEPLAIN); }
		}
		/// <summary>
		/// Display a single detail type
		/// </summary>
		private void InitializeChildDisplaySettings(RoofTrussInteriorPeakSettings props)
		{
			_dispTrussDetailTypes = new ArrayList();
			// Sort hints start at 1, so rows keep the order of Containers.
			int i = 1;
			foreach (TrussTypeInteriorPeakSettings tp in props.Containers)
			{
				DisplayTrussTypeInteriorPeakSettings dp = new DisplayTrussTypeInteriorPeakSettings(tp, this);
				if (dp != null)
				{
					dp.CategorySortHint = (int)i;
					DisplayTrussDetailTypes.Add(dp);
					i++;
				}
			}
			ResetCompositeProperties();
		}
		/// <summary>
		/// Make sure all of the contained DisplayEndDetailSettings are in the Composite IEnumerator.
		/// </summary>
		private void ResetCompositeProperties()
		{
			// Rebuilds the grid rows from scratch so they always match DisplayTrussDetailTypes.
			CompositeProperties.Clear();
			if (DisplayTrussDetailTypes.Count > 0)
				for (int i = 0; i < DisplayTrussDetailTypes.Count; i++)
					CompositeProperties.Add(DisplayTrussDetailTypes[i] as DisplayTrussTypeInteriorPeakSettings);
		}

		/// <summary>
		/// Return the display elevation specified. If specified is not found, the first entry is returned
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public DisplayTrussTypeInteriorPeakSettings DisplayDetailType(Guid ID)
		{
			string entityTypeName;
			// Maps the given ID to a truss-type subgroup inside the current group; Guid.Empty
			// means no match.
			Guid subGroupID = EntityTypingUtility.FindSubGroupID(ContainedProperties.CurrentEntityTypeGroup.EntityTypeID, ID, out entityTypeName);
			if (subGroupID != Guid.Empty)
			{
				foreach (DisplayTrussTypeInteriorPeakSettings ne in CompositeProperties)
				{
					if (ne.Properties.TrussTypeEndDetailIdentifier.EntityTypeID == subGroupID)
						return ne;
				}
			}
			//return the first of them all in case the type is new and not found.
			return CompositeProperties.Filter<DisplayTrussTypeInteriorPeakSettings>(true).FirstOrDefault();
		}
		//implemenation of IRoofTrussDetailSettings
		public IRoofTrussDetailProperty DetailPropertiesType(Guid entityTypeID)
		{
			DisplayTrussTypeInteriorPeakSettings props = DisplayDetailType(entityTypeID);
			// Null only when the grid has no rows at all.
			if (props != null)
			{
				TrussTypeInteriorPeakSettings osp = props.Properties as TrussTypeInteriorPeakSettings;
				// Returns a fresh object holding only these two values, so callers cannot change
				// the stored settings through it.
				return new InteriorPeakDetailProperties { IsBottomChord = osp.IsBottomChord, PeakStyle = osp.PeakStyle};
			}
			return null;
		}
		/// <summary>
		/// Call this to save changes to underlying settings.
		/// </summary>
		/// <param name="props">The changed settings values.</param>
		public void UpdateDisplayRoofTrussDetailSettings(String typeName, PropertiesBase props)
		{
			// Matches by name, so if two types share a name only the first gets the change.
			for (int i = 0; i < ContainedProperties.Containers.Count; i++)
			{
				TrussTypeInteriorPeakSettings sp = ContainedProperties.Containers[i];
				if (sp.TrussTypeEndDetailIdentifier.EntityTypeName == typeName)
				{
					// Replaces the container with a new object rather than changing it in place;
					// the row's Properties still points at the old object.
					sp = new TrussTypeInteriorPeakSettings(sp.TrussTypeEndDetailIdentifier, props as InteriorPeakSettings);
					ContainedProperties.Containers[i] = sp;
					return;
				}
			}
		}

		[LocDisplayName((Strings.ID)17234)]
		[LocDescription((Strings.ID)1914)]
		[DynamicBrowsableConfigAttribute(unchecked((LormeNix.Settings.Configuration)(-97)))]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((Strings.ID)17233, 0)]
		[SortHint(1)]

		public StringPicker EntityTypeGroups
		{
			get
			{
				ArrayList al = new ArrayList();
				for (int i = 0; i < ContainedProperties.EntityTypeGroupsList.Count; i++)
				{
					EntityTypeIdentifier eti = (EntityTypeIdentifier)ContainedProperties.EntityTypeGroupsList[i];
					{
						al.Add(eti.EntityTypeName);
					}
				}
				return new StringPicker(al, ContainedProperties.CurrentEntityTypeGroup.EntityTypeName);
			}
			set
			{
				string BoxGroupTypeString = value.CurrentData as string;
				// Choosing the group already selected does nothing, so its existing edits are
				// kept.
				if (ContainedProperties.CurrentEntityTypeGroup.EntityTypeName != BoxGroupTypeString)
				{
					foreach (EntityTypeIdentifier eti in ContainedProperties.EntityTypeGroupsList)
					{
						if (eti.EntityTypeName == BoxGroupTypeString)
						{
							// Rebuilding resets every type in the new group to defaults, then the
							// grid rows are recreated to match.
							ContainedProperties.InitializeDetailSettings(eti);
							InitializeChildDisplaySettings(ContainedProperties);
							return;
						}
					}
				}
			}
		}
	}
}
