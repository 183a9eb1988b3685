using System;

namespace LormeNix.Integration.Production
{
    /// <summary>
    /// Read-only view of one entity as it enters production sorting.
    /// </summary>
    public interface IProductionEntity
    {
        Guid EntityId { get; }
        long EntityDbId { get; }
        int Quantity { get; }
        int SortOrder { get; }

		/// <summary>
		/// A Bool flag that indicates that the entity should show in zero quantity truss lists.
		/// Trusses on labels will be shown according to a LabelOption selection.
		/// </summary>
        bool ShowOnTrussList { get; }

        /// <summary>
        /// The sort, scheme and multi-scheme names match the properties of the same names on sorted
        /// members.
        /// </summary>
        string SortName { get; }
        string SchemeName { get; }
        string MultiSchemeName { get; }

        int SortOrderInScheme { get; }



		/// <summary>
		/// Quantity Off Set for MVs
		/// </summary>
        long MVCombinationParentId { get; }
		/// <summary>
		/// Quantity offset for girders
		/// </summary>
        long DORafterCombinationParentId { get; }
        
		/// <summary>
		/// String value for Production Set Defining Entity.  Examples:  W, N, SP, FC or Null
		/// </summary>
        string SetCombinationSetType { get; }

		/// <summary>
		/// Integer value of Set Number.  
		/// </summary>
        int SetCombinationSetNumber { get; }

		/// <summary>
		/// Quantity offset for Set Members
		/// </summary>
        long SetCombinationParentId { get; }

		/// <summary>
		/// String Value for Set Combination Defining Truss.
		/// </summary>
        string SetCombinationSetDefiningTruss { get; }

		/// <summary>
		/// WorkStation Item Reference - should not be Parent. *** Output only property. ***
		/// </summary>
        Guid ModelEntityId { get; }

        
        string Reference { get; }

        /// <summary>
        /// An int code whose meaning is defined by the implementer.
        /// </summary>
        int MemberCutAngleRangeOption { get; }

        bool MemberBevelsSquareCutAngleIs90 { get; }
        bool MemberMetracutBevelsSquareCutAngleIs90 { get; }


        /// <summary>
        /// Span is a double and Ply an int, matching the double span values carried on sorted
        /// members.
        /// </summary>
        double Span { get; }
        int Ply { get; }
    }
}
