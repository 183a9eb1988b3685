/*
 * Presents one enum setting as a property grid entry that can take a separate value for each
 * compass direction, four or eight of them. The factory turns a DirectionalEnums into EnumItem
 * objects, finds the matching item for each direction, and picks a constructor by IsDirectional
 * and IsEight. SelectedEnumDirections later turns the picked items back into a DirectionalEnums.
 * The per-direction fields and _selectedItem are kept in step: when every compared direction shows
 * the same text, _selectedItem holds that item; otherwise it is null and the picker reads as
 * varying. Each change made through a direction property reruns CheckItems, which also calls the
 * owner's change delegate.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Foundation.Utilities.Serialization;
using StringsInterface = LormeNix.Infrastructure.Resources.Strings.Strings;
namespace LormeNix.DisplayProperties
{
	[Serializable]
	[TypeConverter(typeof(DirectionalPickerConverter))]
	[UIAutoTypeEditor(true)]
	public class DirectionalPicker : DisplayPropertiesBase
	{
		/// <summary>
		/// Callback that CheckItems calls with this picker after each recomputation triggered by a
		/// direction change.
		/// </summary>
		public delegate void DirectionalPickerChangedDelegate(DirectionalPicker directionalPicker);
		private DirectionalPickerChangedDelegate _notifyOwnerOfChange;

		#region Factories
		/// <summary>
		/// Offers every value of North's enum type as an option, so North must be non-null because
		/// its runtime type decides the enum. Only options that pass the attribute filter in the
		/// overload below end up as items.
		/// </summary>
		public static DirectionalPicker NewDirectionalPicker(DirectionalEnums directionalEnums, DirectionalPickerChangedDelegate notifyOwnerOfChange)
		{
			// Create a collection of all possible values of the enum
			Array enumArray = System.Enum.GetValues(directionalEnums.North.GetType());
			
			ArrayList valuesList = new ArrayList(enumArray.Length);
			foreach (Enum value in enumArray)
			{
				valuesList.Add(value);
			}

			// The ArrayList copy yields a typed Enum[] for the params overload.
			Enum[] options = (Enum[])valuesList.ToArray(typeof(Enum));

			return NewDirectionalPicker(directionalEnums, notifyOwnerOfChange, options);
		}
		public static DirectionalPicker NewDirectionalPicker(DirectionalEnums directionalEnums, DirectionalPickerChangedDelegate notifyOwnerOfChange, params Enum[] options)
		{
			// Build the item collection here
			EnumItemCollection items = new EnumItemCollection();

			// Field metadata of the enum type, matched by name to each option so that the option's
			// attributes can be read.
			FieldInfo[] fields = directionalEnums.North.GetType().GetFields();


			foreach (Enum param in options)
			{
				// In case there is no LocDisplayName, we'll start off by assuming that the default name is used.
				string paramDisplayName = param.ToString();
				string enumAsString = paramDisplayName;

				// Loop through all fields
				foreach (FieldInfo fieldInfo in fields)
				{
					// Are we looking at the right field?
					if (fieldInfo.Name == enumAsString)
					{
						// Look through all the field's attributes for a LocDisplayName attribute. If one is present
						// Extract the display name from that attribute
						object[] attributes = fieldInfo.GetCustomAttributes(false);
						
						// An option becomes an EnumItem only when a LocDisplayName attribute is
						// met on its field. Scanning stops at ObsoleteAttribute, so nothing is
						// added once that attribute is reached. Options without a LocDisplayName
						// attribute are left out of the items entirely.
						foreach (object attribute in attributes)
						{
							Type attributeType = attribute.GetType();

							if (attributeType == typeof(System.ObsoleteAttribute))
							{
								break;
							}
							else if (attributeType == typeof(LocDisplayNameAttribute))
							{
								paramDisplayName = (attribute as LocDisplayNameAttribute).Name;

								items.Add(new EnumItem(param, paramDisplayName));
							}
						}
						
						// Enum field names are unique, so the search ends at the first field with
						// the option's name.
						break;
					}
				}
			}

			// Make seperate selection variables just in case Enum.tostring isn't the same as localize("enum.tostring")
			string north = directionalEnums.North.ToString();
			string south = directionalEnums.South.ToString();
			string east = directionalEnums.East.ToString();
			string west = directionalEnums.West.ToString();
			string northEast = directionalEnums.NorthEast.ToString();
			string northWest = directionalEnums.NorthWest.ToString();
			string southEast = directionalEnums.SouthEast.ToString();
			string southWest = directionalEnums.SouthWest.ToString();

			// Make a default selection
			EnumItem northSelected = null;
			EnumItem southSelected = null;
			EnumItem eastSelected = null;
			EnumItem westSelected = null;
			EnumItem northEastSelected = null;
			EnumItem northWestSelected = null;
			EnumItem southEastSelected = null;
			EnumItem southWestSelected = null;
			
			// Items are matched to directions by enum name, not by display text. A direction whose
			// value produced no item keeps a null selection; for example, if East's value was
			// filtered out above, eastSelected stays null.
			foreach (EnumItem item in items)
			{
				string itemNameAsString = item.RawEnum.ToString();

				if (itemNameAsString == north)
				{
					northSelected = item;
				}
				if (itemNameAsString == south)
				{
					southSelected = item;
				}
				if (itemNameAsString == east)
				{
					eastSelected = item;
				}
				if (itemNameAsString == west)
				{
					westSelected = item;
				}
				if (itemNameAsString == northEast)
				{
					northEastSelected = item;
				}
				if (itemNameAsString == northWest)
				{
					northWestSelected = item;
				}
				if (itemNameAsString == southEast)
				{
					southEastSelected = item;
				}
				if (itemNameAsString == southWest)
				{
					southWestSelected = item;
				}
			}

			DirectionalPicker directionalPicker;
			// IsDirectional selects a per-direction constructor: all eight directions, or four
			// with the diagonals copied from north. Otherwise the north item alone is spread over
			// every direction.
			if (directionalEnums.IsDirectional)
			{
				if (directionalEnums.IsEight)
				{
					directionalPicker = new DirectionalPicker(items, northSelected, southSelected, eastSelected, westSelected, northEastSelected, northWestSelected, southEastSelected, southWestSelected, notifyOwnerOfChange);
				}
				else
				{
					directionalPicker = new DirectionalPicker(items, northSelected, southSelected, eastSelected, westSelected, notifyOwnerOfChange);
				}
			}
			else
			{
				directionalPicker = new DirectionalPicker(directionalEnums.IsEight, items, northSelected, notifyOwnerOfChange);
			}
			// Kept so SelectedEnumDirections can start from the original values for any direction
			// that has no item.
			directionalPicker._directionalEnums = directionalEnums;

			return directionalPicker;
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Single-value constructor: every direction takes selectedItem. CheckItems is not run
		/// here, so selectedItem is kept even when it is null.
		/// </summary>
		protected DirectionalPicker(bool isEight, IEnumerable source, object selectedItem, DirectionalPickerChangedDelegate notifyOwnerOfChange)
		{
			_isEight = isEight;
			_source = source;
			_selectedItem = selectedItem;
			this.SetAllDirectionsEqual();
			_notifyOwnerOfChange = notifyOwnerOfChange;
		}
		/// <summary>
		/// Four-direction constructor: the diagonals mirror north and _isEight is false, so
		/// CheckItems compares only north, south, east and west. If those four show the same text,
		/// _selectedItem becomes the north item.
		/// </summary>
		protected DirectionalPicker(IEnumerable source, object northItem, object southItem, object eastItem, object westItem, DirectionalPickerChangedDelegate notifyOwnerOfChange)
		{
			_source = source;
			_selectedItem = null;
			_northItem = northItem;
			_southItem = southItem;
			_eastItem = eastItem;
			_westItem = westItem;
			_northEastItem = _northItem;
			_northWestItem = _northItem;
			_southEastItem = _northItem;
			_southWestItem = _northItem;
			_isEight = false;
			this.CheckItems();
			_notifyOwnerOfChange = notifyOwnerOfChange;
		}
		/// <summary>
		/// Eight-direction constructor: every direction is given, and CheckItems compares all
		/// eight.
		/// </summary>
		protected DirectionalPicker(IEnumerable source, object northItem, object southItem, object eastItem, object westItem, object northEastItem, object northWestItem, object southEastItem, object southWestItem, DirectionalPickerChangedDelegate notifyOwnerOfChange)
		{
			_source = source;
			_selectedItem = null;
			_northItem = northItem;
			_southItem = southItem;
			_eastItem = eastItem;
			_westItem = westItem;
			_northEastItem = northEastItem;
			_northWestItem = northWestItem;
			_southEastItem = southEastItem;
			_southWestItem = southWestItem;
			_isEight = true;
			this.CheckItems();
			_notifyOwnerOfChange = notifyOwnerOfChange;
		}
		#endregion

		#region Display Property Methods
		/// <summary>
		/// Display Property Name
		/// </summary> 
		[Browsable(false)]
		public override string DisplayPropertyName
		{
			// Short type name, as opposed to the full type name returned below.
			get { return GetType().Name; }
		}
		/// <summary>
		/// The type name
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return GetType().ToString(); }
		}
		public override PropertiesBase GetBaseProperties()
		{
			return null;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Rebuilds a DirectionalEnums from the current picks. IsDirectional is true exactly when
		/// SelectedItem is null, meaning the directions differ. In that case each direction that
		/// has an item is read back through its ListPicker and cast to EnumItem, so items must be
		/// EnumItem objects, as the factory builds them. When all directions agree, the single
		/// selected item's RawEnum fills all eight fields.
		/// </summary>
		[Browsable(false)]
		public DirectionalEnums SelectedEnumDirections
		{
			get
			{
				// A direction with no item keeps the value the picker was built from.
				DirectionalEnums retVal = (_directionalEnums != null) ? new DirectionalEnums(_directionalEnums) : new DirectionalEnums();

				retVal.IsEight = this.IsEight;
				retVal.IsDirectional = (this.SelectedItem == null);

				if (retVal.IsDirectional)
				{
					if (_northItem != null) retVal.North = ((EnumItem)this.North.SelectedItem).RawEnum;
					if (_southItem != null) retVal.South = ((EnumItem)this.South.SelectedItem).RawEnum;
					if (_eastItem != null) retVal.East = ((EnumItem)this.East.SelectedItem).RawEnum;
					if (_westItem != null) retVal.West = ((EnumItem)this.West.SelectedItem).RawEnum;
					if (_northEastItem != null) retVal.NorthEast = ((EnumItem)this.NorthEast.SelectedItem).RawEnum;
					if (_northWestItem != null) retVal.NorthWest = ((EnumItem)this.NorthWest.SelectedItem).RawEnum;
					if (_southEastItem != null) retVal.SouthEast = ((EnumItem)this.SouthEast.SelectedItem).RawEnum;
					if (_southWestItem != null) retVal.SouthWest = ((EnumItem)this.SouthWest.SelectedItem).RawEnum;
				}
				else
				{
					retVal.North = ((EnumItem)this.SelectedItem).RawEnum;
					retVal.South = ((EnumItem)this.SelectedItem).RawEnum;
					retVal.East = ((EnumItem)this.SelectedItem).RawEnum;
					retVal.West = ((EnumItem)this.SelectedItem).RawEnum;
					retVal.NorthEast = ((EnumItem)this.SelectedItem).RawEnum;
					retVal.NorthWest = ((EnumItem)this.SelectedItem).RawEnum;
					retVal.SouthEast = ((EnumItem)this.SelectedItem).RawEnum;
					retVal.SouthWest = ((EnumItem)this.SelectedItem).RawEnum;
				}

				return retVal;
			}
		}

		// Members
		private DirectionalEnums _directionalEnums;
		/// <summary>
		/// The EnumItem list shared by every per-direction ListPicker.
		/// </summary>
		private IEnumerable _source;
		/// <summary>
		/// Non-null only when all compared directions agree; null means the directions vary.
		/// </summary>
		private object _selectedItem;
		private object _northItem;
		private object _southItem;
		private object _eastItem;
		private object _westItem;
		private object _northEastItem;
		private object _northWestItem;
		private object _southEastItem;
		private object _southWestItem;
		/// <summary>
		/// Decides whether CheckItems includes the diagonals in its comparison.
		/// </summary>
		private bool _isEight;

		/// <summary>
		/// Gets the source collection of types
		/// </summary>
		[Browsable(false)]
		public IEnumerable Source
		{
			get { return _source; }
		}
		[Browsable(false)]
		public object SelectedItem
		{
			get { return _selectedItem; }
			// Setting a non-null item spreads it to every direction; setting null leaves the
			// directions as they are. Neither case runs CheckItems or notifies the owner.
			set 
			{  
				_selectedItem = value; 
				if (_selectedItem != null)
				{
					this.SetAllDirectionsEqual();
				}
			}
		}
		/// <summary>
		/// These raw setters, unlike the ListPicker properties below, don't rerun CheckItems, so
		/// _selectedItem is not updated by them.
		/// </summary>
		[Browsable(false)]
		public object NorthItem
		{
			get { return _northItem; }
			set 
			{  
				_northItem = value; 
			}
		}
		[Browsable(false)]
		public object SouthItem
		{
			get { return _southItem; }
			set 
			{  
				_southItem = value; 
			}
		}
		[Browsable(false)]
		public object EastItem
		{
			get { return _eastItem; }
			set 
			{  
				_eastItem = value; 
			}
		}
		[Browsable(false)]
		public object WestItem
		{
			get { return _westItem; }
			set 
			{  
				_westItem = value; 
			}
		}
		[Browsable(false)]
		public object NorthEastItem
		{
			get { return _northEastItem; }
			set 
			{  
				_northEastItem = value; 
			}
		}
		[Browsable(false)]
		public object NorthWestItem
		{
			get { return _northWestItem; }
			set 
			{  
				_northWestItem = value; 
			}
		}
		[Browsable(false)]
		public object SouthEastItem
		{
			get { return _southEastItem; }
			set 
			{  
				_southEastItem = value; 
			}
		}
		[Browsable(false)]
		public object SouthWestItem
		{
			get { return _southWestItem; }
			set 
			{  
				_southWestItem = value; 
			}
		}

		/// <summary>
		/// Changing this doesn't recheck the items; it only affects the next CheckItems call.
		/// </summary>
		[Browsable(false)]
		public bool IsEight
		{
			get { return _isEight; }
			set { _isEight = value; }
		}

		#endregion
		#region Methods
		/// <summary>
		/// Shows the shared item's text, or the localized Varies string when the directions differ.
		/// </summary>
		public override string ToString()
		{
			string ret;

			if (_selectedItem == null)
			{
				ret = StringsInterface.Text(PropertyStrings.Varies);
			}
			else
			{
				ret = _selectedItem.ToString();
			}

			return ret;
		}
		#endregion

		#region Specialized Properties
		/// <summary>
		/// Each getter wraps _source and the current item in a new ListPicker. Each setter stores
		/// the picked item and reruns CheckItems, which recomputes _selectedItem and notifies the
		/// owner. RefreshProperties.Repaint asks the property grid to repaint, so the parent's text
		/// follows the change.
		/// </summary>
		[RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		[SortHint(1)]
		[LocDisplayName(PropertyStrings.Compass_North)]
		[LocDescription(PropertyStrings.Compass_North)]
		public ListPicker North
		{
			get { return new ListPicker(_source, _northItem); }
			set { _northItem = value.SelectedItem; CheckItems(); }
		}
		[RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		[SortHint(2)]
		[LocDisplayName(PropertyStrings.Compass_South)]
		[LocDescription(PropertyStrings.Compass_South)]
		public ListPicker South
		{
			get { return new ListPicker(_source, _southItem); }
			set { _southItem = value.SelectedItem; CheckItems(); }
		}
		[RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		[SortHint(3)]
		[LocDisplayName(PropertyStrings.Compass_East)]
		[LocDescription(PropertyStrings.Compass_East)]
		public ListPicker East
		{
			get { return new ListPicker(_source, _eastItem); }
			set { _eastItem = value.SelectedItem; CheckItems(); }
		}
		[RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		[SortHint(4)]
		[LocDisplayName(PropertyStrings.Compass_West)]
		[LocDescription(PropertyStrings.Compass_West)]
		public ListPicker West
		{
			get { return new ListPicker(_source, _westItem); }
			set { _westItem = value.SelectedItem; CheckItems(); }
		}
		/// <summary>
		/// Diagonal pickers carry DynamicBrowsable keyed on IsEight.
		/// </summary>
		[DynamicBrowsable("IsEight")]
		[RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		[SortHint(5)]
		[LocDisplayName(PropertyStrings.Compass_Northeast)]
		[LocDescription(PropertyStrings.Compass_Northeast)]
		public ListPicker NorthEast
		{
			get { return new ListPicker(_source, _northEastItem); }
			set { _northEastItem = value.SelectedItem; CheckItems(); }
		}
		[DynamicBrowsable("IsEight")]
		[RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		[SortHint(6)]
		[LocDisplayName(PropertyStrings.Compass_Northwest)]
		[LocDescription(PropertyStrings.Compass_Northwest)]
		public ListPicker NorthWest
		{
			get { return new ListPicker(_source, _northWestItem); }
			set { _northWestItem = value.SelectedItem; CheckItems(); }
		}
		[DynamicBrowsable("IsEight")]
		[RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		[SortHint(7)]
		[LocDisplayName(PropertyStrings.Compass_Southeast)]
		[LocDescription(PropertyStrings.Compass_Southeast)]
		public ListPicker SouthEast
		{
			get { return new ListPicker(_source, _southEastItem); }
			set { _southEastItem = value.SelectedItem; CheckItems(); }
		}
		[DynamicBrowsable("IsEight")]
		[RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		[SortHint(8)]
		[LocDisplayName(PropertyStrings.Compass_Southwest)]
		[LocDescription(PropertyStrings.Compass_Southwest)]
		public ListPicker SouthWest
		{
			get { return new ListPicker(_source, _southWestItem); }
			set { _southWestItem = value.SelectedItem; CheckItems(); }
		}

		#endregion

		#region Item Methods
		/// <summary>
		/// Copies _selectedItem into all eight directions, including the diagonals in
		/// four-direction mode.
		/// </summary>
		private void SetAllDirectionsEqual()
		{
			_northItem = _selectedItem;
			_southItem = _selectedItem;
			_eastItem = _selectedItem;
			_westItem = _selectedItem;
			_northEastItem = _selectedItem;
			_northWestItem = _selectedItem;
			_southEastItem = _selectedItem;
			_southWestItem = _selectedItem;
		}
		/// <summary>
		/// Null maps to the empty string, so two unset directions compare as equal.
		/// </summary>
		private string MakeString(object item)
		{
			if (item == null)
			{
				return string.Empty;
			}
			else
			{
				return item.ToString();
			}
		}

		/// <summary>
		/// Compares directions by their text, not by reference; for an EnumItem that text is its
		/// display string. Example: with north, south, east and west all "Solid" and north-east
		/// "Dashed", four-direction mode selects the north item, while eight-direction mode leaves
		/// _selectedItem null. _selectedItem is always cleared first, and the owner is notified
		/// whether or not anything changed.
		/// </summary>
		private void CheckItems()
		{
			_selectedItem = null;

			// check directional values for equality
			string northString = MakeString(_northItem);

			if (_isEight == true)
			{
				if (northString == MakeString(_southItem) 
					&& northString == MakeString(_eastItem) 
					&& northString == MakeString(_westItem) 
					&& northString == MakeString(_northEastItem) 
					&& northString == MakeString(_northWestItem) 
					&& northString == MakeString(_southEastItem) 
					&& northString == MakeString(_southWestItem))
				{
					_selectedItem = _northItem;
				}
			}
			else
			{
				if (northString == MakeString(_southItem) 
					&& northString == MakeString(_eastItem) 
					&& northString == MakeString(_westItem))
				{
					_selectedItem = _northItem;
				}
			}

			// Null while a constructor is running, since the constructors assign the delegate
			// after calling CheckItems.
			if (_notifyOwnerOfChange != null)
			{
				_notifyOwnerOfChange(this);
			}
		}
		#endregion
	}
}
