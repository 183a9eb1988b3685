/*
 * Menu item view model that pairs a material type with the command to run and a localized caption.
 * It raises PropertyChanged when its selection flag changes, so a bound menu can show which item
 * is checked. The caption is looked up once in the constructor from the resource key
 * "MaterialClassType_" plus the enum member name; for example, a member named Steel looks up
 * MaterialClassType_Steel.
 */
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Common;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace LormeNix.Materials.View
{
    public class MenuItemWithCommand : INotifyPropertyChanged
    {
        private readonly MaterialType _materialType;
        private readonly ICommand _command;
        private readonly string _text;

        private bool _isSelected;

        public MaterialType MaterialClassType
        {
            get { return _materialType; }
        }

        public ICommand Command
        {
            get { return _command; }
        }

        public string Text
        {
            get { return _text; }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Returning early on an unchanged value keeps the UI from receiving redundant
                // change notifications.
                if (value == _isSelected)
                {
                    return;
                }
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public MenuItemWithCommand(MaterialType materialType, ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            _materialType = materialType;
            _command = command;
            // ResourceManager.GetString returns null when no resource matches the key, so Text is
            // null for a material type without a caption entry.
            _text = Resource.ResourceManager.GetString(string.Format("MaterialClassType_{0}", materialType));
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate, even if the last subscriber detaches in between.
            PropertyChangedEventHandler changedEventHandler = PropertyChanged;
            if (changedEventHandler != null)
            {
                changedEventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
