using System.Collections.Generic;
using System.Linq;

using LormeNix.Foundation.Validation;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View
{
	/// <summary>
	/// A view-model for a number of random length rules.
	/// </summary>
	public class RandomLengthRuleItem : HandleBase
	{
		private RandomLengthProperties _properties;

		/// <summary>
		/// Gets the properties.
		/// </summary>
		/// <value>
		/// The properties.
		/// </value>
		public RandomLengthProperties Properties 
		{
			get { return _properties; }
		}

		private List<RandomLengthMemberItem> _memberItems;

		/// <summary>
		/// Gets the member items.
		/// </summary>
		/// <value>
		/// The member items.
		/// </value>
		public IEnumerable<RandomLengthMemberItem> MemberItems 
		{ 
			get { return _memberItems; }
		} 

		/// <summary>
		/// Initializes a new instance of the <see cref="RandomLengthRuleItem"/> class.
		/// </summary>
		public RandomLengthRuleItem()
		{
			// A fresh rule starts as a valid mix of two members, 80% marked default and 20%, so
			// the shares already total 100.
			_properties = 
				new RandomLengthProperties(
					new[]
					{
						new RandomLengthMember(System.Guid.NewGuid(), 0.0, 80, true, MaterialManagement.BusinessInterfaces.RoundingWastage.WastageTypeEnum.None, 0), 
						new RandomLengthMember(System.Guid.NewGuid(), 0.0, 20, false, MaterialManagement.BusinessInterfaces.RoundingWastage.WastageTypeEnum.None, 0)
					});

			_memberItems = 
				_properties
				.Members
				.Select(m => new RandomLengthMemberItem(m))
				.ToList();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RandomLengthRuleItem"/> class.
		/// </summary>
		/// <param name="properties">The properties.</param>
		public RandomLengthRuleItem(RandomLengthProperties properties)
		{
			_properties = properties;

			_memberItems = 
				_properties
				.Members
				.Select(m => new RandomLengthMemberItem(m))
				.ToList();
		}

		/// <summary>
		/// Add a new member to this item.
		/// </summary>
		/// <returns>The new member item.</returns>
		public RandomLengthMemberItem NewMember()
		{
			RandomLengthMemberItem item =
				new RandomLengthMemberItem(new RandomLengthMember(System.Guid.NewGuid(), 0.0, 0, false, MaterialManagement.BusinessInterfaces.RoundingWastage.WastageTypeEnum.None, 0.0));

			_memberItems.Add(item);

			// The list is copied after the change so anything holding the old list reference sees
			// a new instance and rebinds.
			_memberItems = _memberItems.ToList();

			return item;
		}

		/// <summary>
		/// Remove a member from this item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns>The member item to select next.</returns>
		public RandomLengthMemberItem RemoveMember(RandomLengthMemberItem item)
		{
			//  Find the index of the item to remove.
			 int index = _memberItems.IndexOf(item);

			//  Remove the item.
			_memberItems.Remove(item);

			//  Create a new list.
			_memberItems = _memberItems.ToList();

			//  Get the next item to select.
			if(index < _memberItems.Count)
				return _memberItems[index];
			// When the last member is removed, the one before it is selected instead; for an empty
			// list the result is null.
			if(index > 0)
				return _memberItems[index - 1];
			return _memberItems.FirstOrDefault();
		}

		/// <summary>
		/// Apply the changes.
		/// </summary>
		public void Apply()
		{
			//  Validate
			if(this.Validate().Count > 0)
				return; //  Invalid

			//  Apply each member.
			foreach(RandomLengthMemberItem item in _memberItems)
				item.Apply();

			//  Create the new properties.
			_properties = new RandomLengthProperties(_memberItems.Select(m => m.Member));
		}

		/// <summary>
		/// Validates the item.
		/// </summary>
		/// <returns></returns>
		public IList<BrokenRule> Validate()
		{
			// Apply rebuilds the properties only when this list is empty, so an invalid rule keeps
			// its previous properties.
			List<BrokenRule> brokenRules = new List<BrokenRule>();
			// Any share outside 0 to 100 is reported alone, without the sum check; otherwise the
			// shares must total 100 within 0.001, so 33.3 + 33.3 + 33.4 passes.
			if(_memberItems.Any(m => m.Percentage < 0 || m.Percentage > 100))
				brokenRules.Add(new BrokenRule("RandomLengthAccumulationRule_NotComplete"));
			else if(System.Math.Abs(_memberItems.Select(m => m.Percentage).Sum() - 100.0) > 0.001)
				brokenRules.Add(new BrokenRule("RandomLengthAccumulationRule_NotComplete"));
			// Two members with the same length count as a duplicate, and exact double equality is
			// used for this comparison.
			if(_memberItems.Select(r => r.Length).Distinct().Count() != _memberItems.Count)
				brokenRules.Add(new BrokenRule("RandomLengthAccumulationRule_DuplicateLengths"));
			return brokenRules;
		}
	}
}
