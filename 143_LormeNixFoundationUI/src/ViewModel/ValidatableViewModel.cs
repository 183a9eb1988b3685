/*
 * Adds change tracking and optional validation to EmptyViewModel. Validate delegates to the
 * assigned Validator, or returns an empty list when there is none, so callers can always check the
 * list's Count.
 */
using System.Collections.Generic;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Validation;
using BrokenRule = LormeNix.Foundation.Validation.BrokenRule;

namespace LormeNix.Foundation.UI.ViewModel
{
	public abstract class ValidatableViewModel : EmptyViewModel, IValidatableViewModel, IViewModel, IChangeable
	{
		/// <summary>
		/// Protected so derived classes can reset the flag without raising a change notification.
		/// </summary>
		protected bool _hasChanges;
		private Validator _validator;

		#region HasChanges

		public virtual bool HasChanges
		{
			get { return _hasChanges; }
			set
			{
				if (_hasChanges != value)
				{
					_hasChanges = value;
					// Notification is raised only on an actual change.
					OnPropertyChanged(() => HasChanges);
				}
			}
		}

		#endregion

		#region Validator

		public Validator Validator
		{
			get { return _validator; }
			set { SetObject(ref _validator, value, () => Validator); }
		}

		#endregion

		protected ValidatableViewModel()
		{
		}

		#region Validate

		public virtual IList<BrokenRule> Validate()
		{
			if (Validator != null)
			{
				return Validator.Validate();
			}

			return new List<BrokenRule>();
		}

		#endregion
	}
}
