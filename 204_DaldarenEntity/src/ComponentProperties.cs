using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using LormeNix.Utilities;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A placed custom component's settings: the library template it was made from (its own copy,
    /// built in its wall), its members' settings, the wall side it is built from and its own
    /// member production scheme, if any. Written from its caller (part 204's custom component).
    /// </summary>
    [Serializable]
    public class ComponentProperties : PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        private ComponentTemplateSelection templateSelection;

        private List<ICustomComponentMemberProperties> memberProperties = new List<ICustomComponentMemberProperties>();

        /// <summary>A component's settings for the template, its members taking the template's settings.</summary>
        public ComponentProperties(ComponentTemplate template)
        {
            templateSelection = new ComponentTemplateSelection(new ComponentTemplateLibraryItem(template));
            UpdateMemberProperties();
        }

        /// <summary>
        /// A copy of the settings with a copy of their template, so each component builds its own.
        /// </summary>
        public ComponentProperties(ComponentProperties src)
        {
            ComponentProperties copy = (ComponentProperties)DeepCloner.MakeDeepClone(src);
            templateSelection = copy.templateSelection;
            memberProperties = copy.memberProperties;
            WallSide = copy.WallSide;
            MemberProductionScheme = copy.MemberProductionScheme;
            ComponentTemplate template = TemplateSelection.SelectedTemplate.ContainedTemplate as ComponentTemplate;
            if (template != null)
            {
                template.FixupParentFieldsForEntitiesInCollection(template);
            }
        }

        private ComponentProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>The library template the component is made from.</summary>
        public ComponentTemplateSelection TemplateSelection
        {
            get { return templateSelection; }
        }

        /// <summary>The selected template's name.</summary>
        public string TemplateName
        {
            get { return TemplateSelection.SelectedTemplate.TemplateName; }
        }

        /// <summary>The side of the wall the component is built from.</summary>
        public CommonWallProperties.WallSide WallSide { get; set; } = CommonWallProperties.WallSide.Primary;

        /// <summary>The component's own member production scheme; null: the wall's.</summary>
        public WallMemberProductionScheme MemberProductionScheme { get; set; }

        private IEnumerable<ComponentTemplateBaseMember> TemplateMembers
        {
            get
            {
                ComponentTemplate template = TemplateSelection.SelectedTemplate.ContainedTemplate as ComponentTemplate;
                if (template == null)
                {
                    yield break;
                }
                foreach (IEntity entity in template.InternalEntities)
                {
                    if (entity is ComponentTemplateBaseMember member)
                    {
                        yield return member;
                    }
                }
            }
        }

        /// <summary>
        /// Gives each of the template's members the component's settings for it (by member name).
        /// </summary>
        public void ApplyPropertiesToTemplate()
        {
            foreach (ComponentTemplateBaseMember member in TemplateMembers)
            {
                foreach (ICustomComponentMemberProperties props in memberProperties)
                {
                    if (member.ApplyProperties(props))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Takes the members' settings back from the template (after its members changed).
        /// </summary>
        public void UpdateMemberProperties()
        {
            memberProperties = new List<ICustomComponentMemberProperties>();
            foreach (ComponentTemplateBaseMember member in TemplateMembers)
            {
                if (member.ComponentProperties != null)
                {
                    memberProperties.Add(member.ComponentProperties);
                }
            }
        }

        /// <summary>
        /// Takes a member's new settings in place of those of the member of that name, and gives
        /// them to the template's member.
        /// </summary>
        public void ApplyProperties(ICustomComponentMemberProperties newProps)
        {
            if (newProps == null)
            {
                return;
            }
            int index = memberProperties.FindIndex(props => props.ComponentName == newProps.ComponentName);
            if (index >= 0)
            {
                memberProperties[index] = newProps;
            }
            else
            {
                memberProperties.Add(newProps);
            }
            ApplyPropertiesToTemplate();
        }

        public override void InitializeDefaultValues()
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }

    /// <summary>A component's choice of library template.</summary>
    [Serializable]
    public class ComponentTemplateSelection
    {
        public ComponentTemplateSelection(ComponentTemplateLibraryItem selectedTemplate)
        {
            SelectedTemplate = selectedTemplate;
        }

        public ComponentTemplateLibraryItem SelectedTemplate { get; private set; }
    }

    /// <summary>A template of the custom component library: the template the components are built from.</summary>
    [Serializable]
    public class ComponentTemplateLibraryItem
    {
        public ComponentTemplateLibraryItem(ComponentTemplate template)
        {
            ContainedTemplate = template;
        }

        public IEntity ContainedTemplate { get; private set; }

        public string TemplateName
        {
            get
            {
                ComponentTemplate template = ContainedTemplate as ComponentTemplate;
                return template == null ? string.Empty : template.Properties.TemplateName;
            }
        }
    }

    /// <summary>
    /// A custom component's settings in the grid, edited on a copy: its template's name and the
    /// side of the wall it is built from.
    /// </summary>
    public class DisplayComponentProperties : DisplayPropertiesBase
    {
        private readonly ComponentProperties properties;

        /// <param name="properties">The component's settings.</param>
        /// <param name="flipped">Whether the component is shown from the wall's other side.</param>
        /// <param name="startsAtRightEnd">Whether the wall is drawn from its right end.</param>
        /// <param name="libraryAccessor">The job's libraries (materials of the members).</param>
        /// <param name="facilityAccessor">The facility the materials are taken from.</param>
        /// <param name="onSetBack">Whether the component is placed (user modified or in a locked wall).</param>
        public DisplayComponentProperties(ComponentProperties properties, bool flipped, bool startsAtRightEnd, ILibrarySettingsAccessor libraryAccessor, IFacilityAccessor facilityAccessor, bool onSetBack)
        {
            this.properties = new ComponentProperties(properties);
        }

        public string TemplateName
        {
            get { return properties.TemplateName; }
        }

        public CommonWallProperties.WallSide WallSide
        {
            get { return properties.WallSide; }
            set { properties.WallSide = value; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => properties.TemplateName ?? DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().Name;
    }
}
