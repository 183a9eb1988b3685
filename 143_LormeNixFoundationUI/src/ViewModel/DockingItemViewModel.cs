/*
 * Holds the settable data for a docking item: name, title, description, image and whether its
 * window is active. Each setter hands the backing field and the property name, or an expression
 * naming the property, to helpers from ObservableObject.
 */
using System.Linq.Expressions;
using System.Net.Mime;
using System.Windows;
using System.Windows.Media;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Foundation.UI.ViewModel
{
    public class DockingItemViewModel : ObservableObject
    {
        private string _name;
        private string _description;
        private string _title;
        private object _imageSource;
        private bool _isActive;

        public string Name
        {
            get { return _name; }
            set { base.Set(ref _name, value, nameof(Name)); }
        }

        /// <summary>
        /// The public name IsActiveWindow is backed by the field _isActive.
        /// </summary>
        public bool IsActiveWindow
        {
            get { return _isActive; }
            set { base.Set(ref _isActive, value, nameof(IsActiveWindow)); }
        }

        public string Description
        {
            get { return _description; }
            set { base.Set(ref _description, value, nameof(Description)); }
        }

        public string Title
        {
            get { return _title; }
            set { base.Set(ref _title, value, nameof(Title)); }
        }

        public object ImageSource
        {
            get { return _imageSource; }
            set { SetObject(ref _imageSource, value, () => ImageSource); }
        }
    }
}
