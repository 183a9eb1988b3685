/*
 * A named node in the validation tree that carries either arbitrary validation data or a list of
 * child nodes. It also holds help text, a linked-node identifier and a post-selection load
 * setting, which only code in the same assembly can set.
 */
using System.Collections.Generic;
using System.Linq;
using Daldaren.Interfaces;

namespace MacroHelpers.Validation.Handlers.BaseClasses
{
	public class ValidationNode : IMacroValidationNode
	{
#region properties

		public string Name { get; private set; }
		public string HelpText { get; private set; }
		public List<IMacroValidationNode> ChildNodes { get; private set; }
		public object ValidationData { get; private set; }

		public virtual string LinkedNodeIdentifier { get; internal set; }

		public LoadAfterSelection PostSelectionLoad { get; internal set; }

#endregion

#region Instantiation

		/// <summary>
		/// Data nodes leave ChildNodes null, which is why ToString checks for null before counting.
		/// </summary>
		public ValidationNode(string name, string help, object validationData)
		{
			Name = name;
			HelpText = help;
			ValidationData = validationData;
		}

		/// <summary>
		/// Child-based nodes have null ValidationData, and the children are copied into a new list.
		/// </summary>
		public ValidationNode(string name, string help, IEnumerable<ValidationNode> childrenNodes)
			: this(name, help, validationData: null)
		{
			ChildNodes = new List<IMacroValidationNode>(childrenNodes);
		}

#endregion

		public override string ToString()
		{
			if (ChildNodes != null && ChildNodes.Any())
			{
				return $"{Name} - {ChildNodes.Count} Child nodes";
			}
			return Name;
		}

		/// <summary>
		/// Outside this class, this is the only way to replace the data after construction.
		/// </summary>
		public void OverrideValidationData(object newData)
		{
			ValidationData = newData;
		}
	}
}
