using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.ConditionalFormatting
{
	#region Class - ConditionalFormattingPacket

	/// <summary>
	/// Class that allows the user to store/modify info about a formatting rule.
	/// </summary>
	public class ConditionalFormattingPacket : Notifiable, IConditionsPacket
	{
		#region Fields

		/// <summary>
		/// Type of formatting that will be applied to the condition/value.
		/// </summary>
		private ConditionalFormattingType _formattingType;

		/// <summary>
		/// Value used to identify the formatting (Hex color, Numeric value, etc.)
		/// </summary>
		private string _formattingValue;

		/// <summary>
		/// True or false: Whether you want the conditional formatting to apply to the entire control (border, label and text area) or just the text.
		/// </summary>
		private bool _applyFormattingToEntireControl;

		/// <summary>
		/// Unique Id for the back end.
		/// </summary>
		private int? _conditionalFormattingId;
		#endregion #Fields

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="type">Formatting type</param>
		/// <param name="value">Formatting Value</param>
		/// <param name="filters">Filters</param>
		/// <param name="properties">List of properties available for the control</param>
		/// <param name="applyFormattingToEntireControl">Apply formatting to entire control (border, label, text area)</param>
		/// <param name="conditionalFormattingId">Unique Id use in the back end</param>
		public ConditionalFormattingPacket(ConditionalFormattingType type, string value, ObservableCollection<IConditionFilter> filters, List<BusinessPropertyMetadata> properties, bool applyFormattingToEntireControl, int? conditionalFormattingId = null)
		{
			// The fields are set directly, so building a packet raises no notifications for type,
			// value or the entire-control flag.
			_formattingType = type;
			_formattingValue = value;
			_applyFormattingToEntireControl = applyFormattingToEntireControl;
			// The caller's collection is kept, not copied, so later changes to it show up in this
			// packet.
			Filters = filters;
			ConditionalFormattingId = conditionalFormattingId;
			BusinessProperties = properties;
		}

		/// <summary>
		/// Constructor for the Packet, used to create blank Packets. 
		/// </summary>
		/// <param name="properties">list of properties available for the control</param>
		public ConditionalFormattingPacket(List<BusinessPropertyMetadata> properties)
		{
			BusinessProperties = properties;
			// A blank packet gets an empty filter list, so BuildFilterXml can run before any
			// filter has been added.
			Filters = new Foundation.Utilities.Collections.EnhancedObservableCollection<IConditionFilter>();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Type of formatting that will be applied (hex color, numeric value, etc)
		/// </summary>
		public ConditionalFormattingType FormattingType
		{
			get { return _formattingType; }
			set
			{
				if (_formattingType != value)
				{
					_formattingType = value;
					OnPropertyChanged("FormattingType");
				}
			}
		}

		/// <summary>
		/// Value that is used to describe the type of formatting
		/// </summary>
		public string FormattingValue
		{
			get { return _formattingValue; }
			set
			{
				if (_formattingValue != value)
				{
					_formattingValue = value;
					OnPropertyChanged("FormattingValue");
				}
			}
		}

		/// <summary>
		/// Unique database identifier.
		/// </summary>
		public int? ConditionalFormattingId
		{
			get { return _conditionalFormattingId; }
			set
			{
				if (_conditionalFormattingId != value)
				{
					_conditionalFormattingId = value;
					OnPropertyChanged("ConditionalFormattingId");
				}
			}
		}

		/// <summary>
		///  Flag that indicates whether the formatting should be applied to the entire control (label, entry box, etc);
		///  or just the text.  When this value is true, FormattingValue should be the Hex Color that will be assigned
		/// to Control.Background, and FormattingType should be BackgroundColor.  If FormattingType is not BackgroundColor
		/// upon property change, then it will set FormattingValue to white on reset it to BackgroundColor.
		/// </summary>
		public bool ApplyFormattingToEntireControl
		{
			get { return _applyFormattingToEntireControl; }

			set
			{
				if (_applyFormattingToEntireControl != value)
				{
					_applyFormattingToEntireControl = value;

					if (_applyFormattingToEntireControl)
					{
						// Switching to whole-control formatting resets a non-background value to
						// opaque white, because the old value would not be a colour. A None type
						// keeps its value.
						if (FormattingType != ConditionalFormattingType.BackgroundColor && (FormattingType != ConditionalFormattingType.None))
						{
							FormattingValue = "#FFFFFFFF";
						}

						// This runs after the value is set, so listeners see the new value before
						// the type changes to BackgroundColor.
						FormattingType = ConditionalFormattingType.BackgroundColor;
					}

					OnPropertyChanged("ApplyFormattingToEntireControl");
				}
			}
		}

		/// <summary>
		/// Filters specified for this formatting grouping.
		/// </summary>
		public ObservableCollection<IConditionFilter> Filters { get; set; }

		/// <summary>
		/// List of the available properties with which this packet can be associated.
		/// </summary>
		public List<BusinessPropertyMetadata> BusinessProperties { get; set; }
		#endregion #Properties

		#region Public Methods
		/// <summary>
		/// Produces the xml of the conditional formatting packet and filters
		/// </summary>
		/// <returns>xml string of this packet with filters</returns>
		public string ToXml()
		{
			// A packet not yet stored writes an empty ConditionalFormattingId attribute.
			string cfIdAsString = ConditionalFormattingId.HasValue ? ConditionalFormattingId.ToString() : string.Empty;

			// FormattingType is written as its integer value, and the boolean as the text "True"
			// or "False".
			return new System.Text.StringBuilder("<Formatting ").Append
				(string.Format("FormattingType =\"{0}\" ", (int)FormattingType)).Append
				("FormattingValue =\"" + FormattingValue + "\" ").Append
				(string.Format("ApplyFormattingToEntireControl=\"{0}\" ", ApplyFormattingToEntireControl)).Append
				("ConditionalFormattingId=\"" + cfIdAsString + "\">").Append
				(BuildFilterXml()).Append("</Formatting>").ToString();
		}

		/// <summary>
		/// Converts the filters of this packet into an xml string.
		/// </summary>
		/// <returns>Formatted string</returns>
		public string BuildFilterXml()
		{
			var filterList = new System.Text.StringBuilder();

			// Every filter is cast to ConditionFilter, so a different IConditionFilter
			// implementation throws InvalidCastException.
			foreach (ConditionFilter filter in Filters)
			{
				filterList.Append(filter.ToXml(false, null));
			}

			return filterList.ToString();
		}

		/// <summary>
		/// Gets a copy of this packet object
		/// </summary>
		/// <returns>A copy of this packet object</returns>
		public ConditionalFormattingPacket GetCopy()
		{
			// The filters are copied one by one, but the business-property list is shared with the
			// original packet.
			return new ConditionalFormattingPacket(_formattingType, _formattingValue, GetFilterCopies(this), BusinessProperties, _applyFormattingToEntireControl, _conditionalFormattingId);
		}

		/// <summary>
		/// Applies the changes from one formatting packet to the current instance
		/// </summary>
		/// <param name="newPacket">New Packet</param>
		public void ApplyChanges(ConditionalFormattingPacket newPacket)
		{
			// Fields are set directly, so no change notifications are raised except the ones from
			// the filter collection.
			_formattingType = newPacket.FormattingType;
			_formattingValue = newPacket.FormattingValue;
			// The filter list is cleared and refilled in place, so views bound to this collection
			// stay attached. The new packet's filter objects are shared, not copied.
			Filters.Clear();

			foreach (IConditionFilter filter in newPacket.Filters)
			{
				Filters.Add(filter);
			}

			BusinessProperties = newPacket.BusinessProperties;
			_applyFormattingToEntireControl = newPacket.ApplyFormattingToEntireControl;
			_conditionalFormattingId = newPacket.ConditionalFormattingId;
		}

		/// <summary>
		/// Returns a collection of copies of the filters in this packet.
		/// </summary>
		/// <param name="sourcePacket">the packet to copy.</param>
		/// <returns>the copied filters.</returns>
		private ObservableCollection<IConditionFilter> GetFilterCopies(ConditionalFormattingPacket sourcePacket)
		{
			// Each filter must be a ConditionFilter, otherwise the cast throws.
			return new ObservableCollection<IConditionFilter>(sourcePacket.Filters.Select(f => ((ConditionFilter)f).GetCopy()));
		}
		#endregion
	}
#endregion #Class - ConditionalFormattingPacket
}
