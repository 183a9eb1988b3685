/*
 * Edits one user-defined command in the property grid: name, description, action, image and a
 * nested view of the command's specifics. It works on a private copy of the command info and
 * returns it through GetBaseProperties, first pulling the edited specifics out of its single child
 * view. A name edit calls the validate delegate first and the name-changed delegate last; the
 * collection view uses these to check uniqueness and to add, rename or remove the command. An
 * empty name marks the trailing new-command row, whose description and image stay hidden until a
 * name is entered.
 */
namespace Daldaren.Shared.Properties.UserDefinedCommand
{
    using System;
    using System.ComponentModel;
    using LormeNix.DisplayProperties;
    using Daldaren.LocalizedStrings;
    using Daldaren.Security;
    using Daldaren.Shared.DisplayProperties;

    public class DisplayUserDefinedCommandInfo : CompositeDisplayProperties
    {
        /// <summary>
        /// Not readonly: the name setter swaps in a fresh instance when a command is created or
        /// cleared.
        /// </summary>
        private UserDefinedCommandInfo _containedProperties;
        private readonly int _categorySort;
        private readonly NameChangedDelegate _commandNameChanged;
        private readonly NameChangedDelegate _validateName;

        private int CategorySort
        {
            get
            {
                return _categorySort;
            }
        }

        private String CategoryName
        {
            get
            {
                // With no name the category falls back to the localized commands heading, so the
                // blank new-command row still gets a category.
                if (String.IsNullOrWhiteSpace(_containedProperties.DisplayName) == false)
                {
                    return _containedProperties.DisplayName;
                }
                return Strings.Text(Strings.ID.UD_Commands);
            }
        }

        private bool CommandInfoBrowsable
        {
            get
            {
                // Drives DynamicBrowsable on description and image, so those fields appear only
                // once the command has a name.
                return String.IsNullOrWhiteSpace(_containedProperties.DisplayName) == false;
            }
        }

        public DisplayUserDefinedCommandInfo(UserDefinedCommandInfo info, int categorySort, NameChangedDelegate nameChanged, NameChangedDelegate validNameChange)
        {
            // Copies the incoming info, so edits stay off the caller's object until read back
            // through GetBaseProperties.
            _containedProperties = new UserDefinedCommandInfo(info);
            _categorySort = categorySort;
            _commandNameChanged = nameChanged;
            _validateName = validNameChange;
            // Builds the specifics child at once so it shows on first display.
            AddCompositeProperties();
        }

        public override String DisplayPropertyName
        {
            get
            {
                return Strings.Text(Strings.ID.UD_Command);
            }
        }

        public override String DisplayPropertyTypeName
        {
            get
            {
                return Strings.Text(Strings.ID.UD_Command);
            }
        }

        public override PropertiesBase GetBaseProperties()
        {
            // Only a named command with exactly one child pulls specifics back; the child keeps
            // its own copy, so without this step its edits would never reach the returned info.
            if ((String.IsNullOrWhiteSpace(_containedProperties.DisplayName) == false) && (this.CompositeProperties.Count == 1))
            {
                _containedProperties.CommandSpecifics = ((this.CompositeProperties[0] as DisplayPropertiesBase).GetBaseProperties()) as UserDefinedCommandSpecifics;
            }
            return _containedProperties;
        }

        [LocDisplayName(Strings.ID.UD_Commands_Name)]
        [LocDescription(Strings.ID.UD_Commands_Name_Tip)]
        [DynamicCategorySortHint("CategoryName", "CategorySort", false)]
        [RefreshProperties(RefreshProperties.All)]
        [SortHint(0)]
        public String DisplayCommandName
        {
            get
            {
                return _containedProperties.DisplayName;
            }

            set
            {
                // Null or whitespace names become empty, so the delegates below always get an
                // empty old name for the blank row.
                String oldValue = String.IsNullOrWhiteSpace(_containedProperties.DisplayName) ? String.Empty : _containedProperties.DisplayName;
                // The comparison is exact. So re-entering "Run" over "Run" is not a change,
                // while a change of case alone still goes through validation.
                if (oldValue != value)
                {
                    if (_validateName != null)
                    {
                        // The validator may throw to reject the name; it runs before any state
                        // change, so a rejected name leaves this row as it was.
                        _validateName(value, oldValue);
                    }
                    // Naming the blank row makes a new command: fresh Guid, empty description and
                    // image, and default specifics for the current action, then rebuilds the child
                    // under the new name.
                    if (String.IsNullOrWhiteSpace(oldValue) == true)
                    {
                        _containedProperties = new UserDefinedCommandInfo(Guid.NewGuid(), value, String.Empty, _containedProperties.Action, String.Empty,
                            UserDefinedCommandSpecificsFactory.GetSpecifics(_containedProperties.Action));
                        AddCompositeProperties();
                    }
                    else if (String.IsNullOrWhiteSpace(value) == true)
                    {
                        // Clearing the name replaces the info with a blank one without specifics,
                        // so AddCompositeProperties leaves no child.
                        _containedProperties = new UserDefinedCommandInfo(Guid.NewGuid(), value, String.Empty, _containedProperties.Action, String.Empty, null);
                        AddCompositeProperties();
                    }
                    else
                    {
                        // A plain rename keeps id, specifics and the other fields.
                        _containedProperties.DisplayName = value;
                    }
                    if (_commandNameChanged != null)
                    {
                        // Runs after the change so the parent reads the new state through
                        // GetBaseProperties; an empty oldValue means a new command, a blank value
                        // means a removal.
                        _commandNameChanged(value, oldValue);
                    }
                }
            }
        }

