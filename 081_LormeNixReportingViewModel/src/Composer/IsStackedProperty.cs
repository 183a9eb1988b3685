/*
 * Presents the stacked state of a floating block as a boolean composer property whose Source is
 * the block's alternate block. The state is computed on every read from the block's floating
 * container. A write never sets it directly: when the requested value differs, the supplied toggle
 * command runs with the floating block, and Value and RawValue notifications are raised.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ViewModel.Composer
{
	/// <summary>
	/// Implements a special case of the IComposerProperty interface to provide support 
	/// for the IsStacked property of an alternate block.
	/// </summary>
	class IsStackedProperty : IComposerProperty, INotifyPropertyChanged
	{
		#region Class Data

		private FloatingBlock _floatingBlock;
		private ICommand _toggleIsStackedCommand;

		#endregion

		#region Public Properties

		/// <summary>
		/// A 2-state value of true if the alternate block is stacked;
		/// otherwise a false is returned.
		/// </summary>
		public bool IsStacked
		{
			get
			{
				// A missing container counts as not stacked, and so does a container that is a
				// page block container.
				FloatingBlockContainer container = FloatingBlockContainer.GetFloatingContainer(_floatingBlock);
				return (container != null && container.IsPageBlockContainer == false);
			}
		}

		#endregion

		#region Public Methods

		public IsStackedProperty(FloatingBlock floatingBlock, ICommand toggleCommand)
		{
			_floatingBlock = floatingBlock;
			_toggleIsStackedCommand = toggleCommand;
		}

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region IComposerProperty Members

		public LormeNix.Reporting.ComposerModel.Document.ComposerItem Source
		{
			get { return _floatingBlock.AlternateBlock; }
		}

		public string Name
		{
			get { return "IsStacked"; }
		}

		public Type PropertyType
		{
			get { return typeof(bool); }
		}

		public object RawValue
		{
			get
			{
				return IsStacked;
			}
			// Non-bool values are ignored. The command toggles rather than sets, so it runs only
			// when the value would change. With a null command nothing happens and no notification
			// is raised.
			set
			{
				if (value is bool)
				{
					bool isStacked = ((bool)value);

					if (IsStacked != isStacked && _toggleIsStackedCommand != null)
					{
						_toggleIsStackedCommand.Execute(_floatingBlock);
						OnPropertyChanged("Value");
						OnPropertyChanged("RawValue");
					}
				}
			}
		}

		public object Value
		{
			get
			{
				return IsStacked;
			}
			set
			{
				// Writes go through RawValue, so both paths share the same checks.
				RawValue = value;
			}
		}

		public string DisplayName
		{
			get { return ReportingResourceHelper.GetResourceString("ComposerPropertyName_AlternateBlockContainer_IsStacked"); }
		}

		public string DisplayDescription
		{
			get { return ReportingResourceHelper.GetResourceString("ComposerPropertyDesc_AlternateBlockContainer_IsStacked"); }
		}

		/// <summary>
		/// Always editable, with no converter and no editor command.
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		public System.ComponentModel.TypeConverter Converter
		{
			get { return null; }
		}

		public void DisconnectFromProperty()
		{
			// Nothing to do.
		}

		public ICommand EditorCommand
		{
			get { return null; }
		}

		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
	}
}
