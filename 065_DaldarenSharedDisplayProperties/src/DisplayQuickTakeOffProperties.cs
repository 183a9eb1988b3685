/*
 * Wraps a QuickTakeOffProperties object for a property grid, turning its scheme names and plane
 * input type into pickers. Concrete subclasses supply SettingsID and can hide the beam or joist
 * scheme rows. Whoever owns an instance assigns the Possible*Schemes lists, and each assignment
 * can fill an empty scheme name on the wrapped object with the first available choice.
 * ViewedAsProperties decides which scheme rows are shown or read-only. Switching PropertyState to
 * Job or Undefined gives the wrapped object a new SchemeID, which is also what the explicit
 * IPropertiesUsedInSchemedCommands.ID returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.SchemesTemplates;
using LormeNix.DisplayProperties;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Settings;
using System.Collections.Generic;

namespace Daldaren.Shared.DisplayProperties
{
	#region Serialization Readme
	/// <summary>
	/// This class is pretty factory-esque in implementation to make it super easy for the programmers 
	/// to modify this class so that our range of QuickTakeOff style commands that was quickly programmed mostly by copy/paste can be customized.
	/// </summary>	
	#endregion
	[Serializable]
	public abstract class DisplayQuickTakeOffProperties : DisplayPropertiesBase, IJobSettings, IPropertiesUsedInSchemedCommands, IDisplaySavablePropertiesTemplate
	{		
		/// <summary>
		/// Built from the constructor argument rather than holding that argument, and handed out by
		/// ContainedProperties and GetBaseProperties as the object the command runs with.
		/// </summary>
		private QuickTakeOffProperties _containedProperties;

		/// <summary>
		/// Choice lists for the scheme pickers, set from outside through the Possible*Schemes
		/// setters and copied by each picker getter before it is shown.
		/// </summary>
		private List<string> _possibleSchemes;
		private List<string> _possibleBeamSchemes;
		private List<string> _possiblePlaneSchemes;
		private List<string> _possibleJoistSchemes;

		public abstract Guid SettingsID
		{
			get;
		}

		public DisplayQuickTakeOffProperties(QuickTakeOffProperties src)
			: base()
		{
			_containedProperties = new QuickTakeOffProperties(src);
			_possibleBeamSchemes = new List<string>();
			_possibleJoistSchemes = new List<string>();
			_possiblePlaneSchemes = new List<string>();
		}

		#region Browsables 
		[Browsable(false)]
		public QuickTakeOffProperties ContainedProperties
		{
			get
			{
				return _containedProperties;
			}
		}

		[Browsable(false)]
		public PlaneType PlaneInputType
		{
			get
			{
				return _containedProperties.PlaneInputType;
			}
		}

		[Browsable(false)]
		public List<string> PossibleSchemes
		{
			get { return _possibleSchemes; }
			set
			{
				_possibleSchemes = value;
				// Assigning the list also repairs the stored scheme name, so a blank or
				// default-text name becomes the first entry of the new list.
				_containedProperties.SchemeUsed = UpdateSchemeName(_containedProperties.SchemeUsed, _possibleSchemes);
			}
		}

		[Browsable(false)]
		public List<string> PossibleBeamSchemes
		{
			get { return _possibleBeamSchemes; }
			set
			{
				_possibleBeamSchemes = value;
				_containedProperties.BeamScheme = UpdateSchemeName(_containedProperties.BeamScheme, _possibleBeamSchemes);
			}
		}

		[Browsable(false)]
		public List<string> PossiblePlaneSchemes
		{
			get { return _possiblePlaneSchemes; }
			set
			{
				_possiblePlaneSchemes = value;
				_containedProperties.PlaneScheme = UpdateSchemeName(_containedProperties.PlaneScheme, _possiblePlaneSchemes);
			}
		}

		[Browsable(false)]
		public List<string> PossibleJoistSchemes
		{
			get { return _possibleJoistSchemes; }
			set
			{
				_possibleJoistSchemes = value;
				_containedProperties.JoistScheme = UpdateSchemeName(_containedProperties.JoistScheme, _possibleJoistSchemes);
			}
		}

		/// <summary>
		/// The DynamicBrowsable attribute on DisplaySchemes names this property, so the main scheme
		/// row appears only when the object is viewed as properties.
		/// </summary>
		private bool ShouldDisplaySchemeInput
		{
			get
			{
				return ViewedAsProperties;
			}
		}

		private bool IsPlaneInputTypeBrowsable
		{
			get
			{
				return ViewedAsProperties;
			}
		}
		
		/// <summary>
		/// DisplayPlaneSchemes names this property in its DynamicReadOnly attribute, making the
		/// plane scheme editable only in the properties view.
		/// </summary>
		private bool IsSecondaryInputSchemeReadOnly
		{
			get
			{
				return !ViewedAsProperties;
			}
		}

		/// <summary>
		/// Subclasses override these to hide the beam or joist scheme rows, which are otherwise
		/// always browsable.
		/// </summary>
		protected virtual bool IsBeamSchemeBrowsable
		{
			get
			{
				return true;
			}
		}

		protected virtual bool IsJoistSchemeBrowsable
		{
			get
			{
				return true;
			}
		}
	
		/// <summary>
		/// A null, empty or default-text name is swapped for the first possible scheme, or for the
		/// localized default scheme name when the list is null or empty. For example, a null name
		/// with ["A","B"] gives "A", while "C" comes back unchanged.
		/// </summary>
		private string UpdateSchemeName(string schemeUsed, List<string> possibleSchemes)
		{
			if (string.IsNullOrEmpty(schemeUsed) || schemeUsed == Strings.Text(Strings.ID.SchemeDefaultValue))
			{
				return (possibleSchemes != null && possibleSchemes.Count > 0 ? possibleSchemes[0] : Strings.Text(Strings.ID.DefaultSchemeName));
			}
			return schemeUsed;
		}
		#endregion

		#region Settings Region
		/// <summary>
		/// Gets the display image used to represent the its configured settings
		/// </summary>
		/// <returns>Returns an image to represent the settings</returns>
		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("roofSystemFramingCommand.QuickRoofTakeOff.ico");
		}

        /// <summary>
        /// Default interface category to store settings files
        /// </summary>
        public override SettingCategory SettingDefaultCategory
        {
            get { return DefaultSettingCategories.Roof; }
        }

        /// <summary>
		/// Handles resetting the ID when jobs are changed and any other spot where the state changes
		/// </summary>
		[Browsable(false)]
		public override DisplayPropertiesState PropertyState
		{
			get
			{
				return base.PropertyState;
			}
			set
			{
				base.PropertyState = value;

				// Entering the Job or Undefined state generates a new SchemeID. Other states keep
				// the current ID.
				switch (value)
				{
					case DisplayPropertiesState.Job:
					case DisplayPropertiesState.Undefined:
						{
							ContainedProperties.SchemeID = Guid.NewGuid();
						}
						break;
				}

			}
		}

		/// <summary>
		/// gets the core object to be used in the execution of the command
		/// </summary>
		/// <returns>Returns the properties that store the settings</returns>
		public override PropertiesBase GetBaseProperties()
		{
			return _containedProperties;
		}
		#endregion

        #region generic item select properties

		[CategorySortHint(UIStrings.CategoryRoofFraming, 0)]
		[SortHint(0)]
		[LocDisplayName(UIStrings.ColHeaderInputPlaneMethod)]
		[LocDescription(UIStrings.ColHeaderInputPlaneMethodToolTip)]
		[DynamicBrowsable("IsPlaneInputTypeBrowsable")]
		public EnumPicker DisplayInputPlaneType
		{
			get
			{
				// Only Plane and Truss are offered, with the current PlaneInputType selected.
				return new EnumPicker(PlaneInputType, new Enum[] {PlaneType.Plane, PlaneType.Truss});
			}
			set
			{
				ContainedProperties.PlaneInputType = (PlaneType)((StringPicker)value).CurrentData;
			}
		}

		#region schemes		
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(UIStrings.CategorySchemes, 0)]
		[SortHint(0)]
		[LocDisplayName(UIStrings.ColHeaderSchemes)]
		[LocDescription(UIStrings.ColHeaderSchemesToolTip)]
		[DynamicBrowsable("ShouldDisplaySchemeInput")]
		public StringPicker DisplaySchemes
		{
			get
			{
				// The stored list is copied so the insert below does not change it. A current name
				// missing from the choices is put first, so the picker can still show it as
				// selected. For example, with ["A","B"] and SchemeUsed "C" the picker lists
				// ["C","A","B"] with "C" selected.
				List<string> schemes = new List<string>(_possibleSchemes);

				if (!schemes.Contains(_containedProperties.SchemeUsed))
				{
					schemes.Insert(0, _containedProperties.SchemeUsed);
				}
				return new StringPicker(schemes, _containedProperties.SchemeUsed);
			}
			set
			{
				// A non-string selection stores null, because of the as cast.
				_containedProperties.SchemeUsed = value.CurrentData as string;
			}
		}

		#region dependant fake secondary scheme input
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(UIStrings.CategorySchemes, 0)]
		[SortHint(10)]
		[LocDisplayName(UIStrings.ColHeaderScheme)]	// Scheme
		[LocDescription(UIStrings.DescRoofFramingTypeScheme)]
		[DynamicReadOnly("IsSecondaryInputSchemeReadOnly")]
		public StringPicker DisplayPlaneSchemes
		{
			get
			{
				List<string> schemes = new List<string>(_possiblePlaneSchemes);

				if (!schemes.Contains(_containedProperties.PlaneScheme))
				{
					schemes.Insert(0, _containedProperties.PlaneScheme);
				}
				return new StringPicker(schemes, _containedProperties.PlaneScheme);
			}
			set
			{
				_containedProperties.PlaneScheme = value.CurrentData as string;
			}
		}
		#endregion
		#endregion

		#region Beam Scheme Fake Types
		/// <summary>
		/// displays the scheme
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(UIStrings.CategorySchemes, 0)]
		[SortHint((ushort)15)]
		[LocDisplayName(UIStrings.ColHeaderBeamScheme)]	// Beam Scheme
		[LocDescription(UIStrings.DescRoofFramingTypeScheme)]
		[DynamicReadOnly("!ViewedAsProperties")]
		[DynamicBrowsable("IsBeamSchemeBrowsable")]
		public StringPicker DisplayRoofBeamSchemes
		{
			get
			{
				List<string> schemes = new List<string>(_possibleBeamSchemes);

				if (! schemes.Contains(_containedProperties.BeamScheme))
				{
					schemes.Insert(0, _containedProperties.BeamScheme);
				}
				return new StringPicker(schemes, _containedProperties.BeamScheme);
			}
			set
			{
				_containedProperties.BeamScheme = value.CurrentData as string;
			}
		}
		#endregion


		#region Joist Scheme Fake Types
		/// <summary>
		/// displays the scheme
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(UIStrings.CategorySchemes, 0)]
		[SortHint((ushort)20)]
		[LocDisplayName(UIStrings.ColHeaderJoistScheme)]	// joist scheme
		[LocDescription(UIStrings.DescRoofFramingTypeScheme)]
		[DynamicReadOnly("!ViewedAsProperties")]
		[DynamicBrowsable("IsJoistSchemeBrowsable")]
		public StringPicker DisplayJoistSchemes
		{
			get
			{
				List<string> schemes = new List<string>(_possibleJoistSchemes);

				if (! schemes.Contains(_containedProperties.JoistScheme))
				{
					schemes.Insert(0, _containedProperties.JoistScheme);
				}
				return new StringPicker(schemes, _containedProperties.JoistScheme);
			}
			set
			{
				_containedProperties.JoistScheme = value.CurrentData as string;
			}
		}
		#endregion	
		#endregion 

		#region Explicit interface implementation for IPropertiesUsedInSchemedCommands
		/// <summary>
		/// This is the same SchemeID that PropertyState replaces on a Job or Undefined transition.
		/// </summary>
		Guid IPropertiesUsedInSchemedCommands.ID
		{
			get
			{
				return ContainedProperties.SchemeID;
			}
		}

		string IPropertiesUsedInSchemedCommands.SchemeName
		{
			get
			{
				return ContainedProperties.SchemeUsed;
			}
			set
			{
				ContainedProperties.SchemeUsed = value;
			}
		}
		#endregion
	}
}
