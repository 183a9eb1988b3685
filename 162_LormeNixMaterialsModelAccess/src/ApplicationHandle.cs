using LormeNix.Materials.Model;
using System;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Wraps one material as seen from one application category node.
	/// </summary>
	public abstract class ApplicationHandle : MaterialWrapperHandle, IComparable<ApplicationHandle>
	{
		private ApplicationCategoryNode _appCat;	// Application Category that owns Material. (parent of active list)

		// During loading of data we use InApplication to init to the state of application materials
		// For Application editor we allow changing InApplication.
		public bool InApplication { 
			// Read straight from the category handle each time, so changes made through other
			// handles show here too.
			get => _appCat.Handle.IsApplicable(Material);
			set {
				if (value != InApplication) {
					SetInApplicationFlag(value);
					OnPropertyChanged("InApplication");
				}
			}
		}
		public override string Description { get => Material.Description; }
		public bool IsObsolete { get => Material.IsObsolete; }

		public ApplicationHandle(MaterialHandle materialHandle, ApplicationCategoryNode appCat) : base(materialHandle) {
			_appCat = appCat;
			Name = new NameCell(Material.Name);
		}
		private void SetInApplicationFlag(bool inApplication)
		{
			// Indexer sets create the per-category set on first use through ApplicationMaterials.
			_appCat.Handle.ApplicationMaterials[Material.MaterialCategoryID][Material.Id] = inApplication;

			// When added to the application make sure the parent is in the application too.
			// When removed from the application make sure all children are removed as well.
			if (inApplication && _appCat.Parent != null)
			{
				_appCat.Parent.Handle.ApplicationMaterials[Material.MaterialCategoryID][Material.Id] = true;
			}

			if (inApplication == false && _appCat.Children.Any())
			{
				foreach (var child in _appCat.Children)
				{
					child.Handle.ApplicationMaterials[Material.MaterialCategoryID][Material.Id] = false;
				}
			}
		}
		public virtual int CompareTo(ApplicationHandle other)
		{
			// Delegates to the base wrapper's comparison through the interface cast.
			return ((IComparable<MaterialPropertyWrapperHandle>)this).CompareTo(other);
		}
	}
}
