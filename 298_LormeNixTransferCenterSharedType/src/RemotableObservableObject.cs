/*
 * Base for remotable objects that raise PropertyChanged; Set compares by Equals and SetObject by
 * reference, and each notifies and returns true only on a change.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LormeNix.TransferCenter.SharedTypes
{
	public abstract class RemotableObservableObject : LifetimeMarshalByRefObject, INotifyPropertyChanged
	{
		[field: NonSerialized]
		public virtual event PropertyChangedEventHandler PropertyChanged;

		protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
		{
			// Either side non-null and unequal counts as a change, while both null does not, e.g.
			// null to null returns false.
			if (field != null && !field.Equals(value) || value != null && !value.Equals(field))
			{
				field = value;
				OnPropertyChanged(propertyName);

				return true;
			}

			return false;
		}

		protected bool SetObject<T>(ref T field, T value, [CallerMemberName] string propertyName = "") where T : class
		{
			if (field != value)
			{
				field = value;

				OnPropertyChanged(propertyName);

				return true;
			}

			return false;
		}

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
