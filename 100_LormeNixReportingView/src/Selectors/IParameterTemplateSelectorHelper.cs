/*
 * Describes a parameter by its TypeCode data type, whether it takes multiple values and whether it
 * uses a selection list.
 */
using System;

namespace LormeNix.Reporting.View.Selectors {
	public interface IParameterTemplateSelectorHelper {
		System.TypeCode DataType { get; }
		bool IsMultiValue { get; }
		bool UsesSelectionList { get; }
	}
}
