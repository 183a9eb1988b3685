/*
 * Adds change tracking, an optional Validator and explicitly implemented visibility and mode to
 * RemotableViewModel.
 */
using LormeNix.Foundation.UI.Validation;
using LormeNix.Foundation.Validation;
using System.Collections.Generic;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.TransferCenter.Logic {
	internal abstract class ValidatableRemotableViewModel : RemotableViewModel, IChangeable, IValidatableViewModel, IViewModel {
		#region IChangeable

		private bool _hasChanges;

		public virtual bool HasChanges {
			get { return _hasChanges; }
			set {
				// OnHasChangesChanged runs only when Set reports that the value changed.
				if (Set(ref _hasChanges, value)) {
					OnHasChangesChanged(value);
				}
			}
		}

		#endregion

		#region IValidatableViewModel

		public Validator Validator {
			get => _validator;
			set => SetObject(ref _validator, value);
		}

		/// <summary>
		/// Without a validator the result is an empty list, never null.
		/// </summary>
		public virtual IList<BrokenRule> Validate() {
			if (Validator == null) {
				return new List<BrokenRule>();
			}
			return Validator.Validate();
		}

		#endregion

		protected virtual void OnHasChangesChanged(bool value) {
		}

		#region IViewModel

		/// <summary>
		/// These explicit implementations are reachable only through IViewModel and set their
		/// fields without raising PropertyChanged.
		/// </summary>
		bool IViewModel.IsVisible { get => _isVisible; set => _isVisible = value; }
		Mode IViewModel.Mode { get => _mode; set => _mode = value; }

		#endregion

		#region Backing Values

		private Validator _validator;
		private bool _isVisible;
		private Mode _mode;

		#endregion
	}
}
