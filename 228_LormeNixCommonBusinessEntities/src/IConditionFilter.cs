using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Common.BusinessEntities
{
		/// <summary>
		/// Provides descriptive information about a set of search criterion
		/// </summary>
		public interface IConditionFilter
		{
		    /// <summary>
		    /// Gets or sets the business property metadata
		    /// </summary>
		    BusinessPropertyMetadata BusinessProperty { get; set; }

        /// <summary>
        /// Gets or sets the value
        /// </summary>
        string Value { get; set; }

        /// <summary>
        /// Gets or sets whether the value is a variable the search asks for when it runs
        /// </summary>
        bool IsValueVariable { get; set; }

        /// <summary>
        /// Gets the error state of the query - order, criterion, when read from xml
        /// </summary>
        string Error { get; }

        /// <summary>
        /// Gets or sets the operand
        /// </summary>
        QueryFilterOperand Operand { get; set; }

        /// <summary>
        /// Gets or sets the criterion
        /// </summary>
        QueryFilterCriterion Criterion { get; set; }

        /// <summary>
        /// Gets or sets the close parenthesis
        /// </summary>
        QueryFilterCloseParenthesis CloseParenthesis { get; set; }

        /// <summary>
        /// Gets or sets the open parenthesis
        /// </summary>
        QueryFilterOpenParenthesis OpenParenthesis { get; set; }

        /// <summary>
        /// Gets or sets whether the condition is used as a quick filter
        /// </summary>
        bool UseQuickFilter { get; set; }

        /// <summary>
        /// Gets or sets whether the condition is a report parameter
        /// </summary>
        bool IsReportParameter { get; set; }
    }
}
