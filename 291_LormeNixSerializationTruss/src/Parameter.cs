/*
 * Pairs an optional ParameterType and a Variable with an optional float Value. The constructor
 * assigns paramType through this because its parameter has the same name.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class Parameter
	{
		public System.Nullable<ParameterType> paramType
		{
			get;
			set;
		}

		public Variable Variable
		{
			get;
			set;
		}

		public System.Nullable<float> Value
		{
			get;
			set;
		}

		public Parameter()
		{
		}

		public Parameter(System.Nullable<ParameterType> paramType, Variable variable, System.Nullable<float> value)
		{
			this.paramType = paramType;
			this.Variable = variable;
			this.Value = value;
		}
	}
}