        [LocDisplayName(Strings.ID.UD_Commands_Description)]
        [LocDescription(Strings.ID.UD_Commands_Description_Tip)]
        [DynamicBrowsable("CommandInfoBrowsable")]
        [DynamicCategorySortHint("CategoryName", "CategorySort", false)]
        [RefreshProperties(RefreshProperties.All)]
        [SortHint(5)]
        public String DisplayDescription
        {
            get
            {
                return _containedProperties.Description;
            }

            set
            {
                _containedProperties.Description = value;
            }
        }

        [LocDisplayName(Strings.ID.UD_Commands_Action)]
        [LocDescription(Strings.ID.UD_Commands_Action_Tip)]
        [Browsable(false)]
        [DynamicCategorySortHint("CategoryName", "CategorySort", false)]
        [RefreshProperties(RefreshProperties.All)]
        [SortHint(10)]
        public EnumPicker DisplayAction
        {
            get
            {
                return new EnumPicker(_containedProperties.Action);
            }

            set
            {
                // Rebuilds the child so the grid shows the specifics the info holds after the
                // action change.
                _containedProperties.Action = (UserDefinedAction)value.CurrentData;
                AddCompositeProperties();
            }
        }

        [LocDisplayName(Strings.ID.UD_Commands_Image)]
        [LocDescription(Strings.ID.UD_Commands_Image_Tip)]
        [DynamicBrowsable("CommandInfoBrowsable")]
        [DynamicCategorySortHint("CategoryName", "CategorySort", false)]
        [SortHint(15)]
        public ImagePicker DisplayImage
        {
            get
            {
                return new ImagePicker(_containedProperties.ImageName);
            }

            set
            {
                _containedProperties.ImageName = value.SelectedImage;
            }
        }

        [LocDisplayName(Strings.ID.UD_Commands_Valid)]
        [LocDescription(Strings.ID.UD_Commands_Valid_Tip)]
        [Browsable(false)]
        [DynamicCategorySortHint("CategoryName", "CategorySort", false)]
        [SortHint(200)]
        public YesNo DisplayCommandValid
        {
            get
            {
                // Read-only and hidden; reflects ValidCommand of the current copy.
                return new YesNo(_containedProperties.ValidCommand);
            }
        }

        private void CommandSpecificsChanged(DisplayPropertiesBase itemChanged)
        {
            if (_commandNameChanged != null)
            {
                // A specifics edit is reported as a name change with equal old and new names,
                // which the parent handles as an update of an existing command.
                _commandNameChanged(_containedProperties.DisplayName, _containedProperties.DisplayName);
            }
        }

        private void AddCompositeProperties()
        {
            // Clears first, so repeated calls after each replacement never stack children.
            CompositeProperties.Clear();
            if (_containedProperties.CommandSpecifics != null)
            {
                DisplayPropertiesBase.DisplayPropertiesChangedCallback changed = new DisplayPropertiesBase.DisplayPropertiesChangedCallback(CommandSpecificsChanged);
                // The child takes the command name as category, this row's category sort, and
                // member sort 40, placing its fields after this row's SortHint 0 to 15 fields.
                CompositeProperties.Add(_containedProperties.CommandSpecifics.DisplayProperties(_containedProperties.DisplayName, _categorySort, 40, changed));
            }
        }
    }
}
