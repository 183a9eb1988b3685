using Daldaren.Autoframe;
using Daldaren.Entity;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;

namespace Daldaren.EntityManager
{
    // The framing set's variables as the template selection's grid edited them (the callers in CommandSteps.cs,
    // ManagerOverrides.cs and Command.cs hand an auto-frame entity the grid of its template selection).
    public partial class AutoFrameManager
    {
        /// <summary>
        /// Gives a framing set the values of the grid's variables: each goes to the framing set's own
        /// template variables and to its chosen template's variables of that name (a copy of its
        /// settings each). An empty value leaves the variable as it was, and a name the framing set
        /// does not have is passed over. A null framing set or grid does nothing.
        /// </summary>
        private void UpdateFramingSetVariables(IAutoFrame autoFrame, DisplayFramingTemplateSelectionProperties props)
        {
            if (autoFrame == null || props == null)
                return;
            FramingTemplateSelectionProperties selection = autoFrame.Properties.ChosenTemplate.Properties;
            foreach (IDisplayProperties item in props.CompositeProperties)
            {
                DisplayCommonVariableProperties variableProps = item as DisplayCommonVariableProperties;
                if (variableProps == null || string.IsNullOrEmpty(variableProps.ContainedProps.ValueText))
                    continue;
                foreach (CommonVariableCollection variables in new[] { selection.TemplateVariables, selection.SelectedTemplate == null ? null : selection.SelectedTemplate.Variables })
                {
                    CommonVariable variable = variables == null ? null : variables.Find(variableProps.DisplayName);
                    if (variable != null)
                        variable.Properties = new CommonVariableProperties(variableProps.ContainedProps);
                }
            }
        }
    }
}
