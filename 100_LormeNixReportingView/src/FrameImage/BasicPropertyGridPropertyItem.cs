namespace LormeNix.Reporting.View.FrameImage
{
    /// <summary>
    /// A class defined a basic property item.
    /// </summary>
    public class BasicPropertyGridPropertyItem : BasicPropertyGridItem
    {
        #region Fields (3)

            private BasicPropertyGridCategoryItem _categoryItem;
            private object _propertyData;
            private bool _isInherited;
        #endregion Fields

        #region Properties (2)

            /// <summary>
            /// Gets or sets the category item.
            /// </summary>
            /// <value>The category item.</value>
            public BasicPropertyGridCategoryItem CategoryItem
            {
                get { return _categoryItem; }
                set
                {
                    if (_categoryItem != value)
                    {
                        _categoryItem = value;

                        this.OnPropertyChanged("CategoryItem");
                    }
                }
            }
            /// <summary>
            /// Gets or sets the property data.
            /// </summary>
            /// <value>The property data.</value>
            public object PropertyData
            {
                get { return _propertyData; }
                set
                {
                    // Reference comparison for object, so an equal but separate boxed value still
                    // counts as a change and notifies.
                    if (_propertyData != value)
                    {
                        _propertyData = value;

                        this.OnPropertyChanged("PropertyData");
                    }
                }
            }
            /// <summary>
            /// Gets or sets a value indicating whether this instance is inherited.
            /// </summary>
            /// <value>
            ///     <c>true</c> if this instance is inherited; otherwise, <c>false</c>.
            /// </value>
            public bool IsInherited
            {
                get { return _isInherited; }
                set
                {
                    if (_isInherited != value)
                    {
                        _isInherited = value;

                        this.OnPropertyChanged("IsInherited");
                    }
                }
            }
        #endregion Properties

        #region Constructors (2)

            /// <summary>
            /// Initializes a new instance of the <see cref="BasicPropertyGridPropertyItem"/> class.
            /// </summary>
            public BasicPropertyGridPropertyItem() 
            {
                _isInherited = false;
            }


            /// <summary>
            /// Initializes a new instance of the <see cref="BasicPropertyGridPropertyItem"/> class.
            /// </summary>
            /// <param name="displayName">The display name.</param>
            /// <param name="description">The description.</param>
            public BasicPropertyGridPropertyItem(string displayName, string description)
            { 
                this.DisplayName = displayName;
                this.Description = description;
                _isInherited=false;
            }
        #endregion Constructors


    }
}
