using LormeNix.Configuration;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.TransferCenter.Integration.Properties;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;
using LormeNix.TrussBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;

namespace LormeNix.TransferCenter.Integration.PluginBase
{
	/// <summary>
	/// This class serves as a convenient base class for plug-ins and takes care of a lot of the mundane
	/// bookkeeping required of all plug-ins. It presents a simpler programmatic interface for concrete
	/// implementing classes to fulfill. Specifically, client plug-ins may hide the job information metadata
	/// and may instead focus exclusively on the following methods in order to create a fully functioning
	/// transfer center plug-in.
	/// <para />&#160;
	/// Metadata is hidden and abstracted away and plug-in job state (what trusses are selected, what files
	/// should be included, what the job name and description are, what the job folder and remote locations
	/// are, etc.) is automatically managed at a higher level.
	/// <para />&#160;
	/// However, we can't abstract away <b>everything</b>, and certain plug-in specific metadata hooks are
	/// provided. See <see cref="AddPluginSpecificPropertiesGroup1"/> and <see cref="UpdatePluginSpecificPropertiesGroup1"/>.
	/// </summary>
	public abstract class EngineeringTransferCenterPluginBase<TTrussDisplay> : BaseTransferCenterPlugin
		where TTrussDisplay : TrussDisplayBase, new()
	{
		private static readonly Version _currentVersion;
		private static readonly string _currentInformationalVersion;
		private ExternalUnit<AngleMeasurementUnit> _pitchDisplayUnit;
		protected static readonly string _autoReSealSubmittalTypeId = "6";
		protected static readonly string _placementPlanSubmittalTypeId = "7";

		static EngineeringTransferCenterPluginBase()
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			_currentInformationalVersion = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
			_currentVersion = new Version(assembly.GetName().Version.ToString(3));
		}

		/// <summary>
		/// Exposes the product's current informational version as specified in "vreleaseinfo.cs".
		/// </summary>
		public static string CurrentInformationalVersion => _currentInformationalVersion;

		/// <summary>
		/// Exposes the current version of the product as specified in "vversioninfo.h".
		/// </summary>
		public static Version CurrentVersion => _currentVersion;

		private ExternalUnit<AngleMeasurementUnit> PitchDisplayUnit
		{
			get
			{
				if (_pitchDisplayUnit == null)
				{
					_pitchDisplayUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<AngleMeasurementUnit>("AngleSpecial");
				}
				return _pitchDisplayUnit;
			}
		}

		protected enum BasePropertyId
		{
			Undefined = 0,
			JobLocation = 1,
			PerJobTrussGrid = 2,
			OverallTrussGrid = 3,
			ShowNonTrussFiles = 4,
			OtherFilesGrid = 5,
			ForceCurrentVersion = 6,
			CandidateJobs = 7,
			JobName = 8,
			JobDescription = 9,
			SetSequencesEvent = 10,
			LastReservedId
		}

		private class SequencedRow : IComparable<SequencedRow>
		{
			public int Sequence
			{
				get;
				set;
			}

			public int ModifiedDirection
			{
				get;
				set;
			}

			public GridRow Row
			{
				get;
				set;
			}

			public int CompareTo(SequencedRow other)
			{
				var result = (Row.IsVisible == other.Row.IsVisible) ? 0 : (Row.IsVisible ? -1 : 1);
				if (0 == result)
				{
					result = Sequence - other.Sequence;
				}
				if (0 == result)
				{
					result = ModifiedDirection - other.ModifiedDirection;
				}
				return result;
			}
		}

		protected abstract void PopulateTrussDisplay(TTrussDisplay trussDisplay, TrussItem truss);

		/// <summary>
		/// Method that must be overridden by derived classes to produce the trusses and other files of the job.
		/// </summary>
		protected abstract bool CreateData(JobInfo jobInfo, ITextProperty jobLocation,
											BooleanProperty forceCurrentVersion, TextProperty<string> jobName, TextProperty<string> jobDescription,
											out IEnumerable<TTrussDisplay> trusses, out IEnumerable<string> resourceFileNames,
											out string validationError);

