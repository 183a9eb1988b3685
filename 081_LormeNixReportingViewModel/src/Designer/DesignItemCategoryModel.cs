namespace LormeNix.Reporting.ViewModel.Designer
{
    using System.Collections.Generic;
    using System.ComponentModel;
	using System.Linq;
	using System.Windows.Input;

	using ActiproSoftware.Windows;
	using ActiproSoftware.Windows.Controls.Grids.PropertyData;
	using ActiproSoftware.Windows.Controls.Ribbon.Input;

    using LormeNix.Reporting.Controls;
    using LormeNix.Reporting.DesignerModel.Helpers;
    using LormeNix.Reporting.Helper;


    /// <summary>
    /// Represents a category in a <see cref="PropertyGrid"/>.
    /// </summary>
	public class DesignItemCategoryModel : CategoryModel
	{
		#region Member variables



		string _displayNameKey;
		bool? _isFormatPaintingEnabled;
        /// <summary>
        /// This starts high so that any real category priority lowers it. UpdatePriority only ever
        /// decreases it, so the category takes the lowest value of its properties.
        /// </summary>
        int _priority = 1073741813;	// Used to order category items and is the index of the item in the category.

		#endregion

		#region Constructors


		public DesignItemCategoryModel(string displayNameKey, string descriptionKey) :
                    base(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString(displayNameKey))
        {
			_displayNameKey = displayNameKey;

			Description = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString(descriptionKey);

			// Restore expand/collapse so use the setting and add new ones by default. Don't immediately save the setting.
			var collapsedCategories = ReportDesignerSettings.Instance.CollapsedDesignItemCategories;
			if (collapsedCategories == null)
			{
				ReportDesignerSettings.Instance.CollapsedDesignItemCategories = new List<string>();
				collapsedCategories = ReportDesignerSettings.Instance.CollapsedDesignItemCategories;
			}
			// This assignment may raise an IsExpanded change, and the override below then removes
			// the key from, or adds it to, the settings list.
			IsExpanded = !collapsedCategories.Contains(_displayNameKey);

            CycleFormatPaintingStateCommand = new DelegateCommand(CycleFormatPaintingState, CanCycleFormatPaintingState);
		}

		#endregion


		#region Public properties

        public int Priority => _priority;

		public bool? IsFormatPaintingEnabled
		{
			get => _isFormatPaintingEnabled;
            set
            {
                // Equality on the nullable covers null, true and false. Setting the same state
                // again skips the manager update, the child notifications and the command requery.
                if (!(_isFormatPaintingEnabled == value))
                {
                    _isFormatPaintingEnabled = value;
                    FormatPainterManager.SetCategoryEnabledState(_displayNameKey, _isFormatPaintingEnabled);

					// Update child properties.
					if (Children != null)
						foreach (var child in Children)
						{
							if (child is DesignItemPropertyModel childProperty)
								childProperty.OnParentFormatPaintingStateChanged();
						}

                    // Notify.
                    OnPropertyChanged(new PropertyChangedEventArgs("IsFormatPaintingEnabled"));
                    // This makes the ribbon toggle re-query CanCycleFormatPaintingState and pick
                    // up the new checked state.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
		}


        public ICommand CycleFormatPaintingStateCommand { get; private set; }

		#endregion 


		#region Private / protected methods

        /// <summary>
        /// The settings list holds each collapsed key once, so a repeated collapse adds nothing.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

			if (e.PropertyName == "IsExpanded")
			{
				if (IsExpanded)
					ReportDesignerSettings.Instance.CollapsedDesignItemCategories.Remove(_displayNameKey);
				else if (!ReportDesignerSettings.Instance.CollapsedDesignItemCategories.Contains(_displayNameKey))
					ReportDesignerSettings.Instance.CollapsedDesignItemCategories.Add(_displayNameKey);
			}
        }

        /// <summary>
        /// Determines whether the category model can be removed from its parent presentation.
        /// </summary>
		public bool CanRemove
		{
			get { return false; }
		}

        /// <summary>
        /// Determines whether a child presentation can be added to this presentation.
        /// </summary>
		public bool CanAddChild
		{
            get { return false; }
        }


        public void UpdatePriority(DesignItemPropertyModel item)
        {
			// Lower value item is sorted to the top.
            if (!string.IsNullOrEmpty(item.Category) && item.TryGetCategoryPriority(out var priority) && priority < _priority)
                _priority = priority;
        }

        #region Format painting support

        /// <summary>
        /// Sets the state of the format painting toggle buttons.
        /// </summary>
        /// <remarks>The state is inferred from the child property model states as it is not easy for Actipro to trigger this code.</remarks>
        internal void InitialiseFormatPaintingState()
        {
			// If not explicitly set use the default from the children.
			var categoryEnabled = FormatPainterManager.GetCategoryEnabledState(_displayNameKey);
			if (!categoryEnabled.HasValue)
				categoryEnabled = GetChildrenFormatPaintingState();

			IsFormatPaintingEnabled = categoryEnabled;
		}

        /// <summary>
        /// React to a change in the a child format painting model flag.
        /// </summary>
        /// <param name="changedProperty">The property that was changed, if any.</param>
        /// <remarks>Sets the category's painting flag and enables or disables the same setting on the other child properties.</remarks>
        internal void OnChildFormatPaintingStateChanged(DesignItemPropertyModel changedProperty)
        {
            // When the category has a definite state, that state is pushed to the other children.
            // Only after that is the category recomputed from every child.
            if ((Children != null) && (changedProperty != null))
            {
                if (IsFormatPaintingEnabled.HasValue)
                {
                    // Update the other children to match this one.
                    foreach (var child in Children)
                    {
                        if (child is DesignItemPropertyModel childProperty
                                && childProperty != changedProperty)
                            childProperty.IsFormatPaintingEnabledInternal = IsFormatPaintingEnabled.Value;
                    }
                }
            }

            // Ensure the category state matches the current children.
            IsFormatPaintingEnabled = GetChildrenFormatPaintingState();
        }

        /// <summary>
        /// Gets a value determining the state of the category toggle buttons, based on the state of the child property models.
        /// </summary>
        private bool? GetChildrenFormatPaintingState()
        {
            // Returns true when all children are enabled, false when none are, and null when they
            // are mixed. With no children it returns false. With children but no property models
            // among them it returns true.
            var childState = false;
            var childStateInvert = false;
            if (Children != null)
            {
                childState = true;
                childStateInvert = true;
                foreach (var child in Children)
                {
                    if (child is DesignItemPropertyModel childProperty)
                    {
                        childState &= childProperty.IsFormatPaintingEnabledInternal;
                        childStateInvert &= !childProperty.IsFormatPaintingEnabledInternal;
                        // Stops early once both on and off have been seen, since the result can
                        // only be null.
                        if (!childState && !childStateInvert)
                            break;
                    }
                }
            }

            if (childState)
                return true;
            if (childStateInvert)
                return false;

            return null;
        }

        /// <summary>
        /// Determines whether the format painting state can be cycled, and sets the relevant command parameter state.
        /// </summary>
        /// <param name="parameter">The parameter and/or state when the command is called.</param>
        private bool CanCycleFormatPaintingState(object parameter)
        {
            if (parameter is ICheckableCommandParameter checkableParameter)
            {
                checkableParameter.IsChecked = IsFormatPaintingEnabled;
                checkableParameter.Handled = true;
            }

            return true;
        }

        /// <summary>
        /// Cycles the format painting state when the command is executed.
        /// </summary>
        /// <param name="parameter">The parameter and/or state when the command is called.</param>
        private void CycleFormatPaintingState(object parameter)
        {
            // The cycle goes mixed → off → on. From on, it goes back to mixed only when the
            // children actually disagree; otherwise it goes to off.
            if (!IsFormatPaintingEnabled.HasValue)
            {
                IsFormatPaintingEnabled = false;
            }
            else if (!IsFormatPaintingEnabled.Value)
            {
                IsFormatPaintingEnabled = true;
            }
            else
            {
                if (GetChildrenFormatPaintingState().HasValue)
                    IsFormatPaintingEnabled = false;
                else
                    IsFormatPaintingEnabled = null;
            }

            // Runs again so the command parameter's checked state shows the new value straight
            // away.
            CanCycleFormatPaintingState(parameter);
        }

        #endregion

        #endregion
	    }
}
