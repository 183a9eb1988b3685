/*
 * Describes one user-defined command: an id, display name, description, image name, action and the
 * action's specifics. The full and copy constructors copy the specifics through Copy, so infos
 * built that way get their own specifics object. Serialization both ways goes through
 * SerializeHelper, and ValidCommand tells whether every part is filled in.
 */
namespace Daldaren.Shared.Properties.UserDefinedCommand
{
    using System;
    using System.Runtime.Serialization;
    using LormeNix.DisplayProperties;
    using Daldaren.Serialization;
    using Daldaren.Interfaces;

    [Serializable]
    public class UserDefinedCommandInfo : PropertiesBase, IPersist, ISerializable
    {
        private Guid _id;
        private String _displayName;
        private UserDefinedAction _action;
        private String _imageName;
        private String _description;
        /// <summary>
        /// May be null; without specifics ValidCommand is false.
        /// </summary>
        private UserDefinedCommandSpecifics _commandSpecifics;

        public Guid ID
        {
            get
            {
                // No setter; only the constructors and InitializeDefaultValues set the id.
                return _id;
            }
        }

        public String DisplayName
        {
            get
            {
                return _displayName;
            }

            set
            {
                _displayName = value;
            }
        }

        public UserDefinedAction Action
        {
            get
            {
                return _action;
            }

            set
            {
                _action = value;
            }
        }

        public String ImageName
        {
            get
            {
                return _imageName;
            }

            set
            {
                _imageName = value;
            }
        }

        public String Description
        {
            get
            {
                return _description;
            }

            set
            {
                _description = value;
            }
        }

        public UserDefinedCommandSpecifics CommandSpecifics
        {
            get
            {
                return _commandSpecifics;
            }

            set
            {
                // Unlike the constructors this stores the reference as given;
                // DisplayUserDefinedCommandInfo uses it to hand back its child's specifics.
                _commandSpecifics = value;
            }
        }

        public bool ValidCommand
        {
            get
            {
                // Checks run in order and stop at the first gap. A freshly named command from the
                // grid has an id but an empty image name, so it stays invalid until an image is
                // picked and the MDMF path is set.
                if (String.IsNullOrWhiteSpace(_displayName) == true)
                {
                    return false;
                }
                if (_id == Guid.Empty)
                {
                    return false;
                }
                if (String.IsNullOrWhiteSpace(_imageName) == true)
                {
                    return false;
                }
                if ((_commandSpecifics == null) || (_commandSpecifics.IsValid == false))
                {
                    return false;
                }
                return true;
            }
        }

        public UserDefinedCommandInfo(Guid id, String displayName, String description, UserDefinedAction action, String imageName,
            UserDefinedCommandSpecifics commandSpecifics)
        {
            _id = id;
            _displayName = displayName;
            _action = action;
            _imageName = imageName;
            _description = description;
            // Null specifics stays null.
            if (commandSpecifics != null)
            {
                _commandSpecifics = commandSpecifics.Copy();
            }
        }

        /// <summary>
        /// Sets no fields itself; the collection view's blank row starts from an instance made
        /// here.
        /// </summary>
        public UserDefinedCommandInfo()
            : base()
        {
        }

        public UserDefinedCommandInfo(UserDefinedCommandInfo commandToCopy)
        {
            _id = commandToCopy._id;
            _displayName = commandToCopy._displayName;
            _action = commandToCopy._action;
            _imageName = commandToCopy._imageName;
            _description = commandToCopy._description;
            if (commandToCopy._commandSpecifics != null)
            {
                _commandSpecifics = commandToCopy._commandSpecifics.Copy();
            }
        }

        public UserDefinedCommandInfo(SerializationInfo info, StreamingContext context)
            : base()
        {
            // Reading and writing both hand this instance to SerializeHelper.
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Defaults give an empty id and name, ExecuteDataMover and no specifics, so ValidCommand
        /// is false.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            _id = Guid.Empty;
            _displayName = String.Empty;
            _action = UserDefinedAction.ExecuteDataMover;
            _imageName = String.Empty;
            _description = String.Empty;
            _commandSpecifics = null;
        }
    }
}
