using LormeNix.Reporting.ReportEngine.DataContext;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
	/// <summary>
	/// Base for pluggable sort orders; concrete types need a parameterless constructor (of any
	/// visibility) for Clone to succeed.
	/// </summary>
	[Serializable]
	public abstract class DataSort : ICloneable
	{
		#region Private Members

		private Guid _id;
		private string _name;
		private bool _isConfigurable;
		private DataContextType _supportedContextType;

		#endregion Private Members

		#region Public Properties

		/// <summary>
		/// Gets the identifier.
		/// </summary>
		public Guid Id
		{
			get { return _id; }
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return _name; }
			protected set { _name = value; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is configurable.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is configurable; otherwise, <c>false</c>.
		/// </value>
		public bool IsConfigurable
		{
			get { return _isConfigurable; }
		}

		/// <summary>
		/// Gets the type of the supported context.
		/// </summary>
		public DataContextType SupportedContextType
		{
			get { return _supportedContextType; }
		}

		#endregion Public Properties

		#region Constructors

		protected DataSort()
		{
			// Only the Id is set here; the name, context type and configurability are left at
			// their defaults.
			_id = Guid.NewGuid();
		}

		protected DataSort(Guid id, string name, DataContextType supportedContextType, bool isConfigurable)
		{
			_id = id;
			_name = name;
			_isConfigurable = isConfigurable;
			_supportedContextType = supportedContextType;
		}

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Follows the usual comparer rule: negative if part1 sorts first, zero if equal, positive
		/// otherwise.
		/// </summary>
		public abstract int Compare(DataContextPart part1, DataContextPart part2);

		/// <summary>
		/// An optional function to allow the sort to preprocess the set of items to be compared in order to optimise later execution.  The supplied configuration data will
		/// be the same as that subsequently passed to <see cref="Compare"/>.
		/// </summary>
		/// <param name="itemsToBeSorted">The read-only collection of <see cref="DataContextPart"/> associated with this sort.</param>
		/// <param name="configurationData">The configuration data.</param>
		public virtual void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData, DataContextPart outerPrimaryContext)
		{
			// The outer primary context is dropped by default, so a sort that doesn't need it only
			// has to override the two-argument overload.
			Prepare(itemsToBeSorted, configurationData);
		}

		/// <summary>
		/// An optional function to allow the sort to preprocess the set of items to be compared in order to optimise later execution.  The supplied configuration data will
		/// be the same as that subsequently passed to <see cref="Compare"/>.
		/// </summary>
		/// <param name="itemsToBeSorted">The read-only collection of <see cref="DataContextPart"/> associated with this sort.</param>
		/// <param name="configurationData">The configuration data.</param>
		public virtual void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
		{
		}

		/// <summary>
		/// An optional function that allows the sort to offer the user editing of the filter configuration data.  It is provided with the current
		/// configuration and should then return whatever data it wishes to store, or the current configuration if no change
		/// was made.
		/// </summary>
		/// <param name="ownerWindow">The owner window.</param>
		/// <param name="currentConfiguration">The current configuration.</param>
		/// <returns>Whatever data the sort wishes to store as the configuration for this instance in future.</returns>
		public virtual string EditConfiguration(Window ownerWindow, string currentConfiguration)
		{
			return currentConfiguration;
		}

		#endregion Public Methods

		#region ICloneable Members

		/// <summary>
		/// Clones this instance.  We require the cloned instance to be a distinct copy and so we call up to a default constructor
		/// enforced for every instantiable <see cref="DataSort"/> type.
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		/// <exception cref="System.InvalidOperationException">Thrown when no default constructor is found for the instance type</exception>
		public virtual object Clone()
		{
			// Public and non-public parameterless constructors both qualify, so a derived type may
			// hide its default constructor.
			var constructor = GetType().GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, null, Type.EmptyTypes, null);
			if (constructor == null)
			{
				throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "No default constructor found for sort type {0}", GetType().ToString()));
			}

			// Only base fields are copied after construction, so a derived sort that holds state
			// must override Clone.
			DataSort clone = (DataSort)constructor.Invoke(new Object[0]);
			clone._name = _name;
			// The Id is kept, so the copy is treated as the same sort.
			clone._id = _id;
			clone._isConfigurable = _isConfigurable;
			clone._supportedContextType = _supportedContextType;

			return clone;
		}

		#endregion ICloneable Members
	}
}
