namespace LormeNix.Reporting.ViewModel.Designer
{

	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	using ActiproSoftware.Windows;
	using ActiproSoftware.Windows.Controls.Grids.PropertyData;

	using LormeNix.Reporting.DesignerModel.Layout;


    /// <summary>
    /// Allows properties from multiple <see cref="DesignItem"/> objects to be displayed in a <see cref="PropertyGrid"/> and modified at the same time.
    /// </summary>
	public class MergedDesignItemPropertyModel : DesignItemPropertyModel
	{
		#region Member variables


		List<DesignItemPropertyModel> _propertyModels;
		bool _settingValues;
		bool _areAllTheSameValue;

		#endregion

		#region Constructors


		/// <summary>
		/// The list must hold at least one model, because the base constructor and several members
		/// read the first entry. Each contained model gets a handler attached here, which
		/// ReleaseEvents detaches.
		/// </summary>
		public MergedDesignItemPropertyModel(List<DesignItemPropertyModel> propertyModels, int sequence)
			: base(propertyModels[0], sequence)
		{
			_propertyModels = propertyModels;

			// The merged property is read-only if any one item is, and it shows the first
			// non-empty error found.
			_isReadOnly = false;
			_errorMessage = null;

			// Tracks whether any model with limits has been seen yet, so the first one seeds the
			// limits rather than being compared against unset defaults.
			var first = true;
            // Attach handlers & determine capabilities, errors and limits.
			foreach (var propertyModel in _propertyModels)
			{
				// Determine read-only setting.
				if (propertyModel.IsReadOnly)
					_isReadOnly = true;

				// Determine error message setting.
				if (string.IsNullOrEmpty(_errorMessage))
					_errorMessage = propertyModel.Error;

				// Determine limits.
				if (propertyModel.HasLimits)
				{
					// The limits combine to their intersection: the highest minimum, lowest
					// maximum and finest increment. For example, ranges 0–100 step 5 and 10–50
					// step 1 merge to 10–50 step 1. The minimum can end up above the maximum when
					// the ranges don't overlap.
					if (first)
					{
						_hasLimits = true;
						_minimumValue = propertyModel.MinimumValue;
						_maximumValue = propertyModel.MaximumValue;
						_incrementValue = propertyModel.IncrementValue;
						first = false;
					}
					else
					{
						_minimumValue = Math.Max(_minimumValue, propertyModel.MinimumValue);
						_maximumValue = Math.Min(_maximumValue, propertyModel.MaximumValue);
						_incrementValue = Math.Min(_incrementValue, propertyModel.IncrementValue);
					}
				}

				// Attach handlers.
				propertyModel.PropertyChanged += ContainedPropertyModelPropertyChanged;
			}
		}


		#endregion

		#region Public properties


        /// <summary>
        /// Gets the key of the value template to use for displaying and editing the property value.
        /// </summary>
		public override object ValueTemplateKey
		{
			get { return _propertyModels[0].ValueTemplateKey; }
		}


		/// <summary>
        /// Gets or sets the bindable value the property model represents.
        /// </summary>
		public override object Value
		{
			// Reading the value also sets _areAllTheSameValue, which HintText relies on, so the
			// hint is only current after Value has been read.
			get
			{
				// Ensure all the values are the same.
				var firstValue = _propertyModels[0].Value;
				for (var i = 1; i < _propertyModels.Count; i++)
				{
					// A null first value is handled separately so that Equals is never called on
					// null. Two nulls count as the same value.
					if (firstValue == null)
					{
						if (_propertyModels[i].Value != null)
						{
							_areAllTheSameValue = false;
							HintText = DesignerModel.Attributes.HintAttribute.MultipleValuesText;
							return null;
						}
					}
					else if (!firstValue.Equals(_propertyModels[i].Value))
					{
						_areAllTheSameValue = false;
						HintText = DesignerModel.Attributes.HintAttribute.MultipleValuesText;
						return null;
					}
				}

				// Safe to return the single value.
				_areAllTheSameValue = true;
				return firstValue;
			}
			// The flag stops the contained models' change events from calling Refresh while each
			// model is set. It is cleared again only if the body finishes normally.
			set
			{
				// Avoid re-entrancy in handler.
				_settingValues = true;

				// Allow all to be set.
				var wasChanged = false;
				if (_propertyModels.Count < 1)
					return;
				var firstItem = _propertyModels[0];
				DesignReport design = firstItem.ParentDesignItem.GetDesignReport();
				string commandName = string.Format(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("UndoRedo_EditPropertyFormat"), firstItem.DisplayName);
				// All item edits go into a single undo record, so one undo reverts every selected
				// item. Quick successive edits can merge under the typing timeout.
				using (design.UndoRedo.RecordChange(commandName, DesignerUiState.Create(firstItem.ViewModel), LormeNix.Reporting.DesignerModel.Helpers.UndoRedoManager.TypingMergeTimeout))
				{
					foreach (var propertyModel in _propertyModels)
					{
                        // Do not update Width / Height for standard lines.
                        if (!((propertyModel.ParentDesignItem is DesignLine line)
                            && (((propertyModel.NameKey == "DesignerModel_PropertyName_Width") && (line.LineType == ReportEngine.Core.LineTypeEnum.Horizontal))
                                || ((propertyModel.NameKey == "DesignerModel_PropertyName_Height") && (line.LineType == ReportEngine.Core.LineTypeEnum.Vertical)))))
                        {
                            // Set it.
                            propertyModel.Value = value;
                            wasChanged |= propertyModel.WasValueChanged;
                        }
					}

					// Update if anything changed.
					if (wasChanged)
					{
						// Taking the error and hint from the first model assumes every item now
						// holds the value just written.
						_errorMessage = _propertyModels[0].Error;
						_areAllTheSameValue = true;
						Refresh();
						HintText = _propertyModels[0].HintText; // Must come after Refresh() to ensure the value doesn't get refreshed after setting!
					}
				}

				// OK to enter now.
				_settingValues = false;
			}
		}

