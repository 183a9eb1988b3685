using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ViewModel.Composer
{
	/// <summary>
	/// Editor for a report's primary data context. The choice is limited to the allowed context
	/// types, and it is forced when only one type remains.
	/// </summary>
	internal class PrimaryContextProperty : ReflectedComposerProperty
	{
		#region Class Data

		private List<DataContextType> _availableContextTypes;
		private ComposedReport _parent;

		#endregion

		#region Public Properties

		public List<DataContextType> AvailableContextTypes
		{
			get { return _availableContextTypes; }
		}

		#endregion

		#region Public Methods

		public PrimaryContextProperty(ComposerItem source, PropertyDescriptor propertyInfo)
			: base(source, propertyInfo)
		{
			// Primary context can only be set on top-level reports.
			_parent = source as ComposedReport;
			_availableContextTypes = new List<DataContextType>();
			UpdateAllowedContextTypes();
		}

		#endregion

		#region Base Overrides

		public override bool IsReadOnly
		{
			get
			{
				// Locked when the block context types conflict, when exactly one type is selected,
				// or when only one type is available.
				return _parent.AreBlockContextTypesIncompatible ||
							(_parent.ContextTypesDescriptor != null && _parent.ContextTypesDescriptor.SelectedContextTypes != null &&
							_parent.ContextTypesDescriptor.SelectedContextTypes.Count == 1) ||
							_availableContextTypes.Count == 1;
			}
		}

		public override object Value
		{
			get
			{
				return _parent.PrimaryContextType;
			}
			set
			{
				// A null or disallowed value resets the report to Default before throwing, so the
				// report never keeps the rejected value.
				if (value == null || !_availableContextTypes.Contains((DataContextType)value))
				{
					_parent.PrimaryContextType = DataContextType.Default;
					throw new System.ArgumentException(ReportingResourceHelper.GetResourceString("PrimaryContextType_ErrorMessage_Required"));
				}

				_parent.PrimaryContextType = (DataContextType)value;
			}
		}

		protected override void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "AllowedContextTypes")
			{
				UpdateAllowedContextTypes();
				OnPropertyChanged("IsReadOnly");
			}
			base.OnSourcePropertyChanged(sender, e);
		}

		#endregion

		#region Private Methods

		private void UpdateAllowedContextTypes()
		{
			ComposedReport composedReport = Source as ComposedReport;
			List<DataContextType> selectableContextTypes = new List<DataContextType>();
			List<DataContextType> supportedContextTypes = null;

			if (composedReport.ContextTypesDescriptor != null)
			{
				List<DataContextType> compatibleContextTypes = composedReport.ContextTypesDescriptor.SelectedContextTypes;
				List<DataContextType> uncompatibleContextTypes = composedReport.ContextTypesDescriptor.SelectableContextTypes;
				supportedContextTypes = composedReport.ContextTypesDescriptor.SupportedContextTypes;

				// Selected types take precedence; the selectable list is used only when nothing is
				// selected.
				if (compatibleContextTypes != null && compatibleContextTypes.Count > 0)
				{
					selectableContextTypes = compatibleContextTypes;
				}
				else if (uncompatibleContextTypes != null && uncompatibleContextTypes.Count > 0)
				{
					selectableContextTypes = uncompatibleContextTypes;
				}
			}

			// Since the unregistered context type is not included as a selectable context type, but should always be available, add it back to the primary context type available list.
			if (supportedContextTypes == null)
			{
				supportedContextTypes = new List<DataContextType>();
				supportedContextTypes.Add(DataContextType.Default);
			}

			if (selectableContextTypes.Count > 0)
			{
				_availableContextTypes = new List<DataContextType>(selectableContextTypes.Count);

				// create the availableContextTypes list containing the selectableContextTypes that are also in the supportedContextTypes
				foreach (DataContextType contextType in supportedContextTypes)
				{
					if (selectableContextTypes.Contains(contextType))
					{
						_availableContextTypes.Add(contextType);
					}
				}
			}
			else
			{
				// With nothing selectable, every supported type is offered.
				_availableContextTypes = new List<DataContextType>(supportedContextTypes);
			}

			OnPropertyChanged("AvailableContextTypes");
			UpdatePrimaryContext();
		}

		private void UpdatePrimaryContext()
		{
			// With one option the value is forced. If it already held that value no change event
			// would fire, so one is raised by hand to trigger revalidation.
			if (_availableContextTypes.Count == 1)
			{
				DataContextType singularContextType = _availableContextTypes[0];

				bool wasAlreadySet = singularContextType == _parent.PrimaryContextType;

				_parent.PrimaryContextType = singularContextType;

				// if the primary context already had the only allowed value,
				// notify any observers so that the property is revalidated
				if (wasAlreadySet)
				{
					_parent.OnNonDocumentPropertyChanged("PrimaryContextType");
				}
			}
			else
			{
				// With several options the notice is sent whether or not the current value is
				// still allowed, so that it is revalidated either way.
				_parent.OnNonDocumentPropertyChanged("PrimaryContextType");
			}
		}

		#endregion
	}
}