		/// <summary>
		/// Method that must be overridden by derived classes to create the job location property.
		/// </summary>
		protected abstract ITextProperty CreateJobLocationProperty(int propertyId, string submittalTypeId, out string pluginErrorMessage);

		protected EngineeringTransferCenterPluginBase()
		{
			SystemInitializer.Initialize<LormeNix.Common.BusinessManagers.Initializer>();
		}

		private readonly string[] _hideOverallTrussColumns = { "Version", "Image" };

		public sealed override CreateJobInformationResponse CreateJobInformation(CreateJobInformationRequest request)
		{
			List<IProperty> plugInProperties = new List<IProperty>();
			var submittalTypeId = request.Scheme.SubmittalTypeId;
			bool isAutoReSealMode = string.Equals(submittalTypeId, _autoReSealSubmittalTypeId);
			string pluginSpecificInitializationErrorMsg;
			var leftSideJobInfo = CreateLeftSideGroup(isAutoReSealMode, submittalTypeId, out pluginSpecificInitializationErrorMsg);
			var rightSideJobInfo = CreateRightSideGroup(isAutoReSealMode);

			if (!string.IsNullOrEmpty(pluginSpecificInitializationErrorMsg))
			{
				// Adding this error message HAS to be the first thing added to the list so that it's shown before anything else.
				
				leftSideJobInfo.IsVisible = false;
				rightSideJobInfo.IsVisible = false;

				TextProperty<string> pluginErrorMessageProperty = new TextProperty<string>()
				{
					Name = Resources.Property_Error,
					IsReadOnly = true,
					ValidationError = pluginSpecificInitializationErrorMsg,
					Value = pluginSpecificInitializationErrorMsg
				};

				plugInProperties.Add(pluginErrorMessageProperty);
			}

			if (!isAutoReSealMode)
			{
				plugInProperties.Add(leftSideJobInfo);
				plugInProperties.Add(rightSideJobInfo);
			}
			else
			{
				var mainGroup = new PropertyGroup()
				{
					Orientation = Orientation.Horizontal,
					Properties = new System.Collections.ObjectModel.ObservableCollection<IProperty>() { leftSideJobInfo, rightSideJobInfo }
				};

				if (!string.IsNullOrEmpty(pluginSpecificInitializationErrorMsg))
				{
					mainGroup.IsVisible = false; // hide the main group if there's an error already in place (that's shown as well)
				}
				plugInProperties.Add(mainGroup);
			}

			JobInfo jobInformation = new JobInfo(new PropertyCollection(plugInProperties));
			UpdateGridData(jobInformation, request.Scheme, true);

			var response = new CreateJobInformationResponse { JobInfo = jobInformation };
			if (isAutoReSealMode)
			{
				response.HiddenSections.Add(HideableUISection.General);
				response.HiddenSections.Add(HideableUISection.PhaseList);
				response.HiddenSections.Add(HideableUISection.Sync);
			}
			return response;
		}

		protected sealed override SubmittalPackageResponse CreateSubmittalPackage(SubmittalPackageRequest request)
		{
			var jobInfo = request.JobInfo;
			var gridId = BasePropertyId.OverallTrussGrid;
			var candidateJobsMetaData = (JobsProperty)jobInfo.Properties.Find((int)BasePropertyId.CandidateJobs);
			if (!IsAutoReSealMode(candidateJobsMetaData))
			{
				gridId = BasePropertyId.PerJobTrussGrid;
			}

			var gridMetaData = (GridProperty)jobInfo.Properties.Find((int)gridId);
			var trussDisplays = gridMetaData.Rows.Select(row => row.ToObject<TTrussDisplay>())
												.Where(truss => truss.IsSelected).OrderBy(truss => truss.Sequence)
												.ToArray();

			if (trussDisplays.Length == 0)
			{
				gridMetaData.ValidationError = Resources.TrussGrid_ValidationError_NoneSelected;
				return SubmittalPackageResponse.Failure(jobInfo);
			}

			var autoResealTrussDisplays = trussDisplays.Where(tre => tre.IsAutoReSealTruss).ToArray();
			var localTrussDisplays = trussDisplays.Except(autoResealTrussDisplays).ToArray();

			var autoReSealItems = new List<AutoReSealItem>();
			foreach (var truss in autoResealTrussDisplays)
			{
				var item = new AutoReSealItem()
				{
					ItemId = truss.ItemId,
					TrackingId = truss.TrackingId,
				};
				autoReSealItems.Add(item);
			}

			var otherFilesMetaData = (GridProperty)jobInfo.Properties.Find((int)BasePropertyId.OtherFilesGrid);
			var isSelectedResourceRow = GridRow<ResourceInfo>.GetAccessor<bool>(r => r.IsSelected);
			var fileNames = otherFilesMetaData.IsVisible
										? otherFilesMetaData.Rows.Where(row => isSelectedResourceRow.Get(row)).Select(row => row.ToObject<ResourceInfo>())
																.Select(resource => resource.FileName).ToArray()
										: Enumerable.Empty<string>();
			var forceCurrentVersion = ((BooleanProperty)jobInfo.Properties.Find((int)BasePropertyId.ForceCurrentVersion)).Value;

			var jobDescription = ((TextProperty<string>)jobInfo.Properties.Find((int)BasePropertyId.JobDescription)).Value;

			var package = CreateSubmittalPackage(
				request.Scheme, jobInfo,
				localTrussDisplays, autoReSealItems, fileNames,
				forceCurrentVersion,
				jobDescription);

			return SubmittalPackageResponse.Success(package);
		}

