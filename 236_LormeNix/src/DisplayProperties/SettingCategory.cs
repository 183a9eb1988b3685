using System;
using System.Drawing;
using LormeNix.DisplayProperties.Images;
using LormeNix.Infrastructure.Resources.Strings;
using System.Collections.Generic;

namespace LormeNix.DisplayProperties
{
    public sealed class SettingCategory : System.IComparable
    {
        #region Members
        private string categoryName;
        private Image categoryImage;
        private SettingCategory parentCategory;
        #endregion

        #region Properties
        /// <summary>The name of this setting category.</summary>
        public string CategoryName { get { return categoryName; } }

        /// <summary> The image to be displayed next to the category name in the setting dialog.</summary>
        public Image CategoryImage { get { return categoryImage; } }

        /// <summary>The setting category's parent if it has one, otherwise <b>null</b></summary>
        public SettingCategory ParentCategory { get { return parentCategory; } internal set { parentCategory = value; } }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="categoryName">The <b>name</b> of the category</param>
        /// <param name="categoryImage">The image associated with the setting</param>
        /// <param name="parentCategory">The <b>parent</b> of the category</param>
        public SettingCategory(string categoryName, Image categoryImage, SettingCategory parentCategory)
        {
            if (categoryName == null)
            {
                throw (new ArgumentNullException("categoryName", "Must specify a valid category name"));
            }
            this.categoryName = categoryName;
            this.categoryImage = categoryImage;
            this.parentCategory = parentCategory;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="categoryName">The <b>name</b> of the category</param>
        public SettingCategory(string categoryName) : this(categoryName, null, null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="categoryName">The <b>name</b> of the category</param>
        /// <param name="categoryImage">The image associated with the setting</param>
        public SettingCategory(string categoryName, Image categoryImage) : this(categoryName, categoryImage, null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="categoryName">The <b>name</b> of the category</param>
        /// <param name="parentCategory">The <b>parent</b> of the category</param>
        public SettingCategory(string categoryName, SettingCategory parentCategory) : this(categoryName, null, parentCategory)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Checks whether or not this category is the same as another category
        /// </summary>
        /// <param name="category">The category to check</param>
        public bool SameCategory(SettingCategory category)
        {
            if (!string.Equals(this.categoryName, category.categoryName))
            {
                return false;
            }
            // Images are compared by reference, so two categories loaded separately with the same
            // icon are not equal.
            if (this.categoryImage != category.categoryImage)
            {
                return false;
            }
            // Parents are compared recursively along the whole chain; one null parent and one
            // non-null parent never match.
            if (this.parentCategory == null && category.parentCategory == null)
            {
                return true;
            }

            if (this.parentCategory != null && category.parentCategory != null)
            {
                return this.parentCategory.SameCategory(category.parentCategory);
            }

            return false;
        }

        /// <summary>
        /// Gets the full name of this category, by appending the name of the parents
        /// </summary>
        /// <param name="delimiter">The delimiter to use in joining the category names</param>
        /// <returns>The full name of the category</returns>
        public string GetFullCategoryName(string delimiter)
        {
            string fullName = this.categoryName;

            if (this.parentCategory != null)
            {
                fullName = this.parentCategory.GetFullCategoryName(delimiter) + delimiter + fullName;
            }

            return fullName;
        }

        /// <summary>
        /// Gets the array of nested categories for this category, this will return the array in the order of the parents, with the top-level
        /// category first and this category last
        /// </summary>
        /// <returns>The array of nested categories</returns>
        public SettingCategory[] GetNestedCategories()
        {
            List<SettingCategory> tempList = new List<SettingCategory>();

            // Walks up to the root and reverses the list, so a Truss category under Roof gives
            // [Roof, Truss].
            for (SettingCategory currentCategory = this; currentCategory != null && currentCategory.categoryName != null; currentCategory = currentCategory.parentCategory)
            {
                tempList.Add(currentCategory);
            }

            tempList.Reverse();
            return tempList.ToArray();
        }

        /// <summary>
        /// Gets the array of category names for the nested categories, this will return the array in the order of the parents, with the
        /// top-level category first and this category last
        /// </summary>
        /// <returns></returns>
        public string[] GetNestedCategoryNames()
        {
            List<string> tempList = new List<string>();

            for (SettingCategory currentCategory = this; currentCategory != null && currentCategory.categoryName != null; currentCategory = currentCategory.parentCategory)
            {
                tempList.Add(currentCategory.categoryName);
            }

            tempList.Reverse();
            return tempList.ToArray();
        }

        /// <summary>
        /// Equality depends on the image reference, but GetHashCode uses only names, so equal
        /// objects still always hash equally.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is LormeNix.DisplayProperties.SettingCategory)
            {
                return this.SameCategory((LormeNix.DisplayProperties.SettingCategory)obj);
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Names are joined with an empty delimiter, so "Roof" with child "Truss" hashes as
            // "RoofTruss".
            string fullName = this.GetFullCategoryName(string.Empty);
            return fullName != null ? fullName.GetHashCode() : categoryName.GetHashCode();
        }

        /// <summary>
        /// Returns a string that represents this category
        /// </summary>
        /// <returns>A string representing the category</returns>
        public override string ToString()
        {
            return this.GetFullCategoryName(@"|");
        }

        public int CompareTo(object obj)
        {
            int result = 0;
            if (obj is SettingCategory)
            {
                // Ordering is by the concatenated full name with no delimiter; it uses no image or
                // parent identity.
                result = this.GetFullCategoryName("").CompareTo(((SettingCategory)obj).GetFullCategoryName(""));
            }

            // Comparing with a non-category, or with null, returns 0 (treated as equal).
            return result;
        }
        #endregion

        #region Defaults
        public static SettingCategory Design { get { return defaultCategory_Design; } }

        public static SettingCategory Roof { get { return defaultCategory_Roof; } }

        public static SettingCategory RoofTruss { get { return defaultCategory_RoofTruss; } }

        public static SettingCategory Truss { get { return defaultCategory_Truss; } }

        public static SettingCategory Output { get { return defaultCategory_Output; } }

        private static readonly SettingCategory defaultCategory_Design = new SettingCategory(Strings.Text(PropertyStrings.SettingCategory_Design), ImageArchive.GetCommonImage("settingCategory.design.ico"));
        private static readonly SettingCategory defaultCategory_Roof = new SettingCategory(Strings.Text(PropertyStrings.SettingCategory_Roof), ImageArchive.GetCommonImage("settingCategory.roofs.ico"));
        /// <summary>
        /// Must come after defaultCategory_Roof, because static fields initialize in textual order
        /// and Roof would otherwise be null here.
        /// </summary>
        private static readonly SettingCategory defaultCategory_RoofTruss = new SettingCategory(Strings.Text(PropertyStrings.SettingCategory_Truss), ImageArchive.GetCommonImage("settingCategory.truss.ico"), Roof);
        /// <summary>
        /// Has the same name and icon as RoofTruss but no parent, so the two are not equal.
        /// </summary>
        private static readonly SettingCategory defaultCategory_Truss = new SettingCategory(Strings.Text(PropertyStrings.SettingCategory_Truss), ImageArchive.GetCommonImage("settingCategory.truss.ico"));
        private static readonly SettingCategory defaultCategory_Output = new SettingCategory(Strings.Text(PropertyStrings.SettingCategory_Output));
        #endregion
    }
}
