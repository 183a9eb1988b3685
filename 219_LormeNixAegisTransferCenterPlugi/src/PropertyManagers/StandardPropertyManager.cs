/*
 * Builds and maintains the panel for choosing truss connection standards. CreateProperties lays
 * out three vertical groups: a pre-approved labeled standard checkbox with a grid of selectable
 * codes, a wizard standard checkbox with a reminder label, and an other standard checkbox with a
 * description box. Each property is addressed by a PropertyIds value cast to int. UpdateProperties
 * then works on a job's PropertyCollection holding those same ids: it sets the grid's validation
 * error, shows or hides properties from their checkbox values and copies the job name in. The
 * static getters read the same ids back, so they rely on the ids and property types chosen in
 * CreateProperties staying in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Aegis.TransferCenterPlugin.Properties;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.Aegis.TransferCenterPlugin.PropertyManagers
{
    /// <summary>
    /// Holds no fields, so every call works only from the arguments passed in; the same PropertyIds
    /// values tie the create, update and getter methods together.
    /// </summary>
    internal sealed class StandardPropertyManager : PropertyManager
    {
        /// <summary>
        /// Returns a one-element list: a single outer group titled by Standard_Types, whose three
        /// child groups each pair a checkbox with the properties it governs.
        /// </summary>
        public override List<IProperty> CreateProperties(Scheme scheme, SchemeFactors schemeFactors)
        {
            // DependencyIds names the StandardLink property's id, tying this checkbox to the
            // hyperlink it shows or hides.
            var isPreApprovedLabeledStandardProperty = new BooleanProperty((int)PropertyIds.IsPreApprovedLabeledStandard)
            {
                Name = Resources.Standard_PreApprovedLabel,
                DependencyIds = new ObservableCollection<int>
                {
                    (int)PropertyIds.StandardLink
                }
            };

            // The grid is filled from the fixed code list in GetStandardCategories, one row per
            // entry.
            var selectedTrussStandardsProperty = GetStandardGrid();

            var preApprovedCustomDetailLabelNamesProperty = new TextProperty<string>((int)PropertyIds.PreApprovedCustomDetailLabelNames)
            {
                Name = Resources.Standard_CustomDetailLabelNames,
                Orientation = Orientation.Vertical,
                MaxLines = 2,
                IsVisible = true
            };

            // Starts hidden; UpdateProperties fills in its value but never changes its visibility,
            // so it stays at the false given here.
            var preApprovedJobNameProperty = new TextProperty<string>((int)PropertyIds.PreApprovedJobName)
            {
                Name = Resources.Standard_JobName,
                Orientation = Orientation.Vertical,
                MaxLines = 1,
                IsVisible = false
            };

            var preApprovedStandardLinkProperty = new HyperLinkProperty((int)PropertyIds.StandardLink)
            {
                Name = Resources.Standard_GoToStandardDetailsPage,
                Url = "http://www.standards-portal.example/DLDetails.aspx",
                IsVisible = true
            };

            var wizardStandardProperty = new BooleanProperty((int)PropertyIds.IsWizardStandard)
            {
                Name = Resources.Standard_Wizard,
                DependencyIds = new ObservableCollection<int>
                {
                    (int)PropertyIds.WizardStandardLabel
                }
            };

            // Visibility copies the wizard checkbox's value at construction time; after that,
            // UpdateProperties keeps the two in step.
            var wizardStandardLabelProperty = new LabelProperty((int)PropertyIds.WizardStandardLabel)
            {
                Name = Resources.Standard_Wizard_Reminder,
                IsVisible = wizardStandardProperty.Value
            };

            var isOtherStandardProperty = new BooleanProperty((int)PropertyIds.IsOtherStandard)
            {
                Name = Resources.Standard_Other,
                DependencyIds = new ObservableCollection<int>
                {
                    (int)PropertyIds.OtherDescriptionInput
                }
            };

            var otherStandardRequestDescriptionProperty = new TextProperty<string>((int)PropertyIds.OtherDescriptionInput)
            {
                Name = Resources.Standard_Other_Description
            };

            // Group order sets display order: pre-approved first, then wizard, then other.
            var properties = new List<IProperty>
            {
                new PropertyGroup
                {
                    Orientation = Orientation.Vertical,
                    Name = Resources.Standard_Types,
                    Properties = new ObservableCollection<IProperty>
                    {
                        new PropertyGroup
                        {
                            Orientation = Orientation.Vertical,
                            Properties = new ObservableCollection<IProperty>
                            {
                                isPreApprovedLabeledStandardProperty,
                                selectedTrussStandardsProperty,
                                preApprovedCustomDetailLabelNamesProperty,
                                preApprovedJobNameProperty,
                                preApprovedStandardLinkProperty
                            }
                        },
                        new PropertyGroup
                        {
                            Orientation = Orientation.Vertical,
                            Properties = new ObservableCollection<IProperty>
                            {
                                wizardStandardProperty,
                                wizardStandardLabelProperty
                            }
                        },
                        new PropertyGroup
                        {
                            Orientation = Orientation.Vertical,
                            Properties = new ObservableCollection<IProperty>
                            {
                                isOtherStandardProperty,
                                otherStandardRequestDescriptionProperty
                            }
                        }
                    }
                }
            };
            
            return properties;
        }

        public override void UpdateProperties(JobInfo jobInfo, Scheme scheme, SchemeFactors schemeFactors, bool refresh)
        {
            // An empty selection only counts as an error while the pre-approved box is ticked.
            // Unticking it clears any leftover error, so a hidden grid never keeps one.
            if (IsPreApprovedLabeledStandard(jobInfo.Properties))
            {
                var selectedStandards = GetSelectedPreApprovedStandardCodeNumbers(jobInfo.Properties);

                if (!selectedStandards.Any())
                {
                    // The error is set here and cleared below once a code is selected.
                    var property = (GridProperty)jobInfo.Properties.Find((int)PropertyIds.PreApprovedSelectedTrussStandards);
                    property.ValidationError = Resources.ValidationError_PreApprovedStandardSelectionRequired;
                }
                else
                {
                    var property = (GridProperty)jobInfo.Properties.Find((int)PropertyIds.PreApprovedSelectedTrussStandards);
                    property.ValidationError = null;
                }
            }
            else
            {
                var property = (GridProperty)jobInfo.Properties.Find((int)PropertyIds.PreApprovedSelectedTrussStandards);
                property.ValidationError = null;
            }

            // These are direct casts, so each id must map to a property of the type created for it
            // in CreateProperties; a different type throws InvalidCastException.
            var isPreApprovedLabeledStandardProperty = (BooleanProperty)jobInfo.Properties.Find((int)PropertyIds.IsPreApprovedLabeledStandard);
            var selectedTrussStandardsProperty = (GridProperty)jobInfo.Properties.Find((int)PropertyIds.PreApprovedSelectedTrussStandards);
            var preApprovedCustomDetailLabelNamesProperty = (TextProperty<string>)jobInfo.Properties.Find((int)PropertyIds.PreApprovedCustomDetailLabelNames);
            var preApprovedJobNameProperty = (TextProperty<string>)jobInfo.Properties.Find((int)PropertyIds.PreApprovedJobName);
            var preApprovedStandardLinkProperty = (HyperLinkProperty)jobInfo.Properties.Find((int)PropertyIds.StandardLink);

            // Grid, custom label names and link follow the pre-approved checkbox, while the job
            // name field is left out of this set.
            selectedTrussStandardsProperty.IsVisible = isPreApprovedLabeledStandardProperty.Value;
            preApprovedCustomDetailLabelNamesProperty.IsVisible = isPreApprovedLabeledStandardProperty.Value;
            preApprovedStandardLinkProperty.IsVisible = isPreApprovedLabeledStandardProperty.Value;

            var wizardStandardProperty = (BooleanProperty)jobInfo.Properties.Find((int)PropertyIds.IsWizardStandard);
            var wizardStandardLabelProperty = (LabelProperty)jobInfo.Properties.Find((int)PropertyIds.WizardStandardLabel);

            // Keeps the reminder label in step with the wizard checkbox on every update, not only
            // at creation.
            wizardStandardLabelProperty.IsVisible = wizardStandardProperty.Value;

            var isOtherStandardProperty = (BooleanProperty)jobInfo.Properties.Find((int)PropertyIds.IsOtherStandard);
            var otherStandardRequestDescriptionProperty = (TextProperty<string>)jobInfo.Properties.Find((int)PropertyIds.OtherDescriptionInput);

            otherStandardRequestDescriptionProperty.IsVisible = isOtherStandardProperty.Value;

            // Copied on every call, so the hidden field always holds the current job's name rather
            // than the name at creation.
            preApprovedJobNameProperty.Value = jobInfo.Name;
        }

        /// <summary>
        /// The three boolean helpers use direct casts, so a missing id or wrong property type
        /// throws, unlike the text getters below.
        /// </summary>
        public static bool IsPreApprovedLabeledStandard(PropertyCollection properties)
        {
            return ((BooleanProperty)properties.Find((int)StandardPropertyManager.PropertyIds.IsPreApprovedLabeledStandard)).Value;
        }

        public static bool IsWizardStandard(PropertyCollection properties)
        {
            return ((BooleanProperty)properties.Find((int)StandardPropertyManager.PropertyIds.IsWizardStandard)).Value;
        }

        public static bool IsOtherStandard(PropertyCollection properties)
        {
            return ((BooleanProperty)properties.Find((int)StandardPropertyManager.PropertyIds.IsOtherStandard)).Value;
        }

        public static List<string> GetSelectedPreApprovedStandardCodeNumbers(PropertyCollection properties)
        {
            // Cells are read by position: index 0 is unboxed to bool as the tick and index 2 is
            // turned to text as the code. StandardDisplayItem declares Selected first and
            // CodeNumber third. A null or non-bool value in cell 0 throws. For example, with rows
            // US2US-14 ticked and USPB1 unticked, the result is ["US2US-14"].
            return ((GridProperty)properties.Find((int)StandardPropertyManager.PropertyIds.PreApprovedSelectedTrussStandards)).Rows.Where(row => (bool)row.Cells[0].Value).Select(row => row.Cells[2].Value.ToString()).ToList();
        }

        public static string GetCustomDetailLabelNames(PropertyCollection properties)
        {
            // Uses as and ?. so a found property of another type, or none, gives null instead of
            // throwing; the next two getters work the same way.
            return (properties.Find((int)StandardPropertyManager.PropertyIds.PreApprovedCustomDetailLabelNames) as TextProperty<string>)?.Value;
        }

        public static string GetJobName(PropertyCollection properties)
        {
            return (properties.Find((int)StandardPropertyManager.PropertyIds.PreApprovedJobName) as TextProperty<string>)?.Value;
        }

        public static string GetOtherStandardRequestDescription(PropertyCollection properties)
        {
            return (properties.Find((int)StandardPropertyManager.PropertyIds.OtherDescriptionInput) as TextProperty<string>)?.Value;
        }

        private GridProperty GetStandardGrid()
        {
            // The category names, marked by a leading "-----", and the codes arrive as one flat
            // list in display order.
            var myStandards = GetStandardCategories();

            var standards = new List<StandardDisplayItem>();

            // tac stays 0 throughout. None of the listed codes contain a format placeholder, so
            // string.Format returns each one unchanged; for example, "USPB1" stays "USPB1". A code
            // that contains braces would instead be parsed as a format string.
            var tac = 0;
            foreach (var standard in myStandards)
            {
                // Divider entries such as "-----Hip Blocking" become ordinary rows with that text
                // as CodeNumber. CategoryHeader is never set, so it stays null, and Selected
                // starts false.
                standards.Add(new StandardDisplayItem { CodeNumber = string.Format(standard, tac), });
            }

            // The "CategoryHeader" name is passed by string, so it has to match the
            // StandardDisplayItem property name exactly.
            var rowsCollection = GridRowCollection.Create(standards, new List<string> { "CategoryHeader" });

            // Carries the PreApprovedSelectedTrussStandards id that UpdateProperties and
            // GetSelectedPreApprovedStandardCodeNumbers look up.
            var trussStandardGrid = new GridProperty((int)PropertyIds.PreApprovedSelectedTrussStandards)
            {
                Name = Resources.Standard_SelectStandards,
                Rows = rowsCollection,
            };

            return trussStandardGrid;
        }

        private List<string> GetStandardCategories()
        {
            var standards = new List<string>();

            // Array order becomes grid row order. Each "-----" entry comes right before the codes
            // of its category, so new codes belong after the matching divider.
            var standardCategories = new[]
            {
                "-----Truss to Truss",
                "US2US-8.1", "US2US-14", "US2US-9", "US2US-21", "US2US-13.1", "US2US-24", "US2US-23", "US2US-23A", "US2US-11.1", "US2US-26.1", "US2US-27.1",
                "T45-1C1C-2", "T45-1C2C-1", "T45-1C2D-1", "T45-1D2C-1", "T45-1D2D-1", "T45-2C1C-1", "T45-2C1D-1", "T45-2C2C-1", "T45-2C2D-1", "T45-2D2D-1",
                "T90-1C1C-1", "T90-1C2C-1", "T90-1C2D-1", "T90-1D2C-1", "T90-1D2D-1", "T90-2C1C-1", "T90-2C1D-1", "T90-2C2C-1", "T90-2C2D-1", "T90-2D2D-1",
                "US2US-6.1", "US2US-7.1",
                "US2US-29", "US2US-30", "US2US-31", "US2US-32", "US2US-33", "CJCTCC-1",
                "-----Piggyback Truss to Truss",
                "USPB1", "USPB2", "USPB4", "USPB5", "USPB6",
                "-----Valley Truss to Truss",
                "USVAL-1", "USVAL-2", "USVAL-3", "USVAL-4", "USVAL-5", "USVAL-6", "USVAL-7", "USVAL-8", "USVAL-9", "USVAL-10", "USVAL-11", "USVAL-12",
                "-----Hip Blocking",
                "US2BLK-1", "US2BLK-2",
                "-----Truss to Structure",
                "C-SS-1", "D-SS-1", "D-SS-2", "D-SS-3", "C-SS-2", "CD-SS-1", "CD-SS-B", "C-EMB-1", "D-EMB-1", "D-EMB-2", "D-EMB-3", "C-EMB-2", "CD-EMB-1", "CD-EMB-B",
                "CD-CFS-1", "C-CFS-1", "D-CFS-1", "D-CFS-2", "C-CFS-2", "D-CFS-3", "CD-CFS-2", "CD-CFS-3", "CD-CFS-4", "CD-CFS-B",
                "C-CON-1", "D-CON-1", "D-CON-1H", "CD-CON-B", "C-CON-4", "D-CON-7",
                "C-CMU-1", "D-CMU-1", "D-CMU-2", "CD-CMU-1", "CD-CMU-B",
                "C-WD-1", "D-WD-1", "D-WD-1H", "CD-WD-B",
                "-----Hanging Load",
                "LD2US-1", "LD2US-2", "LD2US-3", "LD2US-4",
                "-----Repairs",
                "CD-CREP1", "CD-CREP2", "D-CREP1", "D-CREP2", "C-WREP1", "C-WREP2", "D-WREP1"
            };

            // Copies the array into a new list in the same order, so every call returns a fresh
            // list.
            for (var i = 0; i < standardCategories.Count(); i++)
            {
                standards.Add(standardCategories[i]);
            }

            return standards;
        }

        /// <summary>
        /// Each public property becomes a grid column, with its header text taken from Resources by
        /// the given Display names.
        /// </summary>
        internal class StandardDisplayItem
        {
            [Display]
            public bool Selected { get; set; }

            [Display(ResourceType = typeof(Resources), Name = "Standard_Category")]
            public string CategoryHeader { get; set; }

            [Display(ResourceType = typeof(Resources), Name = "Standard_CodeNumber")]
            public string CodeNumber { get; set; }
        }

        /// <summary>
        /// Values are implicit and positional: IsPreApprovedLabeledStandard is 0, StandardLink is 4
        /// and OtherDescriptionInput is 8. Inserting or reordering members shifts every later id,
        /// so ids already stored in a job's properties would no longer line up.
        /// </summary>
        public enum PropertyIds
        {
            IsPreApprovedLabeledStandard,
            PreApprovedSelectedTrussStandards,
            PreApprovedCustomDetailLabelNames,
            PreApprovedJobName,
            StandardLink,
            IsWizardStandard,
            WizardStandardLabel,
            IsOtherStandard,
            OtherDescriptionInput,
        }
    }
}