		protected abstract SubmittalPackage CreateSubmittalPackage(Scheme scheme,
																   JobInfo jobInfo,
																   IEnumerable<TTrussDisplay> localTrusses, IEnumerable<AutoReSealItem> autoReSealItems, IEnumerable<string> resourceFileNames,
																   bool forceCurrentVersion, string jobDescription);

		protected override JobInfo UpdateAndValidateJobInformation(UpdateJobInformationRequest request)
		{
			// MetaData has been updated to reflect all changes made by the user. The responsibility of this
			// method is to categorize those changes in a way that the UI can adapt to them, and make any
			// metadata changes required for proper plug-in behavior. Then return that new state.
			JobInfo jobInfo = request.JobInfo;
			UpdateGridData(jobInfo, request.Scheme, false);
			return jobInfo;
		}

		private void ApplyTrussFilter(GridFilter filter, GridProperty grid, JobsProperty candidateJobs, bool matchSelectedJob)
		{
			OnBeforeApplyTrussFilter(filter);
			var isTrussRow = GridRow<TTrussDisplay>.GetAccessor<bool>(c => c.IsAutoReSealTruss);
			var trackingIdRow = GridRow<TTrussDisplay>.GetAccessor<string>(c => c.TrackingId);
			var isSelectedRow = GridRow<TTrussDisplay>.GetAccessor<bool>(c => c.IsSelected);
			var wasSelectedRow = GridRow<TTrussDisplay>.GetAccessor<bool>(c => c.WasSelected);

			var matchingType = candidateJobs.SelectedJobCandidate?.IsLocalJob ?? true;

			foreach (GridRow row in grid.Rows)
			{
				var isLocalTruss = !isTrussRow.Get(row);
				var trackingId = isLocalTruss ? null : trackingIdRow.Get(row);
				var trusssVisible = IsTrussRowVisible(row);

				// Modifying the IsSelected and/or the WasSelected flags can cause the IDE and by extension the
				// truss files to "lose track" of the truss being worked on, especially if the truss is removed
				// from the IDE view altogether. The IDE relies upon the IsSelected and WasSelected flags to determine
				// which truss to execute a given command on. At least in the case of the IsSelected flag. During a
				// submittal operation, the WasSelected flag is used directly to locate previsouly selected trusses after
				// the submittal has completed.
				if (!trusssVisible)
				{
					isSelectedRow.Set(row, false);
					wasSelectedRow.Set(row, false);
				}
				if (matchSelectedJob)
				{
					var typeMatch = (matchingType == isLocalTruss);
					if (typeMatch && !isLocalTruss)
					{
						typeMatch = (trackingId == candidateJobs.SelectedJobCandidate?.TrackingId);
					}
					row.IsVisible = trusssVisible && typeMatch;
				}
			}
		}

