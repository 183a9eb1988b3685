/*
 * Base class for one material row in an inventory view. It tracks whether the material is in
 * inventory, exposes its description, alias and obsolete flag, and raises MaterialAliasChanged
 * when the alias is edited. Color, symbol, region, tooltip and group properties default to null or
 * empty and ignore writes, so subclasses such as the color variant override only what they
 * support.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
	public abstract class InventoryHandle : MaterialWrapperHandle, IComparable<InventoryHandle>
	{
		public event EventHandler<MaterialAliasChangedEventArgs> MaterialAliasChanged;
		private bool _inInventory;

		public bool InInventory
		{
			get { return _inInventory; }

			set
			{
				if (value == _inInventory)
					return;
				_inInventory = value;
				OnPropertyChanged(nameof(InInventory));
			}
		}

		public override string Description
		{
			get { return Material.Description; }
		}

		/// <summary>
		/// Wrapper around the short material name.
		/// </summary>
		public string Alias
		{
			get { return Material.Alias; }
			set {
				// The value must not be null. It is trimmed first, so if the alias is already
				// "A1", assigning " A1 " changes nothing and fires no event.
				value = value.Trim();

				if (value != Material.Alias)
				{
					// The event args carry the material key and the new alias; the alias is stored
					// and Alias is notified before subscribers run.
					MaterialAliasChangedEventArgs eventArgs = new MaterialAliasChangedEventArgs(Material.Key, value);
					Material.Alias = value;
					OnPropertyChanged(nameof(Alias));
					OnMaterialAliasChanged(eventArgs);
				}
			}
		}

		public Tuple<string, Guid> AliasMatIdTuple
		{
			get { return new Tuple<string, Guid>(Alias, MaterialId); }
			set
			{
				// Only the alias part is used; the material id in the tuple is ignored.
				this.Alias = value.Item1.Trim();
			}
		}

		public bool IsObsolete
		{
			get { return Material.IsObsolete; }
		}

		public virtual RegionCell RegionUsage
		{
			get { return null; }
		}

		public virtual SolidColorBrush Color
		{
			get { return null; }
			set { }
		}

		public virtual string ColorString
		{
			get { return string.Empty; }
		}

		public virtual MaterialSymbolHandle PrimarySymbol
		{
			get { return null; }
			set { }
		}

		public virtual string PrimarySymbolString
		{
			get { return string.Empty; }
		}

		public virtual MaterialSymbolHandle SecondarySymbol
		{
			get { return null; }
			set { }
		}

		public virtual string SecondarySymbolString
		{
			get { return string.Empty; }
		}

		public virtual IEnumerable<AssemblyToolTipMemberItem> AssemblyToolTipItems
		{
			get { return null; }
		}

		public virtual TimberGroupCell GroupName
		{
			get { return null; }
		}


		#region Construction

		public InventoryHandle(MaterialHandle materialHandle, bool inInventory) : base(materialHandle)
		{
			this._inInventory = inInventory;
			this.Name = new NameCell(this.Material.OriginalName);
		}

		#endregion Construction
		private void OnMaterialAliasChanged(MaterialAliasChangedEventArgs e)
		{
			this.MaterialAliasChanged?.Invoke(this, e);
		}

		public virtual int CompareTo(InventoryHandle other)
		{
			// Delegates to the MaterialPropertyWrapperHandle comparison, so ordering follows that
			// type's rules.
			return ((IComparable<MaterialPropertyWrapperHandle>)this).CompareTo(other);
		}
	}
}
