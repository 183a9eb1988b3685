using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using LormeNix.Reporting.Interfaces.Annotation;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.ContextConversion;
using LormeNix.Structure.Reporting.ContextHandler;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.Context_Symbols;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.LentInProviders;
using LormeNix.Structure.Reporting.UI;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.Refinement.ModelAPI.DataAccessLayer;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager;
using Daldaren.Service_Components;
using Daldaren.Shared;
using Daldaren.Structure.UI.PreDesign.PreDesignV2;
using Daldaren.Structure.UI.Properties;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
	/// <summary>
	/// Specific DataContext provider for instances this software and the LormeNix Structure application.
	/// </summary>
	public class OfsContextManager : BaseContextManager, IContextManagerAdvanced, ICompatibleContextManagerEx, ISupportImpliedContext, IResolvesCommandLineContext
	{
		#region instance variables

		private List<BaseContextConverter> contextConverters;

		private static List<DataSort> sorters;

		private static List<DataFilter> filters;

		private static List<DataContextSymbol> contextSymbols;

		private static NoneObjectContextHandler noneHandler = null;

		#endregion

		#region properties

		public static readonly string ConfigurationDelimiter = "¶";

		/// <summary>
		/// Gets/sets the JobSelector that this instance of the OfsContextManager will use.
		/// </summary>
		public IJobSelector JobSelector { get; set; }

		/// <summary>
		/// The converters are built on first use for each instance, and their order decides which
		/// converter answers first for a destination manager.
		/// </summary>
		private List<BaseContextConverter> ContextConverters
		{
			get
			{
				if(this.contextConverters == null)
				{
					this.contextConverters = new List<BaseContextConverter>();
					this.contextConverters.Add(new ManagementContextConverter());
					this.contextConverters.Add(new APEngineeringContextConverter());
				}
				return this.contextConverters;
			}
		}

		private static NoneObjectContextHandler NoneHandler
		{
			get
			{
				if (noneHandler == null)
				{
					noneHandler = new NoneObjectContextHandler();
				}
				return noneHandler;
			}
		}

		/// <summary>
		/// These shared lists are built once from the registered handlers and then reused by every
		/// instance. The null check has no locking, so first use from two threads could build a list
		/// twice; each is filled before it is published, and one of them is kept.
		/// </summary>
		internal static IEnumerable<DataSort> Sorters
		{
			get
			{
                if (sorters == null)
				{
					var list = new List<DataSort>();
					foreach (ContextHandler.BaseContextHandler contextHandler in OfsDataProviderHelper.ContextHandlers)
					{
						list.AddRange(contextHandler.Sorters);
					}
					sorters = list;
				}
				return sorters;
			}
		}

		internal static IEnumerable<DataFilter> Filters
		{
			get
			{
                if (filters == null)
				{
					var list = new List<DataFilter>();
                    foreach (ContextHandler.BaseContextHandler contextHandler in OfsDataProviderHelper.ContextHandlers)
					{
						list.AddRange(contextHandler.Filters);
					}
					filters = list;
				}
				return filters;
			}
		}

		internal static IEnumerable<DataContextSymbol> ContextSymbols
		{
			get
			{
                if (contextSymbols == null)
				{
                    contextSymbols = new List<DataContextSymbol>() { new JobLocationSymbol() };
				}
				return contextSymbols;
			}
		}

		internal static IEnumerable<ProcessingCommand> ProcessingCommands
		{
			get
			{
				// No local processing commands exist, so only commands from the lent-in providers
				// are registered.
				yield break;
			}
		}

        #endregion

        #region constructor

        public OfsContextManager()
        {
            // The job selector is assigned before population so it is ready for any later
            // selection, and it can be replaced through the property afterwards.
            this.JobSelector = new JobSelector();

            // populate the sorts, filters, traversals, annotations and commands this context manager supports
            PopulateSorts();
            PopulateFilters();
            PopulateTraversalPaths();
            PopulateContextSymbols();
            PopulateProcessingCommands();
        
            // populate the context objects we can support
            PopulateSupportedContextTypes();
            PopulateIncludeFiles();
		}

		#endregion


		/// <summary>
		/// Sets the current context(s) for the context manager to a single context for the entire manager (BaseContextManager).
		/// </summary>
		/// <param name="dataContexts">The contexts that the report wants to use.</param>
		public override void SetCurrentContext(ReadOnlyCollection<DataContextPart> dataContexts)
		{
			base.SetCurrentContext(dataContexts);

            // check-to-see if a job file name have been passed
			DataContextPart jobDataContext = null;
			if (dataContexts != null)
			{
				foreach (DataContextPart dataContextPart in dataContexts)
				{
					if (dataContextPart.ContextType == DataContextType.Job)
					{
						jobDataContext = dataContextPart;
						break;
					}
				}
			}

            // Only the first job-name part is considered, and any others are ignored.
            if (jobDataContext != null )
            {
                if ( jobDataContext.ContextType == DataContextType.Job )
                {
                    string jobFileName = null;
                    Guid? structureID = null;
                    GetStructureInfo(jobDataContext, out jobFileName, out structureID);

                    OfsModelService model;
                    if (OutputServiceBroker.TryFindService(out model))
                    {
                        if (IsOpeningJobRequired(model, jobFileName, structureID))
                        {
                            // Setting the file name on the existing model is meant to set off its
                            // own load. The getter read and the fresh model that follows are kept,
                            // and the name is not set again afterwards, so the same job does not
                            // load a second time.
                            model.OfsFileName = jobFileName;
                            // if we reset the OfsFileName, this causes the job to attempt to load.
                            // since we know the job, we want to remove the current OfsModelService from
                            //  the OutputServiceBroker and create a new one.  We don't want to reset the
                            //  OfsFileName after this because they are the same and we don't want to
                            //  spawn a second loading of this same job.
                            var dummy = model.OfsFileName;

                            model = new OfsModelService(jobFileName);
                            OutputServiceBroker.RegisterService(model);

                            Daldaren.Shared.Units.SetDisplayUnits(model.JobPortal.Job.DisplayUnitsUsedForInput, Units.FormatOptions.None);
                        }
                    }
                    else
                    {
                       model = new OfsModelService(jobFileName);
                        OutputServiceBroker.RegisterService(model);
                    }

					// Application data that the caller already set is kept. Only an empty slot is
					// filled with the loaded job.
					if (jobDataContext.ApplicationData == null)
					{
						jobDataContext.ApplicationData = model.JobPortal.Job;
					}
                }
			}
        }

        /// <summary>
        /// This Method is called from the Output Session to decipher whether
        /// a currently loaded job in LormeNix Structure will suffice or whether a
        /// new job will need to be selected by the end user.
        /// </summary>
        /// <param name="ownerWindow">The window letting the BundleEditor know who its parent is. Used by the ReportCenter to put the
        /// JobSelector in a good place. May be null.</param>
        /// <param name="globalPrimaryContext">The context primarily under consideration, and the context used to find a new job if valid.</param>
        /// <param name="primaryType">The primary context type, this is the only type of item we will consider for our primary context.</param>
        /// <returns></returns>
		public override DataContextPart SelectPrimaryContext(Window ownerWindow, DataContextPart globalPrimaryContext, DataContextType primaryType)
		{
            DataContextPart currentInternalPart = null;
            string jobFileName = null;

            bool forcePrompt = false;   // if we have a part that is attempting to do something in the wrong application, we want to force the selection of a job again
            if (globalPrimaryContext != null)
            {
                // A prompt is forced when the incoming primary part already has the primary type,
                // so the user picks the job again rather than reusing the loaded one.
                forcePrompt = globalPrimaryContext.ContextType == primaryType;
            }

            OfsModelService service = GetJobServices(globalPrimaryContext, ownerWindow, out jobFileName, forcePrompt);

            if(service != null)
            {
                // convert the OFS job file name into a DataContextPart.
                // we need to generate this as we may have had to open a new package
                currentInternalPart = GetPossiblePrimaryContext(primaryType, service);
                // Leftover selections in the job can keep a handler from producing a primary part.
                // Selections are cleared once and the lookup is tried again.
                if (currentInternalPart == null && service.JobPortal.Job.SelectedItems.Count > 0)
                {
                    service.JobPortal.Job.SelectedItems.ClearWithEntityDeselected(service.JobPortal);
                    currentInternalPart = GetPossiblePrimaryContext(primaryType, service);
                }
			}

			return currentInternalPart;
		}

		public override ReadOnlyCollection<DataContextPart> SelectSecondaryContext(Window ownerWindow, DataContextPart globalPrimaryContext, ReadOnlyCollection<DataContextPart> globalSecondaryContexts, DataContextType primaryType, DataContextType secondaryType)
		{
            return GetAssociatedContextParts(globalPrimaryContext, secondaryType, true, false);
        }

		public override ReadOnlyCollection<DataAssociation> GetAssociatedItems(ReadOnlyCollection<DataContextPart> items, TypeAssociation association, DataContextDefinition dataContext)
		{
			// grab the associated items, create the DataAssociation and send the association back
			List<DataAssociation> results = new List<DataAssociation>();

			foreach (DataContextPart parentContextPart in items)
			{
				ReadOnlyCollection<DataContextPart> foundSecondaryParts = GetAssociatedContextParts(parentContextPart, association.End2, false, false);
				foreach (DataContextPart foundPart in foundSecondaryParts)
				{
					results.Add(new DataAssociation(parentContextPart, foundPart));
				}
			}

			return results.AsReadOnly();
		}

		#region initialization methods

        private void PopulateSupportedContextTypes()
        {
            var supportedTypes = new List<DataContextType>();

            foreach (var contextHandler in OfsDataProviderHelper.ContextHandlers)
            {
                supportedTypes.Add(contextHandler.HandledType);
            }

            PopulateSupportedContextTypes(supportedTypes);
        }

        private void PopulateTraversalPaths()
        {
            List<DataTraversalPath> dataContexts = new List<DataTraversalPath>();

            foreach (var contextHandler in OfsDataProviderHelper.ContextHandlers)
            {
                dataContexts.AddRange(contextHandler.TraversalPaths);
            }

            PopulateDataTraversalPaths(dataContexts);
        }

        private void PopulateFilters()
        {
            // The helper's filters are copied into a new list before the lent-in filters are
            // appended, so the shared cached list is not changed.
            var filterList = new List<DataFilter>(Filters);
            filterList.AddRange(LentInProviderHelper.Filters);

			// IEnumerable will cause the filters to populate to 0 so we have to cast it to a list first

			base.PopulateFilters(filterList);
        }

        private void PopulateSorts()
        {
			List<DataSort> sorts = new List<DataSort>();
			sorts.AddRange(Sorters);
			sorts.AddRange(LentInProviderHelper.Sorters);

            // IEnumerable will cause the sorts to populate to 0 so we have to cast it to a list first
            base.PopulateSorts(sorts);
		}

		private void PopulateIncludeFiles()
		{
			List<IncludeFileDefinition> includes = new List<IncludeFileDefinition>();

			includes.Add(new StructureLayoutSheetIncludeFile(null));
			base.PopulateIncludeFiles(includes);
		}

		private void PopulateProcessingCommands()
		{
            var commands = new List<ProcessingCommand>(ProcessingCommands);

            commands.AddRange(LentInProviderHelper.ProcessCommands);

			base.PopulateProcessingCommands(commands);
		}

		private void PopulateContextSymbols()
		{
			var symbols = new List<DataContextSymbol>(ContextSymbols);
			symbols.AddRange(LentInProviderHelper.ContextSymbols);
			base.PopulateContextSymbols(symbols);
		}

		#endregion

		#region Implementation methods

		/// <summary>
		/// This method was created to allow us to partition out the job selecting logic, so we could provide are task and
		/// report bundles with functionality without reusing the same code, that way they could make changes to this section
		/// of code in accordance with their needs.
		/// </summary>
		/// <param name="existingPart">The primary contet part.</param>
		/// <param name="ownerWindow">The window letting the BundleEditor know who its parent is. Used by the ReportCenter to put the
		/// JobSelector in a good place. May be null.</param>
		/// <param name="jobFileName">The file name of the job that was found or selected.</param>
		/// <param name="forcePrompt">Whether or not to force a prompt of the dialog. If this option is set to true and the package
		/// is null, then null will be returned.</param>
		private OfsModelService GetJobServices( DataContextPart existingPart, Window ownerWindow, out string jobFileName, bool forcePrompt = false )
		{
            // Without a registered service a job must always be chosen. With one, the job is
            // prompted for only when the existing model can't serve this part.
            bool shouldLoadJob = true;
            jobFileName = null;
            OfsModelService service = null;
            // get the current DataContextPart
            if (OutputServiceBroker.TryFindService(out service))
            {
                // only need the job file name, that's it.
                GetStructureInfo(existingPart, out jobFileName, out Guid? structureID);

                shouldLoadJob = IsOpeningJobRequired(service, jobFileName, structureID);
            }

            // forcePrompt opens the selector even when the loaded job would do. The found file
            // name is passed to it as the starting choice.
            if (shouldLoadJob || forcePrompt)
            {
                jobFileName = JobSelector.Select(ownerWindow, jobFileName);
                // If the selector is cancelled, the method returns null before anything is
                // registered, so the current service stays in place.
                if (jobFileName == null)
                {
                    return null;
                }

                service = new OfsModelService(jobFileName);
                OutputServiceBroker.RegisterService(service);

                // Display units follow the newly loaded job's input units, so values are formatted
                // to match the job just loaded.
                Daldaren.Shared.Units.SetDisplayUnits(service.JobPortal.Job.DisplayUnitsUsedForInput, Units.FormatOptions.None);
            }


            return service;
        }

        /// <summary>
        /// Both outputs stay null for a null part. Application data is tried as an entity, then a
        /// job, then structure data. If none match, the raw ContextValue is taken as the file name
        /// and no structure ID is set.
        /// </summary>
        private static void GetStructureInfo(DataContextPart part, out string jobFileName, out Guid? structureID)
		{
			jobFileName = null;
            structureID = null;
			if (part != null)
			{
				if (part.ApplicationData is IEntity)
				{
					// An entity is resolved through its containing job, so the path and structure
					// ID are the job's, not the entity's.
					jobFileName = (part.ApplicationData as IEntity).ContainingJob.FullPath;
					structureID = (part.ApplicationData as IEntity).ContainingJob.StructureId;
				}
				else if (part.ApplicationData is IJob)
				{
					jobFileName = (part.ApplicationData as IJob).FullPath;
					structureID = (part.ApplicationData as IJob).StructureId;
				}
				else if (part.ApplicationData is LormeNix.Reporting.Interfaces.IStructureApplicationData)
				{
					jobFileName = (part.ApplicationData as LormeNix.Reporting.Interfaces.IStructureApplicationData).MMDLPath;
					structureID = (part.ApplicationData as LormeNix.Reporting.Interfaces.IStructureApplicationData).StructureID;
				}
				else
				{
					jobFileName = part.ContextValue;
				}
			}
        }

        private DataContextPart GetPossiblePrimaryContext(DataContextType defaultPrimaryType, OfsModelService service)
        {
            foreach (ContextHandler.BaseContextHandler contextHandle in OfsDataProviderHelper.ContextHandlers)
            {
                if (contextHandle.HandledType == defaultPrimaryType)
                {
                    return contextHandle.GetPrimaryContextPart(service.JobPortal.Job);
                }
            }

            return null;
        }

        /// <summary>
        /// This method was created to allow us to take a given DataContextPart, typically because
        /// a different data provider handled it, an look for the same parts that we are dealing with from Structure.
        /// Because, we handle the root parts from the user selected job and most of the job it's self we give a special
        /// case and handle the rest of the job as a child of the selected the job.
        /// </summary>
        /// <param name="parentContextPart">The context part off of which we are basing
        /// the new associations.</param>
        /// <param name="typeToRetrieve">The type of associated parts to detect, if any.</param>
        /// <param name="calledFromSecondary">Whether the call comes from the secondary context selection.</param>
        /// <param name="onlyAllowSelected">Whether or not we want to grab all the parts associated with the last selected
        /// part we have or if we should search through all of the available parts to get to every single part.</param>
        /// <returns>A ReadOnlyCollection parts that are associated with the parent part given.</returns>
        internal static ReadOnlyCollection<DataContextPart> GetAssociatedContextParts(DataContextPart parentContextPart, DataContextType typeToRetrieve, bool calledFromSecondary, bool onlyAllowSelected)
        {
            IEnumerable<DataContextPart> associatedInternalParts = Enumerable.Empty<DataContextPart>();

            // Parts that came from another provider are answered by that provider first. When it
            // responds, local handlers are not consulted at all.
            if (GetOtherAppSelectedParts(new DataContextPart[] { parentContextPart }, new DataContextType[] { typeToRetrieve }, out associatedInternalParts))
            {
                return new List<DataContextPart>(associatedInternalParts).AsReadOnly();
            }

            // If conversion produced nothing, the original part is searched as it stands, which is
            // how parts already owned by this manager reach the handlers.
            if (!ChangeExternalPartsToInternal(new DataContextPart[] { parentContextPart }, out associatedInternalParts))
            {
                associatedInternalParts = new DataContextPart[] { parentContextPart };
            }

            List<object> foundItems = new List<object>();
            foreach (DataContextPart curContextPart in associatedInternalParts)
            {
                // Null-typed placeholders, such as parts whose job couldn't be opened, contribute
                // no items.
                if (curContextPart.ContextType != DataContextType.Null)
                {
                    // NoneObject data goes to the shared none handler whatever the part's context
                    // type, because no type-specific handler would match it.
                    if( curContextPart.ApplicationData is NoneObject )
                    {
                        foundItems.AddRange(NoneHandler.GetAssociatedItems(curContextPart.ApplicationData, typeToRetrieve, onlyAllowSelected));

                    }
                    else
                    {
                        // Only the first handler whose HandledType matches is used. A part whose
                        // type has no handler adds nothing.
                        foreach (ContextHandler.BaseContextHandler contextHandle in OfsDataProviderHelper.ContextHandlers)
                        {
                            if (contextHandle.HandledType == curContextPart.ContextType)
                            {
                                foundItems.AddRange(contextHandle.GetAssociatedItems(curContextPart.ApplicationData, typeToRetrieve, onlyAllowSelected));
                                break;
                            }
                        }
                    }
                    
                }
            }

            List<DataContextPart> foundParts = new List<DataContextPart>();
            // The extra secondary selection runs only for BC Framer licenses and only on the
            // secondary-context path, and it replaces the found list with whatever the handler
            // returns.
            if (SecurityChecker.IsMiveLor && calledFromSecondary == true)
            {
                foreach (ContextHandler.BaseContextHandler contextHandle in OfsDataProviderHelper.ContextHandlers)
                {
                    if (contextHandle.HandledType == typeToRetrieve)
                    {
                        foundItems = contextHandle.SelectSecondarys(foundItems, typeToRetrieve);
                        break;
                    }
                }
            }

            foundParts.AddRange(CreateContextPartsFromFoundItems(foundItems, typeToRetrieve, parentContextPart));

            return foundParts.AsReadOnly();
        }

        /// <summary>
        /// Each found item is wrapped as a part of the requested type under the given parent. Items
        /// that are not jobs, entities or MF unit wrappers get Guid.Empty as their ID.
        /// </summary>
        internal static List<DataContextPart> CreateContextPartsFromFoundItems(List<object> foundItems, DataContextType typeToRetrieve, DataContextPart parentContextPart)
        {
            List<DataContextPart> foundParts = new List<DataContextPart>();
            foreach (object foundItem in foundItems)
            {
                Guid foundId = Guid.Empty;

                // make sure we have the correct object with the ID. Some objects that we're using are different that the ID we need.
                object foundObject = foundItem;

                if( foundItem is IJob )
                {
                    foundId = (foundItem as IJob).ID;
                }
                else if( foundItem is IEntity )
                {
                    foundId = (foundItem as IEntity).ID;
                }
                else if( foundItem is MultiFamilyUnitContextHandler.MFUnitContextWrapper )
                {
                    // The wrapper carries both the object to report on and the ID to use, so the
                    // part stores the unwrapped object in place of the wrapper itself.
                    MultiFamilyUnitContextHandler.MFUnitContextWrapper wrapper = (MultiFamilyUnitContextHandler.MFUnitContextWrapper)foundItem;

                    foundId = wrapper._currentObjID;
                    foundObject = wrapper._currentObj;
                }

                foundParts.Add(OfsDataProviderHelper.CreateContextPart(typeToRetrieve, foundObject, foundId, null, parentContextPart));
            }

            return foundParts;
        }

		internal static bool GetOtherAppSelectedParts(IEnumerable<DataContextPart> partsBeingLookedAt, IEnumerable<DataContextType> typesToGet, out IEnumerable<DataContextPart> partsToUse)
		{
			// Only the first part decides whether the whole batch is treated as coming from
			// another provider, and its ContextManagerResolvedFrom is used for the timing label.
			if( partsBeingLookedAt.Any() == true
                && typesToGet.Any() == true
				&& PartFromAnotherDataProvider(partsBeingLookedAt.First()) == true)
			{
				using (OfsOutputDataProvider.CreateTimingMessage("Trying to get parts from " + partsBeingLookedAt.First().ContextManagerResolvedFrom + ": " + string.Join(", ", partsBeingLookedAt.Select(a => a.ContextType.ToString() + " - " + a.ContextValue))))
				{
					if (DataProviderHelper.TryGetSubsetOfItemsFromCompatibleContextManager(partsBeingLookedAt, typesToGet, out partsToUse) == true)
					{
						if (partsToUse.Any() == true)
						{
							//try to make them into IEntities
							var job = GetJobPortalFromContextPart(partsToUse.First())?.Job;

							// The boolean result is ignored. When nothing converts, partsToUse
							// becomes an empty list, yet the method still returns true, so the
							// caller does not fall back to its own lookup.
							OfsContextManager.ChangeExternalPartsToInternal(partsToUse, out partsToUse);

                            if( job != null )
                            {
                                if (partsToUse.Any(part => part.ContextType == DataContextType.Truss))
                                {
                                    partsToUse = OfsContextManager.ProcessTrussContextParts(partsToUse, job);
                                }
                            }
						}
						// This reports true whenever the compatible manager answered, even with an
						// empty set. The caller then returns that set as it is.
						return true;
					}
				}
			}

			// On any failure the out value is an empty array, never null.
			partsToUse = new DataContextPart[0];
			return false;
		}

		internal static bool PartFromAnotherDataProvider(DataContextPart partToCheck)
		{
			// A part with no ContextManagerResolvedFrom is treated as local. The match on the
			// manager name ignores case and is a substring test, so any resolver name that
			// contains this class's name counts as local.
			return string.IsNullOrEmpty(partToCheck.ContextManagerResolvedFrom) == false 
                && partToCheck.ContextManagerResolvedFrom.ToLower().Contains("ofscontextmanager") == false;
		}

		public static bool ChangeExternalPartsToInternal(IEnumerable<DataContextPart> partsFromAnotherProvider, out IEnumerable<DataContextPart> usableParts)
		{
			List<DataContextPart> convertedParts = new List<DataContextPart>();
			using (OfsOutputDataProvider.CreateTimingMessage("Converting from external parts to internal parts."))
			{
				if (partsFromAnotherProvider != null && partsFromAnotherProvider.Any() == true)
				{
					var walls = new Dictionary<IJobPortalEx, List<IEntity>>();

					foreach (DataContextPart curPartToCheck in partsFromAnotherProvider)
					{
						if (PartFromAnotherDataProvider(curPartToCheck) == true)
						{
                            IJobPortalEx curPortal = null;

                            curPortal = GetJobPortalFromContextPart(curPartToCheck);

                            using (OfsOutputDataProvider.CreateTimingMessage("Finding internal Structure part from data. Type: " + curPartToCheck.ContextType.ToString()))
							{
								if (curPortal != null)
								{
									object foundEntity = null;
									Guid entityID = Guid.Empty;
									if (curPartToCheck.ContextType == DataContextType.Job)
									{
										foundEntity = curPortal.Job;
										entityID = curPortal.Job.ID;
									}
									else if (curPartToCheck.ApplicationData is LormeNix.Reporting.Interfaces.IStructureItemApplicationData)
									{
										Guid itemID = (curPartToCheck.ApplicationData as LormeNix.Reporting.Interfaces.IStructureItemApplicationData).ItemID;

										// needed to make walls work for the Single Wall Report
										IEntity originalEntity = null;
										if (curPartToCheck.ContextType == DataContextType.Wall)
										{
											// The wall map holds each wall plus the entities
											// inside it, so an ID that points at a wall component
											// resolves here as well as an ID for the wall itself.
											originalEntity = FindWallComponent(walls, curPortal, itemID);
										}

										// if the old doesn't exist, go try to find it anyway
										if (originalEntity == null)
										{
											// This is the general fallback. It is also used for
											// wall parts whose ID is not among the cached walls
											// and their internal entities.
											originalEntity = curPortal.Job.FindChildEntity(itemID, true);
										}
										
										if (originalEntity != null)
										{
											foundEntity = originalEntity;
											entityID = originalEntity.ID;
										}
									}

									if (foundEntity != null)
									{
										DataContextPart newPart = OfsDataProviderHelper.CreateContextPart(curPartToCheck.ContextType, foundEntity, entityID, null, curPartToCheck);
										// A part counts only when its application data fits the
										// handler's TypeSupported. Otherwise the entity may be a
										// container, and its children are tried one by one under
										// the same context type.
										if (IsPartValidForType(newPart) == true)
										{
											convertedParts.Add(newPart);
										}
										else
										{
											if (newPart.ApplicationData is IEntityContainer)
											{
												foreach (IEntity entity in (newPart.ApplicationData as IEntityContainer).Entities)
												{
													DataContextPart moreNewPart = OfsDataProviderHelper.CreateContextPart(curPartToCheck.ContextType, entity, entity.ID, null, curPartToCheck);
													if (IsPartValidForType(moreNewPart) == true)
													{
														convertedParts.Add(moreNewPart);
													}
												}
											}
										}
									}
								}
								else
								{
									// A part whose job file can't be found or opened still yields
									// a Null-typed part, so the method returns true and callers
									// get a placeholder rather than the original external part.
									convertedParts.Add(OfsDataProviderHelper.CreateContextPart(DataContextType.Null, null, Guid.Empty, null, curPartToCheck));
								}
							}
						}
					}
				}
			}

			// The out value is always a list, never null, even when nothing was converted.
			usableParts = convertedParts;
			return convertedParts.Count > 0;
		}

        private static IJobPortalEx GetJobPortalFromContextPart( DataContextPart curPart )
        {
            if( curPart.ApplicationData is LormeNix.Reporting.Interfaces.IStructureApplicationData )
            {
                LormeNix.Reporting.Interfaces.IStructureApplicationData appData = curPart.ApplicationData as LormeNix.Reporting.Interfaces.IStructureApplicationData;
                if (string.IsNullOrEmpty(appData.MMDLPath) == false && System.IO.File.Exists(appData.MMDLPath) == true)
                {
                    // Any failure while loading or reading the job is swallowed, and the part is
                    // then treated as having no portal.
                    try
                    {
                        bool shouldLoadJob = true;
                        OfsModelService service = null;
                        // get the current DataContextPart
                        if (OutputServiceBroker.TryFindService(out service))
                        {
                            shouldLoadJob = IsOpeningJobRequired(service, appData.MMDLPath, appData.StructureID);
                        }

                        if (shouldLoadJob)
                        {
                            service = new OfsModelService(appData.MMDLPath);
                            // The structure ID is set right after construction so that a later
                            // IsOpeningJobRequired call compares against the ID this part asked
                            // for.
                            service.StructureID = appData.StructureID;
                            OutputServiceBroker.RegisterService(service);

                            Daldaren.Shared.Units.SetDisplayUnits(service.JobPortal.Job.DisplayUnitsUsedForInput, Units.FormatOptions.None);
                        }

                        return service.JobPortal;
                    }
                    catch
                    {
                        return null;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// This Method is, in part, responsible for aggregating both data sources when trusses are being used. It will look at all of the
        /// truss entities that we have currently from both data sources and insure that our internal trusses are in the internal list
        /// for converted trusses.
        /// The idea behind this method is to take the Structure trusses and then go find their equivalent in the converted truss list.
        /// This allows us to maintain the same behaviors (the data sources agreeing with each other) that we expect from the current
        /// Solid Assembly selections within LormeNix Structure.
        /// </summary>
        /// <param name="contextParts">The current context parts that we are handling - these will be the parts we want the returned
        /// contexts to agree with.</param>
        /// <param name="job">The current job that we are working on, we need this because we aren't guarenteeing
        /// that the same instance of a truss that we converted for the report is the same truss instance that we can
        /// find in the Solid Assebmly.</param>
        /// <returns>A list of context parts with the trusses converted, if any.</returns>
        private static List<DataContextPart> ProcessTrussContextParts(IEnumerable<DataContextPart> contextParts, IJob job)
        {           
            List<object> foundItems = new List<object>();

            // This assumes a job-name handler is registered. Without one, FirstOrDefault returns
            // null and the next line throws.
            BaseContextHandler newHandler = OfsDataProviderHelper.ContextHandlers.FirstOrDefault(handler => handler.HandledType == DataContextType.Job);
            foundItems.AddRange( newHandler.GetAssociatedItems( job, DataContextType.Truss, false ) );

            // contextParts.First() throws on an empty sequence. The only caller reaches here after
            // checking that a truss part exists.
            List<DataContextPart> foundParts = CreateContextPartsFromFoundItems(foundItems, DataContextType.Truss, contextParts.First()?.Parent);

            // make sure all of the found parts look towards the same CADListener/storage container
            foreach( DataContextPart part in foundParts )
            {
                IEntity trussEntity = part.ApplicationData as IEntity;
                // Matching is by EntityName rather than by instance or ID, since the converted
                // trusses and the job's trusses may be different objects. A found truss with no
                // match falls back to the first part's parent.
                DataContextPart parentTruss = contextParts.FirstOrDefault(part2 =>
                                                                          {
                                                                              IEntity thisEntity = part2.ApplicationData as IEntity;
                                                                              // trussEntity comes from an "as" cast. If a found
                                                                              // item were not an IEntity, this call would throw.
                                                                              return thisEntity != null && thisEntity.EntityName.Equals(trussEntity.EntityName);
                                                                          });
                part.Parent = parentTruss == null ? contextParts.First()?.Parent : parentTruss.Parent;
            }

            // The copy keeps the original order. Each replaced truss part is removed, and its
            // substitutes are appended at the end.
            List<DataContextPart> results = new List<DataContextPart>(contextParts);

            // lastly, we want to convert those truss DataContextParts to new trusses that are contained within the Structure data we found.
            foreach( DataContextPart part in contextParts)
            {
                if( part.ContextType == DataContextType.Truss)
                {
                    List<DataContextPart> foundTrusses = GetTrussPartsFromListOfParts(part, foundParts);
                    if(foundTrusses.Any())
                    {
                        // we found some trusses we can substitute out the old data part for
                        results.Remove(part);

                        results.AddRange(foundTrusses);
                    }
                }
            }

            return results;
        }

        private static List<DataContextPart> GetTrussPartsFromListOfParts(DataContextPart trussPart, List<DataContextPart> partsToSearch)
        {
            List<DataContextPart> foundParts = new List<DataContextPart>();
            if (trussPart.ContextType == DataContextType.Truss)
            {
                IEntity entityToFind = trussPart.ApplicationData as IEntity;
                if( entityToFind != null )
                {
                    foreach( DataContextPart part in partsToSearch )
                    {
                        IEntity entity = part.ApplicationData as IEntity;
                        if( entity != null && entityToFind.EntityName.Equals(entity.EntityName))
                        {
                            foundParts.Add(part);
                        }
                    }
                }
            }

            return foundParts;
        }

        /// <summary>
        /// The checks run in order, and the first one that fires means load. A dynamic service
        /// always reloads. A different non-empty file name reloads. A missing portal reloads. A
        /// different structure ID reloads, where null and non-null count as different.
        /// </summary>
        private static bool IsOpeningJobRequired(OfsModelService service, string mmdlPath, Guid? structureID)
        {
            bool shouldLoadJob = false;

            if (service.IsDynamic)
            {
                shouldLoadJob = true;
            }
            else if (!string.IsNullOrEmpty(service.OfsFileName) && service.OfsFileName != mmdlPath)
            {
                shouldLoadJob = true;
            }
            else if (service.JobPortal == null)
            {
                shouldLoadJob = true;
            }
            else if (service.JobPortal.Job.StructureId != structureID
                || (structureID == null && service.JobPortal.Job.StructureId != null))
            {
                shouldLoadJob = true;
            }
            else if (string.IsNullOrEmpty(service.OfsFileName))
            {
                // check by job path instead
                if (service.JobPortal.Job.FullPath != mmdlPath)
                {
                    shouldLoadJob = true;
                }
                else
                {
                    service.OfsFileName = mmdlPath;
                }
            }

            return shouldLoadJob;
        }

        /// <summary>
        /// The first call for a portal caches every wall in the job, searched recursively, along
        /// with each wall's direct internal entities. Later calls only search that cached list.
        /// </summary>
        private static IEntity FindWallComponent(Dictionary<IJobPortalEx, List<IEntity>> wallsAndComponents,
            IJobPortalEx portal, Guid itemID)
        {
            if (wallsAndComponents.ContainsKey(portal) == false)
            {
                var comps = new List<IEntity>();

                var walls = portal.Job.GetAllEntitiesOfType(typeof (IWoodWall), true);
                foreach (IWoodWall wall in walls)
                {
                    comps.Add(wall);
                    comps.AddRange(
                        wall.InternalEntities.GetAllEntitiesOfType(typeof (IEntity), false));
                }

                wallsAndComponents.Add(portal, comps);
            }

            return
                wallsAndComponents[portal].FirstOrDefault(
                    entity => entity.ID == itemID);
        }

        private static bool IsPartValidForType( DataContextPart partChecking )
        {
            foreach (ContextHandler.BaseContextHandler contextHandler in OfsDataProviderHelper.ContextHandlers)
            {
                if (contextHandler.HandledType == partChecking.ContextType)
                {
                    // This throws if ApplicationData is null. Callers only pass parts built from a
                    // non-null entity.
                    return contextHandler.TypeSupported.IsAssignableFrom(partChecking.ApplicationData.GetType());
                }
            }

            return false;
        }

        /// <summary>
        /// Each allowed type is tried when the default type yields nothing. A job-name match is
        /// kept only as a fallback and the search goes on, so a more specific allowed type wins
        /// over the job.
        /// </summary>
        public DataContextPart SelectPrimaryContext(Window ownerWindow, DataContextPart currentPrimaryContext, DataContextType defaultPrimaryType, IList<DataContextType> allowedPrimaryTypes)
        {
            DataContextPart currentInternalPart = null;
            DataContextPart secondaryPart = null;
            string jobFileName = null;

            bool forcePrompt = false;   // if we have a part that is attempting to do something in the wrong application, we want to force the selection of a job again
            if (currentPrimaryContext != null)
            {
                forcePrompt = (currentPrimaryContext.ContextType == defaultPrimaryType ||
                    allowedPrimaryTypes.Contains(currentPrimaryContext.ContextType));
            }

            OfsModelService service = GetJobServices(currentPrimaryContext, ownerWindow, out jobFileName, forcePrompt);

            if(service != null)
            {
                // convert the OFS job file name into a DataContextPart.
                // we need to generate this as we may have had to open a new package
                currentInternalPart = GetPossiblePrimaryContext(defaultPrimaryType, service);
                if(currentInternalPart == null)
                {
                    // not all managers can produce results from all data contexts - we need to first try the one in allowedPrimaryTypes
                    // a job part is only kept as a fallback in case no other allowed type produces a part

                    foreach (var contextType in allowedPrimaryTypes)
                    {
                        currentInternalPart = GetPossiblePrimaryContext(contextType, service);
                        if (currentInternalPart != null)
                        {
                            if( contextType != DataContextType.Job )
                            {
                                break;
                            }

                            secondaryPart = currentInternalPart;
                        }
                    }
                    // If the last allowed type found nothing, the loop result is null, so the kept
                    // job part is used. Clearing selections is tried only when no allowed type
                    // produced a part.
                    if(currentInternalPart == null )
                    {
                        if(secondaryPart != null)
                        {
                            currentInternalPart = secondaryPart;
                        }
                        else
                        {
                            if (service.JobPortal.Job.SelectedItems.Count > 0)
                            {
                                service.JobPortal.Job.SelectedItems.ClearWithEntityDeselected(service.JobPortal);
                                currentInternalPart = GetPossiblePrimaryContext(defaultPrimaryType, service);
                            }
                        }
                    }
                }
            }

            return currentInternalPart;
        }

        /// <summary>
        /// Only the first converter that claims the destination manager is asked. When it refuses,
        /// the search stops and no later converter is tried.
        /// </summary>
        public bool CanCreateCompatibleContextType(DataContextType originalContextType, DataContextType desiredContextType, IEnumerable<DataContextType> allowedContextTypes, string destinationContextManagerTypeName, out DataContextType compatibleContextType)
        {
            foreach (BaseContextConverter contextConverter in ContextConverters)
            {
                if (contextConverter.IsDestinationConverter(destinationContextManagerTypeName))
                {
                    if (contextConverter.CanConvertContextPart(originalContextType, desiredContextType, allowedContextTypes, out compatibleContextType) == false)
                    {
                        break;
                    }
                    return true;
                }
            }

            compatibleContextType = DataContextType.Null;
            return false;
        }

        public bool CanCreateCompatibleSecondaryContextType(DataContextType originalContextType,
                                                            DataContextType convertedPrimaryContextType,
                                                            DataContextType desiredContextType,
                                                            string destinationContextManagerTypeName)
        {
            foreach (BaseContextConverter contextConverter in ContextConverters)
            {
                // check for close enough strings, some assemblies contain their customer names and are version specific
                // so we are checking ignoring those elements.
                if (contextConverter.IsDestinationConverter(destinationContextManagerTypeName))
                {
                    if (contextConverter.CanConvertContextPart(originalContextType, desiredContextType) == false)
                    {
                        break;
                    }
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// The original part is swapped for its internal form when it can be converted, and only
        /// the first converted part is kept.
        /// </summary>
        public bool CanCreateCompatibleContextPart(DataContextPart originalContextPart, DataContextType desiredContextType, IEnumerable<DataContextType> allowedContextTypes, string destinationContextManagerTypeName, out DataContextType compatibleContextType)
        {
            IEnumerable<DataContextPart> convertedParts = null;
            if (OfsContextManager.ChangeExternalPartsToInternal(new DataContextPart[] { originalContextPart }, out convertedParts))
            {
                originalContextPart = convertedParts.First();
            }

            foreach (BaseContextConverter contextConverter in ContextConverters)
            {
                if (contextConverter.IsDestinationConverter(destinationContextManagerTypeName))
                {
                    if (contextConverter.CanConvertContextPart(originalContextPart.ContextType, desiredContextType, allowedContextTypes, out compatibleContextType) == false)
                    {
                        break;
                    }
                    return true;
                }
            }

            compatibleContextType = DataContextType.Null;

            return false;
        }

        public bool CanCreateCompatibleSecondaryContextParts(IEnumerable<DataContextPart> originalContextParts, DataContextPart convertedPrimaryContextPart, DataContextType desiredContextType, string destinationContextManagerTypeName)
        {
            // An empty set can't be converted. Past this check, First() is safe, because a
            // successful conversion always yields at least one part.
            if (originalContextParts.Any() == false)
            {
                return false;
            }

            IEnumerable<DataContextPart> convertedParts = null;
            if (OfsContextManager.ChangeExternalPartsToInternal(originalContextParts, out convertedParts))
            {
                originalContextParts = convertedParts;
            }

            // The type of the first part stands for the whole set.
            DataContextType originalContextType = originalContextParts.First().ContextType;

            foreach (BaseContextConverter contextConverter in ContextConverters)
            {
                if (contextConverter.IsDestinationConverter(destinationContextManagerTypeName))
                {
                    if (contextConverter.CanConvertContextPart(originalContextType, desiredContextType) == false)
                    {
                        break;
                    }
                    return true;
                }
            }

            return false;
        }

        public bool TryCreateCompatibleContextPart(DataContextPart originalContextPart, DataContextType desiredContextType, IEnumerable<DataContextType> allowedContextTypes, string destinationContextManagerTypeName, out DataContextPart compatibleContextPart)
        {
            IEnumerable<DataContextPart> convertedParts = null;
            if (OfsContextManager.ChangeExternalPartsToInternal(new DataContextPart[] { originalContextPart }, out convertedParts))
            {
                originalContextPart = convertedParts.First();
            }

            foreach (BaseContextConverter contextConverter in ContextConverters)
            {
                if (contextConverter.IsDestinationConverter(destinationContextManagerTypeName))
                {
                    IEnumerable<DataContextPart> compatibleParts = null;
                    if (contextConverter.TryCreateCompatiblePart(originalContextPart, desiredContextType, allowedContextTypes, out compatibleParts) == false)
                    {
                        break;
                    }
                    // This assumes a converter that reports success returns at least one part.
                    compatibleContextPart = compatibleParts.First();

                    return true;
                }
            }

            // On failure the out part is a Null-typed placeholder, not null.
            compatibleContextPart = OfsDataProviderHelper.CreateContextPart(DataContextType.Null, null, Guid.Empty, null, null);

            return false;
        }

        public bool TryCreateCompatibleSecondaryContextParts(IEnumerable<DataContextPart> originalContextParts,
                                                             DataContextPart convertedPrimaryContextPart,
                                                             DataContextType desiredContextType, string destinationContextManagerTypeName, out IEnumerable<DataContextPart> compatibleContextParts)
        {
            IEnumerable<DataContextPart> convertedParts = null;
            if (OfsContextManager.ChangeExternalPartsToInternal(originalContextParts, out convertedParts))
            {
                originalContextParts = convertedParts;
            }

            BaseContextConverter currentConverter = null;

            foreach (BaseContextConverter contextConverter in ContextConverters)
            {
                if (contextConverter.IsDestinationConverter(destinationContextManagerTypeName))
                {
                    currentConverter = contextConverter;
                    break;
                }
            }

            if (currentConverter != null)
            {
                List<DataContextPart> newParts = new List<DataContextPart>();
                foreach (DataContextPart part in originalContextParts)
                {
                    IEnumerable<DataContextPart> compatibleParts = null;
                    // Each part is converted with no allowed types. Parts that fail are dropped,
                    // and the call succeeds if any part converted.
                    if (currentConverter.TryCreateCompatiblePart(part, desiredContextType, new DataContextType[0], out compatibleParts) == true)
                    {
                        newParts.AddRange(compatibleParts);
                    }
                }

                compatibleContextParts = newParts;
                return newParts.Count > 0;
            }

            compatibleContextParts = new DataContextPart[0];
            return false;
        }

        #region ILormeNixCompatibleContextManager

        public bool CanCreateEquivalentContextPart(DataContextType foreignContextType, string foreignContextManager)
        {
            foreach (BaseContextConverter contextConverter in ContextConverters)
            {
                if (contextConverter.IsDestinationConverter(foreignContextManager))
                {
                    return contextConverter.CanCreateEquivalentPart(foreignContextType);
                }
            }

            return false;
        }

        /// <summary>
        /// This is lazy: matching converters are looked up only when the result is enumerated.
        /// Unlike the other converter methods, every converter that claims the manager adds its
        /// types.
        /// </summary>
        public IEnumerable<DataContextType> GetEquivalentContextType(DataContextType foreignContextType, string foreignContextManager)
        {
            foreach (BaseContextConverter contextConverter in ContextConverters)
            {
                if (contextConverter.IsDestinationConverter(foreignContextManager))
                {
                    foreach(DataContextType currentType in contextConverter.GetEquivalentType(foreignContextType) )
                    
                    {
                        yield return currentType;
                    }
                }
            }
        }

        #endregion

        #endregion

        #region ISupportImpliedContext Members

        /// <summary>
        /// This is an iterator. Nothing runs, the timing message included, until the caller
        /// enumerates it, and the timing message ends when enumeration finishes or is abandoned.
        /// </summary>
        IEnumerable<DataAssociation> ISupportImpliedContext.GetImpliedContext(IEnumerable<DataContextPartTypeAssociation> partAndAssociationData)
        {
            using (OfsOutputDataProvider.CreateTimingMessage("Getting implied contexts"))
            {
                // Associations are de-duplicated by ContextValue across all parts and types, so
                // two items sharing a ContextValue produce only the first association.
                List<string> foundItems = new List<string>();

                bool onlyAllowSelected = true;
                foreach (DataContextPartTypeAssociation partType in partAndAssociationData)
                {
                    foreach (DataContextPart partBeingChecked in partType.DataParts)
                    {
                        foreach (DataContextPart secondaryPart in OfsContextManager.GetAssociatedContextParts(partBeingChecked, partType.Association.End2, false, onlyAllowSelected))
                        {
                            if(foundItems.Contains(secondaryPart.ContextValue) == false)
                            {
                                foundItems.Add(secondaryPart.ContextValue);
                                yield return new DataAssociation(partBeingChecked, secondaryPart);
                            }
                        }
                    }
                }

                // Unselected items are searched only when the selection-only pass found nothing at
                // all. Any hit in the first pass ends the sequence.
                if(foundItems.Count > 0)
                {
                    yield break;
                }

                onlyAllowSelected = false;

                // no results were found from the selected parts, so we are going to go back and grab everything for all of the items.
                foreach (DataContextPartTypeAssociation partType in partAndAssociationData)
                {
                    foreach (DataContextPart partBeingChecked in partType.DataParts)
                    {
                        foreach (DataContextPart secondaryPart in OfsContextManager.GetAssociatedContextParts(partBeingChecked, partType.Association.End2, false, onlyAllowSelected))
                        {
                            if (foundItems.Contains(secondaryPart.ContextValue) == false)
                            {
                                foundItems.Add(secondaryPart.ContextValue);
                                yield return new DataAssociation(partBeingChecked, secondaryPart);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region IResolvesCommandLineContext Members
		// This interface is what allow reports that do not have the datacontext of a job file do transforms on the data to get one.
        public void ResolveCommandLineContexts(ReadOnlyCollection<DataContextPart> commandLineDataContexts)
        {
            if (commandLineDataContexts != null)
            {
                DataContextPart jobDataContext = null;
                foreach (DataContextPart dataContextPart in commandLineDataContexts)
                {
                    if (dataContextPart.ContextType == DataContextType.Job)
                    {
                        jobDataContext = dataContextPart;
                        break;
                    }
                }

                if (jobDataContext != null)
                {
                    string jobFileName = null;
                    Guid? structureID = null;
                    GetStructureInfo(jobDataContext, out jobFileName, out structureID);

                    OfsModelService model;
                    if (OutputServiceBroker.TryFindService(out model))
                    {
                        if (IsOpeningJobRequired(model, jobFileName, structureID))
                        {
                            // This follows the same reload sequence as SetCurrentContext: set the
                            // name to start the load, read it back, then register a fresh model
                            // without setting the name again.
                            model.OfsFileName = jobFileName;

                            var dummy = model.OfsFileName;

                            model = new OfsModelService(jobFileName);
                            OutputServiceBroker.RegisterService(model);

                            Daldaren.Shared.Units.SetDisplayUnits(model.JobPortal.Job.DisplayUnitsUsedForInput, Units.FormatOptions.None);
                        }
                    }
                    else
                    {
                        model = new OfsModelService(jobFileName);
                        OutputServiceBroker.RegisterService(model);
                    }

					if (jobDataContext.ApplicationData == null)
					{
						jobDataContext.ApplicationData = model.JobPortal.Job;
					}
				}
            }
        }
        #endregion
    }
}
