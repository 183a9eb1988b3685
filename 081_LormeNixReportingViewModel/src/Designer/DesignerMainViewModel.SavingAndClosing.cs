/*
 * Saves, closes and maintains a report or report block open in the designer, and also toggles the
 * designer's tool windows, works out zoom and refreshes live preview. SaveReport is the centre: it
 * checks the item may be saved and that security removal is confirmed, pushes designer edits into
 * the entity, and lets the user stop on critical design errors. It then either runs a save-as
 * dialog that produces a new entity or updates the stored one. After a successful save it syncs
 * category links, settings and translations and broadcasts the change. QueryClose asks whether to
 * save unsaved work and calls SaveReport with a close context, which is why SaveReport skips its
 * own entity refresh in those contexts. CloseReportDefinition clears the designer's state only
 * after QueryClose agrees.
 */
using ActiproSoftware.Windows.Controls.Docking;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.ViewModel.Designer.PropertyDescriptors;
using LormeNix.Reporting.ViewModel.Viewer;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Windows;

namespace LormeNix.Reporting.ViewModel.Designer
{
	public partial class DesignerMainViewModel : BaseReportMainViewModel, IDisposable
	{
		#region Saving
		/// <summary>
		/// Returns true only when something was written; forceClose is set only when the user picks
		/// No in the critical-error dialog, so a caller that is closing can close without saving.
		/// </summary>
		internal bool SaveReport(bool saveAs, SaveContext saveContext, out bool forceClose)
		{
			forceClose = false;

			// The item kind, design report and entity are captured up front so later branches use
			// the same objects even after CurrentReportBlock or CurrentReportDefinition is
			// reassigned during save-as.
			bool savedReport = false;
			bool isReportBlock = this.IsCurrentItemReportBlock;
			DesignReport tempReportDefinition = this.DesignReport;
			ReportDefinition tempReportDefinitionEntity = tempReportDefinition.ReportEntity;

			// These checks apply only to an in-place save, because save-as writes a new entity and
			// never overwrites the locked or secured original.
			if (!saveAs)
			{
				if (!this.DesignReport.CanSave)
				{
					MessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString(isReportBlock ? "DesignerMainWindow_SavingLormeNixOwnedBlockErrorFormat" : "DesignerMainWindow_SavingLormeNixOwnedReportErrorFormat"),
																																								this.DesignReport.Name),
																																								ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
																																								MessageBoxButton.OK,
																																								MessageBoxImage.Exclamation);
					return false;
				}

				// If the designer no longer marks the report as secured but the store still has it
				// secured, saving would drop that security, so the user must answer Yes to
				// continue; any other answer aborts the save.
				if (!tempReportDefinition.IsSecured)
				{
					if (ReportingSecurityManager.IsReportDefinitionSecured(tempReportDefinitionEntity.Id)
							&& MessageBox.Show(ReportingResourceHelper.GetResourceString("RemoveSecurityConfirmation_Message"),
																		ReportingResourceHelper.GetResourceString("RemoveSecurityConfirmation_Title"),
																		MessageBoxButton.YesNo,
																		MessageBoxImage.Exclamation,
																		MessageBoxResult.Cancel) != MessageBoxResult.Yes)
						return false;
				}
			}

			// Close contexts skip this refresh because QueryClose has already called
			// UpdateReportDefinition before asking to save.
			if (saveContext != SaveContext.SaveAndClose && saveContext != SaveContext.SaveAndCloseNoCancel)
				this.UpdateReportDefinition();

			// With critical errors the user decides: Yes goes on saving, No aborts but sets
			// forceClose, and Cancel aborts with nothing else set.
			if (this.HasCriticalError)
			{
				ReportDesignErrorWindow reportDesignErrorWindow = new ReportDesignErrorWindow();
				ReportDesignErrorViewModel deisgnErrorViewModel = new ReportDesignErrorViewModel(this.DesignReport.AccumulatedErrors, saveContext, isReportBlock);
				reportDesignErrorWindow.DataContext = deisgnErrorViewModel;

				reportDesignErrorWindow.ShowDialog();

				switch (deisgnErrorViewModel.DialogCloseResult)
				{
					case ReportDesignErrorViewModel.DialogResult.Yes:
						break;

					case ReportDesignErrorViewModel.DialogResult.No:
						forceClose = true;
						return false;

					case ReportDesignErrorViewModel.DialogResult.Cancel:
						return false;
				}
			}

