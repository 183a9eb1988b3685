namespace LormeNix.Reporting.View.FrameImage
{
    /// <summary>
    /// A class defining a basic category item
    /// </summary>
    public class BasicPropertyGridCategoryItem : BasicPropertyGridItem
    {
        #region Fields (1)

            private bool _isExpanded;
        #endregion Fields

        #region Properties (1)

            /// <summary>
            /// Gets or sets a value indicating whether this instance is expanded.
            /// </summary>
            /// <value>
            ///     <c>true</c> if this instance is expanded; otherwise, <c>false</c>.
            /// </value>
            public bool IsExpanded
            {
                get { return _isExpanded; }
                set
                {
                    if (_isExpanded != value)
                    {
                        _isExpanded = value;

                        this.OnPropertyChanged("IsExpanded");
                    }
                }
            }
        #endregion Properties

        #region Constructors (2)

            /// <summary>
            /// Initializes a new instance of the <see cref="BasicPropertyGridCategoryItem"/> class.
            /// </summary>
            public BasicPropertyGridCategoryItem()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="BasicPropertyGridCategoryItem"/> class.
            /// </summary>
            /// <param name="name">The name.</param>
            /// <param name="description">The description.</param>
            public BasicPropertyGridCategoryItem(string name, string description)
            {
                // Set through the properties, so change notifications are raised, though nothing
                // can be subscribed during construction.
                this.DisplayName = name;
                this.Description = description;
                _isExpanded = true;
            }
        #endregion Constructors
    }
}
