/*
 * Base class for property-grid views of a command's specifics, plus the factory that makes default
 * specifics for an action. The base copies the specifics it is given and keeps the category, sort
 * values and change callback so subclasses can place their fields and report edits.
 * GetBaseProperties returns that copy, which lets the owning command view pull the edits back.
 */
namespace Daldaren.Shared.Properties.UserDefinedCommand
{
    using System;
    using LormeNix.DisplayProperties;
    using Daldaren.Shared.Properties.UserDefinedCommand.DataMoverCommand;

    public abstract class DisplayUserDefinedCommandSpecifics : DisplayPropertiesBase
    {
        private readonly UserDefinedCommandSpecifics _containedProperties;
        private readonly String _categoryName;
        private readonly int _categorySort;
        private readonly int _memberSort;
        private readonly DisplayPropertiesChangedCallback _changedNotification;

        protected UserDefinedCommandSpecifics ContainedProperties
        {
            get
            {
                return _containedProperties;
            }
        }

        protected String CategoryName
        {
            get
            {
                return _categoryName;
            }
        }

        protected int CategorySort
        {
            get
            {
                return _categorySort;
            }
        }

        protected int MemberSort
        {
            get
            {
                return _memberSort;
            }
        }

        protected DisplayPropertiesChangedCallback ChangedPropertyNotification
        {
            get
            {
                return _changedNotification;
            }
        }

        /// <summary>
        /// Initializes a new instance of the DisplayUserDefinedCommandSpecifics class.
        /// </summary>
        public DisplayUserDefinedCommandSpecifics(UserDefinedCommandSpecifics properties, String category, int categorySort, int memberSort, DisplayPropertiesChangedCallback changedNotification)
            : base()
        {
            // Copying keeps grid edits off the caller's object until read back through
            // GetBaseProperties; a null argument would throw here.
            _containedProperties = properties.Copy();
            _categorySort = categorySort;
            _categoryName = category;
            _memberSort = memberSort;
            _changedNotification = changedNotification;
        }

        public override PropertiesBase GetBaseProperties()
        {
            return _containedProperties;
        }
    }

    public static class UserDefinedCommandSpecificsFactory
    {
        public static UserDefinedCommandSpecifics GetSpecifics(UserDefinedAction action)
        {
            // Any other action gets null, meaning no child view and a command that fails
            // ValidCommand.
            if (action == UserDefinedAction.ExecuteDataMover)
            {
                return new DataMoverCommandSpecifics(String.Empty, String.Empty);
            }
            return null;
        }
    }
}
