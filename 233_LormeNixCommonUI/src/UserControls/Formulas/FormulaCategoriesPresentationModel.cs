/*
 * Drives a category and subcategory selector that filters a WPF formula list. Initialize loads the
 * category and subcategory lists and wraps each in a view sorted by ItemOrder. It then builds two
 * composite views: the categories framed by an All entry and an Uncategorized entry, and the
 * subcategories headed by a single All entry. Moving the current category refreshes the
 * subcategory lists and resets them to their first entry, while moving the current subcategory
 * refreshes the formulas view returned by the supplied provider. FormulasFilter reads both current
 * items to decide whether a formula is shown. Initialize must run before any other member, because
 * every view field is null until then.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.Resources;

namespace LormeNix.Common.UI.UserControls.Formulas
{
	public class FormulaCategoriesPresentationModel
	{

		#region Fields

		private List<ApplicationSelectionListItem> _categories;
		private List<ApplicationSelectionListItem> _subcategories;
		private ICollectionView _categoriesCompositeCollection;
		private ICollectionView _subcategoriesCompositeCollection;
		
		private ListCollectionView _categoriesView;
		private ListCollectionView _subcategoriesView;
		private ListCollectionView _allSubcategoryContainer;
		/// <summary>
		/// Returns the formulas view to refresh after a selection change; if it returns null,
		/// RefreshFormulas does nothing.
		/// </summary>
		private Func<ICollectionView> _getFormulas;
		
		#endregion

		#region Properties
		
		public IEnumerable<ApplicationSelectionListItem> Categories { get { return _categories; } }
		public IEnumerable<ApplicationSelectionListItem> Subcategories { get { return _subcategories; } }
		public ICollectionView CategoriesCompositeCollection { get { return _categoriesCompositeCollection; } }
		public ICollectionView SubcategoriesCompositeCollection { get { return _subcategoriesCompositeCollection; } }
		
		#endregion

		#region Public Methods
		
		public void Initialize(Func<ICollectionView> formulasProvider)
		{
			if (formulasProvider == null)
			{
				throw new ArgumentNullException("formulasProvider");
			}

			_getFormulas = formulasProvider;
			_categories = FormulaManagerBC.GetFormulaCategories().ToList();
			_subcategories = FormulaManagerBC.GetFormulaSubCategories().ToList();
			CreateInternalCollectionViews();
			CreateCompositeCollections();
		}
		
		/// <summary>
		/// Re-runs SearchSubCategoriesFilter on both subcategory lists, so they appear or disappear
		/// with the current category.
		/// </summary>
		public void RefreshSubcategoriesView()
		{
			_subcategoriesView.Refresh();
			_allSubcategoryContainer.Refresh();
		}
		
		/// <summary>
		/// Throws InvalidCastException for an object that is not a Formula. Returns true in three
		/// cases: (1) no subcategory is current, and either the category is Uncategorized and the
		/// formula has no CategoryId, or the category item's Id equals the formula's CategoryId;
		/// (2) the subcategory is the All string, and either the category item matches the
		/// formula's CategoryId or the category is the All string; (3) the subcategory item's Id
		/// equals the formula's SubCategoryId.
		/// </summary>
		public bool FormulasFilter(object o)
		{
			Formula formula = (Formula)o;
			
			bool filter = false;
			
			// With no current subcategory, only the selected category decides the result.
			if (SubcategoriesCompositeCollection.CurrentItem == null)
			{
				string selectedCategory = CategoriesCompositeCollection.CurrentItem as string;
				if (selectedCategory != null)
				{
					// Any other string here, including All, leaves the result false.
					if (selectedCategory.Equals(Resource.FormulaCategory_Uncategorized))
					{
						if (formula.CategoryId == null)
						{
							filter = true;
						}
					}

					//else: All
				}
				else
				{
					var selectedCategoryItem = CategoriesCompositeCollection.CurrentItem as ApplicationSelectionListItem;
					if (selectedCategoryItem != null && selectedCategoryItem.Id == formula.CategoryId)
					{
						filter = true;
					}
				}
			}
			else if (SubcategoriesCompositeCollection.CurrentItem is string)
			{
				if (((string)SubcategoriesCompositeCollection.CurrentItem).Equals(Resource.Resources_All))
				{
					var selectedCategoryItem = CategoriesCompositeCollection.CurrentItem as ApplicationSelectionListItem;
					if (selectedCategoryItem != null && selectedCategoryItem.Id == formula.CategoryId)
					{
						filter = true;
					}
					else if (CategoriesCompositeCollection.CurrentItem is string && (string)CategoriesCompositeCollection.CurrentItem == Resource.Resources_All)
					{
						filter = true;
					}
				}
			}
			else
			{
				var selectedSubCategoryItem = SubcategoriesCompositeCollection.CurrentItem as ApplicationSelectionListItem;
				if (selectedSubCategoryItem != null && selectedSubCategoryItem.Id == formula.SubCategoryId)
				{
					filter = true;
				}
			}

			return filter;
		}
		
		#endregion

		#region Event Handlers

		private void SubcategoriesCompositeCollection_CurrentChanged(object sender, EventArgs e)
		{
			RefreshFormulas();
		}

		private void CategoriesCompositeCollection_CurrentChanged(object sender, EventArgs e)
		{
			// Refreshing first lets the subcategory filter see the new category.
			// MoveCurrentToFirst raises CurrentChanged only when the position actually changes, so
			// if the list is empty or already at its first entry the formulas are refreshed here
			// directly; otherwise the subcategory handler does it.
			RefreshSubcategoriesView();
			if (SubcategoriesCompositeCollection.IsEmpty || SubcategoriesCompositeCollection.CurrentPosition == 0)
			{
				RefreshFormulas();
			}

			SubcategoriesCompositeCollection.MoveCurrentToFirst();
		}

		#endregion

		#region Private Methods
		
		private void CreateInternalCollectionViews()
		{
			var sortDescription = CreateSortDescription();

			_categoriesView = CreateCollectionView(_categories, sortDescription);
			_subcategoriesView = CreateCollectionView(_subcategories, sortDescription);
			// Holds only the All string, as a separate view so the same filter can hide it
			// together with the subcategories.
			_allSubcategoryContainer = new ListCollectionView(new System.Collections.ArrayList() { Resource.Resources_All });
		}
		
		private void CreateCompositeCollections()
		{
			_categoriesCompositeCollection = CreateCategoriesCompositeCollection(_categoriesView);
			_categoriesCompositeCollection.CurrentChanged += CategoriesCompositeCollection_CurrentChanged;
			_subcategoriesCompositeCollection = CreateSubcategoriesCompositeCollection(_allSubcategoryContainer, _subcategoriesView);
			_subcategoriesCompositeCollection.CurrentChanged += SubcategoriesCompositeCollection_CurrentChanged;
		}
		
		private ICollectionView CreateCategoriesCompositeCollection(ListCollectionView categories)
		{
			return CollectionViewSource.GetDefaultView(new CompositeCollection()
			{

				Resource.Resources_All,
				new CollectionContainer() { Collection = categories },
				Resource.FormulaCategory_Uncategorized
			});
		}
		
		private ICollectionView CreateSubcategoriesCompositeCollection(ListCollectionView allContainer, ListCollectionView subcategories)
		{
			var result = CollectionViewSource.GetDefaultView(new CompositeCollection()
			{
				new CollectionContainer() { Collection = allContainer },
				new CollectionContainer() { Collection = subcategories },
			});
			
			// Both filters call back into this model and read the current category, so the
			// category view must exist before they are evaluated.
			allContainer.Filter = SearchSubCategoriesFilter;
			subcategories.Filter = SearchSubCategoriesFilter;
			
			return result;
		}
		
		/// <summary>
		/// Ignores its argument and gives one answer for every item, so it shows or hides whole
		/// lists. It returns true when the current category is the All string or an item whose Id
		/// equals the model list item constant. It returns false for Uncategorized and when no
		/// category is current.
		/// </summary>
		private bool SearchSubCategoriesFilter(object o)
		{
			if (CategoriesCompositeCollection.CurrentItem is string)
			{
				return ((string)CategoriesCompositeCollection.CurrentItem).Equals(Resource.Resources_All);
			}
			else if (CategoriesCompositeCollection.CurrentItem is ApplicationSelectionListItem)
			{
				return ((ApplicationSelectionListItem)CategoriesCompositeCollection.CurrentItem).Id
					.Equals(FormulaManagerBC.Constants.ModelListItemId);
			}

			return false;
		}
		
		private SortDescription CreateSortDescription()
		{
			// Sorts by the property named ItemOrder, which is looked up on each item at run time.
			return new SortDescription("ItemOrder", ListSortDirection.Ascending);
		}
		
		private ListCollectionView CreateCollectionView(System.Collections.IList source, SortDescription sortDescription)
		{
			return new ListCollectionView(source)
			{
				SortDescriptions = { sortDescription }
			};
		}
		
		/// <summary>
		/// Refresh re-runs the formulas view's filter, and then the first remaining formula becomes
		/// current.
		/// </summary>
		private void RefreshFormulas()
		{
			ICollectionView formulas = _getFormulas.Invoke();
			if (formulas != null)
			{
				formulas.Refresh();
				formulas.MoveCurrentToFirst();
			}
		}
		
		#endregion
	}
}