		public override IList<object> Values => base.Values;
        
		/// <summary>
		/// True as soon as any contained model is modified.
		/// </summary>
		public override bool IsModified
		{
			get
			{
				var retVal = false;
				foreach (var propertyModel in _propertyModels)
				{
					retVal = propertyModel.IsModified;
					if (retVal)
						break;
				}

				return retVal;
			}
		}
        
		public override bool CanResetValue
		{
			get { return IsModified; }
		}

		public override void ResetValue()
		{
			foreach (var item in _propertyModels)
			{
				item.ResetValue();
			}

			// Raised once after every item is reset, so the combined value is read again.
			OnPropertyChanged(new PropertyChangedEventArgs("Value"));
		}
        
		public override void ReleaseEvents()
		{
			foreach (var propertyModel in _propertyModels)
			{
				propertyModel.ReleaseEvents();
				propertyModel.PropertyChanged -= ContainedPropertyModelPropertyChanged;
			}
		}
        
		public override System.Collections.IEnumerable StandardValues
		{
			get { return _propertyModels[0].StandardValues; }
		}

		/// <summary>
		/// Gets hint text sometimes associated with the property (often used to indicate units for that property).
		/// </summary>
		public override string HintText
		{
			get
			{ 
				// The hint collapses to the multiple-values text when items disagree on it. With
				// detected decimal places, the hint set by Value is kept unchanged.
				if (AreAllTheSameValue && _propertyModels[0].HintMode != DesignerModel.Attributes.HintMode.DetectedDecimalPlaces)
				{
					_hintText = _propertyModels[0].HintText;
					foreach (var propertyModel in _propertyModels)
					{
						if (_hintText != propertyModel.HintText)
						{
							_hintText = DesignerModel.Attributes.HintAttribute.MultipleValuesText;
						}
					}
				}

				return _hintText;
			}
		}

		public List<DesignItemPropertyModel> PropertyModels
		{
			get { return _propertyModels; }
		}


		/// <summary>
		/// Gets the value this property refers to from the relevant object (i.e. without any conversion from internal format).
		/// </summary>
		public override object RawValue
		{
			get { return _propertyModels[0].RawValue; }
		}


		/// <summary>
		/// Gets whether or not all selected items have the same property value.
		/// </summary>
		public bool AreAllTheSameValue
		{
			get { return _areAllTheSameValue; }
		}

		public override DesignerModel.BaseDesignItem ParentDesignItem
		{
			get
			{
				return _propertyModels[0].ParentDesignItem;
			}
		}

		/// <summary>
		/// Gives the paths of every item, so its length is the sum over the contained models rather
		/// than their count.
		/// </summary>
		public override IList<string> PropertyPaths
		{
			get
			{
				var paths = new List<string>(_propertyModels.Count);
				foreach (var propertyModel in _propertyModels)
				{
					paths.AddRange(propertyModel.PropertyPaths);
				}

				return paths;
			}
		}


		#endregion

		#region Private / protected methods


		/// <summary>
		/// Any outside change to one item's value refreshes the combined display, but not during
		/// this model's own batch set.
		/// </summary>
		void ContainedPropertyModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!_settingValues && e.PropertyName == "Value")
				Refresh();
		}


		#endregion
	}
}