			// For a block, the edits made on the temporary report are copied back into the current
			// block before it is looked up or stored.
			if (isReportBlock)
				UpdateBlockFromTemporaryReport(tempReportDefinitionEntity, _currentReportBlock);

			// An in-place save of an item not yet in the store is turned into a save-as, so a new
			// report gets its name and categories from the dialog. When saveAs was already true no
			// lookup is made and isNewEntity stays false.
			bool isNewEntity = false;
			if (!saveAs)
			{
				if (isReportBlock)
					isNewEntity = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>().Get(this.CurrentReportBlock.Id, null, false) == null;
				else
					isNewEntity = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().Get(tempReportDefinitionEntity.Id, null, false) == null;

				saveAs = isNewEntity;
			}

			//Update Save
			if (saveAs)
			{
				ReportBlock newBlock = null;
				ReportDefinition newReportDefinition;

				// A block save-as builds a new user-defined, active block carrying the current
				// block's type and target region, then wraps it in a temporary report definition.
				if (isReportBlock)
				{
					newBlock = new ReportBlock();
					UpdateBlockFromTemporaryReport(tempReportDefinitionEntity, newBlock);
					newBlock.IsUserDefined = true;
					newBlock.IsActive = true;
					newBlock.BlockType = _currentReportBlock.BlockType;
                    newBlock.TargetRegion = _currentReportBlock.TargetRegion;

                    newReportDefinition = CreateTemporaryReportFromBlock(newBlock);
				}
				else
				{
					// A report save-as gets a fresh Guid and copies name, description, template,
					// context types and feature flags from the current entity; fields passed as
					// null, default or empty are not carried over to the copy.
					newReportDefinition = new ReportDefinition(Guid.NewGuid(), 
																										 tempReportDefinition.Name, 
																										 tempReportDefinition.Description, 
																										 tempReportDefinitionEntity.Template, 
																										 null, 
																										 null, 
																										 default(SqlBinary), 
																										 null, 
																										 tempReportDefinitionEntity.PrimaryRequiredDataContextType, 
																										 tempReportDefinitionEntity.SecondaryRequiredDataContextType, 
																										 null, 
																										 true, 
																										 true, 
																										 tempReportDefinitionEntity.UsesUnits,
																										 tempReportDefinitionEntity.UsesLocalization,
																										 hasSettings: tempReportDefinitionEntity.HasSettings,
																										 hasCriSettings: tempReportDefinitionEntity.HasCriSettings,
                                                                                                         hasPrerequisiteCommandSettings: tempReportDefinitionEntity.HasPrerequisiteCommandSettings, 
																										 composerModel: string.Empty, 
																										 multiContext:tempReportDefinitionEntity.MultiContext);

					newReportDefinition.SharedImage = tempReportDefinitionEntity.SharedImage;
				}

				SaveReportAsWindow saveReportAsWindow = new SaveReportAsWindow();

				SaveReportAsViewModel saveReportAsViewModel;
				if (isReportBlock)
				{
					saveReportAsViewModel = new SaveReportAsViewModel(newBlock, tempReportDefinition.BlockCategories, tempReportDefinition);
				}
				else
				{
					saveReportAsViewModel = new SaveReportAsViewModel(newReportDefinition, tempReportDefinition.ReportCategories, tempReportDefinition, tempReportDefinition.IsSecured);
				}

				saveReportAsWindow.Owner = WindowHelper.GetActiveWindow();
				saveReportAsWindow.DataContext = saveReportAsViewModel;

				bool? dlgResult = saveReportAsWindow.ShowDialog();

				// Only an accepted dialog changes the designer state; cancelling leaves
				// savedReport false, so IsModified stays set.
				if (dlgResult == true)
				{
					BaseEntity entity;
					IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> clonedSettings = null;

					if (isReportBlock)
					{
						this.CurrentReportBlock = newBlock;
						tempReportDefinition.ReportBlockEntity = this.CurrentReportBlock;
						tempReportDefinition.ReportEntity = this.CurrentReportDefinition;
						tempReportDefinition.Description = saveReportAsViewModel.Entity.Description;
						tempReportDefinition.BlockCategories = saveReportAsViewModel.BlockCategories;
						entity = this.CurrentReportBlock;
					}
					else
					{
						// The settings are cloned before ReportEntity is replaced and assigned
						// back afterwards, so UpdateSettings(true) saves the settings the report
						// had before the swap.
						clonedSettings = ReportDefinitionSettingsHelper.CloneHierarchy(this.DesignReport.Settings);
						tempReportDefinition.ReportEntity = newReportDefinition;
						tempReportDefinition.ReportCategories = saveReportAsViewModel.ReportCategories;
						tempReportDefinition.Description = saveReportAsViewModel.Entity.Description;
						this.CurrentReportDefinition = newReportDefinition;
						entity = newReportDefinition;
					}

					// This runs after the current item has been switched to the new entity, so
					// category links are written for the new Id.
					this.UpdateReportCategoryRelations();

					if (!isReportBlock)
					{
						if (clonedSettings != null)
							tempReportDefinition.Settings = clonedSettings;

						this.UpdateSettings(true);
					}

					// A report that never existed has its translations retargeted to the new Id
					// and saved; a copy of an existing item uses CopyTranslations instead.
					if (isNewEntity)
						this.UpdateTranslations(true);
					else
						CopyTranslations();

					WindowManager.Instance.RefreshSwitchWindowNames();
					this.DesignReport.InitialiseSupportedContextTypes();
					DesignerBackstageViewModel.AddReportingRecentDocuments(entity);
					this.RefreshDataModels();

					// Listeners are told about a creation, because the saved entity is new to the
					// store, so open lists can add it.
					ReportingUpdateManager.OnReportingEntityCreated(this, entity);

					savedReport = true;
				}
			}
			else
			{
				// In-place update of an existing entity; broken rules from the manager decide
				// whether the follow-up steps run.
				BaseEntity entity;
				ICollection<BrokenRule> brokenRules;

				if (isReportBlock)
				{
					brokenRules = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>().Update(this.CurrentReportBlock);
					entity = this.CurrentReportBlock;
				}
				else
				{
					//Need to blank out the has settings so that it could be reset.
					this.CurrentReportDefinition.ReportSettings = null;
					this.CurrentReportDefinition.CustomReportItemSettings = null;

					this.HasAnyHasSettingChanged(this.CurrentReportDefinition);

					brokenRules = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().Save(this.CurrentReportDefinition, tempReportDefinition.IsSecured);
					entity = this.CurrentReportDefinition;
				}

				// The follow-up writes and notifications run only when ShowErrors returns false;
				// RefreshDataModels below runs either way.
				if (!ShowErrors(brokenRules, "Designer_SaveErrorHeading"))
				{
					if (saveAs)
						ReportingUpdateManager.OnReportingEntityCreated(this, entity);
					else
					{
						// The cached template for this Id is refreshed before listeners are told
						// about the update.
						RDLParser.RefreshTemplate(entity.Id, tempReportDefinitionEntity.Template);
						ReportingUpdateManager.OnReportingEntityUpdated(this, entity);
					}

					this.UpdateReportCategoryRelations();
					this.UpdateSettings(false);
					this.UpdateTranslations(false);
					DesignerBackstageViewModel.AddReportingRecentDocuments(entity);
					WindowManager.Instance.RefreshSwitchWindowNames();

					// The undo history records this point as saved; only the in-place path does
					// this.
					this._designReport.UndoRedo.MarkSavedState();
					savedReport = true;
				}

				this.RefreshDataModels();
			}

