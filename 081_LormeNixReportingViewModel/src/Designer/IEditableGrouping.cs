namespace LormeNix.Reporting.ViewModel.Designer
{
    using System.Collections.Generic;

    using LormeNix.Reporting.DesignerModel;
    using LormeNix.Reporting.DesignerModel.Facade;
    using LormeNix.Reporting.DesignerModel.Layout;

    /// <summary>
    /// Designer grouping interface for grouping UI.
    /// </summary>
    public interface IEditableGrouping
    {
        /// <summary>
        /// Gets the raw Design Item.
        /// </summary>
        BaseDesignItem DesignItem { get; }

        /// <summary>
        /// Gets the Design Report that contains the DesignItem.
        /// </summary>
        DesignReport ParentReport { get; }

        /// <summary>
        /// Gets the scope-group this group controls.
        /// </summary>
        string ScopeGroupName { get; }

        /// <summary>
        /// Gets the group control label text.
        /// </summary>
        string HeaderLabel { get; }

        /// <summary>
        /// Gets the group control's header expression.
        /// </summary>
        DesignExpression HeaderExpression { get; }

        /// <summary>
        /// Gets a value indicating whether the group has subtotal data.
        /// </summary>
        bool HasSubtotal { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the group has a Sub-Total expression defined.
        /// </summary>
        bool IsSubtotalDefined { get; set; }

        /// <summary>
        /// Gets the group control's Sub-Total Header Expression.
        /// </summary>
        DesignExpression SubtotalHeaderExpression { get; }

        /// <summary>
        /// Gets a value indicating whether the group requires an expression.
        /// </summary>
        bool IsExpressionRequired { get; }

        /// <summary>
        /// Gets a value indicating whether this group participates in highlighting/colouring.
        /// </summary>
        bool HasColour { get; }

        /// <summary>
        /// Gets or sets the group control's highlight label.
        /// </summary>
        string ColourLabel { get; set; }

        /// <summary>
        /// Gets the group control's highlight/colour expression.
        /// </summary>
        DesignExpression ColourExpression { get; }

        /// <summary>
        /// Gets the group sorting info.
        /// </summary>
        ICollection<DesignSortBy> Sorting { get; }

        /// <summary>
        /// Gets the Group's filter information.
        /// </summary>
        DesignGrouping Grouping { get; }

        /// <summary>
        /// Updates group sorting.
        /// </summary>
        /// <param name="sorting">The collection of sortBy objects.</param>
        void UpdateSorting(ICollection<DesignSortBy> sorting);

        /// <summary>
        /// Updates the group's filters.
        /// </summary>
        /// <param name="groupFilters">A collection of the group's uniqueName/value filters.</param>
        void UpdateGroupingFilters(ICollection<DesignFilter> groupFilters);
    }
}
