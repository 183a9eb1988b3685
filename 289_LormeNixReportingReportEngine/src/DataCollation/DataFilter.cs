using LormeNix.Reporting.ReportEngine.DataContext;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
	/// <summary>
	/// Represents a filter that is used to determine whether a <see cref="DataContextPart"/> object should be collated
	/// for a particular <see cref="IContextNode"/> in a collation flow.
	/// </summary>
	[Serializable]
	public abstract class DataFilter : ICloneable
	{
		#region Private Members

		/// <summary>
		/// Kept in the same state as any clone, because Clone copies this field across from the
		/// source instance.
		/// </summary>
		private Guid _id;
		private string _name;
		private bool _isConfigurable;
		private DataContextType _supportedContextType;
		private DataFilterRelationship _resultRelationship;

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

		/// <summary>
		/// Gets the required flow structure.
		/// </summary>
		public DataFilterRelationship ResultRelationship
		{
			get { return _resultRelationship; }
		}

		#endregion Public Properties

		#region Constructors

		/// <summary>
		/// A new filter gets a fresh identifier, but its name, relationship and configurability
		/// stay at their defaults until a derived constructor or Clone sets them.
		/// </summary>
		protected DataFilter()
		{
			_id = Guid.NewGuid();
		}

		/// <summary>
		/// Used when the identifier must persist, for example when a saved configuration refers to
		/// a known filter by Id.
		/// </summary>
		protected DataFilter(Guid id, string name, DataContextType supportedContextType, DataFilterRelationship resultRelationship, bool isConfigurable)
		{
			_id = id;
			_name = name;
			_isConfigurable = isConfigurable;
			_supportedContextType = supportedContextType;
			_resultRelationship = resultRelationship;
		}

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Determines whether the specified item is valid.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <param name="configuredValue">The saved configuration of this filter.</param>
		/// <returns>
		///   <c>true</c> if the specified item is valid; otherwise, <c>false</c>.
		/// </returns>
		public abstract bool IsValid(DataContextPart item, string configuredValue);

		/// <summary>
		/// An optional function to allow the filter to preprocess the set of items to be filtered in order to optimise later execution.  The supplied configuration data will
		/// be the same as that subsequently passed to <see cref="IsValid"/>.
		/// </summary>
		/// <param name="itemsToBeFiltered">The read-only collection of <see cref="DataContextPart"/> associated with this filter.</param>
		/// <param name="configurationData">The configuration data.</param>
		public virtual void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeFiltered, string configurationData)
		{
		}

		/// <summary>
		/// An optional function that allows the filter to offer the user editing of the filter configuration data.  It is provided with the current
		/// configuration and should then return whatever data it wishes to store, or the current configuration if no change
		/// was made.
		/// </summary>
		/// <param name="ownerWindow">The owner window.</param>
		/// <param name="currentConfiguration">The current configuration.</param>
		/// <returns>Whatever data the filter wishes to store as the configuration for this instance in future.</returns>
		public virtual string EditConfiguration(Window ownerWindow, string currentConfiguration)
		{
			// Returning the input unchanged means "no edit", so callers can store the result
			// without checking it.
			return currentConfiguration;
		}

		/// <summary>
		/// An optional function that allows the filter to perform any tasks it requires once report collation is complete.
		/// </summary>
		public virtual void ReportFinished()
		{
		}

		#endregion Public Methods

		#region ICloneable Members

		/// <summary>
		/// Clones this instance.  We require the cloned instance to be a distinct copy and so we call up to a default constructor
		/// enforced for every instantiable <see cref="DataFilter"/> type.
		/// </summary>
		/// <returns>A copy of this instance.</returns>
		/// <exception cref="System.InvalidOperationException">Thrown when no default constructor is found for the instance type</exception>
		public virtual object Clone()
		{
			// Both public and non-public parameterless constructors are accepted, so a derived
			// type may keep its default constructor protected or private and still be cloned.
			var constructor = GetType().GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, null, Type.EmptyTypes, null);
			if (constructor == null)
			{
				// Any concrete filter that only declares constructors with parameters fails here
				// at clone time, not at compile time.
				throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "No default constructor found for filter type {0}", GetType().ToString()));
			}

			// The derived type's own fields are not copied, so a subclass holding extra state has
			// to override Clone to carry it across.
			var clone = (DataFilter)constructor.Invoke(new Object[0]);
			clone._name = _name;
			// The clone keeps the source's Id, so a filter and its copy stay identified as the
			// same filter.
			clone._id = _id;
			clone._isConfigurable = _isConfigurable;
			clone._supportedContextType = _supportedContextType;
			clone._resultRelationship = _resultRelationship;

			return clone;
		}

		#endregion ICloneable Members
	}
}
