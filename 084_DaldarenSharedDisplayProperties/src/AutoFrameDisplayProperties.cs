using System;
using System.Collections.Generic;
using System.ComponentModel;
using Daldaren.Autoframe;
using Daldaren.Entity;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;

// The auto-frame kind's property grids, which no part declares: written from part 088's auto-frame
// manager and its fill-gap, flat roof, outlooker and remove-members steps, which make, show and read
// them, with only the members they call.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What the auto-frame removes before it frames: auto-framed areas, manual non-girder and girder
    /// members, and whether members are removed or kept.
    /// </summary>
    [Serializable]
    public class RemoveMemberSettings : PropertiesBase
    {
        public enum RemoveOption
        {
            Keep,
            Remove
        }

        public RemoveMemberSettings()
        {
        }

        public RemoveMemberSettings(RemoveMemberSettings source)
            : base(source)
        {
            DeleteAutoFramedAreas = source.DeleteAutoFramedAreas;
            DeleteManualNonGirders = source.DeleteManualNonGirders;
            DeleteManualGirders = source.DeleteManualGirders;
            RemoveMembers = source.RemoveMembers;
        }

        public bool DeleteAutoFramedAreas { get; set; }

        public bool DeleteManualNonGirders { get; set; }

        public bool DeleteManualGirders { get; set; }

        public RemoveOption RemoveMembers { get; set; }

        public override void InitializeDefaultValues()
        {
            DeleteAutoFramedAreas = false;
            DeleteManualNonGirders = false;
            DeleteManualGirders = false;
            RemoveMembers = RemoveOption.Keep;
        }
    }

    [Serializable]
    public class DisplayRemoveMemberSettings : DisplayPropertiesBase
    {
        public DisplayRemoveMemberSettings()
        {
            ContainedProps = new RemoveMemberSettings();
        }

        [Browsable(false)]
        public RemoveMemberSettings ContainedProps { get; private set; }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.Framing_Label); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProps;
        }
    }

    /// <summary>
    /// The grid of a fill-gap run: its settings (a copy), whether they are being edited on an existing
    /// run, and the counts of its regularly and oddly spaced trusses.
    /// </summary>
    [Serializable]
    public class DisplayFillGapsProperties : DisplayPropertiesBase
    {
        public DisplayFillGapsProperties()
            : this(new FillGapsProperties())
        {
        }

        public DisplayFillGapsProperties(FillGapsProperties properties)
        {
            ContainedProps = new FillGapsProperties(properties);
        }

        [Browsable(false)]
        public FillGapsProperties ContainedProps { get; private set; }

        [Browsable(false)]
        public bool EdittingProps { get; set; }

        [ReadOnly(true)]
        public int RegularlySpacedTrussCount { get; set; }

        [ReadOnly(true)]
        public int OddSpacedTrussCount { get; set; }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.ENTITYNAME_INTERACTIVEFILLGAP); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }
    }

    /// <summary>
    /// The grid of an outlooker framing set: its settings (a copy), whether the set is being input, and
    /// whether the parapet option is offered.
    /// </summary>
    [Serializable]
    public class DisplayOutlookerFramingProperties : DisplayPropertiesBase
    {
        public DisplayOutlookerFramingProperties()
            : this(new OutlookerFramingProperties())
        {
        }

        public DisplayOutlookerFramingProperties(OutlookerFramingProperties properties)
        {
            ContainedProperties = new OutlookerFramingProperties(properties);
        }

        [Browsable(false)]
        public OutlookerFramingProperties ContainedProperties { get; private set; }

        [Browsable(false)]
        public bool IsInInputMode { get; set; }

        [Browsable(false)]
        public bool IsParapetsOptionVisible { get; set; }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.RoofOutlookers_DisplayPropertyName); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }
    }

    /// <summary>
    /// The grid of a roofscape's template choice: the selection (as given), the recognizer and roof lines
    /// it was made for, and one composite item, the chosen template with its variables.
    /// </summary>
    [Serializable]
    public class DisplaySelectFramingTemplateProperties : CompositeDisplayProperties
    {
        public DisplaySelectFramingTemplateProperties(FramingTemplateSelectionProperties properties)
            : this(properties, null, null, false)
        {
        }

        public DisplaySelectFramingTemplateProperties(FramingTemplateSelectionProperties properties, RoofscapeRecognizer recognizer,
            TrussSetGeometricLineCollection roofLines, bool edittingProps = false)
        {
            ContainedProps = properties;
            Recognizer = recognizer;
            RoofLines = roofLines;
            EdittingProps = edittingProps;
            CompositeProperties.Add(new DisplayFramingTemplateSelectionProperties(properties));
        }

        [Browsable(false)]
        public FramingTemplateSelectionProperties ContainedProps { get; private set; }

        [Browsable(false)]
        public RoofscapeRecognizer Recognizer { get; private set; }

        [Browsable(false)]
        public TrussSetGeometricLineCollection RoofLines { get; private set; }

        [Browsable(false)]
        public bool EdittingProps { get; set; }

        /// <summary>
        /// Gives the selection's roofscape the grid's variables: its template of the chosen template's
        /// name takes a copy of the variables the grid holds (the other templates keep theirs). Nothing
        /// happens without a roofscape, a chosen template or its grid item.
        /// </summary>
        public void SetSelectedTemplateVariablesToRoofscape()
        {
            Roofscape roofscape = ContainedProps == null ? null : ContainedProps.Roofscape;
            DisplayFramingTemplateSelectionProperties selection = CompositeProperties.Count > 0 ? CompositeProperties[0] as DisplayFramingTemplateSelectionProperties : null;
            if (roofscape == null || selection == null || selection.Template == null)
                return;
            foreach (DisplayCommonVariableProperties item in selection.CompositeProperties)
            {
                CommonVariable variable = selection.Template.Variables.Find(item.DisplayName);
                if (variable != null)
                    variable.Properties = new CommonVariableProperties(item.ContainedProps);
            }
            foreach (FramingTemplate template in roofscape.Templates)
            {
                if (template.Properties.Name == selection.Template.Properties.Name)
                    template.Variables = new CommonVariableCollection(selection.Template.Variables);
            }
        }
    }

    /// <summary>
    /// The chosen template of a selection, as a copy whose variables are the selection's (the grid's edits
    /// land in the copy).
    /// </summary>
    [Serializable]
    public class DisplayFramingTemplateSelectionProperties : CompositeDisplayProperties
    {
        public DisplayFramingTemplateSelectionProperties(FramingTemplateSelectionProperties properties)
        {
            if (properties.SelectedTemplate != null)
            {
                Template = new FramingTemplate(properties.SelectedTemplate);
                if (properties.TemplateVariables != null)
                {
                    Template.Variables.Clear();
                    Template.Variables.AddRange(new CommonVariableCollection(properties.TemplateVariables));
                }
                foreach (CommonVariable variable in Template.Variables)
                {
                    CompositeProperties.Add(new DisplayCommonVariableProperties(variable));
                }
            }
        }

        [Browsable(false)]
        public FramingTemplate Template { get; private set; }
    }

    /// <summary>
    /// One variable of a template in the grid: its name and a copy of its settings, which the grid edits.
    /// </summary>
    [Serializable]
    public class DisplayCommonVariableProperties : DisplayPropertiesBase
    {
        public DisplayCommonVariableProperties(CommonVariable variable)
        {
            ContainedProps = new CommonVariableProperties(variable.Properties);
        }

        [Browsable(false)]
        public CommonVariableProperties ContainedProps { get; private set; }

        [Browsable(false)]
        public string DisplayName
        {
            get { return ContainedProps.Name; }
        }

        public string Value
        {
            get { return ContainedProps.ValueText; }
            set { ContainedProps.ValueText = value; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return DisplayName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }
    }

    /// <summary>
    /// The settings of the flat roof truss input: the scheme, the truss depth, the left end's bearing and
    /// vertical offset, and the roof and ceiling planes' settings.
    /// </summary>
    [Serializable]
    public class InputFlatRoofTrussesProperties : PropertiesBase
    {
        public InputFlatRoofTrussesProperties()
        {
            InitializeDefaultValues();
        }

        public InputFlatRoofTrussesProperties(InputFlatRoofTrussesProperties source)
            : base(source)
        {
            SchemeUsed = source.SchemeUsed;
            TrussDepth = source.TrussDepth;
            LeftEndBearingCondition = source.LeftEndBearingCondition;
            LeftEndVerticalOffset = source.LeftEndVerticalOffset;
            RoofPlaneProperties = new PropertiesPlane(source.RoofPlaneProperties);
            CeilingPlaneProperties = new PropertiesPlane(source.CeilingPlaneProperties);
        }

        public string SchemeUsed { get; set; }

        public float TrussDepth { get; set; }

        public DetailTrussBearingCondition LeftEndBearingCondition { get; set; }

        public float LeftEndVerticalOffset { get; set; }

        public PropertiesPlane RoofPlaneProperties { get; set; }

        public PropertiesPlane CeilingPlaneProperties { get; set; }

        public override void InitializeDefaultValues()
        {
            RoofPlaneProperties = new PropertiesPlane();
            CeilingPlaneProperties = new PropertiesPlane();
        }
    }

    /// <summary>
    /// The grid of the flat roof truss input: its settings (a copy), the schemes offered, and, while the
    /// grid is up, the roof and ceiling planes' grids as its composite items.
    /// </summary>
    [Serializable]
    public class DisplayInputFlatRoofTrussesProperties : CompositeDisplayProperties
    {
        public DisplayInputFlatRoofTrussesProperties()
            : this(new InputFlatRoofTrussesProperties())
        {
        }

        public DisplayInputFlatRoofTrussesProperties(InputFlatRoofTrussesProperties properties)
        {
            ContainedProperties = new InputFlatRoofTrussesProperties(properties);
        }

        [Browsable(false)]
        public InputFlatRoofTrussesProperties ContainedProperties { get; set; }

        [Browsable(false)]
        public List<string> PossibleSchemes { get; set; }

        /// <summary>
        /// Shows the roof and ceiling planes' settings as the grid's composite items (each edits a copy).
        /// </summary>
        public void SetupCompositeProperties()
        {
            CompositeProperties.Clear();
            CompositeProperties.Add(new DisplayPropertiesPlane(ContainedProperties.RoofPlaneProperties));
            CompositeProperties.Add(new DisplayPropertiesPlane(ContainedProperties.CeilingPlaneProperties));
        }

        /// <summary>
        /// Takes the planes' edited settings back from the composite items and removes the items.
        /// </summary>
        public void CleanUpCompositeProperties()
        {
            if (CompositeProperties.Count == 2)
            {
                ContainedProperties.RoofPlaneProperties = ((DisplayPropertiesPlane)CompositeProperties[0]).Properties;
                ContainedProperties.CeilingPlaneProperties = ((DisplayPropertiesPlane)CompositeProperties[1]).Properties;
            }
            CompositeProperties.Clear();
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.objecttype_FlatRoofTruss); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }
    }
}