		/// <summary>
		/// Method that must be overridden by derived classes to filter what trusses currently should be visible.
		/// </summary>
		protected abstract void OnBeforeApplyTrussFilter(GridFilter filter);
		/// <summary>
		/// Method that is called for each truss row to determine if it should be visible given the current filter.
		/// </summary>
		protected abstract bool IsTrussRowVisible(GridRow row);

		/// <summary>
		/// This operation is the heart of the plug-in. It determines how job information will be displayed
		/// and also what the job files should be. Though it seems strange to design only for updates and
		/// then have logic in the other methods to help it in cases where updates aren't allowed, this is the
		/// better choice. <b>Do not attempt to branch this logic based on whether or not modifications are permitted</b>.
		/// Even if modifications aren't allowed, this method is where we safeguard our entire states and ensure
		/// that only acceptable trusses and files are present.
		/// </summary>
		protected void UpdateGridData(JobInfo jobInfo, Scheme scheme, bool forceUpdate)
		{
			var jobLocationProperty = (ITextProperty)jobInfo.Properties.Find((int)BasePropertyId.JobLocation);
			var jobNameProperty = (TextProperty<string>)jobInfo.Properties.Find((int)BasePropertyId.JobName);
			var jobDescriptionProperty = (TextProperty<string>)jobInfo.Properties.Find((int)BasePropertyId.JobDescription);
			var perJobGrid = (GridProperty)jobInfo.Properties.Find((int)BasePropertyId.PerJobTrussGrid);
			var overallJobGrid = (GridProperty)jobInfo.Properties.Find((int)BasePropertyId.OverallTrussGrid);
			var otherFilesGrid = (GridProperty)jobInfo.Properties.Find((int)BasePropertyId.OtherFilesGrid);
			var setSequencesButton = (ButtonProperty)jobInfo.Properties.Find((int)BasePropertyId.SetSequencesEvent);
			var forceCurrentVersionProperty = (BooleanProperty)jobInfo.Properties.Find((int)BasePropertyId.ForceCurrentVersion);
			var candidateJobsMetaData = (JobsProperty)jobInfo.Properties.Find((int)BasePropertyId.CandidateJobs);

			var isAutoReSealMode = IsAutoReSealMode(candidateJobsMetaData);

			//
			// The only circumstances that we'd ever skip regenerating job grids are when the job location is not valid, and
			// during plug-in validation when we've restored the job information from session state instead. See this method's
			// use of the forceUpdate parameter and the IsModified operations.
			//
			if (forceUpdate || ((jobLocationProperty as ModifiableProperty)?.IsModified == true))
			{

				if (forceUpdate)
				{
					// The caller wants us to set the default job folder path. Most caller's will let us manage this, however
					// plugin specific situations can be handled.
					SetDefaultJobLocationValue(jobLocationProperty, scheme);
				}

				if (jobLocationProperty.IsVisible)
				{
					if (!CreateData(jobInfo, jobLocationProperty,
									forceCurrentVersionProperty, jobNameProperty, jobDescriptionProperty,
									out IEnumerable<TTrussDisplay> trusses, out IEnumerable<string> resourceFileNames,
									out string validationError) && jobLocationProperty is IValidatable jobLocationValidatable)
					{
						jobLocationValidatable.ValidationError = validationError;
					}

					var resources = resourceFileNames.Select(fn => new ResourceInfo(fn));

					var hideColumnsPerJob = GetPerJobGridHiddenColumns(isAutoReSealMode);

					// Pre-sequence trusses before filtering them into the two grids
					trusses = SequenceTrusses(trusses, 1);

					// Apply Rows to the controls
					perJobGrid.Rows = GridRowCollection.Create(trusses, hideColumnsPerJob);
					overallJobGrid.Rows = GridRowCollection.Create(trusses, _hideOverallTrussColumns);
					otherFilesGrid.Rows = GridRowCollection.Create(resources);
				}
			}


			UpdateCandidateJobs(candidateJobsMetaData, perJobGrid, overallJobGrid, jobNameProperty, jobDescriptionProperty);

			jobInfo.Name = jobNameProperty.Value;

			ApplyNonTrussFilesFilter(jobInfo.Properties);
			//
			// Next, some basic clean up. Doing it here saves some bookkeeping at more exotic places.
			//
			// Ensure both grids select and unselect trusses in a consistent manner. Either one could have
			// been modified. It's guaranteed that at least one of them has been.
			SynchronizeTrussSelections(perJobGrid, overallJobGrid);
			SynchronizeTrussSelections(overallJobGrid, perJobGrid);
			//
			// Finally, apply filters together with any exceptions coded.
			//
			if (perJobGrid.Filter != null)
			{
				ApplyTrussFilter(perJobGrid.Filter, perJobGrid, candidateJobsMetaData, true);
				ApplyTrussFilter(perJobGrid.Filter, overallJobGrid, candidateJobsMetaData, false);
			}

			//
			// Fix up sequencing
			//
			var trussSequence = GridRow<TTrussDisplay>.GetAccessor<int>(c => c.Sequence);
			var trussPrevSequence = GridRow<TTrussDisplay>.GetAccessor<int>(c => c.PreviousSequence);

			// First select visibility matching rows
			var isSelectedRow = GridRow<TTrussDisplay>.GetAccessor<bool>(c => c.IsSelected);
			foreach (var row in overallJobGrid.Rows)
			{
				row.IsVisible = isSelectedRow.Get(row);
			}

			// Select which gridProp to sequence based on which grid is visible
			var gridProp = overallJobGrid;
			if (!isAutoReSealMode)
			{
				gridProp = perJobGrid;
			}

			if (setSequencesButton.Clicked)
			{
				var visibleRows = new List<GridRow>();
				var rowCount = gridProp.Rows.Count;
				foreach (var rowIndex in gridProp.RowDisplayOrder)
				{
					if (rowIndex < rowCount)
					{
						GridRow row = gridProp.Rows[rowIndex];
						if (row.IsVisible)
						{
							visibleRows.Add(row);
						}
					}
				}
				ResetSequences(visibleRows, trussSequence, trussPrevSequence);

				setSequencesButton.Clicked = false;
			}

			// Then sort them into toppers and unchanged rows.
			var allRows = new List<SequencedRow>(
				gridProp.Rows.Select(r => new SequencedRow
				{
					Row = r,
					Sequence = trussSequence.Get(r),
					ModifiedDirection = trussSequence.Get(r) - trussPrevSequence.Get(r)
				})
			);
			allRows.Sort();
			ResetSequences(allRows.Select(item => item.Row), trussSequence, trussPrevSequence);

			setSequencesButton.IsEnabled = gridProp.Rows.Any(row => row.IsVisible);

			// Let subclasses perform any job information updates desired using the new state of metadata
			UpdatePluginSpecificPropertiesGroup1(scheme, jobInfo);
		}

