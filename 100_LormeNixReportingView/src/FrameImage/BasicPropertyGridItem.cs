using System;
using System.ComponentModel;

namespace LormeNix.Reporting.View.FrameImage
{
    /// <summary>
    /// A class defining the basic settings for each item, regardless of row or category.
    /// </summary>
    public class BasicPropertyGridItem : INotifyPropertyChanged
    {
        #region Fields (2)
            private string _displayName;
            private string _description;
        #endregion Fields

        #region Properties (2)
            /// <summary>
            /// Gets or sets the name of the display.
            /// </summary>
            /// <value>The name of the display.</value>
            public string DisplayName
            {
                get { return _displayName; }
                set
                {
                    // Only a real change raises PropertyChanged, so setting the same value again
                    // does not trigger binding updates.
                    if (_displayName != value)
                    {
                        _displayName = value;
                       
                        this.OnPropertyChanged("DisplayName");
                    }
                }
            }
            /// <summary>
            /// Gets or sets the description.
            /// </summary>
            /// <value>The description.</value>
            public string Description
            {
                get { return _description; }
                set
                {
                    if (_description != value)
                    {
                        _description = value;
                        this.OnPropertyChanged("Description");
                    }
                }
            }
        #endregion Properties

        #region Constructors (1)
            /// <summary>
            /// Initializes a new instance of the <see cref="BasicPropertyGridItem"/> class.
            /// </summary>
            public BasicPropertyGridItem()
            {
                // Both texts start empty rather than null, so ToString on a new item gives ": "
                // with no null text.
                _displayName = string.Empty;
                _description = string.Empty;
            }
        #endregion Constructors

        #region Events and Delegates (1)

            public event PropertyChangedEventHandler PropertyChanged;
        #endregion Events and Delegates

        #region Methods (2)

            /// <summary>
            /// Raises the PropertyChanged event.
            /// </summary>
            /// <param name="propertyName">Name of the property.</param>
            protected void OnPropertyChanged(string propertyName)
            {
                // The handler is read twice, so a subscriber removed between the check and the
                // call can leave it null on another thread.
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// Returns a <see cref="System.String"/> that represents this instance.
            /// </summary>
            /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
            public override string ToString()
            {
                // The display form is name, colon, description; for example "Width: Frame width".
                return _displayName + ": " + _description;
            }
        #endregion Methods
    }
}
