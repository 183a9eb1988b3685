using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View
{
	/// <summary>
	/// Wraps one application category for a list of check boxes; IsSelected reflects whether the
	/// current material is in that category's material ids for the current material category.
	/// </summary>
	public class ApplicationCategoryItem : HandleBase
	{
		#region Fields
		private readonly ValidatableViewModel _parentViewModel;
		private readonly ApplicationCategoryHandle _appCat;
		private readonly string _displayName;

		/// <summary>
		/// The id for the material that applies to the current material category.
		/// </summary>
		private Guid _materialId;

		/// <summary>
		/// The id for the current material category.
		/// </summary>
		private Guid _matCatId;

		/// <summary>
		/// This current is a map by material category.  The material category is used to select
		/// the material ids. Having it here facilitates storing the selection when changed.
		/// </summary>
		private readonly Dictionary<Guid, HashSet<Guid>> _lookupByMatCat;

		/// <summary>
		/// The current selection of material ids for the current middle item.  This collection
		/// is used to add/remove material ids when the IsSelected property changes.
		/// </summary>
		private HashSet<Guid> _materialIds;
		#endregion Fields

		#region Properties
		public string DisplayName => _displayName;
		public bool IsSelected
		{
			// Reads the set for the current material category, so the value changes after
			// SetMaterialID or CopyMaterialID without any field being set here.
			get => _materialIds.Contains(_materialId);
			set
			{
				if (value != IsSelected)
				{
					if (value)
					{
						_materialIds.Add(_materialId);
					}
					else
					{
						_materialIds.Remove(_materialId);
					}
					OnPropertyChanged("IsSelected");
					// Any real toggle marks the parent dirty; SetMaterialID and CopyMaterialID do
					// not, as they only change which material is shown.
					_parentViewModel.HasChanges = true;
				}
			}
		}
		#endregion Properties

		#region Constructors
		private ApplicationCategoryItem(ValidatableViewModel parentViewModel,
			ApplicationCategoryHandle appCat,
			string displayname)
		{
			_parentViewModel = parentViewModel;
			_matCatId = Guid.Empty;
			_appCat = appCat;
			_displayName = displayname;
			_lookupByMatCat = new Dictionary<Guid, HashSet<Guid>>();
			_materialIds = new HashSet<Guid>();
			_materialId = Guid.Empty;
		}
		#endregion Constructors

		#region Methods
		/// <summary>
		/// Sets the current material id.  This id is material associated with the current
		/// material category and triggers selecting/unselecting the application material
		/// kind.
		/// 
		/// Calling this method resets the current material id to the new value and the
		/// current material lists of material ids for the application material kinds.
		/// 
		/// Use this method when moving between material categories.
		/// </summary>
		/// <param name="materialId">the id for the slected material</param>
		/// <param name="matCatId">the material category the material is selected in.</param>
		public void SetMaterialID(Guid materialId, Guid matCatId)
		{
			if (materialId != _materialId)
			{
				_materialId = materialId;
				_matCatId = matCatId;
				// Each material category's set is copied from the model once and cached, so edits
				// survive moving between categories until Apply.
				if (!_lookupByMatCat.TryGetValue(_matCatId, out _materialIds))
				{
					// Throws if the application category has no entry for this material category.
					_materialIds = new HashSet<Guid>(_appCat.ApplicationMaterials[_matCatId].MaterialIDs);
					_lookupByMatCat.Add(_matCatId, _materialIds);
				}
				OnPropertyChanged("IsSelected");
			}
		}

		/// <summary>
		/// Sets the current material id but leaves the current selection unchanged.  This
		/// method enables copying the material id between material categories while
		/// automatically keeping the current application material selections or deselecctions.
		/// </summary>
		public void CopyMaterialID(Guid materialId, Guid matCatId)
		{
			// Calling again with the same id does nothing, so the selection is not copied onto
			// itself.
			if (materialId != _materialId)
			{
				// Only transfer the application selection if the ids are different.
				// If the ids are the same, we technically are going backwards.
				bool selection = _materialIds.Contains(_materialId);

				_materialId = materialId;
				_matCatId = matCatId;
				if (!_lookupByMatCat.TryGetValue(_matCatId, out _materialIds))
				{
					_materialIds = new HashSet<Guid>(_appCat.ApplicationMaterials[_matCatId].MaterialIDs);
					_lookupByMatCat.Add(_matCatId, _materialIds);
				}
				if (selection)
				{
					_materialIds.Add(_materialId);
				}
				else
				{
					_materialIds.Remove(_materialId);
				}
				OnPropertyChanged("IsSelected");
			}
		}

		internal void RemoveDeletedMaterial()
		{
			if (_materialIds.Contains(_materialId))
			{
				_materialIds.Remove(_materialId);
			}
		}

		/// <summary>
		/// Applies the selected material ids to the application category.
		/// </summary>
		public void Apply()
		{
			// Only material categories that were visited are written back, and only when the set
			// differs from the model.
			foreach (var entry in _lookupByMatCat)
			{
				if (!entry.Value.SetEquals(_appCat.ApplicationMaterials[entry.Key].MaterialIDs))
				{
					// The cached set itself is assigned, so later edits to this item change the
					// model's set too.
					_appCat.ApplicationMaterials[entry.Key].MaterialIDs = entry.Value;
				}
			}
		}

		/// <summary>
		/// Gets the application category items for a give application category collection.
		/// </summary>
		public static IEnumerable<ApplicationCategoryItem> GetApplicationCategoryItems(ValidatableViewModel parentViewModel,
			ApplicationCategoryCollection appCats, IEnumerable<Guid> applicableApplicationCategories)
		{
			// User-defined categories are always listed; others only when their id is in
			// applicableApplicationCategories.
			HashSet<Guid> applicableIds = new HashSet<Guid>(applicableApplicationCategories);
			List<ApplicationCategoryItem> items = new List<ApplicationCategoryItem>();
			foreach (var appCat in appCats)
			{
				if (appCat.IsUserDefined || applicableIds.Contains(appCat.Id))
				{
					if (appCat.Parent == Guid.Empty)
					{
						items.Add(new ApplicationCategoryItem(parentViewModel,appCat, appCat.Name));
					}
					else
					{
						var parent = appCats.Find(appCat.Parent);
						// A child whose parent is not in the collection is left out.
						if (parent != null)
						{
							// Children show as "Parent\Child", so sorting by display name keeps
							// children after their parent name.
							string displayName = $"{parent.Name}\\{appCat.Name}";
							items.Add(new ApplicationCategoryItem(parentViewModel,appCat, displayName));
						}
					}
				}
			}
			items.Sort((a, b) => string.Compare(a.DisplayName, b.DisplayName));
			return items;
		}
		#endregion Methods
	}
}
