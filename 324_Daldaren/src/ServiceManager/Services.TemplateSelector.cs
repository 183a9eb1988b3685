using System;
using System.ComponentModel;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.ServiceManager
{
    public partial class Services
    {
        /// <summary>
        /// The template last made current through the services.
        /// </summary>
        private string currentTemplateName;

        public void TemplateSelectorPropertyGrid(CommandStep step, bool applyResults)
        {
            if (!applyResults)
            {
                DisplayTemplateSelection selection = new DisplayTemplateSelection();
                foreach (string name in GetAvailableTemplates(CurrentFacilityID))
                    selection.Template.Contents.Add(new StringPickerNode(name, name));
                if (currentTemplateName != null)
                    selection.Template.SelectString(currentTemplateName, false);
                step.ModalGridStyle = new PropertyGridSingleObjectStyle("Job Template", selection);
                step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.ShowOKCancel;
                return;
            }
            DisplayTemplateSelection chosen = step.ModalGridStyle?.Properties as DisplayTemplateSelection;
            string template = chosen?.Template.CurrentData as string;
            if (template != null && SetCurrentTemplate(CurrentFacilityID, template))
                currentTemplateName = template;
        }

        /// <summary>
        /// The job template a new job takes, chosen among the facility's.
        /// </summary>
        [Serializable]
        public class DisplayTemplateSelection : DisplayPropertiesBase
        {
            private readonly TemplateSelection _properties = new TemplateSelection();

            [DisplayName("Template")]
            public StringPicker Template
            {
                get { return _properties.Template; }
                set { _properties.Template = value; }
            }

            public override PropertiesBase GetBaseProperties()
            {
                return _properties;
            }

            [Browsable(false)]
            public override string DisplayPropertyName
            {
                get { return GetType().Name; }
            }

            [Browsable(false)]
            public override string DisplayPropertyTypeName
            {
                get { return GetType().Name; }
            }
        }

        /// <summary>
        /// The templates to choose from and the one chosen.
        /// </summary>
        [Serializable]
        public class TemplateSelection : PropertiesBase
        {
            public TemplateSelection()
            {
                InitializeDefaultValues();
            }

            public StringPicker Template { get; set; }

            public override void InitializeDefaultValues()
            {
                Template = new StringPicker();
            }
        }
    }
}
