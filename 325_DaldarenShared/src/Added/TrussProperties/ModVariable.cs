using System;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// One variable of a truss mod file (a "VAR=" line: model, critical combination, load case,
	/// variable, first and second value): the model, the variable and its two values (part 328's
	/// type map puts it in Shared).
	/// </summary>
	[Serializable]
	public class ModVariable
	{
		public ModVariable(string model, string variable, string value1, string value2)
		{
			Model = model;
			Variable = variable;
			Value1 = value1;
			Value2 = value2;
		}

		public ModVariable(ModVariable source)
			: this(source.Model, source.Variable, source.Value1, source.Value2)
		{
		}

		public string Model { get; private set; }

		public string Variable { get; private set; }

		public string Value1 { get; private set; }

		public string Value2 { get; private set; }
	}
}
