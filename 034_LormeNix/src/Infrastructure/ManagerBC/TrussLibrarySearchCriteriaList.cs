using System;
using System.Collections.Generic;
using LormeNix.Libraries.BusinessEntities;
using LormeNix.Libraries.BusinessLogic;

namespace LormeNix.Infrastructure.ManagerBC
{
	/// <summary>
	/// Represents a single search criterion of a <see cref="TrussLibrarySearchCriteriaList"/>.
	/// </summary>
	public class TrussLibrarySearchCriteria
	{
		#region Fields
		private readonly PropertyNameType propertyName;
		private readonly object propertyValue;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the property name to perform the search on.
		/// </summary>
		public PropertyNameType PropertyName { get { return propertyName; } }

		/// <summary>
		/// Gets the property value to match.
		/// </summary>
		public Object PropertyValue { get { return propertyValue; } }
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="TrussLibrarySearchCriteria"/> class.
		/// </summary>
		/// <param name="propertyName">The property name to perform the search on.</param>
		/// <param name="value">The property value to match.</param>
		public TrussLibrarySearchCriteria(PropertyNameType propertyName, object value)
		{
			this.propertyName = propertyName;
			this.propertyValue = value;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Indicates whether this criteria has the same contents as the <paramref name="otherCriteria"/> object.
		/// </summary>
		/// <param name="otherCriteria">The other <see cref="TrussLibrarySearchCriteria"/> object to compare against.</param>
		/// <returns>true if <paramref name="otherCriteria"/> has the same contents as this object.  False otherwise.</returns>
		public bool SameContents(TrussLibrarySearchCriteria otherCriteria)
		{
			if (otherCriteria == null)
				return false;

			if (this.PropertyName != otherCriteria.PropertyName)
				return false;

			string searchValueAsString = TrussMetaDataAdapter.ConvertToString(this.PropertyValue);
			string otherValueAsString = TrussMetaDataAdapter.ConvertToString(otherCriteria.PropertyValue);

			return (searchValueAsString == otherValueAsString);
		}
		#endregion
	}

	/// <summary>
	/// Represents a search criteria of <see cref="TrussLibrarySearchCriteria"/>s.
	/// </summary>
	public sealed class TrussLibrarySearchCriteriaList : IEnumerable<TrussLibrarySearchCriteria>
	{
		#region Fields
		private List<TrussLibrarySearchCriteria> searchCriteria = new List<TrussLibrarySearchCriteria>();
		#endregion

		#region Properties
		/// <summary>
		/// Gets the count of search criteria in the collection.
		/// </summary>
		public int Count { get { return this.searchCriteria.Count; } }

		/// <summary>
		/// Gets or sets the search criteria at the specified index.
		/// </summary>
		public TrussLibrarySearchCriteria this[int i]
		{
			get { return this.searchCriteria[i]; }
			set { this.searchCriteria[i] = value; }
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Adds the <see cref="TrussLibrarySearchCriteria"/> to the collection.
		/// </summary>
		/// <param name="trussLibrarySearchCriteria">The search critieria to add.</param>
		/// <returns><c>true</c> if the rule was added; <c>false</c> if it was not because the
		/// rule already exists for the item's <see cref="TrussLibrarySearchCriteria.PropertyName"/>.</returns>
		public bool Add(TrussLibrarySearchCriteria trussLibrarySearchCriteria)
		{
			if (trussLibrarySearchCriteria == null)
			{
				throw new ArgumentNullException("trussLibrarySearchCriteria");
			}

			bool bRuleExists = false;

			// Check for duplicates
			bool bIsUnique = true;
			for (int i = 0; bIsUnique && i < this.searchCriteria.Count; i++)
			{
				if (this.searchCriteria[i].PropertyName == trussLibrarySearchCriteria.PropertyName)
					bIsUnique = false;
			}

			if (bIsUnique)
			{
				this.searchCriteria.Add(trussLibrarySearchCriteria);
				bRuleExists = true;
			}

			return bRuleExists;
		}

		/// <summary>
		/// Removes the rule for the specified <paramref name="propertyNameWithRule"/>.
		/// </summary>
		/// <param name="propertyNameWithRule">The <see cref="PropertyNameType"/> whose rule should be removed.</param>
		/// <returns>true if the rule was successfully removed.  false if the property name
		/// did not have a rule or if the rule could not be removed.</returns>
		public bool RemoveRuleForPropertyName(PropertyNameType propertyNameWithRule)
		{
			bool bRuleRemoved = false;
			for (int i = 0; !bRuleRemoved && i < this.searchCriteria.Count; i++)
			{
				if (this.searchCriteria[i].PropertyName == propertyNameWithRule)
				{
					this.searchCriteria.RemoveAt(i);
					bRuleRemoved = true;
				}
			}
			return bRuleRemoved;
		}

		/// <summary>
		/// Clears all the search criteria.
		/// </summary>
		public void Clear()
		{
			this.searchCriteria.Clear();
		}

		/// <summary>
		/// Indicates whether values in this list have the same contents as the <paramref name="otherList"/> object.
		/// </summary>
		/// <param name="otherList">The other <see cref="TrussLibrarySearchCriteriaList"/> object to compare against.</param>
		/// <returns>true if <paramref name="otherList"/> has the same contents as this object.  False otherwise.</returns>
		public bool SameContents(TrussLibrarySearchCriteriaList otherList)
		{
			if (otherList == null)
				return false;

			if (this.Count != otherList.Count)
				return false;

			for (int i = 0; i < this.Count; i++ )
			{
				TrussLibrarySearchCriteria thisCriteria = this[i];
				TrussLibrarySearchCriteria otherCriteria = otherList[i];
				if (!thisCriteria.SameContents(otherCriteria))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>A <see cref="System.Collections.Generic.IEnumerator{T}"/> that can be used to iterate through the collection.</returns>
		public IEnumerator<TrussLibrarySearchCriteria> GetEnumerator()
		{
			return this.searchCriteria.GetEnumerator();
		}
		#endregion

		#region IEnumerable Members
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		#endregion
	}
}
