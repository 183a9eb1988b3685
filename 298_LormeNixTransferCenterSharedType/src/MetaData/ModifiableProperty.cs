/*
 * Base for editable properties, adding a modified flag and a validation error that decides
 * IsValid.
 */
#region Using Directives

using System;

#endregion

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
	[Serializable]
	public abstract class ModifiableProperty : Property, IValidatable
	{
		private bool _isModified;
		private string _validationError;

		protected ModifiableProperty(int? id) : base(id)
		{
		}

		public bool IsModified
		{
			get { return _isModified; }
			set { Set(ref _isModified, value); }
		}

		public bool IsValid
		{
			get { return string.IsNullOrEmpty(_validationError); }
		}

		public string ValidationError
		{
			get { return _validationError; }
			set
			{
				// IsValid is derived, so its change notice is raised by hand when Set returns
				// true. For example, going from "" to "Required" flips IsValid from true to false.
				if (Set(ref _validationError, value ?? string.Empty))
				{
					OnPropertyChanged(nameof(IsValid));
				}
			}
		}

		protected override void DoCopyFrom(IProperty p)
		{
			var p2 = (ModifiableProperty)p;
			base.DoCopyFrom(p2);
			IsModified = p2.IsModified;
			ValidationError = p2.ValidationError;
		}

		protected override void Init()
		{
			base.Init();

			// Stored as an empty string, so a freshly initialized property is valid.
			ValidationError = null;
		}
	}
}
