using System;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Utilities.Threading;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>Base type for objects that support data binding and notification of changes to state.</summary>
	/// <remarks>
	/// Note that this object is not thread-safe, so if it is actually ever shared between threads, all implementations need to lock within setters of properties and
	/// handlers of events.
	/// </remarks>
	[MigratedFrom("LormeNix.Infrastructure.Common", "LormeNix.Infrastructure.Common.ObservableObject", "8.3.0")]
	[Serializable]
	public class ObservableObject : INotifyPropertyChanged
	{
		#region Constructors
		/// <summary>Creates a new instance of an <see cref="ObservableObject"/>.</summary>
		public ObservableObject()
		{
		}
		#endregion

		#region Event Handling
		/// <summary>
		/// Handlers whose targets cannot be serialized are kept out of the serialized state so
		/// serializing the object does not fail on them.
		/// </summary>
		[NonSerialized]
		private PropertyChangedEventHandler _nonSerializableHandlers;
		/// <summary>
		/// Serialized with the object, so public handlers on serializable or static declarers
		/// survive a round trip.
		/// </summary>
		private PropertyChangedEventHandler _serializableHandlers;
		#endregion
		#region Events
		#region INotifyPropertyChanged
		/// <ActionGroup>
		/// <summary>Occurs when a property value changes.</summary>
		/// <remarks>Raising of this event must be done from the thread on which this instance was created.</remarks>
		/// </ActionGroup>
		public event PropertyChangedEventHandler PropertyChanged
		{
			// A null handler is ignored rather than combined, matching the remove accessor.
			add
			{
				// Preconditions
				if (value == null)
					return;

				// Check to see if we can support storing this particular event handler, based upon the method it encapsulates and whether or not the object it refers to is serializable, among other things
				bool supportsSerialization = value.Method.IsPublic;
				if (supportsSerialization)
				{
					// A public method is stored as serializable only when its declaring type is
					// serializable or the method is static.
					supportsSerialization = (value.Method.DeclaringType.IsSerializable || value.Method.IsStatic);
				}
				
				// Marshal the association of the handler. This requires that fields of derived classes
				// are not being accessed by the operations, since those derived fields may not yet exist at construction time.
				
				// Serializable handlers should be subscribed to _serializableHandlers
				if (supportsSerialization)
				{
					// The subscription is queued, not immediate, so a change raised right after
					// adding may be delivered before the handler is attached.
					SmartDispatcher.BeginInvoke(() =>
					{
						_serializableHandlers += value;
					});
				}
				// Non-serializable handlers should be subscribed to _nonSerializableHandlers
				else
				{
					// The same queued path as serializable handlers keeps add and remove ordered
					// on the dispatcher.
					SmartDispatcher.BeginInvoke(() =>
					{
						_nonSerializableHandlers += value;
					});
				}
			}
			// The classification must repeat the add accessor's rules exactly, or removal targets
			// the wrong list and the handler stays subscribed.
			remove
			{
				// Preconditions
				if (value == null)
					return;

				// Determine whether the instance should be unsubscribed from _serializableHandlers or _nonSerializableHandlers
				bool supportsSerialization = value.Method.IsPublic;
				if (supportsSerialization)
				{
					supportsSerialization = value.Method.DeclaringType.IsSerializable || value.Method.IsStatic;
				}

				// Marshal the disassociation of the handler. This requires that fields of derived classes
				// are not being accessed by the operations, since those derived fields may not exist at construction or destruction time.
				SmartDispatcher.BeginInvoke(() =>
				{				
					// The list is chosen from values captured outside the lambda, so only the list
					// mutation runs on the dispatcher.
					if (supportsSerialization)
					{
						_serializableHandlers -= value;
					}
					else
					{
						_nonSerializableHandlers -= value;
					}
				});
			}
		}
		#endregion
		#endregion
		
		#region Methods
		/// <summary>Sets the value of a member during construction.</summary>
		/// <typeparam name="T">Specifies the type of the member.</typeparam>
		/// <param name="field">Specifies a reference to the field to be set, which may return the value of the field.</param>
		/// <param name="value">Specifies the desired value.</param>
		/// <param name="propertyExpression">A reference to the property represented by the field.</param>
		/// <returns><see langword="true"/> if the value changed; otherwise <see langword="false"/>.</returns>
		protected bool Set<T>(ref T? field, T? value, Expression<Func<T?>> propertyExpression) where T : struct
		{
			// The expression body must be a direct member access; anything else throws
			// InvalidCastException.
			return (Set(ref field, value, ((MemberExpression)propertyExpression.Body).Member.Name));
		}

		/// <summary>Sets the value of a member during construction.</summary>
		/// <typeparam name="T">Specifies the type of the member.</typeparam>
		/// <param name="field">Specifies a reference to the field to be set, which may return the value of the field.</param>
		/// <param name="value">Specifies the desired value.</param>
		/// <param name="propertyName">Specifies the value of the name of the property with which <paramref name="value"/> will be associated.  The default value is the name of the calling member and this parameter is optional.</param>
		/// <returns><see langword="true"/> if the value changed; otherwise <see langword="false"/>.</returns>
		protected bool Set<T>(ref T? field, T? value, [CallerMemberName] string propertyName = "") where T : struct
		{
			// Changed when exactly one side is null, or both have values that differ; two nulls
			// count as equal.
			if ((field.HasValue != value.HasValue) || (field.HasValue && !field.Value.Equals(value.Value)))
			{
				field = value;
				OnPropertyChanged(propertyName);
				return true;
			}
			return false;
		}

		/// <summary>Sets the value of a member during construction.</summary>
		/// <typeparam name="T">Specifies the type of the member.</typeparam>
		/// <param name="field">Specifies a reference to the field to be set, which may return the value of the field.</param>
		/// <param name="value">Specifies the desired value.</param>
		/// <param name="propertyExpression">A reference to the property represented by the field.</param>
		/// <returns><see langword="true"/> if the value changed; otherwise <see langword="false"/>.</returns>
		protected bool Set<T>(ref T field, T value, Expression<Func<T>> propertyExpression)
		{
			return (Set(ref field, value, ((MemberExpression)propertyExpression.Body).Member.Name));
		}

		/// <summary>Sets the value of a member, the property that the field stands for named first.</summary>
		protected bool Set<T>(Expression<Func<T>> propertyExpression, ref T field, T value)
		{
			return Set(ref field, value, propertyExpression);
		}

		/// <summary>Sets the value of a member, the name of the property that the field stands for first.</summary>
		protected bool Set<T>(string propertyName, ref T field, T value)
		{
			return Set(ref field, value, propertyName);
		}

		/// <summary>Sets the value of a member during construction.</summary>
		/// <typeparam name="T">Specifies the type of the member.</typeparam>
		/// <param name="field">Specifies a reference to the field to be set, which may return the value of the field.</param>
		/// <param name="value">Specifies the desired value.</param>
		/// <param name="propertyName">Specifies the value of the name of the property with which <paramref name="value"/> will be associated.  The default value is the name of the calling member and this parameter is optional.</param>
		/// <returns><see langword="true"/> if the value changed; otherwise <see langword="false"/>.</returns>
		protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
		{
			// Checks both directions so a null on either side still compares through the non-null
			// value's Equals.
			if ((field != null && !field.Equals(value)) || (value != null && !value.Equals(field)))
			{
				field = value;
				OnPropertyChanged(propertyName);
				return true;
			}
			return false;
		}

		/// <summary>Sets the value of an object type to the specified value, then notifies that the property has changed.</summary>
		/// <typeparam name="T">Specifies the type of the member.</typeparam>
		/// <param name="field">Specifies a reference to the field to be set, which may return the value of the field.</param>
		/// <param name="value">Specifies the desired value.</param>
		/// <param name="propertyExpression">A reference to the property represented by the field.</param>
		/// <returns><see langword="true"/> if the value changed; otherwise <see langword="false"/>.</returns>
		/// <remarks>
		/// Use this method to record modifications to objects, rather than <see cref="Set{T}(ref T, T, string)"/>, to avoid using <see cref="object.Equals"/> unncessarily.
		/// </remarks>
		protected bool SetObject<T>(ref T field, T value, Expression<Func<T>> propertyExpression) where T : class
		{
			return (SetObject(ref field, value, ((MemberExpression)propertyExpression.Body).Member.Name));
		}
		
		/// <summary>Sets the value of an object type to the specified value, then notifies that the property has changed.</summary>
		/// <typeparam name="T">Specifies the type of the member.</typeparam>
		/// <param name="field">Specifies a reference to the field to be set, which may return the value of the field.</param>
		/// <param name="value">Specifies the desired value.</param>
		/// <param name="propertyName">Specifies the value of the name of the property with which <paramref name="value"/> will be associated.  The default value is the name of the calling member and this parameter is optional.</param>
		/// <returns><see langword="true"/> if the value changed; otherwise <see langword="false"/>.</returns>
		/// <remarks>
		/// Use this method to record modifications to objects, rather than <see cref="Set{T}(ref T, T, string)"/>, to avoid using <see cref="object.Equals"/> unncessarily.
		/// </remarks>
		protected bool SetObject<T>(ref T field, T value, [CallerMemberName] string propertyName = "") where T : class
		{
			// Reference comparison only: an equal but distinct instance still counts as a change
			// and raises the event.
			if (field != value)
			{
				field = value;
				OnPropertyChanged(propertyName);
				return true;
			}
			return false;
		}
		
		/// <summary>Sets the value of a member to the specified value, then notifies that the property has changed.</summary>
		/// <param name="original">Specifies a reference to the original value, which may return a new value provided by the method.</param>
		/// <param name="newValue">Specifies the desired value.</param>
		/// <param name="propertyExpression">A reference to the property represented by the field.</param>
		protected void SetProperty(ref object original, object newValue, Expression<Func<object>> propertyExpression)
		{
			SetProperty(ref original, newValue, ((MemberExpression)propertyExpression.Body).Member.Name);
		}
		
		/// <summary>Sets the value of a member to the specified value, then notifies that the property has changed.</summary>
		/// <param name="original">Specifies a reference to the original value, which may return a new value provided by the method.</param>
		/// <param name="newValue">Specifies the desired value.</param>
		/// <param name="propertyName">Specifies the value of the name of the property with which <paramref name="newValue"/> will be associated.  The default value is the name of the calling member and this parameter is optional.</param>
		protected void SetProperty(ref object original, object newValue, [CallerMemberName] string propertyName = "")
		{
			// Object operator != compares references, so boxed equal values still raise a
			// notification.
			if (original != newValue)
			{
				original = newValue;
				OnPropertyChanged(propertyName);
			}
		}

		/// <summary>Sets the value of a member to the specified value, then notifies that the property has changed.</summary>
		/// <param name="original">Specifies a reference to the original value, which may return a new value provided by the method.</param>
		/// <param name="newValue">Specifies the desired value.</param>
		/// <param name="propertyExpression">A reference to the property represented by the field.</param>
		/// <remarks>
		/// Call this method from inside a virtual property with <c>get</c>; and <c>set</c>; accessors.  The type of value represents the actual signature of the
		/// backing members.
		/// </remarks>
		protected void SetProperty(ref string original, string newValue, Expression<Func<string>> propertyExpression)
		{
			SetProperty(ref original, newValue, ((MemberExpression)propertyExpression.Body).Member.Name);
		}
		
		/// <summary>Sets the value of a member to the specified value, then notifies that the property has changed.</summary>
		/// <param name="original">Specifies a reference to the original value, which may return a new value provided by the method.</param>
		/// <param name="newValue">Specifies the desired value.</param>
		/// <param name="propertyName">Specifies the value of the name of the property with which <paramref name="newValue"/> will be associated.  The default value is the name of the calling member and this parameter is optional.</param>
		/// <remarks>
		/// Call this method from inside a virtual property with <c>get</c>; and <c>set</c>; accessors.  The type of value represents the actual signature of the
		/// backing members.
		/// </remarks>
		protected void SetProperty(ref string original, string newValue, [CallerMemberName] string propertyName = "")
		{
			// String operator != compares contents, so assigning an equal string does not notify.
			if (original != newValue)
			{
				original = newValue;
				OnPropertyChanged(propertyName);
			}
		}

		/// <summary>Sets the value of a member to the specified value, then notifies that the property has changed.</summary>
		/// <typeparam name="T">Specifies the type of the member.</typeparam>
		/// <param name="field">Specifies a reference to the field to be set, which may return the value of the field.</param>
		/// <param name="value">Specifies the desired value.</param>
		/// <param name="propertyName">Specifies the value of the name of the property with which <paramref name="value"/> will be associated.  The default value is the name of the calling member and this parameter is optional.</param>
		/// <returns><see langword="true"/> if the value changed; otherwise <see langword="false"/>.</returns>
		protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
		{
			// Static object.Equals handles nulls on both sides before calling the instance Equals.
			if (object.Equals(field, value))
				return false;

			field = value;
			OnPropertyChanged(propertyName);
			return true;
		}

		/// <summary>Sets the value of a member to the specified value, then notifies that the property has changed.</summary>
		/// <typeparam name="T">Specifies the type of the member.</typeparam>
		/// <param name="field">Specifies a reference to the field to be set, which may return the value of the field.</param>
		/// <param name="value">Specifies the desired value.</param>
		/// <param name="propertyExpression">A reference to the property represented by the field.</param>
		/// <returns><see langword="true"/> if the value changed; otherwise <see langword="false"/>.</returns>
		protected bool SetProperty<T>(ref T field, T value, Expression<Func<T>> propertyExpression)
		{
			// Get the name of the property that the value will be associated with
			string propertyName = GetPropertyName(propertyExpression);

			return (SetProperty(ref field, value, propertyName));
		}

		/// <summary>Gets the name of the property contained in the specified expression.</summary>
		/// <typeparam name="T">Specifies the generic type of the return value of the expression.</typeparam>
		/// <param name="propertyExpression">Specifies a lambda expression of the property of the instance.</param>
		/// <returns>A <see cref="string"/> containing the name of the property contained in the expression.</returns>
		/// <remarks>
		/// This method is necessary because of an implementation deficiency of .NET prior to .NET 4.5, which does not support the <see cref="CallerMemberNameAttribute"/>.
		/// This attribute allows the default member name of the calling context to be derived from the compiler.
		/// </remarks>
		protected string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
		{
			// Throws InvalidCastException if the lambda body is not a member access, for example a
			// method call or conversion.
			return (((MemberExpression) propertyExpression.Body).Member.Name);
		}

		/// <summary>Raises PropertyChanged for the named property, as OnPropertyChanged does.</summary>
		protected void RaisePropertyChanged(string propertyName)
		{
			OnPropertyChanged(propertyName);
		}

		/// <summary>Raises the <see cref="INotifyPropertyChanged.PropertyChanged"/> event.</summary>
		/// <param name="propertyName">Specifies the value of the name of the property that changed.</param>
		/// <remarks>This method will always marshal the delivery of the event on the UI Dispatcher.</remarks>
		protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			// Marshal the delivery of the event on the UI Thread, raising the event on the appropriate queued delegates.
			if (_nonSerializableHandlers != null)
			{
				// Each list is checked before queuing and read again inside the lambda, so
				// delivery uses whatever handlers exist when the dispatcher runs it.
				SmartDispatcher.BeginInvoke(() =>
				{
					PropertyChangedEventHandler handlers = _nonSerializableHandlers;
					if (handlers != null)
						handlers(this, new PropertyChangedEventArgs(propertyName));
				});
			}
			if (_serializableHandlers != null)
			{
				SmartDispatcher.BeginInvoke(() =>
				{
					PropertyChangedEventHandler handlers = _serializableHandlers;
					if (handlers != null)
						handlers(this, new PropertyChangedEventArgs(propertyName));
				});
			}
		}

		/// <summary>Raises the <see cref="INotifyPropertyChanged.PropertyChanged"/> using the name of a property obtained from a specified expression.</summary>
		/// <typeparam name="T">Specifies the generic type of the return value of the expression.</typeparam>
		/// <param name="propertyExpression">Specifies a lambda expression of the property of the instance.</param>
		/// <remarks>
		/// This method is necessary because of an implementation deficiency of .NET prior to .NET 4.5, which does not support the <see cref="CallerMemberNameAttribute"/>.
		/// This attribute allows the default member name of the calling context to be derived from the compiler.
		/// </remarks>
		protected void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
		{
			// Get the name of the property that needs to be advertised
			string propertyName = GetPropertyName(propertyExpression);
			OnPropertyChanged(propertyName);
		}
		#endregion
	}
}
