using System;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.ServiceManager
{
    public partial class Services
    {
        /// <summary>
        /// The template selector for the facility of the id, as TemplateSelectorPropertyGrid(step,
        /// applyResults) is for the current facility.
        /// </summary>
        public void TemplateSelectorPropertyGrid(CommandStep step, bool displayOnly, Guid facilityID)
        {
            if (!displayOnly)
            {
                DisplayTemplateSelection selection = new DisplayTemplateSelection();
                foreach (string name in GetAvailableTemplates(facilityID))
                    selection.Template.Contents.Add(new StringPickerNode(name, name));
                if (currentTemplateName != null)
                    selection.Template.SelectString(currentTemplateName, false);
                step.ModalGridStyle = new PropertyGridSingleObjectStyle("Job Template", selection);
                step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.ShowOKCancel;
                return;
            }
            DisplayTemplateSelection chosen = step.ModalGridStyle?.Properties as DisplayTemplateSelection;
            string template = chosen?.Template.CurrentData as string;
            if (template != null && SetCurrentTemplate(facilityID, template))
                currentTemplateName = template;
        }
    }
}