		private IEnumerable<TTrussDisplay> SequenceTrusses(IEnumerable<TTrussDisplay> trusses, int initialSequence)
		{
			trusses = trusses.OrderBy(truss => truss.Name, new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase)).ToList();
			var sequence = initialSequence;
			foreach (var truss in trusses)
			{
				truss.SetSequence(sequence);
				sequence++;
			}
			return trusses;
		}

		private void ResetSequences(IEnumerable<GridRow> rows,
									GridRowPropertyAccessor<int> trussSequence,
									GridRowPropertyAccessor<int> trussPrevSequence)
		{
			var seq = 1;
			foreach (var row in rows)
			{
				trussSequence.Set(row, seq);
				trussPrevSequence.Set(row, seq);
				seq++;
			}
		}

		private void SynchronizeTrussSelections(GridProperty sourceGrid, GridProperty targetGrid)
		{
			var isSelectedRow = GridRow<TTrussDisplay>.GetAccessor<bool>(r => r.IsSelected);
			var wasSelectedRow = GridRow<TTrussDisplay>.GetAccessor<bool>(r => r.WasSelected);
			var keyProperty = GridRow<TTrussDisplay>.GetAccessor<Guid>(r => r.Key);
			foreach (GridRow sourceRow in sourceGrid.Rows)
			{
				var isSelected = isSelectedRow.Get(sourceRow);
				var wasSelected = wasSelectedRow.Get(sourceRow);
				if (isSelected != wasSelected)
				{
					wasSelectedRow.Set(sourceRow, isSelected);
					var key = keyProperty.Get(sourceRow);
					var targetRow = targetGrid.Rows.FirstOrDefault(row => keyProperty.Get(row) == key);
					if (targetRow != null)
					{
						isSelectedRow.Set(targetRow, isSelected);
						wasSelectedRow.Set(targetRow, isSelected);
					}
				}
			}
		}

		private void ApplyNonTrussFilesFilter(PropertyCollection properties)
		{
			var otherFilesGrid = (GridProperty)properties.Find((int)BasePropertyId.OtherFilesGrid);
			var showNonTrussFilesProperty = (BooleanProperty)properties.Find((int)BasePropertyId.ShowNonTrussFiles);

			otherFilesGrid.IsVisible = showNonTrussFilesProperty.Value;
		}

		private void UpdateCandidateJobs(JobsProperty candidateJobs, GridProperty perJobTrussGrid, GridProperty overallTrussGrid,
											TextProperty<string> jobName, TextProperty<string> jobDescription)
		{
			var perJobTrusses = new List<TTrussDisplay>(perJobTrussGrid.Rows.Select(r => r.ToObject<TTrussDisplay>()));
			var overallTrusses = new List<TTrussDisplay>(overallTrussGrid.Rows.Select(r => r.ToObject<TTrussDisplay>()));
			var candidateTrackingIds = new HashSet<string>(candidateJobs.JobCandidates.Where(item => !item.IsLocalJob).Select(item => item.TrackingId));

			var doModifyTrusses = perJobTrusses.RemoveAll(tre => tre.IsAutoReSealTruss && !candidateTrackingIds.Contains(tre.TrackingId)) +
									overallTrusses.RemoveAll(tre => tre.IsAutoReSealTruss && !candidateTrackingIds.Contains(tre.TrackingId)) > 0;

			var trussesToSequence = new List<TTrussDisplay>();
			foreach (var item in candidateJobs.JobCandidates)
			{
				if (item.XmlProductData != null)
				{
					if (String.IsNullOrEmpty(jobName.Value))
					{
						jobName.Value = item.JobName;
					}
					if (String.IsNullOrEmpty(jobDescription.Value))
					{
						jobDescription.Value = item.JobDescription;
					}

					var candidate = SerializationHelper.StringToObject<AutoReSealJobCandidate>(item.XmlProductData);
					item.XmlProductData = null;
					foreach (var truss in candidate.Trusses)
					{
						var tdSpecificPitchValue = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(truss.Pitch, AngleMeasurementUnit.Radians);

						// Transfer to truss display, convert units into display units
						var trussDisplay = new TTrussDisplay()
						{
							TrackingId = item.TrackingId,
							ItemId = truss.Id,
							Name = truss.Name,
							Version = new Version(truss.Version),
							PitchValue = tdSpecificPitchValue,
							Pitch = GetPitchDisplayValue(tdSpecificPitchValue),
						};
						PopulateTrussDisplay(trussDisplay, truss);

						trussesToSequence.Add(trussDisplay);
					}
				}
			}

			// Now any new trusses
			if (trussesToSequence.Count > 0)
			{
				var existingMaxSequence = overallTrusses.Any() ? overallTrusses.Max(tre => tre.Sequence) : 0;
				// Sequence them
				var sequencedTrusses = SequenceTrusses(trussesToSequence, existingMaxSequence + 1);

				// Put them in grids
				foreach (var item in sequencedTrusses)
				{
					overallTrusses.Add(item);
					var itemClone = new TTrussDisplay();
					itemClone.CopyFrom(item);
					perJobTrusses.Add(itemClone);
				}
				doModifyTrusses = true;
			}

			if (doModifyTrusses)
			{
				var hideColumnsPerJob = GetPerJobGridHiddenColumns(IsAutoReSealMode(candidateJobs));
				perJobTrussGrid.Rows = GridRowCollection.Create(perJobTrusses, hideColumnsPerJob);
				overallTrussGrid.Rows = GridRowCollection.Create(overallTrusses, _hideOverallTrussColumns);
			}
		}

		protected string GetPitchDisplayValue(float pitch)
		{
			return UnitsAPI.ConvertToExternal<AngleMeasurementUnit, float>(pitch, PitchDisplayUnit);
		}

		/// <summary>
		/// Method that converts an ITruss to a TrussImage that can be used by the TC's GridControl.
		/// </summary>
		protected ImageData GetTrussImage(ITruss truss)
		{
			var trussImage = TrussRenderer.RenderToBitmap(truss, new System.Windows.Size(64, 32), 5);
			if (trussImage != null)
			{
				return new ImageData() { Source = trussImage };
			}
			return null;
		}

		protected virtual void GetPerJobGridSetup(out IEnumerable<int> dependencyIds, out IEnumerable<IGridSubFilter> gridFilters)
		{
			dependencyIds = null;
			gridFilters = null;
		}

		protected virtual void GetForceCurrentVersionSetup(out IEnumerable<int> dependencyIds)
		{
			dependencyIds = null;
		}

		protected virtual void AddPluginSpecificPropertiesGroup1(PropertyGroup leftGroup)
		{
			// default implementation does nothing. Override as needed.
		}

		protected virtual void UpdatePluginSpecificPropertiesGroup1(Scheme scheme, JobInfo jobInfo)
		{
			// default implementation does nothing. Override as needed to listen and react for changes.
		}

		protected virtual void SetDefaultJobLocationValue(ITextProperty jobLocation, Scheme scheme)
		{
			jobLocation.Value = string.IsNullOrEmpty(scheme.DefaultJobPath)
								? ConfigLibrary.BuildConfigurationPath(ConfigAreaEnum.ApplicationData)
								: scheme.DefaultJobPath;
		}

		private void AddJobDescription(PropertyGroup group)
		{
			group.Properties.Add(new TextProperty<string>((int)BasePropertyId.JobDescription)
			{
				Name = Resources.Property_JobDescription
			});
		}

		private GridProperty AddTrussGrid(PropertyGroup group, BasePropertyId gridId,
											IEnumerable<int> dependencyIds,
											IEnumerable<string> hideColumns,
											bool allowSequencing)
		{
			var gridIdRaw = (int)gridId;

			var truessGrid = new GridProperty(gridIdRaw)
			{
				Name = Resources.Property_TrussGrid,
				DependencyIds = new System.Collections.ObjectModel.ObservableCollection<int>(dependencyIds),
				Rows = GridRowCollection.Create(Enumerable.Empty<TTrussDisplay>(), hideColumns)
			};
			group.Properties.Add(truessGrid);

			if (allowSequencing)
			{
				truessGrid.ShowTotalRows = true;
				truessGrid.AllowRowOrdering = true;
				truessGrid.InitiallySortByPropertyNames = new[] { nameof(TrussDisplayBase.Sequence) };
				group.Properties.Add(new ButtonProperty((int)BasePropertyId.SetSequencesEvent)
				{
					Name = Resources.Property_SetSequencesEvent,
					DependencyIds = new System.Collections.ObjectModel.ObservableCollection<int>(new[] { gridIdRaw }),
				});
			}

			return truessGrid;
		}

		private PropertyGroup CreateLeftSideGroup(bool isAutoReSealMode, string submittalTypeId, out string pluginErrorMessage)
		{
			var leftGroupName = Resources.Property_SelectionsGroup;
			if (!isAutoReSealMode)
			{
				leftGroupName = Resources.Property_SubmittalsGroup;
			}

			var group = new PropertyGroup()
			{
				Name = leftGroupName,
				Orientation = Orientation.Vertical
			};

			var jobLocationProperty = (Property)CreateJobLocationProperty((int)BasePropertyId.JobLocation, submittalTypeId, out pluginErrorMessage);
			jobLocationProperty.DependencyIds = new System.Collections.ObjectModel.ObservableCollection<int>(new[] { (int)BasePropertyId.PerJobTrussGrid, (int)BasePropertyId.OverallTrussGrid });
			jobLocationProperty.IsVisible = !isAutoReSealMode;
			group.Properties.Add(jobLocationProperty as IProperty);

			if (!isAutoReSealMode)
			{
				AddJobDescription(group);
			}

			group.Properties.Add(new BooleanProperty((int)BasePropertyId.ShowNonTrussFiles)
			{
				Name = Resources.Property_ShowNonTrussFiles,
				DependencyIds = new System.Collections.ObjectModel.ObservableCollection<int>(new[] { (int)BasePropertyId.OtherFilesGrid }),
				IsVisible = !isAutoReSealMode,

				Value = submittalTypeId == _placementPlanSubmittalTypeId

			} as IProperty);

			var forceCurProp = new BooleanProperty((int)BasePropertyId.ForceCurrentVersion)
			{
				Name = string.Format(Resources.Property_ForceCurrentVersion, CurrentVersion),
				IsVisible = !isAutoReSealMode
			};
			GetForceCurrentVersionSetup(out IEnumerable<int> forcePropDependencyIds);
			if (forcePropDependencyIds != null && forcePropDependencyIds.Any())
			{
				forceCurProp.DependencyIds = new System.Collections.ObjectModel.ObservableCollection<int>(forcePropDependencyIds);
			}
			group.Properties.Add(forceCurProp as IProperty);

			AddPluginSpecificPropertiesGroup1(group);

			group.Properties.Add(new JobsProperty((int)BasePropertyId.CandidateJobs)
			{
				DependencyIds = new System.Collections.ObjectModel.ObservableCollection<int>(new[] {
					(int)BasePropertyId.PerJobTrussGrid,
					(int)BasePropertyId.OverallTrussGrid,
					(int)BasePropertyId.JobName,
					(int)BasePropertyId.JobDescription
				}),
				IsVisible = isAutoReSealMode
			});

			var perJobDependencyIds = new HashSet<int>
			{
				(int)BasePropertyId.OverallTrussGrid
			};
			GetPerJobGridSetup(out IEnumerable<int> perJobDependencyIds2, out IEnumerable<IGridSubFilter> perJobDependencyFilter);
			if (perJobDependencyIds2 != null && perJobDependencyIds2.Any())
			{
				perJobDependencyIds.UnionWith(perJobDependencyIds2);
			}
			var allowSequencerPerJob = false;
			allowSequencerPerJob = !isAutoReSealMode;
			var hideColumnsPerJob = GetPerJobGridHiddenColumns(isAutoReSealMode);

			var perJobTrussGridProperty = AddTrussGrid(group, BasePropertyId.PerJobTrussGrid, perJobDependencyIds, hideColumnsPerJob, allowSequencerPerJob);
			if (perJobDependencyFilter != null && perJobDependencyFilter.Any())
			{
				perJobTrussGridProperty.CreateFilter(perJobDependencyFilter);
			}

			group.Properties.Add(new GridProperty((int)BasePropertyId.OtherFilesGrid)
			{
				Name = Resources.Property_OtherFiles,
				Rows = GridRowCollection.Create(Enumerable.Empty<ResourceInfo>()),
				IsVisible = !isAutoReSealMode
			});

			return group;
		}

		private PropertyGroup CreateRightSideGroup(bool isAutoReSealMode)
		{
			var showOverallTrussInfo = isAutoReSealMode;

			var group = new PropertyGroup()
			{
				Name = Resources.Property_SubmittalsGroup,
				Orientation = Orientation.Vertical,
				IsVisible = showOverallTrussInfo
			};

			group.Properties.Add(new TextProperty<string>((int)BasePropertyId.JobName)
			{
				Name = Resources.Property_JobName,
				IsVisible = isAutoReSealMode
			});

			if (showOverallTrussInfo)
			{
				AddJobDescription(group);
			}
			AddTrussGrid(group, BasePropertyId.OverallTrussGrid, new[] { (int)BasePropertyId.PerJobTrussGrid }, _hideOverallTrussColumns, showOverallTrussInfo);

			return group;
		}

		private bool IsAutoReSealMode(JobsProperty jobsProp)
		{
			return jobsProp.IsVisible;
		}

		private IEnumerable<string> GetPerJobGridHiddenColumns(bool isAutoReSealMode)
		{
			var hideColumns = new[] {
				nameof(TrussDisplayBase.TrackingId),
				nameof(TrussDisplayBase.ItemId)
			};
			if (!isAutoReSealMode)
			{
				return hideColumns;
			}
			return hideColumns.Concat(new[] { nameof(TrussDisplayBase.Sequence) });
		}
	}
}
