/*
 * Backs a dialog that arranges items, either report definitions or report blocks, into ordered
 * categories and saves the arrangement. The constructor picks a BaseCategoryManager subclass from
 * the requested category type. That manager loads every item into an Id-keyed index and wraps each
 * category and its relations, and the view model exposes them through sorted, filtered
 * ListCollectionViews. Order lives only in integer Sequence values: moves swap them and view
 * refreshes re-sort by them, while inserts renumber the items that follow. Selecting a category
 * rebuilds the relations view and the set of in-use item Ids that hides those items from the
 * available list. Reordering and relation edits are stored only when OK runs Validate and then
 * CommitChanges, but category add, edit and delete dialogs persist their own changes at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Designer;


namespace LormeNix.Reporting.ViewModel.Viewer
{
	/// <summary>
	/// Encapsulates all of the manipulation logic for reassigning
	/// report module (BE ReportDefinition), report block (BE ReportDefinition)
	/// and module/block (BE ReportDefinitionCategory, ReportBlockCategory) relations.
	/// </summary>
	public class ReportDefinitionCategoriesConfigurationViewModel : BaseViewModel
	{
		#region Nested types

		#region CMD classes (plus UI bindable lists)

		/// <summary>
		/// Basic command that observes the datacontext view-model
		/// </summary>
		internal class MoveCategoryLeftCmd : BaseCommand<ReportDefinitionCategoriesConfigurationViewModel>
		{
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="viewModel"></param>
			public MoveCategoryLeftCmd(ReportDefinitionCategoriesConfigurationViewModel viewModel)
				: base(viewModel)
			{
			}

			/// <summary>
			/// Can this execute
			/// </summary>
			/// <param name="parameter"></param>
			/// <returns></returns>
			public override bool CanExecute(object parameter)
			{
				// Enabled only when the selected category has a visible predecessor. IndexOf works
				// on the filtered, sequence-sorted view, so a hidden or first category gives -1 or
				// 0 and the command stays disabled.
				bool ret = false;

				if (this.ViewModel.SelectedCategory != null)
				{
					ret = (this.ViewModel.Categories.IndexOf(this.ViewModel.SelectedCategory) > 0);
				}

				return ret;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="parameter"></param>
			public override void Execute(object parameter)
			{
				// The move works by exchanging Sequence values with the neighbour shown to the
				// left. The categories view sorts on Sequence, so the Refresh that follows
				// re-sorts the view and the two items trade places on screen; the underlying list
				// itself is never reordered.
				BaseCategoryItem cur = this.ViewModel.SelectedCategory;

				if (cur != null)
				{
					ListCollectionView lcv = this.ViewModel.Categories;
					int idx = lcv.IndexOf(cur);

					if (idx > 0)
					{
						BaseCategoryItem prev = lcv.GetItemAt(idx - 1) as BaseCategoryItem;
						BaseCategoryItem curItem = cur;

						if (prev != null)
						{
							// Swap is called on the predecessor, so both the predecessor and the
							// current item end up holding each other's old sequence numbers. For
							// example, with prev at 2 and current at 3, current becomes 2 and prev
							// becomes 3.
							prev.Swap(curItem);
							lcv.Refresh();
							//	the ListCollectionView behaviour seems to change when converted to .NET 3.5
							//	so we are doing this in order to keep items updated and make sure
							//	that the items are in the correct location
							this.ViewModel.OnNonEntityPropertyChanged("SelectedItem");
						}
					}
				}
			}
		}

		/// <summary>
		/// Basic command that observes the datacontext view-model
		/// </summary>
		internal class MoveCategoryRightCmd : BaseCommand<ReportDefinitionCategoriesConfigurationViewModel>
		{
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="viewModel"></param>
			public MoveCategoryRightCmd(ReportDefinitionCategoriesConfigurationViewModel viewModel)
				: base(viewModel)
			{
			}

			/// <summary>
			/// Can this execute
			/// </summary>
			/// <param name="parameter"></param>
			/// <returns></returns>
			public override bool CanExecute(object parameter)
			{
				// Enabled only when the selected category is visible and is not the last one
				// shown. With 4 visible categories, top is 3, so indices 0 to 2 qualify, while -1
				// (not found) and 3 do not.
				bool ret = false;
				BaseCategoryItem sel = this.ViewModel.SelectedCategory;

				if (sel != null)
				{
					ListCollectionView lcv = this.ViewModel.Categories;
					int top = lcv.Count - 1;
					int idx = lcv.IndexOf(sel);

					ret = (idx >= 0) && (idx < top);
				}

				return ret;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="parameter"></param>
			public override void Execute(object parameter)
			{
				BaseCategoryItem cur = this.ViewModel.SelectedCategory;

				if (cur != null)
				{
					ListCollectionView lcv = this.ViewModel.Categories;
					int last = lcv.Count - 1;
					int idx = lcv.IndexOf(cur);

					// This repeats the CanExecute bounds so that a direct Execute call with a
					// stale selection does nothing instead of reading past the end of the view.
					if ((idx >= 0) && (idx < last))
					{
						BaseCategoryItem curItem = cur;
						BaseCategoryItem next = lcv.GetItemAt(idx + 1) as BaseCategoryItem;

						if (next != null)
						{
							// Here the current item calls Swap with the next one, which mirrors
							// the left move. After the Refresh, the view's Sequence sort puts the
							// item one place further right.
							curItem.Swap(next);
							lcv.Refresh();
							//	the ListCollectionView behaviour seems to change when converted to .NET 3.5
							//	so we are doing this in order to keep items updated and make sure
							//	that the items are in the correct location
							this.ViewModel.OnNonEntityPropertyChanged("SelectedItem");
						}
					}
				}
			}
		}

		/// <summary>
		/// Move item up CMD
		/// </summary>
		internal class MoveRelationUpCmd : BaseCommand<ReportDefinitionCategoriesConfigurationViewModel>
		{
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="viewModel"></param>
			public MoveRelationUpCmd(ReportDefinitionCategoriesConfigurationViewModel viewModel)
				: base(viewModel)
			{
			}

			/// <summary>
			/// Can this execute
			/// </summary>
			/// <param name="parameter"></param>
			/// <returns></returns>
			public override bool CanExecute(object parameter)
			{
				// Relations is null while no category is selected, so it must be checked as well
				// as the selection. The index is taken within the filtered view, so relations
				// hidden by IsRelationVisible do not count as neighbours.
				bool ret = false;

				BaseCategoryRelation sel = this.ViewModel.SelectedRelation;
				ListCollectionView relations = this.ViewModel.Relations;

				if ((sel != null) && (relations != null))
				{
					ret = (relations.IndexOf(sel) > 0);
				}

				return ret;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="parameter"></param>
			public override void Execute(object parameter)
			{
				BaseCategoryRelation cur = this.ViewModel.SelectedRelation;
				ListCollectionView relations = this.ViewModel.Relations;

				if ((cur != null) && (relations != null))
				{
					int idx = relations.IndexOf(cur);

					if (idx > 0)
					{
						BaseCategoryRelation prev = relations.GetItemAt(idx - 1) as BaseCategoryRelation;
						BaseCategoryRelation curItem = cur;

						if (prev != null)
						{
							// The selected relation takes the previous relation's sequence and the
							// previous one takes the selected one's. The relations view then
							// re-sorts on Refresh, which moves the selection up by one row.
							prev.Swap(curItem);
							relations.Refresh();
							//	the ListCollectionView behaviour seems to change when converted to .NET 3.5
							//	so we are doing this in order to keep items updated and make sure
							//	that the items are in the correct location
							this.ViewModel.OnNonEntityPropertyChanged("SelectedItem");
						}
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		internal class MoveRelationDownCmd : BaseCommand<ReportDefinitionCategoriesConfigurationViewModel>
		{
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="viewModel"></param>
			public MoveRelationDownCmd(ReportDefinitionCategoriesConfigurationViewModel viewModel)
				: base(viewModel)
			{
			}

			/// <summary>
			/// Can this execute
			/// </summary>
			/// <param name="parameter"></param>
			/// <returns></returns>
			public override bool CanExecute(object parameter)
			{
				bool ret = false;
				BaseCategoryRelation sel = this.ViewModel.SelectedRelation;
				ListCollectionView relations = this.ViewModel.Relations;

				if ((sel != null) && (relations != null))
				{
					int top = relations.Count - 1;
					int idx = relations.IndexOf(sel);

					// Allowed only for an index from 0 to Count - 2 in the filtered view. A
					// relation not shown in the view returns -1 and is excluded.
					ret = (idx >= 0) && (idx < top);
				}

				return ret;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="parameter"></param>
			public override void Execute(object parameter)
			{
				BaseCategoryRelation cur = this.ViewModel.SelectedRelation;
				ListCollectionView relations = this.ViewModel.Relations;

				if ((cur != null) && (relations != null))
				{
					int last = relations.Count - 1;
					int idx = relations.IndexOf(cur);

					if ((idx >= 0) && (idx < last))
					{
						BaseCategoryRelation curItem = cur;
						BaseCategoryRelation next = relations.GetItemAt(idx + 1) as BaseCategoryRelation;

						if (next != null)
						{
							// The selected relation and its visible successor exchange Sequence
							// values. The Refresh then re-sorts the relations view by Sequence,
							// which moves the selection down by one row.
							curItem.Swap(next);
							relations.Refresh();
							//	the ListCollectionView behaviour seems to change when converted to .NET 3.5
							//	so we are doing this in order to keep items updated and make sure
							//	that the items are in the correct location
							this.ViewModel.OnNonEntityPropertyChanged("SelectedItem");
						}
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		internal class AddToCategoryCmd : BaseCommand<ReportDefinitionCategoriesConfigurationViewModel>
		{
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="viewModel"></param>
			public AddToCategoryCmd(ReportDefinitionCategoriesConfigurationViewModel viewModel)
				: base(viewModel)
			{
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="parameter"></param>
			/// <returns></returns>
			public override bool CanExecute(object parameter)
			{
				// Adding needs both an available item and a target category. The insertion point
				// inside the category comes from the selected relation, which may be null; in that
				// case the item is appended.
				return (this.ViewModel.SelectedItem != null) && (this.ViewModel.SelectedCategory != null);
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="parameter"></param>
			public override void Execute(object parameter)
			{
				BaseItem item = this.ViewModel.SelectedItem;
				BaseCategoryItem category = this.ViewModel.SelectedCategory;

				if ((item != null) && (category != null))
				{
					// The view model's own selections are used rather than the command parameter,
					// so the parameter is ignored.
					this.ViewModel.AddCurrentItem();
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		internal class RemoveFromCategoryCmd : BaseCommand<ReportDefinitionCategoriesConfigurationViewModel>
		{
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="viewModel"></param>
			public RemoveFromCategoryCmd(ReportDefinitionCategoriesConfigurationViewModel viewModel)
				: base(viewModel)
			{
			}

			/// <summary>
			/// Can this execute
			/// </summary>
			/// <param name="parameter"></param>
			/// <returns></returns>
			public override bool CanExecute(object parameter)
			{
				bool ret = false;

				if ((this.ViewModel.SelectedCategory != null) && (this.ViewModel.SelectedRelation != null))
				{
					// Users with the IsLormeNixUser flag may remove any relation. The check below
					// applies only to everyone else.
					if (this.ViewModel.IsLormeNixUser)
					{
						ret = true;
					}
					else
					{
						// Non-LormeNix users may only remove a relation when the category or the
						// item is user-defined.
						ret = this.ViewModel.SelectedCategory.IsUserDefined || this.ViewModel.SelectedRelation.Item.IsUserDefined;
					}
				}

				return ret;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="parameter"></param>
			public override void Execute(object parameter)
			{
				// This runs without re-checking CanExecute. RemoveCurrentItem does nothing when no
				// relation is selected.
				this.ViewModel.RemoveCurrentItem();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		internal class AddNewCategoryCmd : BaseCommand<ReportDefinitionCategoriesConfigurationViewModel>
		{
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="viewModel"></param>
			public AddNewCategoryCmd(ReportDefinitionCategoriesConfigurationViewModel viewModel)
				: base(viewModel)
			{
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="parameter"></param>
			public override void Execute(object parameter)
			{
				// No CanExecute override is present here, so this command relies on the base
				// command's default. AddNewCategory inserts after the selected category, or at the
				// end when none is selected.
				this.ViewModel.AddNewCategory();
			}
		}

		/// <summary>
		/// Edit category.
		/// </summary>
		internal class EditCategoryCmd : BaseCommand<ReportDefinitionCategoriesConfigurationViewModel>
		{
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="viewModel"></param>
			public EditCategoryCmd(ReportDefinitionCategoriesConfigurationViewModel viewModel)
				: base(viewModel)
			{
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="parameter"></param>
			/// <returns></returns>
			public override bool CanExecute(object parameter)
			{
				// Only user-defined categories can be edited unless the user is a LormeNix user.
				return (this.ViewModel.SelectedCategory != null) && (this.ViewModel.SelectedCategory.IsUserDefined || this.ViewModel.IsLormeNixUser);
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="parameter"></param>
			public override void Execute(object parameter)
			{
				this.ViewModel.EditCurrentCategory();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		internal class DeleteCategoryCmd : BaseCommand<ReportDefinitionCategoriesConfigurationViewModel>
		{
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="viewModel"></param>
			public DeleteCategoryCmd(ReportDefinitionCategoriesConfigurationViewModel viewModel)
				: base(viewModel)
			{
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="parameter"></param>
			/// <returns></returns>
			public override bool CanExecute(object parameter)
			{
				bool ret = false;

				if (this.ViewModel.SelectedCategory != null)
				{
					if (this.ViewModel.SelectedCategory.IsUserDefined || this.ViewModel.IsLormeNixUser)
					{
						// Only an empty category can be deleted. The count is taken from the
						// filtered relations view, so relations whose items are inactive or not
						// allowed are not counted here.
						ret = (this.ViewModel.Relations.Count == 0);
					}
				}

				return ret;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="parameter"></param>
			public override void Execute(object parameter)
			{
				// DeleteCurrentCategory shows a confirmation, and the category leaves the list
				// only if the manager reports success.
				this.ViewModel.DeleteCurrentCategory();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		internal class OkCmd : BaseCommand<ReportDefinitionCategoriesConfigurationViewModel>
		{
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="viewModel"></param>
			public OkCmd(ReportDefinitionCategoriesConfigurationViewModel viewModel)
				: base(viewModel)
			{
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="parameter"></param>
			public override void Execute(object parameter)
			{
				// The steps are ordered so that validation rules are checked before anything is
				// written, and the dialog closes only after a successful save. If either step
				// fails, its broken rules have already been shown and the dialog stays open for
				// correction.
				if (this.ViewModel.Validate())
				{
					if (this.ViewModel.CommitChanges())
					{
						this.ViewModel.Close(true);
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public class ObservableItem : INotifyPropertyChanged
		{
			/// <summary>
			/// Raises the PropertyChanged event for the given property.
			/// </summary>
			/// <param name="propertyName">The name of the property whose value has changed.</param>
			public void OnPropertyChanged(string propertyName)
			{
				// The null test covers the case where nothing has subscribed yet, since raising an
				// event with no handlers would otherwise throw a NullReferenceException.
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public event PropertyChangedEventHandler PropertyChanged;
		}

		/// <summary>
		/// 
		/// </summary>
		public abstract class BaseItem : ObservableItem
		{
			/// <summary>
			/// The wrapped entity, held here only to supply Id. Subclasses keep their own typed
			/// reference for every other property.
			/// </summary>
			private BaseEntity _entity;

			#region Protected types

			/// <summary>
			/// 
			/// </summary>
			public BaseItem(BaseEntity item)
			{
				_entity = item;
			}

			#endregion

			#region Methods

			/// <summary>
			/// 
			/// </summary>
			/// <returns></returns>
			public override string ToString()
			{
				// Returning Name gives a readable default text when an item is bound without a
				// template or is inspected in a debugger.
				return this.Name;
			}

			#endregion

			#region Public properties

			/// <summary>
			/// 
			/// </summary>
			public abstract string Name
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract string DisplayName
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract string Description
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract SharedImage Image
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public Guid Id
			{
				// The Id is read from the wrapped entity. Managers use it as the dictionary key,
				// and _itemsInUse tracks which items are already related to the selected category
				// by this same value.
				get { return _entity.Id; }
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract bool IsUserDefined
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract bool IsActive
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract bool IsAllowed
			{
				get;
			}

			#endregion
		}

		/// <summary>
		/// Wraps a report definition
		/// </summary>
		private class ReportDefinitionItem : BaseItem
		{
			/// <summary>
			/// This is the same object that was passed to the base constructor, kept with its
			/// specific type so the report properties can be read without casting.
			/// </summary>
			private ReportDefinition _reportDefinition;

			#region Public methods

			/// <summary>
			/// 
			/// </summary>
			/// <param name="report"></param>
			public ReportDefinitionItem(ReportDefinition report)
				: base(report)
			{
				_reportDefinition = report;
			}

			#endregion

			#region Public properties

			/// <summary>
			/// 
			/// </summary>
			public override string Name
			{
				get { return _reportDefinition.Name; }
			}

			/// <summary>
			/// 
			/// </summary>
			public override string DisplayName
			{
				get
				{
					return _reportDefinition.UiName;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override string Description
			{
				get
				{
					return _reportDefinition.UiDescription;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override SharedImage Image
			{
				get
				{
					return _reportDefinition.SharedImage;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override bool IsUserDefined
			{
				get
				{
					return _reportDefinition.IsUserDefined;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override bool IsActive
			{
				get
				{
					return _reportDefinition.IsActive;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override bool IsAllowed
			{
				get
				{
					return _reportDefinition.IsAllowed;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public ReportDefinition Report
			{
				get
				{
					return _reportDefinition;
				}
			}

			#endregion
		}

		/// <summary>
		/// 
		/// </summary>
		public class BaseCategoryRelation : ObservableItem, IComparable<BaseCategoryRelation>
		{
			/// <summary>
			/// The item this relation places in a category. It is fixed at construction, while only
			/// the position (Sequence) can change.
			/// </summary>
			private BaseItem _item;
			/// <summary>
			/// This is a position within the owning category. It sets the sort order of the
			/// relations view and the order in which Save writes relations back. Values must be
			/// distinct, but gaps are allowed.
			/// </summary>
			private int _sequence;

			#region Public methods

			/// <summary>
			/// 
			/// </summary>
			/// <param name="item"></param>
			public BaseCategoryRelation(BaseItem item, int initialSequence)
			{
				_item = item;
				_sequence = initialSequence;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <returns></returns>
			public override string ToString()
			{
				// Produces the item name followed by the sequence in brackets. For example, a
				// report named Sales at sequence 3 gives "Sales (3)".
				return String.Format("{0} ({1:D})", _item.Name, _sequence);
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="relation"></param>
			public void Swap(BaseCategoryRelation relation)
			{
				// Only the argument's change goes through the Sequence setter and raises
				// PropertyChanged. This instance's field is assigned directly. The move commands
				// refresh the whole view afterwards to re-sort it.
				int oldSequence = _sequence;

				_sequence = relation.Sequence;
				relation.Sequence = oldSequence;
			}

			#endregion

			#region Public properties

			/// <summary>
			/// 
			/// </summary>
			public BaseItem Item
			{
				get { return _item; }
			}

			/// <summary>
			/// 
			/// </summary>
			public int Sequence
			{
				get { return _sequence; }
				set
				{
					// The notification is skipped when the value is unchanged, so the cascading
					// renumbering loops cause no redundant updates.
					if (_sequence != value)
					{
						_sequence = value;
						this.OnPropertyChanged("Sequence");
					}
				}
			}

			#endregion

			#region IComparable<BaseCategoryRelation>

			/// <summary>
			/// 
			/// </summary>
			/// <param name="other"></param>
			/// <returns></returns>
			public int CompareTo(BaseCategoryRelation other)
			{
				// Orders relations by ascending sequence. For example, 2 compared with 5 gives -3,
				// so the relation at 2 sorts first. List.Sort relies on this in Save and in
				// EnsureRelationSequencesValid.
				return _sequence - other.Sequence;
			}

			#endregion
		}

		/// <summary>
		/// 
		/// </summary>
		public abstract class BaseCategoryItem : ObservableItem, IComparable<BaseCategoryItem>
		{
			/// <summary>
			/// The wrapped category entity, kept here only to supply Id to the shared code. Each
			/// subclass also stores its own typed reference.
			/// </summary>
			private BaseEntity _entity;
			/// <summary>
			/// This is the category's position among all categories. The categories view sorts on
			/// it, and Save copies it onto the entity clone.
			/// </summary>
			private int _sequence;

			/// <summary>
			/// 
			/// </summary>
			/// <param name="category"></param>
			public BaseCategoryItem(BaseEntity category, int initialSequence)
			{
				_entity = category;
				_sequence = initialSequence;
			}

			#region Interface

			/// <summary>
			/// 
			/// </summary>
			public abstract void Refresh();

			/// <summary>
			/// 
			/// </summary>
			/// <returns></returns>
			public abstract List<ChangedEntity> Save();

			/// <summary>
			/// 
			/// </summary>
			public abstract string Name
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract string DisplayName
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract string Description
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract SharedImage Image
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract bool IsUserDefined
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract bool IsActive
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract List<BaseCategoryRelation> Relations
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="item"></param>
			/// <returns></returns>
			public abstract BaseCategoryRelation CreateRelation(BaseItem item);

			#endregion

			#region Protected methods

			/// <summary>
			/// 
			/// </summary>
			protected void InvalidateProperties()
			{
				// Called after Refresh swaps in a newly fetched entity. Every wrapper property
				// reads through to the entity, so bindings must be told to re-read all of them,
				// such as a renamed category.
				this.OnPropertyChanged("Name");
				this.OnPropertyChanged("DisplayName");
				this.OnPropertyChanged("Description");
				this.OnPropertyChanged("Image");
				this.OnPropertyChanged("IsUserDefined");
				this.OnPropertyChanged("IsActive");
			}

			#endregion

			#region Public methods

			/// <summary>
			/// Returns the <see cref="Name"/> for this instance.
			/// </summary>
			/// <returns></returns>
			public override string ToString()
			{
				return this.Name;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="category"></param>
			public void Swap(BaseCategoryItem category)
			{
				// This works the same way as the relation Swap: the two categories exchange
				// sequence numbers, and only the argument raises a Sequence change notification.
				int oldSequence = _sequence;

				_sequence = category.Sequence;
				category.Sequence = oldSequence;
			}

			/// <summary>
			/// Ensures that the sequence values for the relations is unique,
			/// there should never be any duplicates.
			/// </summary>
			public static void EnsureRelationSequencesValid(List<BaseCategoryRelation> relations)
			{
				// The list is sorted first so that a single forward pass can repair it. List.Sort
				// is not stable, so items sharing a sequence may end up in either order relative
				// to each other.
				relations.Sort();

				bool first = true;
				BaseCategoryRelation prevRelation = null;

				foreach (BaseCategoryRelation current in relations)
				{
					if (first)
					{
						first = false;
					}
					else if (prevRelation.Sequence >= current.Sequence)
					{
						// Each duplicate or out-of-order value is pushed to one past its
						// predecessor, and the raised value becomes the new predecessor. For
						// example, 0,2,2,2 becomes 0,2,3,4, while gaps such as 0,5 are left as
						// they are.
						current.Sequence = prevRelation.Sequence + 1;
					}

					prevRelation = current;
				}				
			}

			#endregion

			#region Public properties

			/// <summary>
			/// 
			/// </summary>
			public int Sequence
			{
				get { return _sequence; }
				set
				{
					if (_sequence != value)
					{
						_sequence = value;
						this.OnPropertyChanged("Sequence");
					}
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public Guid Id
			{
				get { return _entity.Id; }
			}

			#endregion

			#region IComparable<BaseCategoryItem>

			/// <summary>
			/// 
			/// </summary>
			/// <param name="other"></param>
			/// <returns></returns>
			public int CompareTo(BaseCategoryItem other)
			{
				return _sequence - other.Sequence;
			}

			#endregion
		}

		#region ReportDefinitionRelations

		/// <summary>
		/// 
		/// </summary>
		private class ReportDefinitionRelation : BaseCategoryRelation
		{
			/// <summary>
			/// This is the persisted link entity. Save clones it and gives the clone this wrapper's
			/// current sequence, so the entity's own Sequence is read only at construction.
			/// </summary>
			private ReportDefinitionCategoryRelation _relation;

			/// <summary>
			/// The wrapper starts at the stored relation's sequence. EnsureRelationSequencesValid
			/// in the category constructor may then raise it.
			/// </summary>
			public ReportDefinitionRelation(ReportDefinitionCategoryRelation relation, ReportDefinitionItem report)
				: base(report, relation.Sequence)
			{
				_relation = relation;
			}
			
			/// <summary>
			/// 
			/// </summary>
			public Guid Id
			{
				get { return _relation.Id; }
			}

			/// <summary>
			/// 
			/// </summary>
			public ReportDefinitionCategoryRelation Relation
			{
				get { return _relation; }
			}
		}

		/// <summary>
		/// 
		/// </summary>
		private class ReportCategoryItem : BaseCategoryItem
		{
			/// <summary>
			/// This reference is replaced by Refresh after an edit. Save clones whatever it holds
			/// at that moment.
			/// </summary>
			private ReportDefinitionCategory _category;
			/// <summary>
			/// These are the editable wrappers for this category's relations. The view model's
			/// relations view is built directly over this list, so adding and removing through the
			/// view change it too.
			/// </summary>
			private List<BaseCategoryRelation> _relations;

			/// <summary>
			/// 
			/// </summary>
			/// <param name="category"></param>
			public ReportCategoryItem(ReportCategoryManager manager, ReportDefinitionCategory category)
				: base(category, category.Sequence)
			{
				_category = category;
				_relations = new List<BaseCategoryRelation>();

				// Only relations whose report Id is present in the manager's index become
				// wrappers. Any others do not appear in this list.
				foreach (ReportDefinitionCategoryRelation relation in category.GetEditableReportDefinitionCategoryRelations())
				{
					ReportDefinitionItem item;

					if (manager.TryGetReportItem(relation.ReportDefinitionId, out item))
					{
						_relations.Add(new ReportDefinitionRelation(relation, item));
					}
				}

				// Stored sequences may repeat. This step sorts the wrappers and makes the values
				// strictly increasing, so the move commands have distinct values to swap.
				EnsureRelationSequencesValid(_relations);
			}

			#region Public methods

			/// <summary>
			/// 
			/// </summary>
			public override void Refresh()
			{
				// This fetches the category again by Id after an edit dialog has saved it. The
				// wrapper then shows the stored name, description and image, not the clone that
				// was edited.
				ReportDefinitionCategoryManagerBC managerBc = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();

				_category = managerBc.Get(this.Id, null);
				this.InvalidateProperties();
			}

			/// <summary>
			/// 
			/// </summary>
			/// <returns></returns>
			public override List<ChangedEntity> Save()
			{
				// The entity is changed through a clone so that ManagerBCHelper.GetChanges can
				// diff the untouched original against the new state. The wrapper keeps pointing at
				// the original afterwards.
				ReportDefinitionCategory original = _category;
				ReportDefinitionCategory modified = _category.Clone() as ReportDefinitionCategory;
				EntityCollection<ReportDefinitionCategoryRelation> modifiedRelations = modified.GetEditableReportDefinitionCategoryRelations();

				modified.Sequence = this.Sequence;
				// The relation collection is rebuilt from scratch in sequence order. This means
				// removed relations disappear, added ones appear, and every surviving one carries
				// its current sequence.
				modifiedRelations.Clear();
				_relations.Sort();

				foreach (BaseCategoryRelation baseRelation in _relations)
				{
					ReportDefinitionRelation relation = baseRelation as ReportDefinitionRelation;
					// Each stored relation is cloned rather than edited in place, so the original
					// category's relations stay intact for the diff.
					ReportDefinitionCategoryRelation newRelation = relation.Relation.Clone() as ReportDefinitionCategoryRelation;

					newRelation.Sequence = relation.Sequence;
					modifiedRelations.Add(newRelation);
				}

				// The result is a new list built from the changes against the category cache.
				// CommitChanges and DeleteCategory submit it for update.
				return new List<ChangedEntity>(ManagerBCHelper.GetChanges(original, modified, EntityCacheFactory.Instance.GetCache<ReportDefinitionCategory>()));
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="item"></param>
			/// <returns></returns>
			public override BaseCategoryRelation CreateRelation(BaseItem item)
			{
				// The new link starts at sequence 0. AddCurrentItem then assigns its real
				// position. An item that is not a report definition gets null.
				ReportDefinitionItem report = item as ReportDefinitionItem;
				ReportDefinitionRelation relation = null;

				if (report != null)
				{
					relation = new ReportDefinitionRelation(new ReportDefinitionCategoryRelation() { ReportDefinition = report.Report, Sequence = 0 }, report);
				}

				return relation;
			}

			#endregion

			#region Public properties

			/// <summary>
			/// 
			/// </summary>
			public override string Name
			{
				get
				{
					return _category.Name;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override string DisplayName
			{
				get
				{
					return _category.UiName;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override string Description
			{
				get
				{
					return _category.UiDescription;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override SharedImage Image
			{
				get
				{
					return _category.SharedImage;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override bool IsUserDefined
			{
				get
				{
					return _category.IsUserDefined;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override bool IsActive
			{
				get
				{
					return _category.IsActive;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override List<BaseCategoryRelation> Relations
			{
				get
				{
					return _relations;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public ReportDefinitionCategory Category
			{
				get
				{
					return _category;
				}
			}

			#endregion
		}

		/// <summary>
		/// 
		/// </summary>
		private class ReportCategoryManager : BaseCategoryManager
		{
			/// <summary>
			/// These are the wrappers for active report definition categories, sorted and
			/// renumbered 0 to n-1 by the constructor.
			/// </summary>
			private List<BaseCategoryItem> _categories;
			/// <summary>
			/// This indexes every report definition by Id, typed as BaseItem so it can be returned
			/// as AllItems. It must be filled before any category wrapper is built, because those
			/// wrappers look up their reports here.
			/// </summary>
			private Dictionary<Guid, BaseItem> _reports;			

			/// <summary>
			/// 
			/// </summary>
			public ReportCategoryManager()
			{
				// Dictionary.Add throws on a repeated key, so each report definition Id must be
				// unique in the list returned by the manager.
				_reports = new Dictionary<Guid, BaseItem>();

				// Index all report definitions by id
				foreach (ReportDefinition report in ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().GetAllItems())
				{
					ReportDefinitionItem repItem = new ReportDefinitionItem(report);

					_reports.Add(repItem.Id, repItem);
				}

				// Categories are wrapped only after _reports is complete, because each
				// ReportCategoryItem constructor calls back into TryGetReportItem on this manager.
				_categories = new List<BaseCategoryItem>();

				foreach (ReportDefinitionCategory category in ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().GetAllItems())
				{
					// Inactive categories are left out entirely here, so they are neither
					// displayed nor saved by this dialog.
					if (category.IsActive)
					{
						ReportCategoryItem item = new ReportCategoryItem(this, category);

						_categories.Add(item);
					}
				}

				// Stored category sequences are replaced with their rank. For example, sequences
				// 5, 2 and 9 become 1, 0 and 2, which gives the move commands contiguous values.
				EnsureSequenceValuesAreValid(_categories);
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="reportId"></param>
			/// <returns></returns>
			public bool TryGetReportItem(Guid reportId, out ReportDefinitionItem reportItem)
			{
				// This succeeds only when the Id is indexed and the entry is a
				// ReportDefinitionItem. Otherwise it reports false with a null out value.
				BaseItem item;
				bool ret = _reports.TryGetValue(reportId, out item);

				reportItem = item as ReportDefinitionItem;
				return ret ? (reportItem != null) : false;
			}

			/// <summary>
			/// 
			/// </summary>
			public override string TitleText
			{
				get
				{
					return ReportingResourceHelper.GetResourceString("ReportDefinitionCategory_Manage_Title");
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override string ItemsLabelText
			{
				get
				{
					return ReportingResourceHelper.GetResourceString("ReportDefinitionCategory_Manage_ItemsLabel");
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override string CategoriesLabelText
			{
				get
				{
					return ReportingResourceHelper.GetResourceString("ReportDefinitionCategory_Manage_CategoriesLabel");
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override string RelationsLabelText
			{
				get
				{
					return ReportingResourceHelper.GetResourceString("ReportDefinitionCategory_Manage_RelationsLabel");
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override System.Collections.Generic.IEnumerable<LormeNix.Reporting.ViewModel.Viewer.ReportDefinitionCategoriesConfigurationViewModel.BaseCategoryItem> AllCategories
			{
				get
				{
					return _categories;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override System.Collections.Generic.IEnumerable<LormeNix.Reporting.ViewModel.Viewer.ReportDefinitionCategoriesConfigurationViewModel.BaseItem> AllItems
			{
				get
				{
					return _reports.Values;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			/// <returns></returns>
			public override ReportDefinitionCategoriesConfigurationViewModel.BaseCategoryItem AddCategory(int sequence)
			{
				// The new entity takes the requested sequence before the dialog opens, so that
				// value is the one saved. Null is returned when the dialog closes without saving.
				ReportCategoryItem ret = null;
				ReportDefinitionCategory category = new ReportDefinitionCategory();

				category.Sequence = sequence;

				ReportDefinitionCategoryConfigurationWindow window = new ReportDefinitionCategoryConfigurationWindow();
				ReportDefinitionCategoryConfigurationViewModel viewModel = new ReportDefinitionCategoryConfigurationViewModel(category, EditMode.AddNew);

				window.Owner = WindowHelper.GetActiveWindow();
				window.DataContext = viewModel;
				// This blocks until the modal category dialog closes. The owner is set first, so
				// the dialog stays above the currently active window.
				window.ShowDialog();

				// The category is re-read by Id after saving, so the wrapper is built around the
				// entity as the manager now holds it, relations included.
				if (viewModel.ChangesSaved)
				{
					// Refetch the saved category so that the item wraps the persisted entity
					category = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>().Get(category.Id);
					ret = new ReportCategoryItem(this, category);
				}

				return ret;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="category"></param>
			/// <returns></returns>
			public override bool EditCategory(BaseCategoryItem category)
			{
				// Returns true only when the dialog reports saved changes. EditCurrentCategory
				// then calls Refresh on the wrapper to pick up the stored values.
				bool ret = false;
				ReportCategoryItem item = category as ReportCategoryItem;

				if (item != null)
				{
					// The dialog edits a clone, so cancelling leaves the wrapper's entity
					// untouched.
					ReportDefinitionCategory original = item.Category.Clone() as ReportDefinitionCategory;
					ReportDefinitionCategoryConfigurationWindow window = new ReportDefinitionCategoryConfigurationWindow();
					ReportDefinitionCategoryConfigurationViewModel viewModel = new ReportDefinitionCategoryConfigurationViewModel(original, EditMode.Edit);

					window.Owner = WindowHelper.GetActiveWindow();
					window.DataContext = viewModel;
					window.ShowDialog();
					ret = viewModel.ChangesSaved;
				}

				return ret;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="category"></param>
			/// <returns></returns>
			public override bool DeleteCategory(BaseCategoryItem category)
			{
				// Returns true only when the user confirms and the delete reports no broken rules.
				// The caller then removes the category from the view.
				bool ret = false;
				ReportCategoryItem item = category as ReportCategoryItem;

				if (item != null)
				{
					if (WindowHelper.ShowDeleteConfirmationMessage(String.Format(ReportingResourceHelper.GetResourceString("ReportDefinitionCategory_Delete_Confirmation"), category.Name)))
					{
						ReportDefinitionCategoryManagerBC manager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();
						List<BrokenRule> rules = new List<BrokenRule>();
						// Pending in-memory changes to this category, such as its sequence or
						// relations, are written first. Delete runs only if that update reports no
						// broken rules.
						List<ChangedEntity> changes = item.Save();

						// Alwayse handle changes
						if (changes != null && changes.Count > 0)
						{
							rules = manager.UpdateChanges(changes.ToArray<ChangedEntity>());
						}
						// Only delete when no broken rules were reported
						if (rules == null || rules.Count == 0)
						{
							rules = manager.Delete(item.Category);
						}

						if (rules != null && rules.Count > 0)
						{
							BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(rules, "MessageBox_Reporting_Title");
						}
						else
						{
							ret = true;
						}
					}
				}

				return ret;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="categories"></param>
			/// <returns></returns>
			public override List<BrokenRule> ValidateAllItemsInACategory(IEnumerable<BaseCategoryItem> categories)
			{
				// Collects a broken rule for each active composed report definition that is not
				// related to any of the given categories. It returns an empty list when every one
				// is placed.
				List<BrokenRule> ret = new List<BrokenRule>();
				HashSet<Guid> reports = new HashSet<Guid>();

				// Composed report definitions must all be contained in a category
				foreach (KeyValuePair<Guid, BaseItem> report in _reports)
				{
					ReportDefinitionItem reportItem = report.Value as ReportDefinitionItem;

					if (reportItem != null && ReportDefinitionManagerBC.IsComposedReportDefinition(reportItem.Report))
					{
						reports.Add(report.Key);
					}
				}

				foreach (BaseCategoryItem category in categories)
				{
					foreach (BaseCategoryRelation relation in category.Relations)
					{
						// Remove returns false for reports that are not composed or are already
						// counted. The scan ends early once the last outstanding composed report
						// has been found.
						if (reports.Remove(relation.Item.Id) && reports.Count == 0)
						{
							return ret;
						}
					}
				}

				ReportDefinitionManagerBC reportDefinitionManager = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();

				// Whatever is left here belongs to no category. Each report is re-read from the
				// manager, and only active ones are reported, by name.
				foreach (Guid reportId in reports)
				{
					ReportDefinition report = reportDefinitionManager.Get(reportId);

					if (report != null && report.IsActive)
					{
						ret.Add(new BrokenRule("ReportDefinition_Composed_NotInCategory_Format", new string[] { report.Name }, null));
					}
				}

				return ret;
			}
		}

		#endregion

		#region ReportDefinitionBlockRelations

		/// <summary>
		/// Wraps a report block
		/// </summary>
		private class ReportBlockItem : BaseItem
		{
			/// <summary>
			/// This is the same block passed to the base constructor, kept typed so that Save can
			/// put the entity itself back into a category's block collection.
			/// </summary>
			private ReportBlock _reportBlock;

			#region Public methods

			/// <summary>
			/// 
			/// </summary>
			/// <param name="block"></param>
			public ReportBlockItem(ReportBlock block)
				: base(block)
			{
				_reportBlock = block;
			}

			#endregion

			#region Public properties

			/// <summary>
			/// 
			/// </summary>
			public override string Name
			{
				get { return _reportBlock.Name; }
			}

			/// <summary>
			/// 
			/// </summary>
			public override string DisplayName
			{
				get
				{
					return _reportBlock.UiName;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override string Description
			{
				get
				{
					return _reportBlock.UiDescription;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override SharedImage Image
			{
				get
				{
					return _reportBlock.SharedImage;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override bool IsUserDefined
			{
				get
				{
					return _reportBlock.IsUserDefined;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override bool IsActive
			{
				get
				{
					return _reportBlock.IsActive;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override bool IsAllowed
			{
				get
				{
					return _reportBlock.IsAllowed;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public ReportBlock BlockEntity
			{
				get
				{
					return _reportBlock;
				}
			}

			#endregion
		}

		/// <summary>
		/// 
		/// </summary>
		private class ReportBlockCategoryItem : BaseCategoryItem
		{
			private ReportBlockCategory _category;
			private List<BaseCategoryRelation> _relations;

			/// <summary>
			/// 
			/// </summary>
			/// <param name="category"></param>
			public ReportBlockCategoryItem(ReportBlockCategory category, Dictionary<Guid, BaseItem> blockIndex)
				: base(category, category.Sequence)
			{
				_category = category;
				// Block categories store no per-link sequence. Order is the position in
				// ReportBlocks, so wrappers are numbered 0, 1, 2 in that order.
				_relations = new List<BaseCategoryRelation>(_category.ReportBlocks.Count);

				// This counter increases only for blocks found in the index. Unknown blocks are
				// skipped without leaving a gap, so blocks A, X and B with X unknown give 0 and 1.
				int sequence = 0;

				foreach (ReportBlock block in _category.ReportBlocks)
				{
					BaseItem item;

					if (blockIndex.TryGetValue(block.Id, out item))
					{
						// A plain BaseCategoryRelation is used, since there is no separate link
						// entity to carry along.
						BaseCategoryRelation relation = new BaseCategoryRelation(item, sequence++);
						_relations.Add(relation);
					}
				}
			}

			#region Public methods

			/// <summary>
			/// 
			/// </summary>
			public override void Refresh()
			{
				// Unlike the report version, the current entity is kept when the fetch returns
				// null, and no change notifications are raised in that case.
				ReportBlockCategoryManagerBC managerBc = ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>();
				ReportBlockCategory category = managerBc.Get(this.Id);

				if (category != null)
				{
					_category = category;
					this.InvalidateProperties();
				}
			}

			/// <summary>
			/// 
			/// </summary>
			/// <returns></returns>
			public override List<ChangedEntity> Save()
			{
				// The order of the ReportBlocks collection on the clone carries the arrangement.
				// The collection is cleared and refilled in relation sequence order, so only order
				// and membership can differ from the original.
				ReportBlockCategory original = _category;
				ReportBlockCategory modified = _category.Clone() as ReportBlockCategory;
				modified.Sequence = this.Sequence;

				EntityCollection<ReportBlock> modifiedBlocks = modified.ReportBlocks;
				modifiedBlocks.Clear();
				_relations.Sort();

				foreach (BaseCategoryRelation relation in _relations)
				{
					ReportBlockItem blockItem = relation.Item as ReportBlockItem;

					if (blockItem != null)
					{
						// The indexed block entities themselves are added, not clones, because the
						// link has no data of its own to change.
						modifiedBlocks.Add(blockItem.BlockEntity);
					}
				}

				return new List<ChangedEntity>(ManagerBCHelper.GetChanges(original, modified, EntityCacheFactory.Instance.GetCache<ReportBlockCategory>()));
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="item"></param>
			/// <returns></returns>
			public override BaseCategoryRelation CreateRelation(BaseItem item)
			{
				ReportBlockItem block = item as ReportBlockItem;

				if (block != null)
				{
					// Starts at sequence 0, and AddCurrentItem then sets the position. Null is
					// returned for any item that is not a block.
					return new BaseCategoryRelation(block, 0);
				}

				return null;
			}

			#endregion

			#region Public properties

			/// <summary>
			/// 
			/// </summary>
			public override string Name
			{
				get
				{
					return _category.Name;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override string DisplayName
			{
				get
				{
					return _category.UiName;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override string Description
			{
				get
				{
					return _category.UiDescription;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override SharedImage Image
			{
				get
				{
					return _category.SharedImage;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override bool IsUserDefined
			{
				get
				{
					return _category.IsUserDefined;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override bool IsActive
			{
				get
				{
					return _category.IsActive;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override List<BaseCategoryRelation> Relations
			{
				get
				{
					return _relations;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public ReportBlockCategory Category
			{
				get
				{
					return _category;
				}
			}

			#endregion
		}

		/// <summary>
		/// 
		/// </summary>
		private class ReportBlockCategoryManager : BaseCategoryManager
		{
			/// <summary>
			/// These are the wrappers for every block category, inactive ones included. Those are
			/// hidden by the view's filter, not dropped here.
			/// </summary>
			private List<BaseCategoryItem> _categories;
			/// <summary>
			/// This indexes every report block by Id. It is filled before the categories are built,
			/// which receive it to resolve their blocks.
			/// </summary>
			private Dictionary<Guid, BaseItem> _blocks;

			/// <summary>
			/// 
			/// </summary>
			public ReportBlockCategoryManager()
			{
				// Dictionary.Add throws if two blocks share an Id.
				_blocks = new Dictionary<Guid, BaseItem>();

				// Index all report blocks by id
				foreach (ReportBlock block in ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>().GetAllItems(null, Guid.Empty, null))
				{
					ReportBlockItem item = new ReportBlockItem(block);

					_blocks.Add(item.Id, item);
				}

				// Compile categories
				_categories = new List<BaseCategoryItem>();

				foreach (ReportBlockCategory category in ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>().GetAllItems())
				{
					// Each category gets the shared block index so its relations wrap the same
					// item objects that appear in AllItems.
					ReportBlockCategoryItem categoryItem = new ReportBlockCategoryItem(category, _blocks);

					_categories.Add(categoryItem);
				}

				// The category sequences are renumbered to 0 to n-1 in sorted order, the same as
				// for report categories.
				EnsureSequenceValuesAreValid(_categories);
			}

			#region Public methods

			/// <summary>
			/// 
			/// </summary>
			public override string TitleText
			{
				get
				{
					return ReportingResourceHelper.GetResourceString("ReportBlockCategory_Manage_Title");
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override string ItemsLabelText
			{
				get
				{
					return ReportingResourceHelper.GetResourceString("ReportBlockCategory_Manage_ItemsLabel");
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override string CategoriesLabelText
			{
				get
				{
					return ReportingResourceHelper.GetResourceString("ReportBlockCategory_Manage_CategoriesLabel");
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override string RelationsLabelText
			{
				get
				{
					return ReportingResourceHelper.GetResourceString("ReportBlockCategory_Manage_RelationsLabel");
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override System.Collections.Generic.IEnumerable<LormeNix.Reporting.ViewModel.Viewer.ReportDefinitionCategoriesConfigurationViewModel.BaseCategoryItem> AllCategories
			{
				get
				{
					return _categories;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public override System.Collections.Generic.IEnumerable<LormeNix.Reporting.ViewModel.Viewer.ReportDefinitionCategoriesConfigurationViewModel.BaseItem> AllItems
			{
				get
				{
					return _blocks.Values;
				}
			}

			/// <summary>
			/// 
			/// </summary>
			/// <returns></returns>
			public override ReportDefinitionCategoriesConfigurationViewModel.BaseCategoryItem AddCategory(int sequence)
			{
				// Null is returned unless the dialog closes with a true result. In that case the
				// category is re-read by Id and wrapped.
				ReportBlockCategoryItem ret = null;
				ReportBlockCategory category = new ReportBlockCategory();

				category.Sequence = sequence;

				// Open the block category UI
				ReportBlockCategoryConfigurationViewModel viewModel = new ReportBlockCategoryConfigurationViewModel(category, EditMode.AddNew);
				ReportBlockCategoryConfigurationWindow window = new ReportBlockCategoryConfigurationWindow();

				window.DataContext = viewModel;
				bool? result = window.ShowDialog();

				// Both a false result and a null result, such as closing the window, count as
				// cancel.
				if (result.HasValue && result == true)
				{
					// Refetch the saved category so that the item wraps the persisted entity
					category = (ReportBlockCategory)LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>().Get(category.Id);
					ret = new ReportBlockCategoryItem(category, _blocks);
				}

				return ret;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="category"></param>
			/// <returns></returns>
			public override bool EditCategory(BaseCategoryItem category)
			{
				ReportBlockCategoryItem item = category as ReportBlockCategoryItem;

				if (item != null)
				{
					// Unlike the report variant, the dialog receives the wrapped entity itself
					// rather than a clone. A true dialog result leads the caller to Refresh.
					ReportBlockCategoryConfigurationViewModel viewModel = new ReportBlockCategoryConfigurationViewModel(item.Category, EditMode.Edit);
					ReportBlockCategoryConfigurationWindow window = new ReportBlockCategoryConfigurationWindow();

					window.DataContext = viewModel;
					bool? result = window.ShowDialog();

					if (result.HasValue && result == true)
					{
						return true;
					}
				}

				return false;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="category"></param>
			/// <returns></returns>
			public override bool DeleteCategory(BaseCategoryItem category)
			{
				ReportBlockCategoryItem item = category as ReportBlockCategoryItem;

				if (item != null)
				{
					if (WindowHelper.ShowDeleteConfirmationMessage(String.Format(ReportingResourceHelper.GetResourceString("ReportBlockCategory_Delete_Confirmation"), category.Name)))
					{
						// This deletes the block category directly, without first saving pending
						// in-memory changes. Any broken rules are shown under the block delete
						// heading and the method returns false.
						List<BrokenRule> errorMessages = ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>().Delete(item.Category);
						if (errorMessages != null && errorMessages.Count > 0)
						{
							BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(errorMessages, "ReportBlock_Delete_BrokenRulesHeading");
						}
						else
						{
							return true;
						}
					}
				}

				return false;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="categories"></param>
			/// <returns></returns>
			public override List<BrokenRule> ValidateAllItemsInACategory(IEnumerable<BaseCategoryItem> categories)
			{
				List<BrokenRule> ret = new List<BrokenRule>();
				// The check starts from every indexed block, and each block that is found in a
				// category is removed. Whatever remains belongs to no category.
				HashSet<Guid> blocks = new HashSet<Guid>(_blocks.Keys);

				foreach (BaseCategoryItem category in categories)
				{
					foreach (BaseCategoryRelation relation in category.Relations)
					{
						// The scan stops early once every block has been found. The empty rule
						// list is then returned without any further lookups.
						if (blocks.Remove(relation.Item.Id) && blocks.Count == 0)
						{
							return ret;
						}
					}
				}

				ReportBlockManagerBC reportBlockManager = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>();

				foreach (Guid blockId in blocks)
				{
					ReportBlock report = reportBlockManager.Get(blockId);

					if (report != null && report.IsActive)
					{
						ret.Add(new BrokenRule("ReportBlock_NotInCategory_Format", new string[] { report.Name }, null));
					}
				}

				return ret;
			}

			/// <summary>
			/// This sorts the Ids from saved changes into block category Ids and block Ids,
			/// creating each list only when first needed. The lists stay null when nothing matches,
			/// which lets CommitChanges skip the blocks-changed event.
			/// </summary>
			public override void ProcessChanges(List<ChangedEntity> changes, ref List<Guid> changedCategories, ref List<Guid> changedItems)
			{
				foreach (ChangedEntity change in changes)
				{
					if (change.Entity is ReportBlockCategory)
					{
						if (changedCategories == null)
						{
							changedCategories = new List<Guid>();
						}
						changedCategories.Add(change.Entity.Id);
					}
					else if (change.Entity is ReportBlock)
					{
						if (changedItems == null)
						{
							changedItems = new List<Guid>();
						}
						changedItems.Add(change.Entity.Id);
					}
				}
			}

			#endregion
		}

		#endregion

		#region BaseManagers
		/// <summary>
		/// 
		/// </summary>
		public abstract class BaseCategoryManager
		{
			#region Public protpeties

			/// <summary>
			/// Do these for display flexibility
			/// </summary>
			public string HelpContext
			{
				get
				{
					// This is the name of the runtime manager class, such as
					// ReportBlockCategoryManager. It gives each category kind its own help key.
					return this.GetType().Name;
				}
			}

			#endregion

			#region Public interface

			/// <summary>
			/// 
			/// </summary>
			public abstract string TitleText
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract string ItemsLabelText
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract string CategoriesLabelText
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract string RelationsLabelText
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract IEnumerable<BaseCategoryItem> AllCategories
			{
				get;
			}

			/// <summary>
			/// 
			/// </summary>
			public abstract IEnumerable<BaseItem> AllItems
			{
				get;
			}		

			/// <summary>
			/// 
			/// </summary>
			public abstract BaseCategoryItem AddCategory(int sequence);

			/// <summary>
			/// 
			/// </summary>
			/// <param name="category"></param>
			/// <returns></returns>
			public abstract bool EditCategory(BaseCategoryItem category);

			/// <summary>
			/// 
			/// </summary>
			/// <param name="category"></param>
			/// <returns></returns>
			public abstract bool DeleteCategory(BaseCategoryItem category);
		
			/// <summary>
			/// 
			/// </summary>
			/// <param name="categories"></param>
			/// <returns></returns>
			public virtual List<BrokenRule> ValidateAllItemsInACategory(IEnumerable<BaseCategoryItem> categories)
			{
				// The default reports no broken rules, so validation passes for any manager that
				// does not override it.
				return new List<BrokenRule>();
			}

			/// <summary>
			/// Ensures that the sequence values for the categories is unique,
			/// there should never be any duplicates.
			/// </summary>
			public static void EnsureSequenceValuesAreValid(List<BaseCategoryItem> categories)
			{
				// A null list is ignored. Otherwise the list is sorted and each category's
				// sequence is set to its index. For example, sequences 3, 3 and 7 become 0, 1 and
				// 2, and the order of the two tied at 3 is not fixed.
				if (categories != null)
				{
					categories.Sort();

					for (int idx = 0; idx < categories.Count; ++idx)
					{
						categories[idx].Sequence = idx;
					}
				}
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="changes"></param>
			/// <param name="changedCategories"></param>
			/// <param name="changedItems"></param>
			public virtual void ProcessChanges(List<ChangedEntity> changes, ref List<Guid> changedCategories, ref List<Guid> changedItems)
			{
				// Nothing to add
			}

			#endregion
		}
		#endregion

		#endregion

		#endregion

		#region Fields

		/// <summary>
		/// This is shared by the categories view and every relations view, and both sort ascending
		/// on each element's Sequence property.
		/// </summary>
		private static SortDescription _sequenceSort = new SortDescription("Sequence", ListSortDirection.Ascending);

		/// <summary>
		/// This is read once in the constructor from the security context. The edit, delete and
		/// remove commands consult it.
		/// </summary>
		private bool _isLormeNixUser;
		private BaseCategoryManager _categoryManager;
		/// <summary>
		/// This list is a copy of the manager's categories. The categories view wraps it, and
		/// Validate and CommitChanges walk it, so categories removed through the view are not
		/// saved.
		/// </summary>
		private List<BaseCategoryItem> _categories;
		private ListCollectionView _categoriesView;
		private ListCollectionView _relationsView;
		/// <summary>
		/// These are the Ids of items related to the selected category. IsItemVisible excludes them
		/// so the same item cannot be added twice, and the set is rebuilt whenever the selected
		/// category changes.
		/// </summary>
		private HashSet<Guid> _itemsInUse;

		/// <summary>
		/// Every item from the manager. The items view filters out those in use, inactive or not
		/// allowed.
		/// </summary>
		private List<BaseItem> _items;
		private ListCollectionView _itemsView;

		// Currently selected
		private BaseCategoryItem _selectedCategory;
		/// <summary>
		/// This is not cleared when the category changes. The relation commands rely on IndexOf
		/// returning -1 for a relation from another category.
		/// </summary>
		private BaseCategoryRelation _selectedRelation;

		private BaseItem _selectedItem;

		private ICommand _addNewCategoryCommand;
		private ICommand _editCategoryCommand;
		private ICommand _deleteCategoryCommand;
		private ICommand _moveCategoryLeftCommand;
		private ICommand _moveCategoryRightCommand;
		private ICommand _moveRelationUpCommand;
		private ICommand _moveRelationDownCommand;
		private ICommand _addToCategoryCommand;
		private ICommand _removeFromCategoryCommand;
		private ICommand _okCommand;

		#endregion

		#region Constructor

		/// <summary>
		/// 
		/// </summary>
		static ReportDefinitionCategoriesConfigurationViewModel()
		{
			// This runs once for the type, before the first instance or static use, so the
			// imported blocks category has an image before any view model is built.
			ReportBlockManagerBC.EnsureImportedBlocksCategoryHasImage(ResourceKeys.ImportedBlocksCategoryImageKey);
		}

		/// <summary>
		/// 
		/// </summary>
		public ReportDefinitionCategoriesConfigurationViewModel(Type categoryType)
		{
			_isLormeNixUser = SecurityContext.Instance.IsLormeNixUser;

			// The manager is chosen by exact type equality, with no inheritance check. Any other
			// type skips Initialise and leaves the views, lists and manager null.
			if (categoryType == typeof(ReportDefinitionCategory))
			{
				this.Initialise(new ReportCategoryManager());
			}
			else if (categoryType == typeof(ReportBlockCategory))
			{
				this.Initialise(new ReportBlockCategoryManager());
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// 
		/// </summary>
		public void AddNewCategory()
		{
			// Get current sequence value as the insertion point
			int insertSequence = 0;

			// With no selection, the new category takes the sequence just past the count.
			// Otherwise it takes the selected category's sequence plus one.
			if (_selectedCategory == null)
			{
				insertSequence = _categories.Count;
			}
			else
			{
				insertSequence = _selectedCategory.Sequence + 1;
			}

			// Call manager to add
			BaseCategoryItem category = _categoryManager.AddCategory(insertSequence);

			// Determine changes
			if (category != null)
			{
				// Ensure categories are sorted
				_categories.Sort();
				// Find our new category location
				int insertIdx = _categories.IndexOf(_selectedCategory);
				// Insert into list after selected category, might not be found (ie : add to end)
				if (insertIdx < 0)
				{
					// The selected category is not in the list, so the new category is appended.
					// Its sequence was already set to the category count.
					_categories.Add(category);
				}
				else
				{
					// Insertion happens directly after the selected category in the sorted list.
					// Everything later may then need a higher sequence so that no two categories
					// share one.
					insertIdx++;
					_categories.Insert(insertIdx, category);
					// Increment the sequence of the rest of the items
					int newCategorySequence = category.Sequence;

					// This cascade raises a sequence only where it equals its predecessor's. For
					// example, with 0,1,2,3 and 1 selected, the new category gets 2, the old 2
					// becomes 3, and the old 3 becomes 4.
					for (int idx = insertIdx + 1; idx < _categories.Count; ++idx)
					{
						BaseCategoryItem item = _categories[idx];

						if (item.Sequence == newCategorySequence)
						{
							item.Sequence = newCategorySequence + 1;
						}

						newCategorySequence = item.Sequence;
					}
				}

				// Refresh the view and select the new category
				_categoriesView.Refresh();
				// Setting the selection also rebuilds the relations view for the new, empty
				// category and refreshes the available items.
				this.SelectedCategory = category;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public void EditCurrentCategory()
		{
			// A local copy is taken so the manager's dialog works on the category that was
			// selected when the command ran.
			BaseCategoryItem category = _selectedCategory;

			if ((category != null) && _categoryManager.EditCategory(category))
			{
				category.Refresh();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public void DeleteCurrentCategory()
		{
			BaseCategoryItem category = _selectedCategory;

			if ((category != null) && _categoryManager.DeleteCategory(category))
			{
				// Removing through the view also removes the category from _categories, so
				// CommitChanges no longer saves it. The manager has already deleted it.
				_categoriesView.Remove(category);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public void AddCurrentItem()
		{
			// The caller has to ensure that a category and an item are selected. AddToCategoryCmd
			// checks both before calling.
			List<BaseCategoryRelation> relations = _selectedCategory.Relations;
			BaseCategoryRelation relation = _selectedCategory.CreateRelation(_selectedItem);
			// This index is into the category's underlying list, not into the sorted view. A
			// relation that is not in the list, or no selection, gives -1.
			int selectedRelationIndex = (_selectedRelation == null) ? -1 : relations.IndexOf(_selectedRelation);
			int idx;

			//	will insert usually at the end, i.e. recently selected
			//	or in the middle of the list
			if (selectedRelationIndex < 0)
			{
				// With no usable selected relation, the new relation goes at the end with the next
				// free sequence. For example, with existing sequences 0, 4 and 2, it gets 5.
				selectedRelationIndex = relations.Count;

				if (relations.Count > 0)
				{
					//	start after the highest sequence in the collection
					relation.Sequence = relations.Max(r => r.Sequence) + 1;
				}
				else
				{
					relation.Sequence = 0;
				}
			}
			else
			{
				// The new relation goes straight after the selected one and takes its sequence
				// plus one. For example, with sequences 0,1,2 and index 0 selected, it gets 1 at
				// index 1.
				relation.Sequence = relations[selectedRelationIndex].Sequence + 1;
				++selectedRelationIndex;
			}

			// This inserts into the category's own relations list, which is also the source of
			// _relationsView, so Save will include it.
			relations.Insert(selectedRelationIndex, relation);

			// Update the rest of the sequence numbers so that they're unique
			int currentSequence = relation.Sequence;

			// Each following relation whose sequence is not above its predecessor is raised to one
			// more. Continuing the example, the old 1 and 2 become 2 and 3, which gives 0,1,2,3.
			for (idx = selectedRelationIndex + 1; idx < relations.Count; ++idx)
			{
				BaseCategoryRelation nextRelation = relations[idx];

				if (nextRelation.Sequence <= currentSequence)
				{
					nextRelation.Sequence = currentSequence + 1;
				}

				currentSequence = nextRelation.Sequence;
			}

			//	reset relations view
			_relationsView.Refresh();
			// The new relation becomes the current item of the view so it appears selected after
			// the re-sort.
			_relationsView.MoveCurrentTo(relation);

			//	reset the items view, item has already been added to the relations collection
			_itemsInUse.Add(_selectedItem.Id);

			//	if it has been the last item, move one position up otherwise, one position down
			//	when, that happens, handle the toggling of buttons
			if (_itemsView.CurrentPosition == _itemsView.Count - 1)
			{
				// The current position is moved before the refresh, because the added item becomes
				// in use and is filtered out by the refresh. At the last position the selection
				// moves back one instead.
				_itemsView.MoveCurrentToPrevious();
			}
			else
			{
				_itemsView.MoveCurrentToNext();
			}

			// The refresh applies the updated _itemsInUse, so the item just added disappears from
			// the available list.
			_itemsView.Refresh();
		}

		/// <summary>
		/// 
		/// </summary>
		public void RemoveCurrentItem()
		{
			// The selected relation is copied first because removing it from the view may change
			// the selection through bindings. The item is then still at hand to reselect.
			BaseCategoryRelation relation = _selectedRelation;

			if (relation != null)
			{
				BaseItem item = relation.Item;
				
				//	removed named items
				_itemsInUse.Remove(_selectedRelation.Item.Id);

				//	reset relations view
				_relationsView.Remove(relation);
				// The removed item becomes the available-list selection, so it can be added back
				// straight away. The refresh below makes it visible again.
				this.SelectedItem = item;

				//	reset the items view
				_itemsView.Refresh();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public bool Validate()
		{
			// Validation covers the whole in-memory list, including changes not yet saved, and
			// shows any broken rules in one dialog.
			List<BrokenRule> rules = _categoryManager.ValidateAllItemsInACategory(_categories);

			if (rules != null && rules.Count > 0)
			{
				BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(rules, "MessageBox_Reporting_Title");
				return false;
			}

			return true;
		}

		/// <summary>
		/// 
		/// </summary>
		public bool CommitChanges()
		{
			// These collect the changes from every category, including those that only changed
			// sequence. The two Id lists start null, so ProcessChanges creates them only when
			// needed.
			List<ChangedEntity> changes = new List<ChangedEntity>();
			List<Guid> changedCategories = null;
			List<Guid> changedItems = null;

			// Save is called on every category, and categories with no changes add nothing. This
			// view model does not check whether GetChanges can return null.
			foreach (BaseCategoryItem category in _categories)
			{
				List<ChangedEntity> categoryChanges = category.Save();

				changes.AddRange(categoryChanges);
				_categoryManager.ProcessChanges(categoryChanges, ref changedCategories, ref changedItems);
			}

			// Update the items
			if (changes.Count > 0)
			{
				// All category changes go in a single update call. A broken rule rejects the whole
				// set, and the dialog stays open.
				ChangedEntity[] changeArr = changes.ToArray<ChangedEntity>();
				// All changes are submitted through the report definition category manager,
				// whatever type of category is being managed
				ReportDefinitionCategoryManagerBC reportDefinitionCategoryService = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();
				List<BrokenRule> rules = reportDefinitionCategoryService.UpdateChanges(changeArr);

				if (rules != null && rules.Count > 0)
				{
					BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(rules, "MessageBox_Reporting_Title");
					return false;
				}

				// Raise events as necessary
				if (changedCategories != null || changedItems != null)
				{
					// This event is raised only when the block manager recorded block or block
					// category changes. With report definition categories both lists stay null and
					// it is skipped.
					ReportBlocksChangedEventArgs args = new ReportBlocksChangedEventArgs(changedCategories, changedItems);

					ReportBlockCache.Instance.FireReportBlocksChanged(this, args);
				}

				// Listeners are told about every submitted change, whichever category type was
				// edited.
				ReportingUpdateManager.OnReportingEntitesChanged(this, changeArr);
			}

			// With no changes at all, this still reports success, so OK closes the dialog.
			return true;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="manager"></param>
		private void Initialise(BaseCategoryManager manager)
		{
			// The set must exist before SelectedCategory is assigned below, because the setter
			// clears and refills it.
			_itemsInUse = new HashSet<Guid>();

			_categoryManager = manager;

			// Categories and items are copied into local lists so the views can insert, remove and
			// re-sort them without touching the manager's enumerations.
			_categories = new List<BaseCategoryItem>(_categoryManager.AllCategories);
			_categoriesView = new ListCollectionView(_categories);
			_categoriesView.SortDescriptions.Add(_sequenceSort);
			_categoriesView.Filter = IsCategoryVisible;

			_items = new List<BaseItem>(_categoryManager.AllItems);
			_itemsView = new ListCollectionView(_items);
			_itemsView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
			_itemsView.Filter = IsItemVisible;

			// Both views start at their first sorted, visible entry. An empty or fully filtered
			// view leaves CurrentItem null, and so the selections stay null.
			_categoriesView.MoveCurrentToFirst();
			_itemsView.MoveCurrentToFirst();

			this.OnPropertyChanged("Categories");
			this.OnPropertyChanged("Items");

			// Assigned through the property so the relations view and _itemsInUse are built for
			// the initial category. This must follow _itemsView's creation, because the setter
			// refreshes it.
			this.SelectedCategory = _categoriesView.CurrentItem as BaseCategoryItem;
			this.SelectedItem = _itemsView.CurrentItem as BaseItem;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="category"></param>
		/// <returns></returns>
		private static bool IsCategoryVisible(object category)
		{
			// Inactive categories are hidden from the view but kept in _categories, so they are
			// still validated and saved.
			BaseCategoryItem categoryItem = category as BaseCategoryItem;

			return (categoryItem != null) && categoryItem.IsActive;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="relation"></param>
		/// <returns></returns>
		private static bool IsRelationVisible(object relation)
		{
			// A relation is shown only when its item is both allowed and active. Hidden relations
			// are also skipped by the move commands and the empty check for deletes.
			BaseCategoryRelation relationItem = relation as BaseCategoryRelation;

			return (relationItem != null) && relationItem.Item.IsAllowed && relationItem.Item.IsActive;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		private bool IsItemVisible(object item)
		{
			// An item is offered for adding only when it is allowed, active and not already
			// related to the selected category.
			bool ret = false;
			BaseItem reportItem = item as BaseItem;

			if (reportItem != null)
			{
				//	item in the available list must also be active,
				//	allowed and not in use already
				ret = reportItem.IsAllowed && reportItem.IsActive && (!_itemsInUse.Contains(reportItem.Id));
			}

			return ret;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// 
		/// </summary>
		public bool IsLormeNixUser
		{
			// This is fixed for the life of the dialog. Commands re-evaluate it on each CanExecute
			// query, but the value does not change.
			get { return _isLormeNixUser; }
		}

		/// <summary>
		/// 
		/// </summary>
		public BaseCategoryManager Manager
		{
			get { return _categoryManager; }
		}

		/// <summary>
		/// 
		/// </summary>
		public ListCollectionView Categories
		{
			get { return _categoriesView; }
		}

		/// <summary>
		/// 
		/// </summary>
		public BaseCategoryItem SelectedCategory
		{
			get { return _selectedCategory; }
			set
			{
				// Reselecting the same category does nothing, so the relations view keeps its
				// current position.
				if (_selectedCategory != value)
				{
					_selectedCategory = value;
					// The in-use set always reflects only the selected category. Items used by
					// other categories remain available, because an item may belong to several
					// categories.
					_itemsInUse.Clear();
					if (_selectedCategory == null)
					{
						_relationsView = null;
					}
					else
					{
						List<BaseCategoryRelation> relations = _selectedCategory.Relations;
						
						// Process the already present relations, we need to go through the list
						// and mask out the available items list
						foreach (BaseCategoryRelation relation in relations)
						{
							_itemsInUse.Add(relation.Item.Id);
						}

						// Relations
						_relationsView = new ListCollectionView(relations);
						// The new view sorts on Sequence and applies the visibility filter.
						// Because it wraps the category's own list, edits through the view change
						// that category.
						_relationsView.SortDescriptions.Add(_sequenceSort);
						_relationsView.Filter = IsRelationVisible;

						// This updates the item list (ICommands will follow)
						_itemsView.Refresh();
					}

					// Relations is raised together with the selection, because the relations view
					// object itself is replaced and not just refreshed.
					this.OnPropertyChanged("SelectedCategory");
					this.OnPropertyChanged("Relations");
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public ListCollectionView Relations
		{
			get { return _relationsView; }
		}

		/// <summary>
		/// 
		/// </summary>
		public BaseCategoryRelation SelectedRelation
		{
			get { return _selectedRelation; }
			set
			{
				// Only the change notification happens here. The commands read this value when
				// CanExecute is queried.
				if (_selectedRelation != value)
				{
					_selectedRelation = value;
					this.OnPropertyChanged("SelectedRelation");
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public ListCollectionView Items
		{
			get { return _itemsView; }
		}

		/// <summary>
		/// 
		/// </summary>
		public BaseItem SelectedItem
		{
			get { return _selectedItem; }
			set
			{
				// Reassigning the same item raises nothing. The move commands also raise this
				// property's name to make bound controls update.
				if (_selectedItem != value)
				{
					_selectedItem = value;
					this.OnPropertyChanged("SelectedItem");
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public ICommand AddNewCategoryCommand
		{
			get
			{
				// Each command is created on first access and then reused, so bindings always get
				// the same instance. Each command holds this view model to read its state.
				if (_addNewCategoryCommand == null)
				{
					_addNewCategoryCommand = new AddNewCategoryCmd(this);
				}
				return _addNewCategoryCommand;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public ICommand EditCategoryCommand
		{
			get
			{
				if (_editCategoryCommand == null)
				{
					_editCategoryCommand = new EditCategoryCmd(this);
				}
				return _editCategoryCommand;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public ICommand DeleteCategoryCommand
		{
			get
			{
				if (_deleteCategoryCommand == null)
				{
					_deleteCategoryCommand = new DeleteCategoryCmd(this);
				}
				return _deleteCategoryCommand;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public ICommand MoveCategoryLeftCommand
		{
			get
			{
				if (_moveCategoryLeftCommand == null)
				{
					_moveCategoryLeftCommand = new MoveCategoryLeftCmd(this);
				}
				return _moveCategoryLeftCommand;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public ICommand MoveCategoryRightCommand
		{
			get
			{
				if (_moveCategoryRightCommand == null)
				{
					_moveCategoryRightCommand = new MoveCategoryRightCmd(this);
				}
				return _moveCategoryRightCommand;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public ICommand MoveRelationUpCommand
		{
			get
			{
				if (_moveRelationUpCommand == null)
				{
					_moveRelationUpCommand = new MoveRelationUpCmd(this);
				}
				return _moveRelationUpCommand;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public ICommand MoveRelationDownCommand
		{
			get
			{
				if (_moveRelationDownCommand == null)
				{
					_moveRelationDownCommand = new MoveRelationDownCmd(this);
				}
				return _moveRelationDownCommand;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public ICommand AddToCategoryCommand
		{
			get
			{
				if (_addToCategoryCommand == null)
				{
					_addToCategoryCommand = new AddToCategoryCmd(this);
				}
				return _addToCategoryCommand;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public ICommand RemoveFromCategoryCommand
		{
			get
			{
				if (_removeFromCategoryCommand == null)
				{
					_removeFromCategoryCommand = new RemoveFromCategoryCmd(this);
				}
				return _removeFromCategoryCommand;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public ICommand OkCommand
		{
			get
			{
				if (_okCommand == null)
				{
					_okCommand = new OkCmd(this);
				}
				return _okCommand;
			}
		}

		#endregion
	}
}
