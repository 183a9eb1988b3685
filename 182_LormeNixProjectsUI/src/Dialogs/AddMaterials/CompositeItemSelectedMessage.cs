using System.Collections.Generic;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
	/// <summary>
	/// Message sent when a composite item is selected. Only CompositeSetupUserControlViewModel
	/// accepts it, and only when Material is an IUserdefinedComposite.
	/// </summary>
	public class CompositeItemSelectedMessage : MaterialEntryMessage
	{
		private readonly CompositeItem _compositeItem;
		private IMaterialProduct _materialProduct;
		/// <summary>
		/// The lists are stored as passed, not copied, so later changes by the caller show through
		/// the IList properties.
		/// </summary>
		private readonly List<ApplicationCategoryModel> _applicationCategories;
		private readonly List<MaterialCategoryModel> _materialCategories;
		/// <summary>
		/// Only the setter assigns this field. The constructor never does, so it stays null until a
		/// caller sets it.
		/// </summary>
		private IUserdefinedComposite _compositeMaterial;

		/// <summary>
		/// Gets the Generic IMaterial whose value was clicked.
		/// </summary>
		/// <value>The material.</value>
		public IMaterialProduct Material
		{
			get
			{
				// Can be null; CanHandle on the setup view model rejects such messages.
				return _materialProduct;
			}
			set
			{
				_materialProduct = value;
			}
		}

		/// <summary>
		/// The Composite Item
		/// </summary>
		public CompositeItem CompositeItem
		{
			get
			{
				return _compositeItem;
			}
		}

		/// <summary>
		/// Gets or sets the user-defined composite material.
		/// </summary>
		public IUserdefinedComposite CompositeMaterial
		{
			get
			{
				return _compositeMaterial;
			}
			set
			{
				_compositeMaterial = value;
			}
		}

		/// <summary>
		/// Gets a list to the MaterialCategoryModel that will be used for screen displayed.
		/// </summary>
		public IList<MaterialCategoryModel> MaterialCategories
		{
			get
			{
				return _materialCategories;
			}
		}

		/// <summary>
		/// Gets a list to the ApplicationCategoryModel that will be used for screen displayed.
		/// </summary>
		public IList<ApplicationCategoryModel> ApplicationCategories
		{
			get
			{
				return _applicationCategories;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CompositeItemSelectedMessage"/> class.
		/// </summary>
		/// <param name="compositeItem">Item that the value was clicked.</param>
		/// <param name="materialProduct">The material.</param>
		/// <param name="applicationCategories">A list to the ApplicationCategoryModel that will be used for screen displayed.</param>
		/// <param name="materialCategories">A list to the MaterialCategoryModel that will be used for screen displayed.</param>
		public CompositeItemSelectedMessage(CompositeItem compositeItem,
											IMaterialProduct materialProduct,
											List<ApplicationCategoryModel> applicationCategories,
											List<MaterialCategoryModel> materialCategories)
		{
			_compositeItem = compositeItem;
			_materialProduct = materialProduct;
			_applicationCategories = applicationCategories;
			_materialCategories = materialCategories;
		}

	}
}
