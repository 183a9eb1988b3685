/*
 * Opens model job files and turns them into framing models, and also copies jobs, exports
 * site-specific options and tract groups, and lists option trees. The public Create, Import and
 * GetModelInfo methods all pass through the CreateFramingModel overloads. The OpenJob overloads
 * meet in one private method that opens the job, builds the truss lookup and then runs the
 * post-load cleanup. Import first clears the target folder and builds the model, then hands the
 * job to CopyJob. CopyJob copies the file and runs copier plug-ins that are found by reflection
 * and kept in a static list shared by every instance. The site-specific methods open a job portal
 * through the services layer, which CloseJob, CloseSiteSpecificJob or SaveJob later take back as a
 * plain object.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using Daldaren.Reflection;
using LormeNix.Persistence;
using Daldaren.Shared;
using LormeNix.JobFileCopierService.Interface;
using LormeNix.Utilities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.BusinessEntities;
using LormeNix.TrussHelper;
using LormeNix.TrussBase;
using LormeNix.FabricatedItems;
using LormeNix.ModelApp.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager;
using Daldaren.ServiceManager.Tract;
using Daldaren.ServiceManager.UniversalTrussGrouping;
using LormeNix.Foundation.Validation;
using LormeNix.Persistence.Utilities;
using LormeNix.Integration.FramingModel;
using LormeNix.TrussDesignEngine;
using LormeNix.Common.BusinessEntities.Formulas;
using Daldaren.JobNavigation;
using LormeNix.ModelPersistence.Structure;
using Shared.UI.PropertyGrid.OptionManager;
using Daldaren.ServiceInterfaces.ConsoleProcessorHelper;
using Daldaren.Utilities;
using Daldaren.Interfaces;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Security;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.UniversalTrussGrouping;
using Daldaren.ServiceInterfaces.JobStorage;
using Daldaren.Estimation;
using BribeLio = LormeNix.Integration.FramingModel.BribeLio;

namespace LormeNix.Structure.Integration
{
	/// <summary>
	/// Loads a MMDL or TMDL file and extracts the TDE specific structures from it.
	/// </summary>
	/// <remarks>
	/// The client of this class needs also the references to the following assemblies:
	/// TrussBase.dll, TrussDesignEngine.dll, TDEInterfaces.dll
	/// </remarks>
	public partial class ModelExtractor : IModelManager
	{
		private IFacilityAccessor _facilityAccessor;
		private IReader<ITrussList> _trussReader;
		private ITrussHelper _trussHelper;
		private FramingModelCreationArgs _modelCreationArgs;
		/// <summary>
		/// Static, so it is shared by all instances. GetFileCopiersEx fills it on first use and
		/// returns the same list from then on.
		/// </summary>
		private static List<IJobFileCopierServiceEx> fileCopiers;
		private int cleanIndentLevel = 0;

		/// <summary>
		/// Reads and writes the _verticalObstructions backing field directly, with no copy and no
		/// null check.
		/// </summary>
		public List<IVerticalObstructionBase> VerticalObstructions
		{
			get { return _verticalObstructions; }
			set { _verticalObstructions = value; }
		}


		/// <summary>
		/// Creates a model given the MMDL or TMDL file name.
		/// </summary>
		/// <param name="fileName">Full name of the MMDL or TMDL file.</param>
		/// <returns>A framing model populated with the values from the MMDL/TMDL file.</returns>
		public IFramingModel Create(string fileName, FramingModelCreationArgs creationArgs)
		{
			// Passes a null model id, so the next overload's null handling chooses the model.
			return Create(fileName, null, creationArgs);
		}


		/// <summary>
		/// Creates a model given the MMDL or TMDL file name.
		/// </summary>
		/// <param name="fileName">Full name of the MMDL or TMDL file.</param>
		/// <param name="modelId">The unique id of the model within the job file, if null passed the first model will be used.</param>
		/// <param name="creationArgs">Determines which areas of the model that should be populated.</param>
		/// <returns>A framing model populated with the values from the MMDL/TMDL file.</returns>
		public IFramingModel Create(string fileName, Guid? modelId, FramingModelCreationArgs creationArgs)
		{
			return CreateFramingModel(fileName, false, creationArgs, modelId);
		}

		/// <summary>
		/// Creates a model given the MMDL or TMDL file name.
		/// </summary>
		/// <param name="fileName">Full name of the MMDL or TMDL file.</param>
		/// <returns>A framing model populated with the values from the MMDL/TMDL file.</returns>
		public IFramingModel Import(string fullFileName, Guid modelID, FramingModelCreationArgs creationArgs)
		{
			// Convenience form: it drops the opened job, keeps no extra files and passes
			// copyModelFilesOnly as false, so CopyJob gets a null truss count and still runs the
			// copiers. The null modelFilePath makes the target path come from the model id.
			return Import(fullFileName, modelID, out _, new List<string>(), false, null, new List<BrokenRule>(), creationArgs);
		}


		internal IFramingModel Import(string fullFileName, Guid modelID, out IJob job, IList<string> filesToKeep, bool copyModelFilesOnly, string modelFilePath, IList<BrokenRule> brokenRules, FramingModelCreationArgs creationArgs)
		{
			// An explicit modelFilePath wins. Otherwise the target is the path registered for
			// modelID.
			string currentPath = !string.IsNullOrEmpty(modelFilePath) ?
								modelFilePath
								: ModelRetrievalAPI.GetModelPathByModelId(modelID).FilePath;

			string directory = Path.GetDirectoryName(currentPath);
			// Clears the target model folder before the job is read, so files left from an earlier
			// import cannot mix with the new copy. Only the source file and paths listed in filesToKeep survive,
			// compared without regard to case; a file that cannot be deleted is left in place and
			// the import carries on.
			if (!Directory.Exists(directory))
				Directory.CreateDirectory(directory);
			else
			{
				string[] filesInDirectory = Directory.GetFiles(directory);
				for (int i = 0; i < filesInDirectory.Length; i++)
				{
					string file = filesInDirectory[i];
					// Full paths are compared, so the source still survives when fullFileName is
					// given as a relative path or lies in the target folder itself.
					if (!filesToKeep.Any(t => t.ToLower() == file.ToLower())
						&& !string.Equals(Path.GetFullPath(file), Path.GetFullPath(fullFileName), StringComparison.OrdinalIgnoreCase))
						try
						{
							File.Delete(file);
						}
						catch { }
				}
			}

			// The model is built from the source file before CopyJob runs, so reading never
			// depends on the copy succeeding.
			IFramingModel model = CreateFramingModel(fullFileName, brokenRules, false, out job, creationArgs, modelID);

			// Stays null unless copyModelFilesOnly is set. Counts are keyed by truss name over
			// every level and nested group. For example, two trusses named "A" in different groups
			// plus one "B" give {A:2, B:1}.
			Dictionary<string, int> jobTrusses = null;
			if (copyModelFilesOnly)
			{
				jobTrusses = new Dictionary<string, int>();
				// The foreach casts each level to BribeLio, so a level of any other type throws
				// InvalidCastException.
				foreach (BribeLio level in model.Levels)
				{
					foreach (IModelTruss truss in GetTrusses(new List<IModelTruss>(), level.Groups))
					{
						if (jobTrusses.ContainsKey(truss.Name))
							jobTrusses[truss.Name]++;
						else
							jobTrusses.Add(truss.Name, 1);
					}
				}
				// A Job.var file beside the source adds one to the entry "Job",
				// so that file is handed to the copiers along with the trusses.
				if (File.Exists(Path.Combine(Path.GetDirectoryName(fullFileName), "Job.var")))
					jobTrusses["Job"] = jobTrusses.ContainsKey("Job") ? jobTrusses["Job"] + 1 : 1;
			}

			// True only when copying model files only and both files share a parent folder,
			// compared by exact string. CopyJob then copies the model file but skips the copier
			// plug-ins.
			var isSameDirectory = copyModelFilesOnly
				&& Directory.GetParent(fullFileName).ToString().Equals(Directory.GetParent(currentPath).ToString());
			// currentPath fills the newFile parameter and fullFileName the sourceFileName
			// parameter, so the source file is copied onto the target model path.
			CopyJob(currentPath, fullFileName, jobTrusses, false, isSameDirectory);

			return model;
		}

		/// <summary>
		/// Depth-first: the trusses among the given items come first, then those of each subgroup
		/// in order. Items that are not IModelTruss are filtered out, and the top-level call passes
		/// an empty list.
		/// </summary>
		List<IModelTruss> GetTrusses(IEnumerable<IEntityItem> items, IEnumerable<IGroup> groups)
		{
			var list = items.Where(i => i is IModelTruss).Cast<IModelTruss>().ToList();
			foreach (IGroup group in groups)
				list.AddRange(GetTrusses(group.EntityItems, group.Subgroups));

			return list;
		}

		/// <summary>
		/// Does nothing when the two names match without regard to case. The copy overwrites
		/// newFile. When both files are in the same folder the source is then deleted, which makes
		/// the step a rename. Any exception from the copy or the delete returns at once and skips
		/// the copiers. copyOnlyModel skips them as well.
		/// </summary>
		public void CopyJob(string newFile, string sourceFileName, Dictionary<string, int> trusses, bool copyEngineeringJobFiles, bool copyOnlyModel)
		{
			if (!newFile.Equals(sourceFileName, StringComparison.CurrentCultureIgnoreCase))
			{
				try
				{
					File.Copy(sourceFileName, newFile, true);
					// MMDL migrate
					if (Directory.GetParent(sourceFileName).ToString().Equals(Directory.GetParent(newFile).ToString()))
						File.Delete(sourceFileName); //delete the mmdl file
				}
				catch
				{
					return;
				}

				if (!copyOnlyModel)
				{
					foreach (IJobFileCopierServiceEx copier in GetFileCopiersEx())
						copier.SaveAsNewJob(sourceFileName, newFile, trusses, copyEngineeringJobFiles);
				}
			}
		}

		/// <summary>
		/// Scans the current directory for assemblies matching JobFileCopier*.dll and creates every
		/// type that implements the copier interface. A type whose construction throws is left out.
		/// The list is built once, and an empty result is kept and reused as well.
		/// </summary>
		private static IEnumerable<IJobFileCopierServiceEx> GetFileCopiersEx()
		{
			if (fileCopiers == null)
			{
				fileCopiers = new List<IJobFileCopierServiceEx>();

				var fileCopierTypes = ReflectionHelper.FindComponents(".", "JobFileCopier*.dll").DiscoverAll(typeof(IJobFileCopierServiceEx));

				foreach (var type in fileCopierTypes)
				{
					try
					{
						fileCopiers.Add((IJobFileCopierServiceEx)Activator.CreateInstance(type));
					}
					catch { }
				}
			}
			return fileCopiers;
		}


		private static string TraceFileName
		{
			get { return FileWriter.GetPath(FileWriter.ContentType.System) + "PBI25402.txt"; }
		}

		/// <summary>
		/// Writes only while system tracing is on. It appends the file name between two separator
		/// lines to the trace file in the system content path.
		/// </summary>
		private static void DebugTraceModelPath(string fileName)
		{
			if (SecurityChecker.IsSystemTrace)
			{
				using (StreamWriter sw = new StreamWriter(TraceFileName, true))
				{
					sw.WriteLine("");
					sw.WriteLine("=================================================================================================================");
					sw.WriteLine(fileName);
					sw.WriteLine("=================================================================================================================");
				}
			}
		}

		/// <summary>
		/// Get the model information. The model information include the framing model and the site specific options, if any.
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public IModelInfo GetModelInfo(string fileName, bool useOpenJobCache, FramingModelCreationArgs creationArgs)
		{
			DebugTraceModelPath(fileName);

			// Broken rules are collected during creation and returned even when no model is
			// produced, so the caller can see why the model is missing.
			IList<BrokenRule> brokenRules = new List<BrokenRule>();

			IJob job;

			IFramingModel framingModel = CreateFramingModel(fileName, brokenRules, useOpenJobCache, out job, creationArgs, null);
			if (framingModel == null)
				return new ModelInfo(null, null, brokenRules);

			IEnumerable<IDynamicPropertyCalculator> dynamicPropertyCalculators = GetDynamicPropertyCalculators(job);

			return new ModelInfo(framingModel, dynamicPropertyCalculators, brokenRules);
		}

		public IModelInfo GetModelInfo(IJob job, FramingModelCreationArgs creationArgs)
		{
			IList<BrokenRule> brokenRules = new List<BrokenRule>();
			// A null job returns an empty result with no rules instead of throwing.
			if (job == null)
				return new ModelInfo(null, null, brokenRules);

			DebugTraceModelPath(job.FullPath);

			IFramingModel framingModel = CreateFramingModel(job, creationArgs, brokenRules);
			if (framingModel == null)
				return new ModelInfo(null, null, brokenRules);

			IEnumerable<IDynamicPropertyCalculator> dynamicPropertyCalculators = GetDynamicPropertyCalculators(job);

			return new ModelInfo(framingModel, dynamicPropertyCalculators, brokenRules);
		}

		/// <summary>
		/// The job is opened in tract mode and specificModels is passed through unchanged. The
		/// result carries no tract option lookup.
		/// </summary>
		public IMultiModelInfo GetTMDLModelInfo(string filename, IEnumerable<string> specificModels = null)
		{
			IList<BrokenRule> brokenRules = new List<BrokenRule>();
			var job = OpenJobForTract(filename, null, null, out IDictionary<Guid, ITruss> trussDesignLookup, out IEnumerable<string> availableOptions);
			IDictionary<string, IFramingModel> framingModels = CreateFramingModelsFromTMDL(job, trussDesignLookup, brokenRules, specificModels);
			IEnumerable<IDynamicPropertyCalculator> dynamicPropertyCalculators = GetDynamicPropertyCalculators(job);
			return new MultiModelInfo(framingModels, dynamicPropertyCalculators, brokenRules, null);
		}

		internal IEnumerable<IDynamicPropertyCalculator> GetDynamicPropertyCalculators(IJob job)
		{
			// All four calculators are wrapped in one marshaling calculator, so the sequence
			// always holds exactly one element.
			return new[] { new MarshalingDynamicPropertyCalculator(CreateDynamicPropertyCalculators(job)) };
		}

		private IEnumerable<IDynamicPropertyCalculator> CreateDynamicPropertyCalculators(IJob job)
		{
			// The estimation calculator gets an array snapshot of the filtered entities taken at
			// this moment, while the other calculators keep the job itself.
			return new IDynamicPropertyCalculator[]
				{
					new EstimationDynamicPropertyCalculator(job.Entities.Filter(true).ToArray()),
					new JobInfoDynamicPropertyCalculator(job),
					new MBADynamicPropertyCalculator(job),
					new ModelSearchDynamicPropertyCalculator()
				};
		}


		/// <summary>
		/// Returns true whenever the dialog ends with OK, even if model creation gives null. Only
		/// the first selected job is used, and the dialog is disposed on both paths.
		/// </summary>
		public static bool PromptAndCreate(IWin32Window parentWindow, out string jobName,
			out IFramingModel framingModel, FramingModelCreationArgs creationArgs = null)
		{
			//prompt the job file name
			OpenJobDialog openJobDialog = new OpenJobDialog(null);
			openJobDialog.ShowDialog(parentWindow);

			framingModel = null;
			jobName = string.Empty;

			if (openJobDialog.DialogResult == DialogResult.OK)
			{
				jobName = openJobDialog.JobList[0];
				openJobDialog.Dispose();

				// Returns null if it's aborted (was cancelled or unsuccessful)
				ModelExtractor modelExtractor = new ModelExtractor();
				framingModel = modelExtractor.CreateFramingModel(jobName, false, creationArgs);

				return true;
			}

			// Abort if OpenJobDialog was cancelled
			openJobDialog.Dispose();
			return false;
		}

		public IModelSiteSpecificOptionsInfo GetSiteSpecificsFromJob(string filename)
		{
			// The returned info keeps the open portal, which the caller later closes through
			// CloseSiteSpecificJob.
			IJobPortalEx jobPortal = OpenJobForSiteSpecificOptions(filename);
			return new ModelSiteSpecificOptionsInfo(GetSiteSpecificOptions(jobPortal.Job), jobPortal);
		}

		public void ExportSiteSpecificOptionModel(object jobPortal, string fileName, List<Guid> exportOptions)
		{
			ExportSiteSpecificOptions(jobPortal, fileName, exportOptions);
		}

		/// <summary>
		/// Writes the destination only when the source reads as a truss-design list and an option
		/// group with exactly the given name exists. Only trusses that the group lists are kept,
		/// each with its model quantity set from the group; for example, quantities {T1:3} give T1
		/// with quantity 3. Those truss objects are shared with the source list. Extra data is
		/// carried over except option group collections, which are replaced by one holding only the
		/// selected group. Multi-model settings are copied before the trusses are written.
		/// </summary>
		public void ExportSiteSpecificTractFile(string sourceFile, string destinationFile, string selectedOptionGroup)
		{
			var source = _modelReaderWriter.ReadTrusses(sourceFile) as ITrussDesignEngineReaderWriterTrussList;
			if (source != null)
			{
				var groupCollection = source.GetOptionGroupCollection();
				var selectedGroup = groupCollection?.OptionGroups.FirstOrDefault(g => g.Name == selectedOptionGroup);
				if (selectedGroup != null)
				{
					var selected = OptionGroupCollection.CreateOptionGroupCollection(groupCollection.EntityName, new[] { selectedGroup });
					var destination = new TrussList();
					var quantities = selectedGroup.ContainedTrussQuantities;
					foreach (var truss in source.Where(truss => quantities.ContainsKey(truss.ID)))
					{
						truss.Defaults.Basics.ModelQuantity = quantities[truss.ID];
						destination.Add(truss);
					}
					foreach (var extra in source.GetExtraData())
					{
						if (!(extra is IOptionGroupCollection))
						{
							destination.AddExtraData(extra);
						}
					}

					destination.AddExtraData(selected);
					_modelReaderWriter.CopySpecificSectionsToFile(sourceFile, destinationFile, ModelDataTypes.MultiModelSettings);

					var saveContent = new SaveContent(destination, sourceFile);
					_modelReaderWriter.WriteToFile(saveContent, destinationFile, ModelDataTypes.Trusses);
				}
			}
		}

		/// <summary>
		/// Returns the option group names in file order, or an empty sequence when the file is not
		/// a truss-design list or has no group collection.
		/// </summary>
		public IEnumerable<string> GetTractGroups(string fileName)
		{
			var ttdlList = _modelReaderWriter.ReadTrusses(fileName) as ITrussDesignEngineReaderWriterTrussList;
			if (ttdlList != null)
			{
				return ttdlList.GetOptionGroupCollection()
					?.OptionGroups.Select(g => g.Name) ?? Enumerable.Empty<string>();
			}
			else
			{
				return Enumerable.Empty<string>();
			}
		}

		/// <summary>
		/// Builds a map whose keys are the primary elevation plus every top-level BaseRoot option.
		/// Each value lists the other top-level options whose ElevationID equals that key's Id. A
		/// non-root option whose ElevationID matches no key is left out of the result.
		/// </summary>
		public IDictionary<ITractOptionData, IList<ITractOptionData>> GetOptionsListFromMMDL(IJob job)
		{
			// Recursive: each sub-option becomes a nested TractOption. Components puts the
			// elevation id first, followed by the combined options.
			ITractOption CreateTractOptionAndSubOptions(IOption option)
			{
				var newOption = new LormeNix.Integration.FramingModel.Implementation.TractOption
				{
					Name = option.Properties.Name,
					Abbreviation = option.Properties.Abbreviation,
					Id = option.ID,
					OptionType = option.Properties.OptionType.ToString(),
					OptionState = option.Properties.OptionState.ToString(),
					Components = option.Properties.CombinedOptions.Prepend(option.Properties.ElevationID),
				};
				newOption.ExcludedOptions.AddRange(option.Properties.ExcludeOptions);

				foreach (IOption subOption in option.GetAllEntitiesOfType(typeof(IOption), false))
				{
					newOption.SubOptions.Add(CreateTractOptionAndSubOptions(subOption));
				}

				return newOption;
			}

			var elevationInfo = new Dictionary<Guid, IList<ITractOptionData>>();
			var tractOptions = new List<ITractOption>();

			var elevationOption = new LormeNix.Integration.FramingModel.Implementation.TractOption
			{
				Name = job.OptionContainer.Properties.PrimaryElevationName,
				Id = job.OptionContainer.ID,
				OptionType = OptionType.BaseRoot.ToString(),
				OptionState = job.OptionContainer.Properties.OptionState.ToString(),
			};
			tractOptions.Add(elevationOption);

			foreach (IOption option in job.OptionContainer.GetAllEntitiesOfType(typeof(IOption), false)) // top level optionsToActivate
			{
				var newOption = CreateTractOptionAndSubOptions(option);

				// BaseRoot options become keys themselves and never appear inside a value list.
				if (option.Properties.OptionType == OptionType.BaseRoot)
				{
					tractOptions.Add(newOption);
				}
				else
				{
					if (!elevationInfo.ContainsKey(option.Properties.ElevationID))
						elevationInfo[option.Properties.ElevationID] = new List<ITractOptionData>();
					elevationInfo[option.Properties.ElevationID].Add(newOption);
				}
			}

			// we have a dictionary of ITractOptionData, each of which has child options that need to be added too.
			var result = new Dictionary<ITractOptionData, IList<ITractOptionData>>();
			foreach (var tractOption in tractOptions)
			{
				result[tractOption] = (elevationInfo.ContainsKey(tractOption.Id)) ? elevationInfo[tractOption.Id] : new List<ITractOptionData>();
			}

			return result;
		}

		/// <summary>
		/// Opens the file twice: once in tract mode for the truss design lookup, and once as a
		/// services portal. On the portal it activates the option and copies the first option group
		/// into the grouping container. The creation args come from the instance field, and the
		/// portal is closed after the model is built.
		/// </summary>
		public IFramingModel CreateFramingModelForSpecificOption(string fileName, Guid optionID)
		{
			var trussLookup = OpenJobForTract(fileName, null, null, out IDictionary<Guid, ITruss> trussDesignLookup, out IEnumerable<string> availableOptions);

			var jobPortal = OpenJobForSiteSpecificOptions(fileName);
			jobPortal.ActivateOption(optionID);
			var optionGroup = jobPortal.Job.OptionGroupCollection.OptionGroups.FirstOrDefault();
			jobPortal.Job.TrussGroupingContainer.CopyFromOptionGroup(optionGroup);

			var creationInfo = new FramingModelCreationInfo
			{
				Job = jobPortal.Job,
				TrussDesignLookup = trussDesignLookup,
				BrokenRules = new List<BrokenRule>(),
				CreationArgs = this._modelCreationArgs,
				OptionGroup = optionGroup,
				JobPortal = jobPortal,
			};
			creationInfo.CreationArgs.SectionsToCreate &= ~(FramingModelSections.SnapXmlFiles);  // Can't read xml files unless we bring in some dependencies that are in a different repo. That would be bad.

			// The display and printer units are set from the job's input units before the model is
			// built.
			Daldaren.Shared.Units.SetDisplayUnits(creationInfo.Job.DisplayUnitsUsedForInput);
			Daldaren.Shared.Units.SetPrinterUnits(creationInfo.Job.PrintUnitsUsedForInput);

			var framingModel = CreateFramingModel(creationInfo);

			CloseJob(jobPortal.AppID, fileName);
			return framingModel;
		}

		/// <summary>
		/// The tract-mode job supplies the truss lookup, the calculators and the option lookup. The
		/// portal supplies the framing models, which are built with default creation args.
		/// </summary>
		public IMultiModelInfo GetElevationsFromOptionsModel(string fileName)
		{
			IList<BrokenRule> brokenRules = new List<BrokenRule>();
			// This is how we get our trusses:
			var job = OpenJobForTract(fileName, null, null, out IDictionary<Guid, ITruss> trussDesignLookup, out IEnumerable<string> availableOptions);

			// this is how we get our framing models:
			var jobPortal = OpenJobForSiteSpecificOptions(fileName);

			IDictionary<string, IFramingModel> framingModels = CreateFramingModelsFromMMDL(jobPortal, trussDesignLookup, brokenRules, new FramingModelCreationArgs());
			IEnumerable<IDynamicPropertyCalculator> dynamicPropertyCalculators = GetDynamicPropertyCalculators(job);

			// get the tract setting lookup:
			var tractOptionLookup = GetOptionsListFromMMDL(job);

			return new MultiModelInfo(framingModels, dynamicPropertyCalculators, brokenRules, tractOptionLookup);
		}

		public void CloseSiteSpecificJob(object jobPortal, string fileName)
		{
			// The direct cast throws InvalidCastException for any other object. Site-specific
			// closing passes true, while CloseJob passes false and quietly ignores other types.
			CloseViaServices(((IJobPortalEx)jobPortal).AppID, fileName, true);
		}

		public void CloseJob(object jobPortal, string fileName)
		{
			if (jobPortal is IJobPortalEx casted)
			{
				CloseViaServices(casted.AppID, fileName, false);
			}
		}

		public void SaveJob(object jobPortal)
		{
			// Any object that is not a portal is ignored without error.
			if (jobPortal is IJobPortalEx casted)
			{
				Daldaren.ServicesFactory.Services().SaveJob(casted);
			}
		}

		/// <summary>
		/// createNew chooses between creating and opening the job. The portal is returned as an
		/// object so that SaveJob or a close method can take it back later.
		/// </summary>
		public object PopulateOptionManagerControl(OptionManagerControl optionManagerControl, string fileName, bool createNew)
		{
			IJobPortalEx jobPortal;

			if (createNew)
			{
				jobPortal = CreateViaServices(fileName);
			}
			else
			{
				jobPortal = OpenViaServices(fileName, false);
			}

			optionManagerControl.OptionsJobData = jobPortal.Managers.ManagerOptions.GetOptionsJobData();
			return jobPortal;
		}

		public IJob OpenJob(string filename, Guid? modelID, bool useOpenJobCache, bool assignEngineeringTrusses = false)
		{
			return OpenJob(filename, modelID, null, useOpenJobCache, assignEngineeringTrusses);
		}

		public IJob OpenJob(string filename, Guid? modelID, Guid? structureId, bool useOpenJobCache, bool assignEngineeringTrusses = false)
		{
			IDictionary<Guid, ITruss> trussLookup = null;
			return OpenJob(filename, modelID, structureId, useOpenJobCache, out trussLookup, assignEngineeringTrusses);
		}

		/// <summary>
		/// A .tmdl extension, checked without regard to case, opens trusses only, and the job style
		/// is taken from the file name. The truss lookup is built before the grouping and package
		/// containers run their post-load cleanup.
		/// </summary>
		private IJob OpenJob(string fileName, Guid? modelId, Guid? structureId, bool useOpenJobCache, out IDictionary<Guid, ITruss> trussLookup, bool assignEngineeringTrusses = false)
		{
			var options = new OpenJobOptions
			{
				UseCacheForJobOpening = useOpenJobCache,
				JobStyle = JobUtils.GetJobStyle(fileName),
				OpenTrussesOnly = false,
			};
			if (modelId.HasValue)
				options.ModelID = modelId.Value;
			if (structureId.HasValue)
				options.StructureId = structureId;
			if (fileName.EndsWith(".tmdl", StringComparison.OrdinalIgnoreCase))
				options.OpenTrussesOnly = true;
			IJob job = JobManager.IntegrationOpenJob(fileName, options);
			trussLookup = GetTrussLookup(job, assignEngineeringTrusses);
			job.TrussGroupingContainer.CleanUpAfterJobLoad();
			job.PackageContainer.CleanUpAfterJobLoad();
			return job;
		}
		private IJob OpenJobForTract(string filePath, Guid? modelId, Guid? structureId, out IDictionary<Guid, ITruss> trussLookup, out IEnumerable<string> availableOptions)
		{
			var job = OpenJob(filePath, modelId, structureId, false, out trussLookup, false);
			// just have to grab the names now:
			availableOptions = job.OptionGroupCollection == null
				? new List<string>()
				: job.OptionGroupCollection.Entities.Select(og => og.EntityName);
			return job;
		}
	}
}
