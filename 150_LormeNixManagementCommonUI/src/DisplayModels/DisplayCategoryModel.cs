/*
 * Wraps a category for display, backed either by an ICategoryModel or by a bare name entered
 * manually. The constructors are private, so instances come from the two Create factories. A
 * name-only instance counts as a manual entry and reports Guid.Empty as its Id and NotDefined as
 * its Type. Name and DisplayCategory follow whichever source the instance was created from.
 */
namespace LormeNix.Management.Common.UI.DisplayModels
{
    using System;
    using LormeNix.Fusion.Resources;
    using LormeNix.MaterialManagement.BusinessModel;

    public class DisplayCategoryModel
    {
        private readonly ICategoryModel _categoryModel;
        private bool _useFullName;
        private readonly String _name;
        private DisplayCategory _displayCategory;
        /// <summary>
        /// Built on first access and then cached, so changing UseFullName afterwards does not
        /// change the DisplayCategory already created.
        /// </summary>
        public DisplayCategory DisplayCategory =>
            _displayCategory ?? (_displayCategory = _categoryModel == null
                                                        ? DisplayCategory.Create(_name)
                                                        : DisplayCategory.Create(_categoryModel));

        public ICategoryModel CategoryModel => _categoryModel;

        public Materials.Model.MaterialListType Type => _categoryModel?.Type ?? Materials.Model.MaterialListType.NotDefined;

        public Guid Id => _categoryModel?.Id ?? Guid.Empty;

        /// <summary>
        /// With a model, UseFullName chooses between FullName and Name. Without one, the stored
        /// manual name is returned and UseFullName has no effect.
        /// </summary>
        public virtual String Name => _categoryModel == null
                                          ? _name
                                          : _useFullName
                                              ? _categoryModel.FullName
                                              : _categoryModel.Name;

        public String CategoryType => GetCategoryType(_categoryModel);

        public Boolean IsManualEntry => _categoryModel == null;

        public Boolean UseFullName
        {
            get => _useFullName;
            set => _useFullName = value;
        }

        private DisplayCategoryModel(ICategoryModel categoryModel)
        {
            if(categoryModel == null)
            {
                // A model-backed instance requires a model, so null is rejected here rather than
                // being treated as a manual entry.
                throw new ArgumentNullException("categoryModel");
            }

            _categoryModel = categoryModel;
            _name = _categoryModel.Name;
        }

        private DisplayCategoryModel(String categoryName)
        {
            // The name is not checked, so null or empty names are accepted.
            _name = categoryName;
        }

        public static DisplayCategoryModel Create(ICategoryModel categoryModel)
        {
            return new DisplayCategoryModel(categoryModel);
        }

        public static DisplayCategoryModel Create(string name)
        {
            return new DisplayCategoryModel(name);
        }

        /// <summary>
        /// Only Application and MaterialCategory map to localized labels. Any other type, or a
        /// missing model, gives an empty string.
        /// </summary>
        private static String GetCategoryType(ICategoryModel categoryModel)
        {
            if(categoryModel != null)
            {
                switch(categoryModel.Type)
                {
                    case Materials.Model.MaterialListType.Application:
                        return Resource.MaterialCategoryType_Application;

                    case Materials.Model.MaterialListType.MaterialCategory:
                        return Resource.MaterialCategoryType_Material;
                }
            }

            return String.Empty;
        }

        public override string ToString()
        {
            // GetType gives the runtime type, so a subclass shows its own name, e.g.
            // "DisplayCategoryModel - Steel".
            return String.Format("{0} - {1}", GetType().Name, Name);
        }
    }
}
