/*
 * Presents the whole set of user-defined commands in the property grid: one
 * DisplayUserDefinedCommandInfo row per stored command plus a trailing blank row for adding one.
 * It keeps its own copy of the collection and, whenever a row reports a name change, syncs that
 * copy from the rows and then rebuilds every row from it. Rows are matched to stored commands by
 * display name, which is why names are checked for case-insensitive uniqueness before a change.
 * The page is shown only when the system-trace security check passes, and it reports a fixed
 * settings Guid.
 */
namespace Daldaren.Shared.Properties.UserDefinedCommand
{
    using System;
    using System.ComponentModel;
    using LormeNix.DisplayProperties;
    using LormeNix.Settings;
    using Daldaren.LocalizedStrings;
    using Daldaren.Security;
    using Daldaren.Shared.DisplayProperties;

    /// <summary>
    /// Holds a collection of user defined commands.
    /// </summary>
    public class DisplayUserDefinedCommandProperties : CompositeDisplayProperties, IProgramSettings
    {
        private readonly UserDefinedCommandProperties _containedProperties;

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayUserDefinedCommandProperties"/> class.
        /// </summary>
        public DisplayUserDefinedCommandProperties() : base()
        {
            // Starts from an empty collection, so only the blank row is built.
            _containedProperties = new UserDefinedCommandProperties();
            AddCompositeProperties();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayUserDefinedCommandProperties"/> class.
        /// </summary>
        public DisplayUserDefinedCommandProperties(UserDefinedCommandProperties props)
            : base()
        {
            // Works on a copy so the caller's collection is untouched until GetBaseProperties is
            // read.
            _containedProperties = new UserDefinedCommandProperties(props);
            AddCompositeProperties();
        }

        #region Display Properties
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return Strings.Text(Strings.ID.User_Defined_Command_Properties);
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return Strings.Text(Strings.ID.User_Defined_Command_Properties);
            }
        }

        public override PropertiesBase GetBaseProperties()
        {
            // Syncs rows back first so callers get the latest edits, including nested specifics.
            UpdateContainedProperties();
            return _containedProperties;
        }

        public override bool Browsable
        {
            get
            {
                // Hides the whole page unless the system-trace security check passes.
                return SecurityChecker.IsSystemTrace;
            }
        }

        #endregion //Display Properties

        private void AddCompositeProperties()
        {
            CompositeProperties.Clear();
            NameChangedDelegate validate = new NameChangedDelegate(ValidNameChange);
            NameChangedDelegate nameChanged = new NameChangedDelegate(NameChangedInProperties);
            // Each row's category sort is its list index, so rows appear in list order; with three
            // commands they get 0, 1 and 2 and the blank row gets 3.
            for (int command = 0; command < _containedProperties.Commands.Count; command++)
            {
                CompositeProperties.Add(new DisplayUserDefinedCommandInfo(_containedProperties.Commands[command], command, nameChanged, validate));
            }
            // Add a NEW command
            CompositeProperties.Add(new DisplayUserDefinedCommandInfo(new UserDefinedCommandInfo(), _containedProperties.Commands.Count, nameChanged, validate));
        }

