using System;
using System.ComponentModel;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Specifies that an enum is sortable (or not sortable by default)
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum, AllowMultiple = false, Inherited = true)]
    public class SortableEnumAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the SortableEnumAttribute class.
        /// </summary>
        public SortableEnumAttribute()
        {
        }
    }

    /// <summary>
    /// Specifies the sort hint in the display manager of a PropertyDescriptor
    /// </summary>
    /// <remarks>Used to specify the order the properties appear in the display manager</remarks>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class SortHintAttribute : Attribute
    {
        private UInt16 sortNum;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SortHintAttribute class.
        /// </summary>
        /// <param name="sortNum">The sortNumber to be used in the Property list</param>
        public SortHintAttribute(UInt16 sortNum)
        {
            // The UInt16 range limits hints to 0 through 65535; SortNum widens this to int.
            this.sortNum = sortNum;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the sorthint value
        /// </summary>
        public int SortNum
        {
            get { return sortNum; }
        }
        #endregion
    }

    /// <summary>
    /// Specifies the dynamic sort hint in the display manager of a PropertyDescriptor
    /// </summary>
    /// <remarks>Used to specify the order the properties appear in the display manager with dynamic dependency</remarks>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DynamicSortHintAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DynamicSortHintAttribute class.
        /// </summary>
        /// <param name="dependencyName">The name of the property that provides the dynamic "SortHint" information</param>
        public DynamicSortHintAttribute(string dependencyName)
        {
            // Names the property that supplies the sort hint at run time.
            this.dependencyName = dependencyName; 
        }
        #endregion

        #region Properties
        private string dependencyName;

        /// <summary>
        /// Gets the name of the property that provides the dynamic Sort Hint information
        /// </summary>
        public string DependencyName
        {
            get { return dependencyName; } 
        }
        #endregion
    }

    /// <summary>
    /// Specifies the dynamic sort hint category in the display manager of a PropertyDescriptor
    /// </summary>
    /// <remarks>Used to specify the order the properties appear in the display manager with dynamic dependency</remarks>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DynamicCategorySortHintAttribute : Attribute
    {
        /// <summary>
        /// Only the first constructor sets this; the others leave it at 0.
        /// </summary>
        private UInt16 sortNum;
        private string categoryPropertyName;
        private string sortValuePropertyName;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DynamicCategorySortHintAttribute class.
        /// </summary>
        /// <param name="dynamicCategoryName">The string object found dynamically in the class containing the display properties to dynamically filter the sort values on, allowing for "stacking of the same exact categories in the propertygrid"</param>
        /// <param name="sortNumber">The sortNumber to be used in the Property list</param>
        public DynamicCategorySortHintAttribute(string dynamicCategoryName, UInt16 sortNumber)
        {
            categoryPropertyName = dynamicCategoryName; 
            sortNum = sortNumber; 
        }

        /// <summary>
        /// Initializes a new instance of the DynamicCategorySortHintAttribute class.
        /// </summary>
        /// <param name="dynamicCategoryName">The string object found dynamically in the class containing the display properties to dynamically filter the sort values on, allowing for "stacking of the same exact categories in the propertygrid"</param>
        /// <param name="dynamicSortValuePropertyName">The string found on the properties class containing the actual sort value number dependent on the changing values of the dynamic category</param>
        public DynamicCategorySortHintAttribute(string dynamicCategoryName, string dynamicSortValuePropertyName)
        {
            categoryPropertyName = dynamicCategoryName;
            sortValuePropertyName = dynamicSortValuePropertyName;
        }

        /// <summary>
        /// Initializes a new instance of the DynamicCategorySortHintAttribute class.
        /// </summary>
        /// <param name="dynamicCategoryName">The string object found dynamically in the class containing the display properties to dynamically filter the sort values on, allowing for "stacking of the same exact categories in the propertygrid"</param>
        /// <param name="dynamicSortValuePropertyName">The string found on the properties class containing the actual sort value number dependent on the changing values of the dynamic category</param>
        /// <param name="isCategoryLocID">Is the category a loc_id that needs to be run through the resource manager to get the actual text - by default this is true since it should be in 99% of the cases</param>
        public DynamicCategorySortHintAttribute(string dynamicCategoryName, string dynamicSortValuePropertyName, bool isCategoryLocID)
        {
            categoryPropertyName = dynamicCategoryName;
            sortValuePropertyName = dynamicSortValuePropertyName;
            categoryPropertyIsLocID = isCategoryLocID;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Defaults to true; only the three-argument constructor changes it.
        /// </summary>
        private bool categoryPropertyIsLocID = true;
         
        /// <summary>
        /// Gets the UInt16 sort hint number
        /// </summary>
        public UInt16 SortNum
        {
            get { return sortNum; } 
        }


        /// <summary>
        /// Gets the name of the type of the property that provides the dynamic sort hint category information
        /// </summary>
        public string CategoryPropertyName
        {
            get { return categoryPropertyName; }
        }

        /// <summary>
        /// Is the category a loc_id that needs to be run through the resource manager to get the actual text - by default this is true since it should be in 99% of the cases
        /// </summary>
        public bool CategoryPropertyIsLocID
        {
            get { return categoryPropertyIsLocID; }
            set { categoryPropertyIsLocID = value;}
        }

        /// <summary>
        /// Gets the name of the property that provides the dynamic sort hint number information - this is used when the sort value differs dynamically in the same category and requires a filter - for instance inch and foot category fields
        /// </summary>
        public string SortValuePropertyName
        {
            get { return sortValuePropertyName; }
        }

        #endregion

        /// <summary>
        /// Determines whether two DynamicCategorySortHintAttribute instances are equal.
        /// </summary>
        /// <param name="obj">The System.Object to test the value equality of.</param>
        /// <returns>True if the value of the specified instance is equal to the current System.Object.</returns>
        public override bool Equals(object obj)
        {
            //equal references
            if (this == obj )
            {
                return true;
            }

            //check if the obj is of the same type we are. (and not null since this is the last condition)
            DynamicCategorySortHintAttribute attr = obj as DynamicCategorySortHintAttribute;

            //do the values match
            return (attr != null) && (
                (categoryPropertyIsLocID == attr.categoryPropertyIsLocID) &&
                (categoryPropertyName == attr.categoryPropertyName) &&
                (sortValuePropertyName == attr.sortValuePropertyName) &&
                (sortNum == attr.sortNum)
                );
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            // Null names add nothing to the hash, which keeps it consistent with Equals.
            return 48109 + (categoryPropertyIsLocID.GetHashCode() * 2437) +
                ((categoryPropertyName?.GetHashCode() ?? 0) * 13967) +
                ((sortValuePropertyName?.GetHashCode() ?? 0) * 64189);
        }
    }

    /// <summary>
    /// Specifies the sort hint and category in the display manager of a PropertyDescriptor
    /// </summary>
    /// <remarks>Used to specify the order the properties appear in the display manager</remarks>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class CategorySortHintAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CategorySortHintAttribute class
        /// </summary>
        /// <param name="stringID">The string object from the resource manager of the localized string the category text content</param>
        /// <param name="sortNumber">The sortNumber to be used in the Property list</param>
        public CategorySortHintAttribute(object stringID, UInt16 sortNumber)
        {
            if (stringID is Enum)
            {
                // The category text is localized once, when the attribute is built, not on each
                // read.
                category = Strings.Text((Enum)stringID);
            }
            else
            {
                // A null non-enum ID throws NullReferenceException here.
                category = stringID.ToString();
            }
            stringIdObject = stringID;
            this.sortNumber = sortNumber;
        }

        /// <summary>
        /// A category with no sort number of its own: it sorts first (the truss detail settings,
        /// part 318, name categories so).
        /// </summary>
        public CategorySortHintAttribute(object stringID) : this(stringID, 0)
        {
        }

        /// <summary>
        /// Constructs category attributes
        /// </summary>
        /// <param name="categoryText"></param>
        /// <param name="sortNumber"></param>
        internal CategorySortHintAttribute(string categoryText, UInt16 sortNumber)
        {
            category = categoryText;
            stringIdObject = categoryText;
            this.sortNumber = sortNumber;
        }
        

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Category sortNumber
        /// </summary>
        public UInt16 SortNumber
        {
            get { return sortNumber; }
        }
        

        /// <summary>
        /// Gets the Category
        /// </summary>
        public string Category
        {
            get { return category; }
        }
        #endregion

        #region Fields
        /// <summary>
        /// A string expression in a LocalizationString
        /// </summary>
        private object stringIdObject;

        /// <summary>
        /// The property sortNumber needed by the HintSortExtensions
        /// </summary>
        protected UInt16 sortNumber;

        /// <summary>
        /// The property Category
        /// </summary>
        protected string category;

        #endregion

        /// <summary>
        /// Determines whether two CategorySortHintAttribute instances are equal.
        /// </summary>
        /// <param name="obj">The System.Object to test the value equality of.</param>
        /// <returns>True if the value of the specified instance is equal to the current System.Object.</returns>
        public override bool Equals(object obj)
        {
            //equal references
            if (this == obj)
            {
                return true;
            }
            //check if the obj is of the same type we are. (and not null since this is the last condition)
            CategorySortHintAttribute attr = obj as CategorySortHintAttribute;

            //do the values match
            return (attr != null) && 
                ((attr.sortNumber == sortNumber) && 
                    (Object.Equals(attr.stringIdObject, stringIdObject)));
        }
        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            // A null stringIdObject throws here.
            return 60859 + (SortNumber.GetHashCode() * 23833) + (stringIdObject.GetHashCode() * 6581);
        }

    }
}
