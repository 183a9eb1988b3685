using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.ServiceModel;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// Base for every shared type: raises change notifications and keeps unknown data members
    /// during round trips through IExtensibleDataObject.
    /// </summary>
    [Serializable]
    [DataContract]
    [MessageContract]
    public abstract class Observable : INotifyPropertyChanged, IExtensibleDataObject
    {
        /// <summary>
        /// Init is virtual and runs from this constructor, before any derived constructor body, so
        /// overrides must not rely on state a derived constructor sets.
        /// </summary>
        public Observable() => Initialize(default);

        #region Private Fields
        // Set to avoid WCF serialization warning
        // https://msdn.microsoft.com/en-us/library/ee705703%28v=vs.110%29.aspx
        [NonSerialized]
        private ExtensionDataObject _extensionData;
        #endregion

        #region Public Events
        /// <summary>
        /// The event is not serialized, so subscribers never travel with the object or keep alive
        /// whatever is serialized.
        /// </summary>
        [field:NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Protected Methods
        /// <summary>
		/// Called before the class is deserialized, resets fields to their defaults.
		/// </summary>
		/// <param name="ctx"></param>
		[OnDeserializing]
		private void Initialize(StreamingContext ctx) => Init();

		/// <summary>
		/// Override this per-class to initialize all fields.
		/// </summary>
		protected virtual void Init()
		{
			/** Intentionally Blank **/
		}

        /// <summary>
        /// Checks to see if value is equal to field. Sets this field to the passed value if not equal and raises PropertyChanged. 
        /// </summary>
        /// <typeparam name="T">The type of the field we are setting.</typeparam>
        /// <param name="field">The field we are setting.</param>
        /// <param name="value">The value we are setting field to.</param>
        /// <param name="propertyName">The property name.</param>
        /// <returns>True if field is a new value; otherwise, false. This allows caller to conditionally do something if value is new.</returns>
        [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            bool isAssigned  = false;
            // Value types and strings compare by value; other reference types compare by
            // reference, so replacing a list with an equal copy still raises PropertyChanged.
            if (!EqualityHelper<T>.AreEqual(field, value))
            {
                field = value;
                OnPropertyChanged(propertyName);
                isAssigned = true;
            }
            return isAssigned;
        }

        protected bool SetObject<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
            where T: class
        {
            // Reference comparison only: assigning an equal but distinct object counts as a change
            // and raises PropertyChanged.
            bool isAssigned = !ReferenceEquals(field, value);
            if (isAssigned)
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
            return isAssigned;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        #endregion

        /// <summary>
        /// The comparer is chosen once per T in the static constructor, so each Set call does no
        /// type checks.
        /// </summary>
        private static class EqualityHelper<T>
        {
            private static readonly Func<object, object, bool> _areEqual;

            static EqualityHelper()
            {
                if (typeof(T).IsValueType || typeof(T) == typeof(string))
                {
                    // Value types are boxed before object.Equals, which compares them by value;
                    // for example, 3 and 3 are equal even though the boxes are different objects.
                    _areEqual = Equals;
                }
                else
                {
                    _areEqual = ReferenceEquals;
                }
            }

            public static Func<object, object, bool> AreEqual => _areEqual;
        }

        [ExcludeFromCodeCoverage]
        ExtensionDataObject IExtensibleDataObject.ExtensionData
        {
            get => _extensionData;
            set => _extensionData = value;
        }
    }
}
