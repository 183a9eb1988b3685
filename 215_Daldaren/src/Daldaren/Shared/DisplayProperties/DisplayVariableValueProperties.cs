using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// One user-defined variable of a custom detail (or of a descriptive truss's shape) as its
    /// property grid shows it: a row named after the variable, in the category of the detail that
    /// holds it, whose value the user edits. The edited values go back to the design engine's
    /// custom detail creator, which rebuilds the detail's information from them.
    /// </summary>
    public class DisplayVariableValueProperties : CompositeDisplayProperties
    {
        private readonly ILineParameterVariable variable;
        private float value;

        public DisplayVariableValueProperties(ILineParameterVariable variable, string categoryName, int categorySortHint, int sortHint)
        {
            this.variable = variable;
            this.value = (variable as ILineParameterVariable<float>)?.Value ?? 0f;
            CategoryName = categoryName;
            CategorySortHint = categorySortHint;
            VariableSortHint = sortHint;
        }

        [Browsable(false)]
        public ILineParameterVariable Variable => variable;

        [Browsable(false)]
        public string CategoryName { get; }

        [Browsable(false)]
        public int CategorySortHint { get; }

        [Browsable(false)]
        public int VariableSortHint { get; }

        [Browsable(false)]
        public string VariableDisplayName => string.IsNullOrEmpty(variable.Description) ? variable.Name : variable.Description;

        /// <summary>
        /// The variable's value; setting it tells the listeners (the detail that holds the row).
        /// </summary>
        [DynamicDisplayName(nameof(VariableDisplayName))]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), false)]
        [DynamicSortHint(nameof(VariableSortHint))]
        public float Value
        {
            get { return value; }
            set
            {
                if (this.value == value)
                    return;
                this.value = value;
                PropertyValueChanged?.Invoke(this);
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyName => VariableDisplayName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => variable.Type.ToString();

        /// <summary>The variable with the value shown now, as the engine takes it back.</summary>
        public ILineParameterVariable<float> CurrentVariable()
        {
            return DisplayVariableDefinition.UserDefinedLineParameterVariable.NewVariable(variable.Name, variable.Description, variable.Type, value, variable.Order,
                (variable as ILineParameterVariableWithConstraints<float>)?.HasValidMaxValue == true ? ((ILineParameterVariableWithConstraints<float>)variable).MaxValue : (float?)null);
        }

        /// <summary>
        /// One row per variable, in the variables' order; the rows' sort hints count up from
        /// <paramref name="firstSortHint"/>.
        /// </summary>
        public static IEnumerable<DisplayVariableValueProperties> GetVariableDisplayItems(IEnumerable<ILineParameterVariable> variables, int firstSortHint, Strings.ID categoryName, int categorySortHint)
        {
            return GetVariableDisplayItems(variables, firstSortHint, Strings.Text(categoryName), categorySortHint);
        }

        public static IEnumerable<DisplayVariableValueProperties> GetVariableDisplayItems(IEnumerable<ILineParameterVariable> variables, int firstSortHint, string categoryName, int categorySortHint)
        {
            return OrderedVariables(variables).Select((v, i) => new DisplayVariableValueProperties(v, categoryName, categorySortHint, firstSortHint + i));
        }

        protected static IEnumerable<ILineParameterVariable> OrderedVariables(IEnumerable<ILineParameterVariable> variables)
        {
            return (variables ?? Enumerable.Empty<ILineParameterVariable>()).OrderBy(v => v.Order);
        }

        /// <summary>
        /// Hands the rows' values to the engine's custom detail creator; true when it gives back
        /// detail information other than <paramref name="info"/>, which is then in
        /// <paramref name="updatedInfo"/> (else <paramref name="info"/> itself).
        /// </summary>
        public static bool HandleVariableUpdates(ICustomDetailInformation info, IEnumerable<DisplayVariableValueProperties> variables, out ICustomDetailInformation updatedInfo)
        {
            updatedInfo = info;
            ICreateCustomDetails creator = TrussDesignEngineUtility.Engine?.CustomDetailCreator;
            if (creator == null || info == null || variables == null)
                return false;

            ICustomDetailInformation result = creator.UpdateUserDefinedVariables(info, variables.Select(v => (ILineParameterVariable)v.CurrentVariable()).ToList());
            if (result == null || result.Equals(info))
                return false;

            updatedInfo = result;
            return true;
        }
    }
}
