/*
 * Backs a dialog for a flow list's direction and repeat size. The constructor copies the current
 * direction and the display text of the repeat width and height into local fields, and the setters
 * change only those copies and raise change notifications. Validate checks that any non-blank size
 * converts to a valid invariant size and records a broken rule for each one that does not.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;


using ActiproSoftware.Windows.Controls.ObjectModel;

using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

using LormeNix.Reporting.ReportEngine.Core;

#endregion //Using Directives


namespace LormeNix.Reporting.ViewModel.Designer
{
	public class FlowLayoutAssistantViewModel : BaseViewModel<ReportDefinition>
	{
		#region Private Fields

		private DesignFlowList _flowList;

		private FlowListDirectionEnum _flowDirection;
		private string _repeatWidth;
		private string _repeatHeight;

		private List<NamedSelectFromValue> _directionValues;

		#endregion //Private Fields

		#region Constructors

		/// <summary>
		/// The base entity is the owning report's entity, opened in View mode. An Unknown direction
		/// is shown as LeftRight so the dialog always has a selectable value.
		/// </summary>
		public FlowLayoutAssistantViewModel(DesignFlowList flowList)
			: base(flowList.GetDesignReport().ReportEntity, EditMode.View)
		{
			_flowList = flowList;

			_flowDirection = _flowList.FlowDirection;
			if (_flowDirection == FlowListDirectionEnum.Unknown)
			{
				_flowDirection = FlowListDirectionEnum.LeftRight;
			}
			_repeatWidth = _flowList.RepeatWidth.DisplayOriginal;
			_repeatHeight = _flowList.RepeatHeight.DisplayOriginal;

			FlowListFlowDirectionConverter fld = new FlowListFlowDirectionConverter();
			_directionValues = new List<NamedSelectFromValue>(fld.GetStandardValues().Count);
			// Unknown is left out of the offered values to match the default above. The cast
			// assumes each standard value wraps a FlowListDirectionEnum.
			foreach (NamedSelectFromValue nsfv in fld.GetStandardValues())
			{
				if (nsfv != null &&
					(FlowListDirectionEnum)nsfv.Value != FlowListDirectionEnum.Unknown)
				{
					_directionValues.Add(nsfv);
				}
			}
		}

		#endregion //Constructors

		#region Public Properties

		public FlowListDirectionEnum FlowDirection
		{
			get { return _flowDirection; }
			set
			{
				if (_flowDirection != value)
				{
					_flowDirection = value;
					OnNonEntityPropertyChanged("FlowDirection");
				}
			}
		}

		public string RepeatWidth
		{
			get { return _repeatWidth; }
			set
			{
				if (_repeatWidth != value)
				{
					_repeatWidth = value;
					OnNonEntityPropertyChanged("RepeatWidth");
				}
			}
		}

		public string RepeatHeight
		{
			get { return _repeatHeight; }
			set
			{
				if (_repeatHeight != value)
				{
					_repeatHeight = value;
					OnNonEntityPropertyChanged("RepeatHeight");
				}
			}
		}

		public ICollection<NamedSelectFromValue> FlowDirectionValues
		{
			get { return _directionValues; }
		}

		#endregion //Public Properties

		#region Public Methods

		#region Overrides

		/// <summary>
		/// A blank width or height is not checked and produces no error. A size whose invariant
		/// conversion comes back empty is treated as invalid, just like one that DesignRSize
		/// rejects.
		/// </summary>
		public override void Validate()
		{
			Errors.Clear();
			if (!String.IsNullOrEmpty(_repeatWidth))
			{
				string convertedSize = RSize.ConvertSizeToInvariantFormat(_repeatWidth);

				// If it failed to convert, its invalid size
				if (String.IsNullOrEmpty(convertedSize) ||
					!DesignRSize.IsValidSize(convertedSize))
				{
					Errors.Add(new LormeNix.Foundation.Validation.BrokenRule(
									 Entity, "RepeatWidth", "DesignRSize_InvalidSize"));
				}
			}

			if (!String.IsNullOrEmpty(_repeatHeight))
			{
				string convertedSize = RSize.ConvertSizeToInvariantFormat(_repeatHeight);

				// If it failed to convert, its invalid size
				if (String.IsNullOrEmpty(convertedSize) ||
					!DesignRSize.IsValidSize(convertedSize))
				{
					Errors.Add(new LormeNix.Foundation.Validation.BrokenRule(
									 Entity, "RepeatHeight", "DesignRSize_InvalidSize"));
				}
			}
		}

		#endregion //Overrides

		#endregion //Public Methods
	}
}
