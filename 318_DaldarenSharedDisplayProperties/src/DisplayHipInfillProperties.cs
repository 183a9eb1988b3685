/*
 * Composite display wrapper around HipInfillProperties. When the infill method is GenericSetdown
 * and the object is viewed as properties, PopulateProperties replaces the composite children with
 * a single DisplayTrussSetdownProperties that wraps the setdown settings, so their rows appear
 * nested under this entry. Reading DisplayInfillMethod while not viewed as properties clears those
 * children. A null argument to either copy constructor leaves the contained properties null and
 * skips population.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using LormeNix.DisplayProperties;

using Daldaren.Shared;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable()]
	public class DisplayHipInfillProperties : CompositeDisplayProperties, IJobSettings
	{
		/// <summary>
		/// Backing field; the public getter reads it back through GetBaseProperties, so an override
		/// of that method changes what ContainedProperties returns.
		/// </summary>
		private HipInfillProperties containedProperties;
		[Browsable(false)]
		public HipInfillProperties ContainedProperties
		{
			get { return this.GetBaseProperties() as HipInfillProperties;}
			protected set { this.containedProperties = value; }
		}

		#region constructors
		public DisplayHipInfillProperties() : base()
		{
			this.ContainedProperties = new HipInfillProperties();
			this.PopulateProperties();
		}

		public DisplayHipInfillProperties(HipInfillProperties props) : base()
		{
			if ( props == null )
			{
				// PopulateProperties is skipped because it reads InfillMethod from
				// ContainedProperties, which is null here.
				this.ContainedProperties = null;
				return;
			}

			this.ContainedProperties = new HipInfillProperties(props);
			this.PopulateProperties();
		}

		public DisplayHipInfillProperties(DisplayHipInfillProperties displayProps) : base()
		{
			if ( displayProps == null )
			{
				this.ContainedProperties = null;
				return;
			}
			// Builds the new HipInfillProperties from the source wrapper's contained properties,
			// so the two wrappers do not share that instance.
			this.ContainedProperties = new HipInfillProperties(displayProps.ContainedProperties);
			this.PopulateProperties();
		}
		#endregion

		internal void PopulateProperties()
		{
			// Only GenericSetdown viewed as properties rebuilds the children; any other method or
			// view leaves the existing children as they are.
			if ( this.ContainedProperties.InfillMethod == InfillMethods.GenericSetdown &&
				this.ViewedAsProperties )
			{
				// Clearing first keeps repeated calls from adding a second setdown child.
				this.CompositeProperties.Clear();
				// The child wraps the contained SetdownProps object itself.
				DisplayTrussSetdownProperties displayProps = new DisplayTrussSetdownProperties( this.ContainedProperties.SetdownProps );
				this.CompositeProperties.Add( displayProps );
			}
		}

		#region Display Properties
		[CategorySortHint((int)Strings.ID.PROPERTY, 0)]
		[SortHint(5)]		
		[LocDisplayName((int)Strings.ID.STRINGS_22586)]
		[LocDescription((int)Strings.ID.STRINGS_22587)]
		[DynamicBrowsable("IsInfillMethodBrowsable")]
		public EnumPicker DisplayInfillMethod
		{
			get 
			{ 
				// Reading this property has a side effect: when not viewed as properties, the
				// composite children are cleared.
				if ( !this.ViewedAsProperties )
				{
					CompositeProperties.Clear();
				}
				return new EnumPicker(this.ContainedProperties.InfillMethod); 
			}
			set 
			{ 
				// Only the method is stored; the composite children are rebuilt only by a later
				// call to PopulateProperties.
				this.ContainedProperties.InfillMethod = (InfillMethods)value.CurrentData; 
			}
		}

		private  bool IsInfillMethodBrowsable
		{
			// The row's visibility follows the static check on HipInfillProperties.
			get	{ return HipInfillProperties.IsLayinGableMethodEnabled; }
		}
		#endregion
		
		#region PropertiesBase class methods & properties
		public override PropertiesBase GetBaseProperties()
		{
			return this.containedProperties;
		}

		[Browsable(false)]
		public override SettingCategory SettingDefaultCategory
		{
			get { return DefaultSettingCategories.Roof; }
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return Strings.Text(Strings.ID.STRINGS_22588) ;}
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(Strings.ID.STRINGS_22588) ;}
		}

		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("truss.inputHipInfill.ico") ;
		}
		#endregion

		#region ICommonJobSettings Members

		/// <summary>
		/// Gets the settings ID of the settings properties
		/// </summary>
		[Browsable(false)]
		public System.Guid SettingsID
		{
			// A new Guid is parsed from the same constant on each read.
			get { return new Guid( "03880ED5-B172-4dcc-8121-6C09FF8BDE27"); }
		}
		#endregion
	}
}