			// IsModified is cleared only on a real save, so a cancelled or failed save keeps the
			// unsaved-changes prompt on close.
			if (savedReport)
				this.DesignReport.IsModified = false;

			return savedReport;
		}

		/// <summary>
		/// Opens a designer window for a new, empty ReportDefinition through the window manager.
		/// </summary>
		internal void CreateReportDefinition()
		{
			WindowManager.Instance.CreateWindow(new ReportDefinition(), this, false);
		}

		/// <summary>
		/// Returns true when the report may close. Nothing is asked when there is no report or it
		/// has no unsaved changes.
		/// </summary>
		internal override bool QueryClose(bool allowCancel)
		{
			bool closeReport = true;
			if (this.DesignReport != null && this.DesignReport.IsModified)
			{
				this.UpdateReportDefinition();

				MessageBoxResult result;

				// Asks the user unless the item is savable and has critical errors; in that case
				// it goes straight to SaveReport, whose error dialog gives the choice.
				if (!this.DesignReport.CanSave || !this.HasCriticalError)
				{
					string messageFormat;
					MessageBoxButton messageBoxButtons;

					// A locked item cannot be saved, so the question is only whether to close:
					// YesNo when cancelling is allowed, or an OK notice when it is not.
					if (!this.DesignReport.CanSave)
					{
						if (allowCancel)
						{
							messageFormat = this.DesignReport.IsReportBlock ? "DesignerMainWindow_CloseLormeNixOwnedBlockFormat" : "DesignerMainWindow_CloseLormeNixOwnedReportFormat";
							messageBoxButtons = MessageBoxButton.YesNo;
						}
						else
						{
							messageFormat = "DesignerMainWindow_ForceCloseLormeNixOwnedItemFormat";
							messageBoxButtons = MessageBoxButton.OK;
						}
						
					}
					else
					{
						messageFormat = "DesignerMainWindow_CloseQuery";
						messageBoxButtons = allowCancel ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo;
					}

					result = MessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString(messageFormat), this.DesignReport.Name), 
                                             ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), 
                                             messageBoxButtons, 
                                             MessageBoxImage.Exclamation);
				
					// For a locked item the answer is remapped: No becomes Cancel and keeps it
					// open, while Yes or OK becomes No, closing without saving. For example, with
					// allowCancel true, clicking Yes closes the item and its edits are lost.
					if(!this.DesignReport.CanSave)
                    {
						if (result == MessageBoxResult.No)
							result = MessageBoxResult.Cancel;
						else
							result = MessageBoxResult.No;
					}
				}
				else
				{
					result = MessageBoxResult.Yes;
				}

				if (result == MessageBoxResult.Cancel)
				{
					closeReport = false;
				}
				else if (result == MessageBoxResult.Yes)
				{
					bool forceClose;

					SaveContext contextType = allowCancel ? SaveContext.SaveAndClose : SaveContext.SaveAndCloseNoCancel;

					// Closes when the save succeeded or when the user chose No in the
					// critical-error dialog; a Cancel there keeps the report open.
					closeReport = SaveReport(false, contextType, out forceClose) || forceClose;
				}
			}

			return closeReport;
		}

		/// <summary>
		/// Closes every comparison view before the window itself.
		/// </summary>
		internal void CloseWindowOrReport()
		{
			// The loop walks from the end, so indexes stay valid if closing a comparison removes
			// it from the collection.
			for (int index = this.ReportComparisonViewModels.Count -1; index>=0; index--)
				this.ReportComparisonViewModels[index].Close(true);

			WindowManager.Instance.CloseWindow(this);
		}

		/// <summary>
		/// Clears the designer only when QueryClose(true) returns true; a cancelled close leaves
		/// all state unchanged.
		/// </summary>
		internal override void CloseReportDefinition()
		{
			if (this.QueryClose(true))
			{
				// Live preview pages are released while the preview objects are still reachable,
				// before the live preview manager is cleared below.
				if(this.InLivePreviewMode)
					this.LivePreviewViewModel.LivePreviewSurfaceViewModel.ReleasePages();

				this.DesignReport = null;
				this.DataSummaryUCViewModel.DesignReport = null;
				this.SelectionManager.ClearSelection();
				this.SelectionManager.ClearLivePreviewSelection();
                this.SelectionManager.ClearLivePreviewPages();
				this.CurrentReportDefinition = null;
				this.LivePreviewManager = null;
				this.ContextDataDescriptor.ReplacePrimaryContext(null);
				this.ContextDataDescriptor.ReplaceSecondaryContext(null);
				this.DesignerMode = DesignerMode.None;
				this.DesignerHomeTabViewModel.ResetPasteCommand();
			}
		}
		#endregion

		#region Tool Windows
		/// <summary>
		/// Each toggle flips the window's open state, then requests a requery under the named
		/// property so bound ribbon state shows the new value.
		/// </summary>
		public void ToggleDocumentSummaryToolWindow()
		{
			if (_documentSummaryToolWindow.IsOpen)
				_documentSummaryToolWindow.Close();
			else
				_documentSummaryToolWindow.Open();

			this.DesignerViewTabViewModel.RequestInvalidateRequery("IsDocumentSummaryWindowOpen");
		}

		public void TogglePropertiesToolWindow()
		{
			if (_propertiesToolWindow.IsOpen)
				_propertiesToolWindow.Close();
			else
				_propertiesToolWindow.Open();

			this.DesignerViewTabViewModel.RequestInvalidateRequery("IsPropertiesWindowOpen");
		}

		public void ToggleDataSummaryToolWindow()
		{
			if (_dataSummaryToolWindow.IsOpen)
				_dataSummaryToolWindow.Close();
			else
				_dataSummaryToolWindow.Open();

			this.DesignerViewTabViewModel.RequestInvalidateRequery("IsDataSummaryWindowOpen");
		}

		public void ActivateDataSummaryToolWindow()
		{
			_dataSummaryToolWindow.Activate(true);
		}

		public void ToggleFindToolWindow()
		{
			if (_findToolWindow.IsOpen)
				_findToolWindow.Close();
			else
				_findToolWindow.Open();

			this.DesignerViewTabViewModel.RequestInvalidateRequery("IsFindWindowOpen");
		}

		public void ActivateFindToolWindow()
		{
			_findToolWindow.Activate(true);
		}

		public void ActivatePropertiesToolWindow()
		{
			_propertiesToolWindow.Activate(true);
		}

		#endregion

		#region ReportNavigation
		/// <summary>
		/// Looks up a property model by the combined category key, name key and type; without a map
		/// it returns false and sets the output to null.
		/// </summary>
		public bool TryGetItemPropertyModel(string propertyCategoryKey, string propertyNameKey, Type propertyType, out DesignItemPropertyModel outputDesignPropertyModel)
		{
			if (_itemDataModelMap != null)
			{
				DataModelKey key = new DataModelKey()
				{
					PropertyCategoryKey = propertyCategoryKey,
					PropertyNameKey = propertyNameKey,
					PropertyType = propertyType
				};

				return _itemDataModelMap.TryGetValue(key, out outputDesignPropertyModel);
			}

			outputDesignPropertyModel = null;
			return false;
		}

		#endregion

		#region Scaling
		/// <summary>
		/// Zoom is based on the selected part's canvas size, otherwise on the selected page's
		/// layout size, and falls back to 1 when neither is selected.
		/// </summary>
		public double CalculateZoomRate(PageMode pageMode)
		{
			DesignReportPart part = _designerViewModel.GetSelectedReportPart();

			// We instance the uselected ReportPart one by one, resulting null when they are not selected
			if (part == null)
			{
				// Determine first from eventual page selection for the whole report
				DesignReportPage page = _designerViewModel.GetSelectedReportPage();

				return page != null ? DesignerView.CalculateZoomRate(pageMode, _zoomRate, page.PageWidth.LayoutValue, page.PageHeight.LayoutValue) : 1;
			}

			return DesignerView.CalculateZoomRate(pageMode, _zoomRate, part.CanvasWidth, part.CanvasHeight);
		}
		#endregion

		/// <summary>
		/// Pushes the designer's edits into the entity and raises a change for DynamicDocumentName
		/// so the shown name follows the entity.
		/// </summary>
		internal void UpdateReportDefinition()
		{
			this.DesignReport.UpdateReportDefinitionEntity();
			this.OnNonEntityPropertyChanged("DynamicDocumentName");
		}

		/// <summary>
		/// Makes the stored category links match the categories listed on the design report,
		/// cloning each category before it is changed and updated, then notifies listeners of each
		/// changed category.
		/// </summary>
		internal void UpdateReportCategoryRelations()
		{
			if (IsCurrentItemReportBlock)
			{
				ReportBlockCategoryManagerBC reportBlockCategoryManager = ManagerBCMapper.Instance.GetManagerBC<ReportBlockCategoryManagerBC, ReportBlockCategory>();
				Guid currentBlockId = CurrentReportBlock.Id;

				HashSet<Guid> listedCategoryIds = new HashSet<Guid>();

				foreach (ReportBlockCategory category in (List<ReportBlockCategory>)this.DesignReport.BlockCategories)
				{
					listedCategoryIds.Add(category.Id);
				}

				List<Guid> modifiedCategories = new List<Guid>();
				List<Guid> modifiedDefinitions = new List<Guid>(1);
				modifiedDefinitions.Add(currentBlockId);

				// For each stored category the current block's position is found, or -1. For
				// example, with the block stored in A and B and listed in A and C, C gets it
				// added, B has it removed at that index, and A is left alone.
				foreach (ReportBlockCategory category in reportBlockCategoryManager.GetAllItems())
				{
					int existingBlockIndex = -1;
					int indexCount = 0;
					foreach (ReportBlock block in category.ReportBlocks)
					{
						if (block.Id == currentBlockId)
						{
							existingBlockIndex = indexCount;
							break;
						}

						indexCount++;
					}

					if (listedCategoryIds.Contains(category.Id))
					{
						if (existingBlockIndex < 0)
						{
							modifiedCategories.Add(category.Id);
							ReportBlockCategory clonedCategory = category.Clone() as ReportBlockCategory;
							clonedCategory.ReportBlocks.Add(CurrentReportBlock);
							reportBlockCategoryManager.Update(clonedCategory);
						}
					}
					else
					{
						if (existingBlockIndex >= 0)
						{
							modifiedCategories.Add(category.Id);
							ReportBlockCategory clonedCategory = category.Clone() as ReportBlockCategory;
							clonedCategory.ReportBlocks.RemoveAt(existingBlockIndex);
							reportBlockCategoryManager.Update(clonedCategory);
						}
					}
				}

				// One block-change event carries all changed categories plus the single block Id,
				// then each category gets its own update notice.
				ReportBlocksChangedEventArgs eventArgument = new ReportBlocksChangedEventArgs(modifiedCategories, modifiedDefinitions);
				ReportBlockCache.Instance.FireReportBlocksChanged(this, eventArgument);

				foreach (Guid categoryId in modifiedCategories)
				{
					ReportingUpdateManager.OnReportingEntityUpdated(this, typeof(ReportBlockCategory), categoryId);
				}
			}
			else
			{
				ReportDefinitionCategoryManagerBC reportDefinitionCategoryManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();

				// The list is copied with GetRange, so removing matched entries below does not
				// change the design report's own list.
				List<ReportDefinitionCategory> originalCategories = reportDefinitionCategoryManagerBC.GetCategoriesByReportDefinition(_currentReportDefinition);
				List<ReportDefinitionCategory> tempCategories = _designReport.ReportCategories.GetRange(0, _designReport.ReportCategories.Count);

				// A set is used so a category both unlinked and linked is notified once.
				HashSet<Guid> modifiedCategories = new HashSet<Guid>();

				// Matching is by reference, not by Id. An original with no matching instance is
				// unlinked from the report, and each matched instance is dropped from the working
				// list.
				foreach (ReportDefinitionCategory originalCategory in originalCategories)
				{
					bool removeFromDataModel = false;

					// Detect if the current item from the originalCategories
					// if found in the tempCategories, then remove it from the tempCategories
					for (int index = 0; index < tempCategories.Count; index++)
					{
						if (object.ReferenceEquals(originalCategory, tempCategories[index]))
						{
							removeFromDataModel = true;
							tempCategories.Remove(tempCategories[index]);
							break;
						}
					}

					// Meaning we could not find it in the tempCategories, remove it from the originalCategory
					if (!removeFromDataModel)
					{
						ReportDefinitionCategory clonedCategory = originalCategory.Clone() as ReportDefinitionCategory;
						ReportDefinitionCategoryBC.RemoveReportDefinition(clonedCategory, _currentReportDefinition);
						reportDefinitionCategoryManagerBC.Update(clonedCategory);

						modifiedCategories.Add(originalCategory.Id);
					}
				}

				// Now blindly add tempCategories (or dless as the case may be) to originalCategory
				for (int index = 0; index < tempCategories.Count; index++)
				{
					ReportDefinitionCategory clonedCategory = tempCategories[index].Clone() as ReportDefinitionCategory;
					ReportDefinitionCategoryBC.AddReportDefinition(clonedCategory, _currentReportDefinition);
					reportDefinitionCategoryManagerBC.Update(clonedCategory);
					ReportDefinitionCategoryManagerBC.RefreshReportDefinitionsInRelations(tempCategories[index]);
					modifiedCategories.Add(clonedCategory.Id);
				}

				// Broadcast all the changes
				foreach (Guid modifiedCategory in modifiedCategories)
				{
					ReportingUpdateManager.OnReportingEntityUpdated(this, typeof(ReportDefinitionCategory), modifiedCategory);
				}
			}
		}

		/// <summary>
		/// Does nothing outside live preview mode. The selection is saved before the pages change
		/// and restored after, and the restored item is brought into view when one is found.
		/// </summary>
		internal void RefreshLivePreview()
		{
			if (this.InLivePreviewMode)
			{
				this.SelectionManager.SaveCurrentLivePreviewSelection();

				string statsInfo;

				// A full rebuild runs only when the design report flags one as needed; otherwise
				// the cheaper refresh is used. Either way statistics text is reported back.
				if (this.DesignReport.LivePreviewRebuildNeeded)
					this.LivePreviewManager.Rebuild(out statsInfo);
				else
					this.LivePreviewManager.Refresh(out statsInfo);

				this.SelectionManager.ClearSelection();
				this.SelectionManager.ClearLivePreviewSelection();

				// An empty statistics result leaves the existing status bar text in place.
				if (!String.IsNullOrEmpty(statsInfo))
					this.StatusBarInfoText = statsInfo;

				this.LivePreviewViewModel.LivePreviewSurfaceViewModel.RefreshPages(this.LivePreviewManager.Pages);
				PageItemDescriptor pageItemDescriptor = this.SelectionManager.RestoreCurrentLivePreviewSelection();

                if (pageItemDescriptor != null)
					this.LivePreviewViewModel.LivePreviewSurfaceViewModel.BringItemIntoView(pageItemDescriptor);
			}
		}

		/// <summary>
		/// Applies only to reports, not blocks: settings are saved as the logged-in user's
		/// configuration for the current report Id, and broken rules are shown in a dialog.
		/// </summary>
		private void UpdateSettings(bool isSaveAs)
		{
			if (!IsCurrentItemReportBlock)
			{
				Guid id = this._currentReportDefinition.Id;
				Guid userId = LoggedInUserHelper.UserId;
				BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(ReportDefinitionSettingsHelper.SaveChanges(id, userId, SettingsTargetType.UserConfiguration, this._designReport.Settings, isSaveAs), "Designer_SaveErrorHeading");
			}
		}

		/// <summary>
		/// Localization is brought up to date first so the saved translations include the latest
		/// edits.
		/// </summary>
		private void UpdateTranslations(bool updateTarget)
		{
			this.DesignReport.UpdateLocalization();

			List<BrokenRule> brokenRules = new List<BrokenRule>();

			ReportTranslationManagerBC managerBC = ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, ReportTranslation>();
			// When updateTarget is set, each translation is pointed at the current item's Id
			// before saving, which after a save-as is the new entity's Id; otherwise translations
			// are saved as they are.
			if (updateTarget)
			{
				List<ReportTranslation> translations = new List<ReportTranslation>();
				foreach (ReportTranslation translation in this.DesignReport.Translations)
				{
					Guid id = IsCurrentItemReportBlock ? this.CurrentReportBlock.Id : this.CurrentReportDefinition.Id;
					translation.UpdateTargetId(id);
					translations.Add(translation);
				}

				brokenRules = managerBC.SaveTranslations(translations);
			}
			else
			{
				brokenRules = managerBC.SaveTranslations(this.DesignReport.Translations);
			}

			BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "Designer_SaveErrorHeading");
		}
	}
}