        private void ValidNameChange(string newName, string oldName)
        {
            // Blank names always pass, since clearing a name is how a command is removed.
            if (String.IsNullOrWhiteSpace(newName) == false)
            {
                // Verify that the name is unique
                foreach (UserDefinedCommandInfo info in _containedProperties.Commands)
                {
                    // Compares lower-cased names against every stored command, the one being
                    // renamed included, so a case-only change such as "Run" to "RUN" is rejected
                    // here.
                    if (info.DisplayName.ToLower() == newName.ToLower())
                    {
                        // Thrown out of the row's name setter before that row changes anything.
                        throw new Exception(@"The name """ + newName + @""" is already used");
                    }
                }
            }
        }

        private void NameChangedInProperties(string newName, string oldName)
        {
            // The name of the command has changed, find the command and change it...
            if ((String.IsNullOrWhiteSpace(newName) == false) && (String.IsNullOrWhiteSpace(oldName) == false))
            {
                // Existing command...
                UpdateExistingProperty(newName, oldName);
                // Every branch ends with a full sync, which also rebuilds every row, so the row
                // that raised this callback is replaced afterwards. Equal non-blank names, as sent
                // for a specifics edit, take this branch and swap in the row's current data.
                UpdateContainedProperties();
            }
            else if (String.IsNullOrWhiteSpace(newName) == true)
            {
                // Removed command...
                RemoveCommand(oldName);
                UpdateContainedProperties();
            }
            else if (String.IsNullOrWhiteSpace(oldName) == true)
            {
                // New command...
                // get the data out of the composite
                AddNewProperty(newName);
                UpdateContainedProperties();
            }
        }

        private void AddNewProperty(String name)
        {
            // Finds the first row carrying the new name and stores a copy of its info; if none
            // matches, nothing is added.
            foreach (DisplayUserDefinedCommandInfo item in CompositeProperties)
            {
                UserDefinedCommandInfo info = (item.GetBaseProperties()) as UserDefinedCommandInfo;
                if (info.DisplayName == name)
                {
                    _containedProperties.Commands.Add(new UserDefinedCommandInfo(info));
                    break;
                }
            }
        }

        private void RemoveCommand(String name)
        {
            for (int command = 0; command < _containedProperties.Commands.Count; command++)
            {
                // Removes only the first match; ValidNameChange keeps non-blank names unique.
                if (_containedProperties.Commands[command].DisplayName == name)
                {
                    _containedProperties.Commands.RemoveAt(command);
                    break;
                }
            }
        }

        private void UpdateExistingProperty(String newName, String oldName)
        {
            UserDefinedCommandInfo data = null;
            foreach (DisplayUserDefinedCommandInfo item in CompositeProperties)
            {
                UserDefinedCommandInfo info = (item.GetBaseProperties()) as UserDefinedCommandInfo;
                // Finds the row by its new name, then replaces the stored entry still holding the
                // old name at the same index, so order is kept; with no matching row nothing
                // changes.
                if (info.DisplayName == newName)
                {
                    data = info;
                    break;
                }
            }

            if (data != null)
            {
                for (int command = 0; command < _containedProperties.Commands.Count; command++)
                {
                    if (_containedProperties.Commands[command].DisplayName == oldName)
                    {
                        _containedProperties.Commands.RemoveAt(command);
                        _containedProperties.Commands.Insert(command, data);
                        break;
                    }
                }
            }
        }

        private void UpdateContainedProperties()
        {
            foreach (DisplayUserDefinedCommandInfo item in CompositeProperties)
            {
                UserDefinedCommandInfo info = (item.GetBaseProperties()) as UserDefinedCommandInfo;
                // Replaces each stored command whose name matches this row's with the row's own
                // info object, not a copy.
                for (int command = 0; command < _containedProperties.Commands.Count; command++)
                {
                    if (_containedProperties.Commands[command].DisplayName == info.DisplayName)
                    {
                        _containedProperties.Commands.RemoveAt(command);
                        _containedProperties.Commands.Insert(command, info);
                    }
                }
            }
            // Walks from the end and passes the index of each stored command whose name is blank
            // to the collection object's RemoveAt.
            for (int command = _containedProperties.Commands.Count - 1; command >= 0; command--)
            {
                if (String.IsNullOrWhiteSpace(_containedProperties.Commands[command].DisplayName) == true)
                {
                    _containedProperties.RemoveAt(command);
                }
            }
            // Rebuilds rows from the synced list, which also appends a fresh blank row.
            AddCompositeProperties();
        }

        [Browsable(false)]
        public Guid SettingsID
        {
            get
            {
                // A new Guid object on each call, always with the same value, used as this page's
                // IProgramSettings identifier.
                return new Guid("8197BCCE-68F0-4815-BDF0-7AEFB57DD97F");
            }
        }
    }
}
