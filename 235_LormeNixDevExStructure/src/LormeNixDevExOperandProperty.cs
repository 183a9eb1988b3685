/*
 * Wraps a DevExpress filter-criteria property operand. It exposes the property name read-only and
 * the wrapped operand to code in this assembly.
 */
using DevExpress.Data.Filtering;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExOperandProperty
	{
		private OperandProperty _wrappedOperandProperty;
		internal OperandProperty WrappedOperandProperty => _wrappedOperandProperty;
		public LormeNixDevExOperandProperty(OperandProperty prop)
		{
			_wrappedOperandProperty = prop;
		}

		public string PropertyName => _wrappedOperandProperty.PropertyName;
	}
}
