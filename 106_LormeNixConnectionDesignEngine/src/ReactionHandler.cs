/*
 * Decides whether the stored fixing reactions of one hanger fixing can carry a connection's
 * engineered loads, and records which reaction limits each load. FixingReactionChecks is the entry
 * point: it copies the connection, database, options and connection attributes into fields, then
 * runs one pass per capacity checking mode, and each pass checks the supported side and then the
 * supporting side. For every construct and timber group, candidate reactions come from the
 * database and are filtered by wood group and conditions. Each candidate is then reduced for nails
 * that pierce plates or must be removed, clamped to its maxima and compared with every load.
 * Outcomes go into the failure log and into the fixing's per-mode reaction limit maps, and
 * connector penetration results are cached for the life of the handler.
 */
using System;
using System.Collections.Generic;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.Data;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.ConnectionDesign.Engine.Properties;
using LormeNix.Geometry.Utilities;
using LormeNix.Geometry;
using LormeNix.Pieces.Interfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.EntityType.BusinessManagers;
using System.Linq;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ConnectionDesign.XmlDatabase;
using ConnectionType = LormeNix.ConnectionDesign.Objects.ConnectionType;

namespace LormeNix.ConnectionDesign.Engine
{
	/// <summary>
	/// Every private method reads the five fields below, so FixingReactionChecks has to run before
	/// any of them; a later call on the same instance overwrites the fields, while the penetration
	/// cache further down persists.
	/// </summary>
	internal class ReactionHandler
	{
		#region Private Fields
		/// <summary>
		/// Set from ConditionHandler at the start of each run; GetFixingReactionList uses it to
		/// decide whether reactions carrying an anti-split-plate condition are kept or skipped.
		/// </summary>
		private bool _hasIJoistInConnection;
		/// <summary>
		/// Connection being designed; its construct lists, bearing-enhancer flag, connection type
		/// and critical failure category steer which sides and which rules apply.
		/// </summary>
		private EngineeredConnection _connection;
		/// <summary>
		/// Source of fixing, reaction, connector, member and condition records; its
		/// interpolated-reaction store is cleared at the start of each FixingReactionChecks call.
		/// </summary>
		private HangerDataManager _database;
		/// <summary>
		/// Design options read throughout: design region, logging mode, distance and force
		/// tolerances, fit-only mode and the feature switches for blocking, anti-split plates and
		/// German design.
		/// </summary>
		private HangerDesignOptions _options;
		/// <summary>
		/// Connection-level wall, top-mount and girder-depth values, used by the supported checks,
		/// the German check and the chord depth gate.
		/// </summary>
		private ConnectionAttributeData _connectionAttributes;
		#endregion

        #region Internal Methods
		/// <summary>
		/// Compares the <see cref="HangerFixingReaction">HangerFixingReaction</see> objects on the basis of the DesignPriority property.
		/// </summary>
		/// <param name="reaction1">Fixing Reaction object to compare.</param>
		/// <param name="reaction2">Fixing Reaction object to compare with.</param>
		/// <returns>An integer indicating the result of comparison.</returns>
        internal int CompareByDesignPriority(HangerFixingReaction reaction1, HangerFixingReaction reaction2)
        {
            // The same reference, or a null on either side, compares as equal, so null reactions
            // are never ordered before or after real ones.
            if ((reaction1 != reaction2) && (reaction1 != null) && (reaction2 != null))
            {
                // Lower DesignPriority sorts first; priorities 1 and 3 give a negative result, so
                // the priority-1 reaction comes ahead in an ascending sort.
                return (reaction1.DesignPriority.CompareTo(reaction2.DesignPriority));
            }
            return 0;
        }


		/// <summary>
		/// Checks for any changes for Reaction in the order of Nails, Loading, Connection Method, Member Condition accounting for capacity checking mode.
		/// </summary>
		/// <returns>True if reactions are valid otherwise False.</returns>
		internal bool FixingReactionChecks(EngineeredConnection connection, HangerDataManager database,
										   HangerDesignOptions options, ConnectionAttributeData connectionAttributes, 
										   FixingAttributeData fixingAttributes, HangerAttributeData hangerAttributes, 
										   DesignFailureLog failureLog)
		{
			// Stays false unless at least one capacity mode is actually checked; with no mode
			// checked the method logs two general statuses and returns false.
			bool isValid = false;
			// The four references are required here; fixingAttributes must also be non-null, since
			// its FixingId is read below before any other use.
			if(database == null)
				throw new ArgumentNullException("database");
			if (connection == null)
				throw new ArgumentNullException("connection");
            if (options == null)
                throw new ArgumentNullException("options");
			if (connectionAttributes == null)
				throw new ArgumentNullException("connectionAttributes");
			
			// The fields are set before anything else because every private check reads them
			// instead of taking parameters.
			_hasIJoistInConnection = ConditionHandler.HasIJoistInConnection(connection);
			_connection = connection;
            _database = database;			
			_options = options;
			_connectionAttributes = connectionAttributes;			

            // One interpolation in check fixings is enough, clearing the dictionary before use
            _database.ClearInterpolatedReactions();
			
			//Project to both modes only when first check capacity mode is overall and
            //there is fixing reaction entry for both standard and overall mode 
			CapacityCheckingMode capacityModes = DesignOptionsHandler.GetCapacityCheckingMode(options);
            // Check if standard design mode entry is present in Fixlist
			bool checkStandard = capacityModes.HasFlag(CapacityCheckingMode.Single) && IsCapacityCheckingRequired(CapacityCheckingMode.Single, fixingAttributes.FixingId);

            // Check if overall mode entry is present in Fixlist
            bool checkOverall = capacityModes.HasFlag(CapacityCheckingMode.Overall) && IsCapacityCheckingRequired(CapacityCheckingMode.Overall, fixingAttributes.FixingId);

            // When both modes are requested and the fixing has reaction rows for both, a
            // connection judged single-construct drops the Single pass if the options allow
            // skipping it, leaving Overall to decide alone.
            if (checkStandard && checkOverall)
            {
                if(ConnectionDesignHelper.IsSingleConstructConnection(connection))
                {
                    if(DesignOptionsHandler.GetAllowToSkipSingleCapacityCheckingMode(options))
                        checkStandard = false;
                }
            }

			// A mode that is not checked counts as passing, so the final AND reflects only the
			// modes that actually ran.
			bool isStandardValid = true;
			if (checkStandard)
			{
				// The processed-mode flag is OR-ed onto the fixing after the pass whether it
				// passed or failed, so later code can tell which modes were evaluated.
				isStandardValid = ReactionChecks(CapacityCheckingMode.Single, fixingAttributes, hangerAttributes, failureLog);
                fixingAttributes.ProcessedCapacityCheckingMode |= CapacityCheckingMode.Single;
			}

			bool isOverallValid = true;
			if (checkOverall)
			{
				isOverallValid = ReactionChecks(CapacityCheckingMode.Overall, fixingAttributes, hangerAttributes, failureLog);
                fixingAttributes.ProcessedCapacityCheckingMode |= CapacityCheckingMode.Overall;
			}

            // If at least one check is performed, all performed checks have to pass.
			if (checkStandard || checkOverall)
				isValid = isStandardValid && isOverallValid;
            else
            {
                // Neither mode had matching reaction rows for this fixing, so no reaction can
                // apply; both general statuses are recorded and the method returns false.
                DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.ReactionsModified);
                DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.RestrictedReactions);
            }
				
			return isValid;
		}

		#endregion Internal Methods

		#region Private Methods

		/// <summary>
		/// Checks for any changes for Reaction in the order of Nails, Loading, Connection Method, Member Condition accounting for capacity checking mode.
		/// </summary>
		/// <returns></returns>
		private bool ReactionChecks(CapacityCheckingMode capacityCheckingMode, 
                                    FixingAttributeData fixingAttributes, 
									HangerAttributeData hangerAttributes, 
									DesignFailureLog failureLog)
		{
			//Reactions will be checked for both the supporting and supported constructs
			bool isValid = true;
			// Block heel is cleared at the start of each mode pass; SimpleRatiosCheck sets it
			// again only when uplift passes through the blocked value.
			fixingAttributes.IsBlockHeel = false;

			// The supported side runs first, except for bearing enhancers, where only the
			// supporting side is checked. The order matters: the supported truss pass can append
			// slant nails to the fixing's removed connector list, and the supporting girder pass
			// then deducts them.
			if (!_connection.IsBearingEnhancer)
			{
                isValid = ReactionChecks(fixingAttributes, hangerAttributes, false, capacityCheckingMode, failureLog);
			}

			// The supporting check sits before the && so it runs even when the supported side
			// already failed, letting both sides add their failure reasons.
			isValid = ReactionChecks(fixingAttributes, hangerAttributes, true, capacityCheckingMode, failureLog) && isValid;

			return isValid;
		}

		/// <summary>
		/// Checks for any changes for Reaction in the order of Nails, Loading, Connection Method, Member Condition accounting for capacity checking mode.
		/// </summary>
		/// <param name="supporting">True if supporting or false if supported.</param>
		/// <returns></returns>
		private bool ReactionChecks(FixingAttributeData fixingAttributes, 
                                    HangerAttributeData hangerAttributes, 
									bool supporting,
									CapacityCheckingMode capacityCheckingMode,
                                    DesignFailureLog failureLog)
		{
			// Missing fixing or hanger attributes, or a side with no constructs, leave the result
			// true.
			bool result = true;

			if (fixingAttributes != null && hangerAttributes != null)
			{
                //Get Applicable constructs for the reaction checks. For the capacity checking mode of Overall a constructs overall connection load is calculated,
                //if there are more than one such construct a dummy construct will be created for checking reactions.
                EngineeredConstructCollection constructs = ConnectionDesignHelper.GetConstructs(_connection, supporting);                
				// Overall mode writes the combined overall loads onto the constructs before the
				// search, so the candidate search and the checks below both read those values.
				if (constructs != null && constructs.Count > 0)
				{
                    // Assume the calculated overal connection load of the constructs.
                    if (capacityCheckingMode == CapacityCheckingMode.Overall)
                        ConnectionDesignHelper.SetOverallConnectionLoads(constructs);
                    
                    bool isTraceMode = false;
                    // Side log that collects rejections from the whole candidate search; it exists
                    // only when the caller passed a failure log.
                    DesignFailureLog logAllApplicableReaction = (failureLog == null) ? null : new DesignFailureLog();

					// Each map value holds one candidate collection per timber group of that
					// construct.
					Dictionary<EngineeredConstruct, List<ReactionDesignDataCollection>> reactionDataCollectionListMap = GetApplicableReactions(constructs, 
						fixingAttributes, hangerAttributes, supporting, capacityCheckingMode, logAllApplicableReaction);

                    // Every construct on this side needs an entry in the map; otherwise the whole
                    // side is reported as a reaction search failure.
                    if (reactionDataCollectionListMap != null && reactionDataCollectionListMap.Any() && ContainsReactionForEachConstruct(reactionDataCollectionListMap, constructs))
					{
                        foreach (EngineeredConstruct construct in reactionDataCollectionListMap.Keys)
						{                            
                            // A construct passes only if all of its timber-group collections pass;
                            // a single failing group fails the construct and the side.
                            bool isReactionValid = true;                                                        
                            List<bool> reactionResults = new List<bool>();
                            List<DesignFailureLog> allLogList = new List<DesignFailureLog>();
							foreach (ReactionDesignDataCollection applicableReactions in reactionDataCollectionListMap[construct])
							{
                                // Each collection gets its own log, so only the reasons from
                                // collections that fail are copied into the caller's log.
                                DesignFailureLog applicableFailureLog = (failureLog == null) ? null : new DesignFailureLog();
								// By position, logAllApplicableReaction fills the
								// applicableFailureLog parameter and the per-collection log fills
								// the failureLog parameter of CheckApplicableReactions.
								bool isValid = CheckApplicableReactions(applicableReactions, construct, fixingAttributes, hangerAttributes, supporting, capacityCheckingMode, logAllApplicableReaction, applicableFailureLog);
                                reactionResults.Add(isValid);
                                isReactionValid = isReactionValid && isValid;

                                if (isValid == false && applicableFailureLog != null)
                                {
                                    allLogList.Add(applicableFailureLog);
                                }                                
							}
                            
                            if (!isReactionValid)
                            {
                                // Reaction of MaxDownload Force, which has passed the checks might get pierced.
                                // This occurs because the reaction card modifying for MaxUpload or supported Reactions lowers the Nail Capacity and hence
                                // locations for reaction card are available. It might occur that this new reaction of the same product might pierce the bear member.
                                result = false;
                                // Logs from failing collections are merged only after the
                                // construct is known to have failed.
                                if (allLogList != null)
                                {
                                    if (allLogList.Any())
                                    {
                                        foreach (DesignFailureLog log in allLogList)
                                        {
                                            DesignFailureLogUtilities.Add(log, failureLog);
                                        }
                                    }
                                }                                
                            }
						}

						
						// Girder and Held down truss checks of Chord Depth
                        if (supporting && _options.ConnectionType != ConnectionType.Hanger && !_connectionAttributes.WallConnection
                            && DesignOptionsHandler.GetAllowGirderChordDepthCheck(_options) 
						    && _database.GetCountry() != MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA && 
						    !ReactionHandlerNA.CheckGirderChordDepthUS((reactionDataCollectionListMap.Keys.First()), 
						    _connection.SupportedConstructs, hangerAttributes, fixingAttributes, 
						    capacityCheckingMode, _connection.Centre))
						{
							// Girder and held down hangers Chord Depth check failure
							DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailGirderChordDepth, capacityCheckingMode);
							// The chord depth check applies only to the supporting side of a
							// non-hanger, non-wall connection outside Canada with the option on,
							// and it is run against the first construct key of the map only.
							result = false;
						}
					}
					else if (failureLog != null)
					{
						// This branch runs only when a failure log was supplied; the side fails
						// and the search failure entry names the mode and the side.
						result = false;
						DesignFailureLogUtilities.AddReactionSearchFailure(failureLog, capacityCheckingMode, supporting);
                        if (isTraceMode && logAllApplicableReaction != null)
                            DesignFailureLogUtilities.Add(failureLog, logAllApplicableReaction); 
					}
				}
			}
			return result;
		}

        /// <summary>
        /// Check Side Nail Requirements in case of Canada Region
        /// </summary>
        /// <returns>True if valid otherwise False.</returns>
        private bool CheckSideNailingRequirementsCA(HangerAttributeData hangerAttributes, FixingAttributeData fixingAttributes, ReactionAttributeData reactionAttributes)
        {
            // Fails only when the reaction's load duration lies within 0.1 of 1.0 and the required
            // side nailing exceeds the reaction's capacity; a duration of 0.95 is tested, 1.15 or
            // 1.5 always passes. CheckApplicableReactions calls it for every supported-side
            // candidate whatever the design region.
            float sideNailsCapacity = reactionAttributes.SideNailingCapacity;
            // The required side nailing comes from the connection, evaluated at the hanger's
            // overall depth.
            float requiredSideNailingCapcity = _connection.GetMinimumSideNailing(hangerAttributes.OverallDepth);
            // IF(I8=1;IF(AND(SIDENAIL>NAILSIDES;SIDENAIL>0);FALSE;TRUE);TRUE)
            if (Math.Abs(reactionAttributes.LoadDuration - 1.0f) < 0.1f && requiredSideNailingCapcity > sideNailsCapacity)
                return false;
            return true;
        }

        /// <summary>
        /// Checks if the entered Dictionary contains reaction for each construct in the entered connection
        /// </summary>
        /// <param name="reactionCollectionListMap">Map of Construct and list of applicable reactions for that construct.</param>
        /// <param name="constructs">List of constructs in a connection.</param>
        /// <returns>True if entered reactionCollectionListMap contains reaction for each construct in the entered connection.</returns>
        private bool ContainsReactionForEachConstruct(Dictionary<EngineeredConstruct, List<ReactionDesignDataCollection>> reactionCollectionListMap, 
            EngineeredConstructCollection constructs)
        {
            // A null map or an empty construct list counts as containing a reaction for every
            // construct.
            bool result = true;

            if((reactionCollectionListMap != null) && (constructs != null)
                && (constructs.Count > 0)){

                foreach(EngineeredConstruct construct in constructs)
                {
                    // Uses the dictionary's key equality for constructs; the first construct
                    // without an entry ends the scan with false.
                    if(reactionCollectionListMap.ContainsKey(construct) == false)
                    {
                        result = false;
                        break;
                    }                    
                }
            }
            return result;
        }

        /// <summary>
        /// Checks the validity of applicable reactions.
        /// </summary>
        /// <param name="allApplicableReactions">Applicable reactions which supports connected construct.</param>
        /// <param name="construct">Construct for whom the design will be checked</param>
        /// <param name="fixingAttributes">Fixing Attribute of connection.</param>
        /// <param name="hangerAttributes">Hanger Attributes for connection.</param>
        /// <param name="supporting">Flag indicating whether console is for supported or supporting constructs.</param>
        /// <param name="capacityCheckingMode">Capacity checking mode based on which restrictions are generated.</param>
        /// <param name="applicableFailureLog">Design log to be updated if there are design failures.</param>
        /// <param name="failureLog">Design log created for the applicable reactions of the construct.</param>
        /// <returns>True if applicable reactions passed all designs checks otherwise False.</returns>
        private bool CheckApplicableReactions(ReactionDesignDataCollection allApplicableReactions,
            EngineeredConstruct construct,
            FixingAttributeData fixingAttributes,
			HangerAttributeData hangerAttributes,
			bool supporting,
            CapacityCheckingMode capacityCheckingMode,
            DesignFailureLog applicableFailureLog,
            DesignFailureLog failureLog)
		{
			// Null inputs return true without checking any load.
			bool result = true;
			
			if (allApplicableReactions != null && construct != null 
			    && fixingAttributes != null && hangerAttributes != null)
			{
                // Turns true once any load carries a force that DoesContainValidForce accepts;
                // with none, no reaction can be selected and the construct is reported as
                // restricted.
                bool isAllConnectionLoadsValid = false;
                // True only when the construct has no connection loads at all; it later triggers
                // the ConstructHasNoValidLoad status.
                bool isConstructConnectionLoadsValid = construct.ConnectionLoads.Count == 0;
                // engineeredLoads keeps the visited loads in order, so the index search below can
                // require a success for each one of them.
                List<EngineeredLoad> engineeredLoads = new List<EngineeredLoad>();
				ReactionDesignDataCollection successfulReactions = new ReactionDesignDataCollection();
				ReactionDesignDataCollection failedReactions = new ReactionDesignDataCollection();

                // Overall mode reads the combined loads written earlier by
                // SetOverallConnectionLoads.
                EngineeredLoadCollection connectionLoads = construct.ConnectionLoads;
                if(capacityCheckingMode == CapacityCheckingMode.Overall)
                    connectionLoads = construct.OverallConnectionLoads;

				// Validate the fixing reactions for all the loads, keep the successful one into another List.
                if (connectionLoads != null)
                {
                    foreach (EngineeredLoad load in connectionLoads)
                    {
                        // Adjust the input forces, if the tolerance is in place before further processing
                        if(_options.AllowValidateEngineeredLoadForceValues)
                            ConnectionDesignHelper.ValidateEngineeredLoadForceValues(load);

                        // Candidates belong to a load by reference, not by equal values.
                        ReactionDesignDataCollection reactionDataCollection = allApplicableReactions.GetAllReactionsForLoad(load);
						if(isAllConnectionLoadsValid == false)
							isAllConnectionLoadsValid = ConnectionDesignHelper.DoesContainValidForce(load);
                        engineeredLoads.Add(load);

                        if (reactionDataCollection != null)
                        {
                            // Sort the reaction collection based on support designpriority
                            // From full high to restricted nails for efficient design pass.
                            if (reactionDataCollection.Count > 1)
                            {
                                // After sorting by DesignPriority, DesignIndex becomes a rank:
                                // index 0 is the highest-priority candidate of each load, index 1
                                // the next, so the same index means the same rank across loads.
                                reactionDataCollection.Sort(reactionDataCollection.CompareByDesignPriority);
                            }

                            // index advances only for candidates actually tried, so it equals the
                            // candidate's position in the sorted list.
                            int index = 0;
                            // With LogAllFailureReasons off the walk stops at the first failing
                            // candidate, and it also stops at the first success when no failure
                            // log exists. Example: two candidates where the first fails leave only
                            // index 0 evaluated; with a failure log, successes keep the walk going
                            // until a failure.
                            foreach (ReactionDesignData reactionDesignData in reactionDataCollection)
                            {
                                bool isValid = true;

								// Design failure log will not be populated while creating reaction
								// limits list. However, if failure valid check fails then all bets 
								// are off and as a result failure log will be populated.
								if(failureLog != null)
								{
									// A candidate gets its own log so its reasons can be copied
									// later if it ends up as the limiting reaction for the load.
									if(reactionDesignData.FailureLog == null)
										reactionDesignData.FailureLog = new DesignFailureLog();
								}

                                // A candidate with an empty reaction id cannot be checked, so it
                                // is recorded as a search failure for this side.
                                if(reactionDesignData.Reaction.ReactionId != Guid.Empty)
                                {
                                    // The checks may change the candidate's load values in place,
                                    // so the attributes stored later in the reaction limit map are
                                    // the reduced and clamped values.
                                    isValid = CheckFixingReactions(reactionDesignData.Reaction, construct, 
										fixingAttributes, hangerAttributes, load, 
										fixingAttributes.RemovedConnectors, supporting, 
										capacityCheckingMode, reactionDesignData.FailureLog);

                                    // German design checks apply only to the supported side and
                                    // use the member index of that side's fastener.
                                    if(supporting == false && _options.UseGermanDesign)
                                    {
                                        int fastenerMemberIndex = ConnectionDesignHelper.GetFastenerMemberIndex(_database, _connection, 
                                            construct, fixingAttributes, supporting);
                                        if(GermanDesignChecks(hangerAttributes,fixingAttributes, construct, 
                                            fastenerMemberIndex, load) == false) 
                                        {
                                            DesignFailureLogUtilities.Add(reactionDesignData.FailureLog, HangerDesignStatus.FailGermanDesign, capacityCheckingMode);
                                            isValid = false;
                                        }
                                    }

                                    // Side nailing is checked on every supported candidate after
                                    // the German check; each failure logs its own status and fails
                                    // the candidate.
                                    if (supporting == false && !CheckSideNailingRequirementsCA(hangerAttributes, fixingAttributes, reactionDesignData.Reaction))
                                    {
                                        DesignFailureLogUtilities.Add(reactionDesignData.FailureLog, HangerDesignStatus.FailSideNailingRequirements, capacityCheckingMode);
                                        isValid = false;
                                    }
                                }
                                else
                                {
                                    isValid = false;
                                    DesignFailureLogUtilities.AddReactionSearchFailure(reactionDesignData.FailureLog, capacityCheckingMode, supporting);
                                }

                                // Associate design index and design result with reaction DesignData.
                                reactionDesignData.DesignIndex = index;
                                // The rank and outcome are stored on the candidate so the
                                // per-index searches below can match candidates across loads.
                                reactionDesignData.IsDesignSuccess = isValid;

                                if (isValid)
                                {
                                    successfulReactions.Add(reactionDesignData);
									// If debug log off(is Null),no need to populate failure log for every reaction.
									if(reactionDesignData.FailureLog == null && _options.LogAllFailureReasons == false)
										break;
                                }
                                else
                                {
									// If some reaction fails, given a choice, we would like to service reactions that succeed
                                    failedReactions.Add(reactionDesignData);
                                    // If debug log On, all possible reaction's failure cause are recorded and are visible in HangerDesignHistory.
                                    if (_options.LogAllFailureReasons == false)
                                        break;
                                }
                                index++;
                            }
                        }
                    }
                }

                // -1 means no common index; GetReaction treats -1 as "first entry for this load",
                // which the fallback branch below relies on.
                int validReactionListIndex = -1;
                bool isValidReactionFound = isAllConnectionLoadsValid;
                if (isValidReactionFound)
                {
                    isValidReactionFound = false;
                    // Scans indexes from 0 upward while some success has that index; the first
                    // index at which every visited load succeeded wins. Example: load A succeeds
                    // at 0 and 1, load B fails at 0 and succeeds at 1 (possible only when all
                    // failure reasons are logged); index 0 is rejected for B and index 1 is
                    // chosen.
                    for (int i = 0; successfulReactions.ContainsDesignIndex(i); i++)
                    {
                        bool isValidAllForceReactions = true;
                        // Check whether for all the connection loads one reaction is passing.
                        foreach (EngineeredLoad load in engineeredLoads)
                        {
                            ReactionDesignData reactionDesignData = successfulReactions.GetReaction(load, i);
                            if (reactionDesignData == null || reactionDesignData.DesignIndex != i)
                            {
                                isValidAllForceReactions = false;
                                break;
                            }
                        }

                        if (isValidAllForceReactions)
                        {
                            validReactionListIndex = i;
                            isValidReactionFound = true;
                            break;
                        }
                    }
                }

                List<ReactionAttributeData> reactionsList = new List<ReactionAttributeData>();
                // Valid reaction is if all the loads are passing checks.
                if(isValidReactionFound)
                {
                    // Walks connectionLoads, which here holds the same loads as engineeredLoads,
                    // since finding a valid index required at least one visited load.
                    foreach(EngineeredLoad load in connectionLoads)
                    {
                        ReactionDesignData reactionDesignData = successfulReactions.GetReaction(load, validReactionListIndex);
                        if (reactionDesignData != null && reactionDesignData.Reaction != null)
                        {
                            // A reaction shared by several loads is recorded once, so its
                            // condition information and limit entry are produced for the first
                            // load only.
                            if (reactionsList.Contains(reactionDesignData.Reaction) == false)
                            {
                                reactionsList.Add(reactionDesignData.Reaction);
                                DesignFailureLog.ConditionFailure conditionFailure = new DesignFailureLog.ConditionFailure();
                                // Failures of the web filler and stiffener step are only logged;
                                // they do not undo the selection of this reaction.
                                if (CreateRequiredWebFillerAndStiffenerInformation(reactionDesignData.Reaction.ReactionId,
                                    hangerAttributes.HangerId, construct, fixingAttributes,
                                    conditionFailure, supporting) == false)
                                {
                                    if (failureLog != null)
                                        DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.ReactionConditionFailed, conditionFailure);
                                }

                                // A fresh ConditionFailure keeps the web filler details out of the
                                // anti-split-plate entry.
                                conditionFailure = new DesignFailureLog.ConditionFailure();
                                if (GetRequiredAntiSplitPlateConditionInformation(reactionDesignData.Reaction.ReactionId, construct,
                                    fixingAttributes, conditionFailure, supporting) == false)
                                {
                                    if (failureLog != null)
                                        DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.AntiSplitPlateConditionFailed, conditionFailure);
                                }

                                // Limits are filed by load Guid in the fixing's map for this
                                // capacity mode.
                                AddToReactionLimitMap(load.Guid, reactionDesignData.Reaction, fixingAttributes.GetReactionLimits(capacityCheckingMode));
                            }
                        }
                    }
                }
                else if(isAllConnectionLoadsValid){
                    // Stays true when no load has a failed candidate at the chosen index; that
                    // case is logged as a reaction search failure below.
                    bool isValidReactionLimitCreated = true;

                    //If there is not valid reaction which has passed for all the loads for supporting / supported construct then pick the failed reaction
                    //with the largest design index which will result in reaction overides.
                    int maximumDesignIndex = 0;
                    // maximumDesignIndex ends at the last index of the unbroken run starting at 0;
                    // failures at indexes 0 and 1 give 1, failures only at index 2 leave it at 0.
                    for (int i = 0; failedReactions.ContainsDesignIndex(i); i++)
                    {
                        maximumDesignIndex = i;                        
                    }

                    foreach(EngineeredLoad load in engineeredLoads)
                    {
                        // A failed candidate at that index becomes the load's limiting reaction,
                        // and its failure reasons move into the log.
                        ReactionDesignData reactionDesignData = failedReactions.GetReaction(load, maximumDesignIndex);
                        if(reactionDesignData != null)
                        {
                            isValidReactionLimitCreated = false;
                            if (reactionDesignData.Reaction != null && reactionsList.Contains(reactionDesignData.Reaction) == false)
                            {
                                AddToReactionLimitMap(load.Guid, reactionDesignData.Reaction, fixingAttributes.GetReactionLimits(capacityCheckingMode));
                                reactionsList.Add(reactionDesignData.Reaction);
                            }
                            if(reactionDesignData.FailureLog != null)
                            {
                                if(failureLog != null)
                                    DesignFailureLogUtilities.Add(reactionDesignData.FailureLog, failureLog);
                            }
                        }  
                        else
                        {
                            // Reaction passes for one load, while gets limited in another load.

                            reactionDesignData = successfulReactions.GetReaction(load, validReactionListIndex);
                            // validReactionListIndex is still -1 here, so GetReaction returns the
                            // first successful candidate stored for the load; a load that passed
                            // keeps its passing reaction as its limit.
                            if (reactionDesignData != null && reactionDesignData.Reaction != null)
                            {
                                if (reactionsList.Contains(reactionDesignData.Reaction) == false)
                                {
                                    AddToReactionLimitMap(load.Guid, reactionDesignData.Reaction, fixingAttributes.GetReactionLimits(capacityCheckingMode));
                                    reactionsList.Add(reactionDesignData.Reaction);
                                }
                            }
                        }
                    }

					if(isValidReactionLimitCreated && failureLog != null)
						DesignFailureLogUtilities.AddReactionSearchFailure(failureLog, capacityCheckingMode, supporting);
                                
                    // The collected rejection log is copied only in this branch, when limits were
                    // created for a failing construct, and only if it actually holds failures.
                    if(failureLog != null && applicableFailureLog != null && applicableFailureLog.AreFailures)
                        DesignFailureLogUtilities.Add(applicableFailureLog, failureLog);
                }
                else
                {
                    // No load had a valid force, so the construct is reported with restricted
                    // reactions.
                    if (isAllConnectionLoadsValid == false && failureLog != null)
                        DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.RestrictedReactionsFound, capacityCheckingMode);
                    
                    // Adds the no-valid-load status only for a construct that has no connection
                    // loads.
                    if (isConstructConnectionLoadsValid && failureLog != null)
                        DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.ConstructHasNoValidLoad, capacityCheckingMode);
                }

				// The result is only whether a common passing index was found; the limits and logs
				// written above do not change it.
				result = isValidReactionFound;
			}
			
			return result;
		}

		/// <summary>
		/// Get All the possible reactions for each construct and connection load.
		/// </summary>
		/// <param name="constructs">List of constructs for which reaction will be searched for database.</param>
        /// <param name="fixingAttributes">Fixing Attribute of connection.</param>
        /// <param name="hangerAttributes">Hanger Attributes for connection.</param>
		/// <param name="supporting">Flag indicating whether console is for supported or supporting constructs.</param>
        /// <param name="capacityCheckingMode">Capacity checking mode based on which restrictions are generated.</param>
		/// <returns>Map containing constructs as key and ReactionDesignDataCollection as value, </returns>
		private Dictionary<EngineeredConstruct, List<ReactionDesignDataCollection>> GetApplicableReactions(EngineeredConstructCollection constructs,
			FixingAttributeData fixingAttributes,
			HangerAttributeData hangerAttributes,
			bool supporting, 
            CapacityCheckingMode capacityCheckingMode,
            DesignFailureLog applicableFailureLog)
		{
			// The map is returned even when empty, so the caller checks both null and Any before
			// using it.
			Dictionary<EngineeredConstruct, List<ReactionDesignDataCollection>> reactionDataCollectionListMap = 
				new Dictionary<EngineeredConstruct, List<ReactionDesignDataCollection>>();

			if (fixingAttributes != null && hangerAttributes != null && 
				constructs != null && constructs.Count > 0)
			{
                List<ReactionDesignDataCollection> constructReactionCollectionList = null;
                // Collects suitability failures of every candidate across constructs and groups;
                // it reaches the caller's log only when no candidate was found anywhere.
                DesignFailureLog totalAllLog = (applicableFailureLog != null) ? new DesignFailureLog() : null;
				Guid fixingId = fixingAttributes.FixingId;
				foreach (EngineeredConstruct construct in constructs)
				{
					// Overall mode searches the overall-capacity member rows; Single mode searches
					// the member index of the fastener on this side.
					int memberIndex = HangerDataCache.OverallCapacityIndex;
					if (capacityCheckingMode == CapacityCheckingMode.Single)
					{
						memberIndex = ConnectionDesignHelper.GetFastenerMemberIndex(_database, _connection, construct, 
						                                                            fixingAttributes, supporting); 
					}

					// GetConstructTimberGroupList returns at least one group for a non-null
					// construct, so each construct gets an entry here, possibly with an empty
					// collection.
					foreach(TimberGroupInfo timberGroupInfo in GetConstructTimberGroupList(construct, fixingAttributes))
				    {
				    	ReactionDesignDataCollection allConstructReactions = new ReactionDesignDataCollection();

                    	EngineeredLoadCollection connectionLoads = construct.ConnectionLoads;
                        if (capacityCheckingMode == CapacityCheckingMode.Overall)
                            connectionLoads = construct.OverallConnectionLoads;

						foreach(EngineeredLoad load in connectionLoads)
						{                            
							// The load's duration selects the duration-specific reaction rows and
							// interpolations in the database.
							Dictionary<HangerFixingReaction, DesignFailureLog.ReactionConditionCheckInformation> reactionDictionary = GetFixingReactionList(construct,
								fixingId, timberGroupInfo, load.Duration, memberIndex, supporting, fixingAttributes.FixingDimensionData, totalAllLog);
							if(reactionDictionary != null && reactionDictionary.Count > 0)
							{
								foreach(HangerFixingReaction reaction in reactionDictionary.Keys)
								{
									ReactionAttributeData reactionAttributes = CreateReactionAttributes(reaction, reactionDictionary[reaction]);
									ReactionDesignData reactionDesignData = new ReactionDesignData(load, reactionAttributes);
									if(allConstructReactions.Contains(reactionDesignData) == false)
									    allConstructReactions.Add(reactionDesignData);
								}
							}
						}

						if(reactionDataCollectionListMap.ContainsKey(construct))
						{
							constructReactionCollectionList = reactionDataCollectionListMap[construct];
						}
						else
						{
							constructReactionCollectionList = new List<ReactionDesignDataCollection>();
							reactionDataCollectionListMap.Add(construct, constructReactionCollectionList);
						}
							
						constructReactionCollectionList.Add(allConstructReactions);
				    }
				}
                
                // Add total capacity check failure log if no applicable reaction was found.
                if(totalAllLog != null && applicableFailureLog != null)
                {
                    // Turns false as soon as any collection holds a candidate; the nested breaks
                    // stop the scan at that point.
                    bool considerOnlySinglePreference = true;
                    if(reactionDataCollectionListMap.Count > 0)
                    {
                        foreach(List<ReactionDesignDataCollection> reactionCollectionList in reactionDataCollectionListMap.Values)
                        {
                            if (reactionCollectionList.Count > 0)
                            {
                                foreach (ReactionDesignDataCollection reactionDataCollection in reactionCollectionList)
                                {
                                    if (reactionDataCollection != null && reactionDataCollection.Count > 0)
                                    {
                                        considerOnlySinglePreference = false;
                                        break;
                                    }
                                }
                            }
                            if (!considerOnlySinglePreference)
                                break;
                        }
                    }
                    if(considerOnlySinglePreference)
                        DesignFailureLogUtilities.Add(totalAllLog, applicableFailureLog);                
                }
			}
			return reactionDataCollectionListMap;
		}

        /// <summary>
        /// Checks if the reaction is valid. Also limits the reaction attributes based on modifications in load.
        /// </summary>
        /// <param name="reactionAttributes">Reaction attribute to limit according to the design.</param>
        /// <param name="construct">Construct for whom the design will be checked</param>
        /// <param name="fixingAttributes">Fixing Attribute of connection.</param>
		/// <param name="hangerAttributes">Hanger Attributes for connection.</param>
		/// <param name="load">Load for which design will be done.</param>
        /// <param name="supporting">Flag indicating whether console is for supported or supporting constructs.</param>
        /// <param name="capacityCheckingMode">Capacity checking mode based on which restrictions are generated.</param>
        /// <param name="failureLog">Design log to be updated if there are design failures.</param>
        /// <returns>True if reaction is valid.</returns>
		private bool CheckFixingReactions(ReactionAttributeData reactionAttributes, 
			EngineeredConstruct construct, 
			FixingAttributeData fixingAttributes,
			HangerAttributeData hangerAttributes,
			EngineeredLoad load,
			List<Guid> removedConnectors,
			bool supporting, 
            CapacityCheckingMode capacityCheckingMode,
            DesignFailureLog failureLog)
		{
			// Dispatches on the side only; region handling happens one level down.
			bool result = false;

			if (supporting)
				result = CheckSupportingFixingReactions(reactionAttributes, construct, 
				    fixingAttributes, hangerAttributes, load, removedConnectors, 
                    capacityCheckingMode, failureLog);
			else
				result = CheckSupportedFixingReactions(reactionAttributes, construct, 
				    fixingAttributes, hangerAttributes, load, removedConnectors, 
				    capacityCheckingMode, failureLog);
				
			return result;	
		}
		
		private bool CheckSupportedFixingReactions(ReactionAttributeData reactionAttributes, 
            EngineeredConstruct construct, FixingAttributeData fixingAttributes, HangerAttributeData hangerAttributes, 
            EngineeredLoad load, List<Guid> removedConnectors, CapacityCheckingMode capacityCheckingMode,
			DesignFailureLog failureLog)
		{
            bool result = true;

            LormeNixRegion designRegion = DesignOptionsHandler.GetDesignRegion(_options);
            // Canada and EA take the nail-modifying path (FixingSupportedReactionCheck); every
            // other design region, NA included, takes FixingSupportedReactionCheckEA.
            if (designRegion == LormeNixRegion.Canada || designRegion == LormeNixRegion.EA)
            {
                result = FixingSupportedReactionCheck(reactionAttributes, construct, fixingAttributes, hangerAttributes, load, 
                    removedConnectors, capacityCheckingMode, failureLog);
            }
            else
            {        
                result = FixingSupportedReactionCheckEA(reactionAttributes, construct, fixingAttributes, hangerAttributes, load, 
                    removedConnectors, capacityCheckingMode, failureLog);
            }
            
            return result;
		}

		private bool CheckSupportingFixingReactions(ReactionAttributeData reactionAttributes, 
            EngineeredConstruct construct, FixingAttributeData fixingAttributes, HangerAttributeData hangerAttributes, 
            EngineeredLoad load, List<Guid> removedConnectors, CapacityCheckingMode capacityCheckingMode, DesignFailureLog failureLog)
		{
			bool result = true;

            LormeNixRegion designRegion = DesignOptionsHandler.GetDesignRegion(_options);
            // Canada and EA take the girder nail-modifying path; every other design region takes
            // FixingSupportingReactionCheckEA, which needs only the load and the removed
            // connectors.
            if (designRegion == LormeNixRegion.Canada || designRegion == LormeNixRegion.EA)
            {
                result = FixingSupportingReactionCheck(reactionAttributes, construct, fixingAttributes, hangerAttributes, load, 
                    removedConnectors, capacityCheckingMode, failureLog);
            }
            else
            {
                result = FixingSupportingReactionCheckEA(reactionAttributes, load, removedConnectors, capacityCheckingMode, 
                    failureLog);
            }
            
            return result;
		}

        /// <summary>
        /// Create ReactionAttributeData from HangerFixingReaction.
        /// </summary>
        /// <param name="fixingReaction">Fixing reaction based on which Attribute will be created.</param>
        /// <param name="reactionConditionCheckInformation">ReactionConditionCheckInformation related to the reaction.</param>
        /// <returns>ReactionAttributeData from HangerFixingReaction</returns>
        private ReactionAttributeData CreateReactionAttributes(HangerFixingReaction fixingReaction, DesignFailureLog.ReactionConditionCheckInformation reactionConditionCheckInformation)
		{
			// A null reaction gives null attributes.
			ReactionAttributeData reactionAttributes = null;
            if (fixingReaction != null)
			{
				reactionAttributes = new ReactionAttributeData(fixingReaction);

                 // In the NA region the capacities come straight from the reaction row as
                 // connector load times duration plus bearing. Example: ConnectorLoad 500,
                 // LoadDuration 1.15 and BearingUplift 200 give UpLift 775; a duration of 0 or
                 // less is taken as 1.
                 if(DesignOptionsHandler.GetDesignRegion(_options) == LormeNixRegion.NA)
                 {
                     float loadDuration = (fixingReaction.LoadDuration > 0) ? fixingReaction.LoadDuration : 1;
                     float connectorLoad = fixingReaction.ConnectorLoad;
                     float bearingDown = fixingReaction.BearingDown;
                     float bearingUplift = fixingReaction.BearingUplift;
                     float maxReactionX = fixingReaction.MaxReactionX;
                     reactionAttributes.UpLift = connectorLoad * loadDuration + bearingUplift;
                     reactionAttributes.DownLoad = connectorLoad * loadDuration + bearingDown;
                     reactionAttributes.HorizontalLoad = maxReactionX;

                    // MemberIndex is copied from the reaction only in this NA branch.
                    reactionAttributes.MemberIndex = fixingReaction.MemberIndex;
                }
                // The condition information from the suitability check travels with the attributes
                // so later reporting can use it.
                if (reactionConditionCheckInformation != null)
                    reactionAttributes.ReactionConditionCheckInformation = reactionConditionCheckInformation;

            }
			return reactionAttributes;
		}
		
		private Dictionary<HangerFixingReaction, DesignFailureLog.ReactionConditionCheckInformation> GetFixingReactionList(EngineeredConstruct construct, Guid fixingID, 
            TimberGroupInfo timberGroupInfo, float loadDuration, int memberIndex, 
            bool supporting, HangerDimensionData hangerDimensionData, DesignFailureLog failureLog)
		{
            Dictionary<HangerFixingReaction, DesignFailureLog.ReactionConditionCheckInformation> reactionList = new Dictionary<HangerFixingReaction, DesignFailureLog.ReactionConditionCheckInformation>();
			List<HangerFixingReaction> interpolatedReactions;			
			// Besides stored reaction ids, the database returns reactions interpolated for this
			// duration and member index through the out list.
			IList<Guid> reactionIdList = _database.GetReactionIdList(fixingID, timberGroupInfo, loadDuration, memberIndex, supporting, out interpolatedReactions);

			foreach (Guid reactionId in reactionIdList)
			{
			    bool hasAntiSplitPlate = HasAntiSplitPlateCondition(reactionId);
				bool hasIJoistWebStiffenerFiller = HasIJoistWebFillerStiffenerCondition(reactionId);

				// With an I-joist in the connection, anti-split-plate reactions are kept only if
				// they also carry the web filler and stiffener condition.
				if (_hasIJoistInConnection && hasAntiSplitPlate && !hasIJoistWebStiffenerFiller)
					continue;
				
				// Without an I-joist, anti-split-plate reactions are dropped whenever the options
				// disallow anti-split plates.
				if (!_options.AllowAntiSplitPlateUsage && hasAntiSplitPlate && !_hasIJoistInConnection)
					continue;

				HangerFixingReaction reaction = _database.FindHangerFixingReactionRecord(reactionId);
                if (reaction == null)
                    continue;

                DesignFailureLog.ReactionConditionCheckInformation reactionConditionInfo = null;
                // Only suitable reactions are kept; the reasons for rejected ones go to failureLog
                // when one is given.
                if (SuitableReactionForConnection(reaction, construct, timberGroupInfo, hangerDimensionData, supporting, failureLog, out reactionConditionInfo) == true)
                {
                    if ((reactionList.ContainsKey(reaction) == false))
                        reactionList.Add(reaction, reactionConditionInfo);
                }
			}

			// Interpolated reactions bypass the anti-split-plate filters above; each is first
			// added to the database's interpolated store, which FixingReactionChecks clears at the
			// start of every run.
			foreach (HangerFixingReaction interpolatedReaction in interpolatedReactions)
			{
				_database.AddInterpolatedReaction(interpolatedReaction);

                DesignFailureLog.ReactionConditionCheckInformation reactionConditionInfo = null;
                if (SuitableReactionForConnection(interpolatedReaction, construct, timberGroupInfo, hangerDimensionData, supporting, failureLog, out reactionConditionInfo) == true)
				{
					if ((reactionList.ContainsKey(interpolatedReaction) == false))
						reactionList.Add(interpolatedReaction, reactionConditionInfo);
				}
			}
			
		    return reactionList;
		}

        /// <summary>
        /// Checks if reaction passes for all the requirements. Populates the reason for fails through failure log.
        /// </summary>
        /// <param name="reaction">Reaction to be checked.</param>
        /// <param name="construct">Construct for whom the reaction will be checked;</param>
		/// <param name="timberGroupInfo">Timber Group Info of construct for which reaction will be checked.</param>
		/// <param name="hangerDimensionData">Hanger Dimensions.</param>
        /// <param name="supporting">True if for supporting or False for supported.</param>
        /// <param name="failureLog">Design log which will record the reasons for reaction business rule fails.</param>
        /// <param name="reactionConditionInfo">Reaction condition check information which has the details of reason for failure or success.</param>
        /// <returns>True is reaction is suitable for construct and connection.</returns>
        private bool SuitableReactionForConnection(HangerFixingReaction reaction,
            EngineeredConstruct construct,
			TimberGroupInfo timberGroupInfo,
			HangerDimensionData hangerDimensionData,
            bool supporting, DesignFailureLog failureLog, out DesignFailureLog.ReactionConditionCheckInformation reactionConditionInfo)
		{
			bool result = true;
            reactionConditionInfo = null;

            // Wood Group
			if (reaction != null && timberGroupInfo != null && reaction.WoodGroup != (int)TimberGroupType.None)
			{
				// Wood group is a bit mask, and the reaction fits when it shares a bit with the
				// timber group value. Example: reaction group 6 and timber value 2 share a bit and
				// pass; timber value 1 shares none and fails. A negative timber value, or a
				// reaction group of None, skips this test.
				if (timberGroupInfo.Value >= 0 && ((reaction.WoodGroup & timberGroupInfo.Value) == 0) )
				{
                    if (failureLog != null)
                        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.FailTimberGroup);
					result = false;
				}
			}
            
            // Condition Check
            DesignFailureLog.ConditionFailure conditionFailureLog = new DesignFailureLog.ConditionFailure();
            // The condition check runs even after a wood group failure, so both reasons can be
            // logged for the same reaction.
            conditionFailureLog.ReactionConditionCheckInformation = new DesignFailureLog.ReactionConditionCheckInformation();
            if (ReactionConditionCheck(reaction.Id, construct, hangerDimensionData, conditionFailureLog, supporting) == false)
            {
                if(failureLog != null)
                {
                    conditionFailureLog.IsSupporting = supporting;
                    DesignFailureLogUtilities.AddConditionFailure(failureLog, conditionFailureLog, supporting);
                }
                result = false;
            }
            // The condition information is handed back on success and failure alike, so accepted
            // reactions also carry it.
            reactionConditionInfo = conditionFailureLog.ReactionConditionCheckInformation;

		    return result;
		}
		
		private bool ReactionConditionCheck(Guid reactionId, EngineeredConstruct construct, HangerDimensionData hangerDimensionData, DesignFailureLog.ConditionFailure conditionFailure, bool isSupporting)
		{
			HangerCondition failedCondition = null;
			// An Unknown type with inclusion usage asks ConditionHandler to evaluate the inclusion
			// conditions; the failed condition it reports is not passed on.
			return CheckFilteredReactionCondition(reactionId, construct, HangerConditionType.Unknown,
				HangerConditionUsageType.InclusionCondition, 
				hangerDimensionData, isSupporting, ref failedCondition, conditionFailure);
		}

		/// <summary>
		/// Runs the filtered check only to learn which condition ConditionHandler reports through
		/// the ref parameter; the boolean result is discarded and no failure details are collected.
		/// </summary>
		private HangerCondition GetFailedCondition(Guid reactionId, EngineeredConstruct construct, 
			HangerConditionType checkType, HangerDimensionData hangerDimensionData, 
			HangerConditionUsageType checkUsageType, bool isSupporting)
		{
			HangerCondition failedCondition =null;
			CheckFilteredReactionCondition(reactionId, construct, checkType, checkUsageType,
				hangerDimensionData, isSupporting,  ref failedCondition, null);

			return failedCondition;
		}
		
		private bool CheckFilteredReactionCondition(Guid reactionId, EngineeredConstruct construct,
			HangerConditionType checkType, HangerConditionUsageType checkUsageType, 
			HangerDimensionData hangerDimensionData, bool isSupporting, 
			ref HangerCondition failedCondition, DesignFailureLog.ConditionFailure conditionFailure)
		{
			Queue<ConditionExpressionParameter> reactionExpression = _database.GetReactionConditionExpression(reactionId);
			// A reaction without a condition expression passes.
			if (reactionExpression != null  && reactionExpression.Count > 0)
			{
				if (!ConditionHandler.CheckCondition(_database, reactionExpression, 
				     checkType, checkUsageType, construct, _connection, _options, 
               		 conditionFailure, hangerDimensionData, isSupporting, ref failedCondition))
				{
					return false;
				}
			}
			return true;
		}


		private bool CreateRequiredWebFillerAndStiffenerInformation(Guid reactionId, Guid hangerID, EngineeredConstruct construct, FixingAttributeData fixingAttributes, DesignFailureLog.ConditionFailure conditionFailure, bool isSupporting)
		{
			HangerCondition webFillerCondition = GetFailedCondition(reactionId, construct, 
				HangerConditionType.CalcWebFillerAndStiffenerSupport, fixingAttributes.FixingDimensionData, 
			   HangerConditionUsageType.InformationalCondition, isSupporting);
			// Only an informational web filler and stiffener condition triggers the support
			// information step, and its success becomes the result; any other outcome returns
			// true.
			if (webFillerCondition != null && webFillerCondition.ConditionType == HangerConditionType.CalcWebFillerAndStiffenerSupport && 
			    webFillerCondition.ConditionUsageType == HangerConditionUsageType.InformationalCondition)
				return ConditionHandler.IsSettingIJoistFillerStiffenerSupportInfoSuccess(webFillerCondition, _database, _connection, fixingAttributes, hangerID, conditionFailure);

			return true;
		}

		private bool GetRequiredAntiSplitPlateConditionInformation(Guid reactionId, EngineeredConstruct construct, 
			FixingAttributeData fixingAttributes, DesignFailureLog.ConditionFailure conditionFailure, bool isSupporting)
		{
			// The flag is cleared on every call, so after several reactions it reflects the last
			// one processed.
			fixingAttributes.IsAntiSplitPlateRequired = false;
		
			if(_options.AllowAntiSplitPlateUsage)
			{
				HangerCondition antiSplitPlateCondition = GetFailedCondition(reactionId, construct, HangerConditionType.AntiSplitPlateDesignExtension,
					fixingAttributes.FixingDimensionData,
					HangerConditionUsageType.InformationalCondition, isSupporting);

				if (antiSplitPlateCondition != null && 
				    antiSplitPlateCondition.ConditionType == HangerConditionType.AntiSplitPlateDesignExtension && 
				    antiSplitPlateCondition.ConditionUsageType == HangerConditionUsageType.InformationalCondition)
				{
					fixingAttributes.IsAntiSplitPlateRequired = true;
					return ConditionHandler.GetRequiredAntiSplitPlateConditionInformation(antiSplitPlateCondition,
						fixingAttributes,
						conditionFailure);
				}
			}
			
			return true;
		}
		
		private bool HasAntiSplitPlateCondition(Guid reactionId)
		{
			bool result = false;

			if (reactionId != Guid.Empty)
			{
				Queue<ConditionExpressionParameter> reactionExpression = _database.GetReactionConditionExpression(reactionId);
				if (reactionExpression != null  && reactionExpression.Count > 0)
				{
					Queue<ConditionExpressionParameter> AntiSplitPlateExpression = ConditionHandler.GetConditionsOfType(
						_database, reactionExpression, HangerConditionType.AntiSplitPlateDesignExtension,
						HangerConditionUsageType.InformationalCondition);

					if (AntiSplitPlateExpression != null && AntiSplitPlateExpression.Count > 0)
					{
						result = true;
					}
				}
			}
			return result;
		}
		
		private bool HasIJoistWebFillerStiffenerCondition(Guid reactionId)
		{
			bool result = false;

			if (reactionId != Guid.Empty)
			{
				Queue<ConditionExpressionParameter> reactionExpression = _database.GetReactionConditionExpression(reactionId);
				if (reactionExpression != null  && reactionExpression.Count > 0)
				{
					Queue<ConditionExpressionParameter> webFillerStiffenerExpression = ConditionHandler.GetConditionsOfType(
						_database, reactionExpression, HangerConditionType.CalcWebFillerAndStiffenerSupport,
						HangerConditionUsageType.InformationalCondition);

					if (webFillerStiffenerExpression != null && webFillerStiffenerExpression.Count > 0)
					{
						result = true;
					}
				}
			}
			return result;
		}
		#region FixingReactionCheck from EA
		
		private bool FixingSupportedReactionCheckEA(ReactionAttributeData reactionAttributes, 
            EngineeredConstruct construct, FixingAttributeData fixingAttributes, HangerAttributeData hangerAttributes, EngineeredLoad load, 
            List<Guid> removedConnectors, CapacityCheckingMode capacityCheckingMode, DesignFailureLog failureLog)
		{
			// ModifySupportedReactionAttributesEA is evaluated before the fit-only flag is tested,
			// so the capacities are reduced even in fit-only mode; only its failure is ignored
			// there. With LogAllFailureReasons off, every failing check below returns at once;
			// with it on, checking continues and result collects the outcome.
			bool result = true;

            // There is no load for Girder Check.
            bool girderCheck = _options != null && _options.DesignForGeometricalFitOnly;

            //General Restriction Check
            if(fixingAttributes.SupportedConnectors.Count > 0 && 
               ModifySupportedReactionAttributesEA(reactionAttributes, fixingAttributes, hangerAttributes, construct, load, removedConnectors) == false && 
               !girderCheck) 
            {
                if(_options.LogAllFailureReasons == false)
                    return false;
                result = false;
            }

			// Capacities are clamped to the reaction record's maximum down and uplift after
			// modification and before any force is compared.
			LimitHangerReactionsEA(reactionAttributes);

            // Fit-only mode stops here as a pass, after modification and clamping.
            if(girderCheck)
                return true;

			//Girder Hanger Specific Checks
			if (_connectionAttributes.WallConnection == false || _connectionAttributes.TopMount == false)
			{
				// The downward force is compared unless the connection is both a wall connection
				// and top mount.
				if (load.ForceDown != null)
				{
					if (reactionAttributes.DownLoad < load.ForceDown)
					{
					    DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailDownLoad, capacityCheckingMode);
                        if(_options.LogAllFailureReasons == false)
                            return false;
                        result = false;
					}
				}
			}

			// Uplift is compared for every connection type when the load has an upward force.
			if (load.ForceUp != null)
			{
				if (reactionAttributes.UpLift < load.ForceUp)
				{
                    DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailUpLoad, capacityCheckingMode);
                    if (_options.LogAllFailureReasons == false)
					    return false;
                    result = false;
				}
			}
			
			//If Wall Connection Checks
            if (_connectionAttributes.WallConnection && reactionAttributes.HorizontalLoad < EngineeredLoadUtilities.GetMaximumLateralForce(load)) 
			{
                // Wall connections need horizontal capacity at least equal to the load's largest
                // lateral force.
                DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailHorizontalLoad, capacityCheckingMode);
                if (_options.LogAllFailureReasons == false)
                    return false;
                result = false;
			}

            // Polar Limits
			if (_options.CheckCombinedCSI && _connectionAttributes.WallConnection && _connectionAttributes.TopMount)
			{
				// The combined CSI from the load, uplift and horizontal capacity must not exceed
				// CSILimit; this is checked only for top-mount wall connections with
				// CheckCombinedCSI on.
				if (EngineeredLoadUtilities.GetCombinedCSI(load, reactionAttributes.UpLift, reactionAttributes.HorizontalLoad) > _options.CSILimit)
				{
                   DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailCSI, capacityCheckingMode);
                    if (false == _options.LogAllFailureReasons)
					    return false;
                    result = false;
				}

			}
			
			return result;
		}

		private bool FixingSupportingReactionCheckEA(ReactionAttributeData reactionAttributes, EngineeredLoad load, 
            List<Guid> removedConnectors, CapacityCheckingMode capacityCheckingMode, DesignFailureLog failureLog)
		{
			bool result = true;
			
			// Connectors removed on the supported pass are deducted and the values clamped before
			// the fit-only return, so the attributes always show the deductions.
			ModifySupportingReactionAttributesEA(reactionAttributes, load, removedConnectors);
			LimitHangerReactionsEA(reactionAttributes);

            // Girders always checked for restrictions hence no need to check them in design for fit only mode.
            if (_options != null && _options.DesignForGeometricalFitOnly)
                return true;

			if (load.ForceDown != null)
			{
				if (reactionAttributes.DownLoad < load.ForceDown)
				{
                    DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailDownLoad, capacityCheckingMode);
                    if (_options.LogAllFailureReasons == false)
					    return false;
                    result = false;
				}
			}

            if (load.ForceUp != null)
            {
                if (reactionAttributes.UpLift < load.ForceUp)
                {
                    DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailUpLoad, capacityCheckingMode);
                    if (_options.LogAllFailureReasons == false)
                        return false;
                    result = false;
				}
			}

			return result;
		}
		
		private bool ModifySupportedReactionAttributesEA(ReactionAttributeData reactionAttributes, 
                                                         FixingAttributeData fixingAttributes, 
                                                         HangerAttributeData hangerAttributes, 
                                                         EngineeredConstruct construct, 
                                                         EngineeredLoad load, 
                                                         List<Guid> removedConnectors)
		{
			float connectorMinDepth = 0.0f;
			HangerMember hangerMember = _database.FindHangerMemberRecord(hangerAttributes.HangerId, reactionAttributes.MemberIndex, false);
            if (hangerMember != null)
				connectorMinDepth = hangerMember.MinDepth;

			// If the hanger member's minimum depth less the comparison tolerance is below the
			// element depth, the attributes stay unchanged and the method succeeds, skipping the
			// duration scaling too. Example: MinDepth 150 and ElementDepth 200 return true at
			// once; a missing member record leaves MinDepth at 0 with the same result for any
			// positive depth.
			if(connectorMinDepth - Tolerance.ComparisonTolerance < construct.ElementDepth)
				return true;

			foreach (Guid connectorId in fixingAttributes.SupportedConnectors)
			{
				// Connectors already removed are deducted at their supported value times load
				// duration; a value of 200 and duration 1.25 take 250 off both down and uplift.
				if (removedConnectors.Contains(connectorId))
				{
					float connectorValue = _database.GetFixingConnectorSupportedValue(connectorId, reactionAttributes.ReactionId, ReactionDirection.UpDown);
					if(connectorValue != 0.0f)
					{
                        connectorValue *= load.Duration;
						reactionAttributes.DownLoad -= connectorValue;
						reactionAttributes.UpLift -= connectorValue;
					}
				}
				else if(ConnectorPenetratesMember(connectorId, construct, fixingAttributes, LormeNixRegion.NA) == false)
				{
					// A connector that does not pierce the member must be removable and carry a
					// nonzero supported value; either failing ends the method with false.
					if(_database.FixingConnectorRemovable(connectorId) == false)
						return false;

					float connectorValue = _database.GetFixingConnectorSupportedValue(connectorId, reactionAttributes.ReactionId, ReactionDirection.UpDown);
					if(connectorValue != 0.0f)
					{
                        connectorValue *= load.Duration;
						reactionAttributes.DownLoad -= connectorValue;
						reactionAttributes.UpLift -= connectorValue;
						// Slanted connectors deducted here are appended to removedConnectors, so
						// the supporting pass deducts them as well.
						if (_database.FixingConnectorSlanted(connectorId))
							removedConnectors.Add(connectorId);
					}
					else
						return false;									
				}
			}

			// With LoadDurationModifiesReactions on, the remaining capacities are scaled by the
			// load duration after the deductions.
			if (_options.LoadDurationModifiesReactions)
			{
                reactionAttributes.DownLoad *= load.Duration;
                reactionAttributes.UpLift *= load.Duration;
			}
				
			return true;
		}

        private void ModifySupportingReactionAttributesEA(ReactionAttributeData reactionAttributes, EngineeredLoad load, List<Guid> RemovedConnectors)
		{
			// Each listed connector is deducted at its supported value for this reaction times
			// load duration; connectors with a zero value are skipped.
			foreach (Guid connectorId in RemovedConnectors)
			{
				float connectorValue = _database.GetFixingConnectorSupportedValue(connectorId, 
					reactionAttributes.ReactionId, ReactionDirection.UpDown);

				if(connectorValue != 0.0f)
				{
                    connectorValue *= load.Duration;

					reactionAttributes.DownLoad -= connectorValue;
					reactionAttributes.UpLift -= connectorValue;
				}
			}
		}
        
		private void LimitHangerReactionsEA(ReactionAttributeData reactionAttributes)
		{
			// A missing reaction record leaves the capacities unclamped.
			HangerFixingReaction reaction = _database.FindHangerFixingReactionRecord(reactionAttributes.ReactionId);
			if (reaction != null)
			{
				reactionAttributes.DownLoad = Math.Min(reactionAttributes.DownLoad, reaction.MaxDownLoad);
				reactionAttributes.UpLift = Math.Min(reactionAttributes.UpLift, reaction.MaxUplift);
			}
		}

		private bool GermanDesignChecks(HangerAttributeData hangerAttributes, FixingAttributeData fixingAttributes, 
				EngineeredConstruct construct, int memberIndex, EngineeredLoad load)
		{
			// Runs only when German design is on and the load duration is at most 1; otherwise the
			// check passes.
			if (_options.UseGermanDesign && load.Duration <=1)
			{
				// Start: Consistency of Calculation method.
				float girderWidth = _connectionAttributes.GirderDepth;
				float hangerThickness = fixingAttributes.FixingDimensionData.OverallHeight;
				float fixingOneDownLoad, fixingOneMaxDownLoad, width, maxWidth, topSlotReduction;

				// Fills the per-fixing design values; a zero top slot reduction is then replaced
				// by width times maxWidth, so 40 and 60 give 2400.
				_database.GetFixingDesignValues(fixingAttributes.FixingId, out fixingOneDownLoad, 
                    out fixingOneMaxDownLoad, out width, out maxWidth, out topSlotReduction);
				if (topSlotReduction == 0)
					topSlotReduction = width * maxWidth;

				// Compression perpendicular to grain factor (GermanCodeAbminderung)
				float loadFactorGermanCode = (1 / (1- 0.93f * fixingOneMaxDownLoad / girderWidth));

				// Member Depth
				float maxThickness = 0.0f;
                // The load factor above is 1 / (1 − 0.93 × fixingOneMaxDownLoad / girderWidth); 10
                // and 100 give 1 / 0.907, about 1.103. A missing member record leaves maxThickness
                // at 0.
                HangerMember hangerMember = _database.FindHangerMemberRecord(hangerAttributes.HangerId, memberIndex, false);
				if (hangerMember != null)
					maxThickness = hangerMember.MaxThickness;
				float memberDepth = construct.ElementDepth;

				// Counts supported connectors that pierce the member; with none the check fails.
				int loadCount = 0;
				foreach (Guid sOperatableConnectorKey in fixingAttributes.SupportedConnectors)
				{
					if (ConnectorPenetratesMember(sOperatableConnectorKey, construct, fixingAttributes, LormeNixRegion.NA))
						loadCount++;
				}

				if (loadCount ==0)
					return false;

				// Down capacity is loadCount × fixingOneDownLoad, and the element value scales it
				// by maxThickness / memberDepth and hangerThickness / memberDepth. Example: 4
				// connectors of 500 give 2000; maxThickness 40, hangerThickness 100 and depth 200
				// give 2000 × 0.2 × 0.5 = 200, which must not be below the largest lateral force.
				float forceDownOnElement = EngineeredLoadUtilities.GetMaximumLateralForce(load);
				float forceDownBrgFixing = loadCount * fixingOneDownLoad;
				float forceDownBearingElement = maxThickness / memberDepth * forceDownBrgFixing * hangerThickness / memberDepth;

				// Girder and load conditions							
				if (load.ForceDown != null)
				{
					if (forceDownBrgFixing < load.ForceDown)
						return false;
				}

				if (forceDownBearingElement < forceDownOnElement)
					return false;

				if (load.ForceDown != null)
				{
					// Interaction test: (ForceDown / down capacity)² + (lateral / element
					// capacity)² must not exceed 1; 1500 / 2000 and 100 / 200 give 0.5625 + 0.25 =
					// 0.8125, which passes.
					if ((Math.Pow(load.ForceDown.Value / forceDownBrgFixing, 2) + Math.Pow(forceDownOnElement / forceDownBearingElement, 2)) > 1)
						return false;
				}

				// Final bound is 0.04 × topSlotReduction / 100 × the load factor; 2400 and 1.103
				// give about 1.06, and any larger ForceDown fails.
				if (load.ForceDown != null)
				{
					// Check if Force down expceeds the Material Reduction factor and Loanding factor
					if ((0.04f * topSlotReduction / 100) * loadFactorGermanCode < load.ForceDown)
						return false;
				}
				// End: Consistency of Calculation method.
			}
			return true;
		}
		#endregion
		#region FixingReactionCheck from CA
        
        private bool FixingSupportedReactionCheck(ReactionAttributeData reactionAttributes, EngineeredConstruct construct, 
            FixingAttributeData fixingAttributes, HangerAttributeData hangerAttributes, EngineeredLoad load, List<Guid> slantNailList,
            CapacityCheckingMode capacityCheckingMode, DesignFailureLog failureLog)
		{
            // All three direction calls share one log and the fixing's slant nail list, running
            // UpDown, LeftRight and FrontBack in that order, each writing only its own pair of
            // load fields.
            bool blockReducedHeel = _options.BlockReducedHeel;

            // Generates Failure log for possible nail modification failures. These logs will be automatically transfered to design to the log off the reaction is chosen.
            // Otherwise drop it.
            DesignFailureLog trussReactionLog = new DesignFailureLog();

            //General Restriction Check
            GetTrussReactions(hangerAttributes, fixingAttributes, construct, load.Duration, reactionAttributes, 
                slantNailList, ReactionDirection.UpDown, blockReducedHeel, trussReactionLog);
            GetTrussReactions(hangerAttributes, fixingAttributes, construct, load.Duration, reactionAttributes, 
                slantNailList, ReactionDirection.LeftRight, blockReducedHeel, trussReactionLog);
            GetTrussReactions(hangerAttributes, fixingAttributes, construct, load.Duration, reactionAttributes, 
                slantNailList, ReactionDirection.FrontBack, blockReducedHeel, trussReactionLog);

            // The hanger maxima are set from the limited attributes before the fit-only exit, so
            // they are recorded even in fit-only mode.
            float forceTolerance = DesignOptionsHandler.GetForceTolerance(_options);
            DesignOptionsHandler.SetHangerAttributesMaxReaction(hangerAttributes, _connectionAttributes, 
                reactionAttributes, load, forceTolerance, blockReducedHeel);

            // There is no load for Girder Check.
            if (_options != null && _options.DesignForGeometricalFitOnly)
                return true;

            bool result = CheckReactions(fixingAttributes, construct, load, reactionAttributes, 
                blockReducedHeel, capacityCheckingMode, failureLog);

            // Move Log data only if there exists a nail modification failure.
            if(DesignFailureLogUtilities.IsReactionModificationFailure(trussReactionLog, false))
            {
                // Only nail modification failures move the temporary log into the caller's log,
                // and they fail the reaction even when the force checks passed; other entries are
                // dropped.
                DesignFailureLogUtilities.Add(trussReactionLog, failureLog);
                result = false;
            }

            return result;
		}

		private bool FixingSupportingReactionCheck(ReactionAttributeData reactionAttributes, EngineeredConstruct construct, 
            FixingAttributeData fixingAttributes, HangerAttributeData hangerAttributes, EngineeredLoad load, List<Guid> slantNailList,
            CapacityCheckingMode capacityCheckingMode, DesignFailureLog failureLog)
		{
            // Generates Failure log for possible nail modification failures. These logs will be automatically transfered to design to the log off the reaction is chosen.
            // Otherwise drop it.
            DesignFailureLog girderReactionLog = new DesignFailureLog();

            // The supporting side reuses the slant nail list filled by the supported pass;
            // blocking is never applied here.
            GetGirderReactions(hangerAttributes, fixingAttributes, construct, load, reactionAttributes, slantNailList,
                               ReactionDirection.UpDown, girderReactionLog, false);
            GetGirderReactions(hangerAttributes, fixingAttributes, construct, load, reactionAttributes, slantNailList,
                               ReactionDirection.LeftRight, girderReactionLog, false);
            GetGirderReactions(hangerAttributes, fixingAttributes, construct, load, reactionAttributes, slantNailList,
                               ReactionDirection.FrontBack, girderReactionLog, false);

            float forceTolerance = DesignOptionsHandler.GetForceTolerance(_options);
            DesignOptionsHandler.SetHangerAttributesMaxReaction(hangerAttributes, _connectionAttributes, 
                reactionAttributes, load, forceTolerance, false);

            // There is no load for Girder Check.
            if (_options != null && _options.DesignForGeometricalFitOnly)
                return true;

            bool result = CheckReactions(fixingAttributes, construct, load, reactionAttributes, false, 
                capacityCheckingMode, failureLog);

            // Move Log data only if there exists a nail modification failure.
            if (DesignFailureLogUtilities.IsReactionModificationFailure(girderReactionLog, true))
            {
                DesignFailureLogUtilities.Add(girderReactionLog, failureLog);
                result = false;
            }

            return result;
		}
		
		private bool GetTrussReactions(HangerAttributeData hangerAttributes, FixingAttributeData fixingAttributes, 
            EngineeredConstruct construct, float fDOL, ReactionAttributeData reactionAttributes, List<Guid> SlantNailList, 
            ReactionDirection reactionDirection, bool allowBlocking, DesignFailureLog failureLog)
		{	
			float nlUpLoad = 0;
			float nlDwnLoad = 0;
			float brgUpLoad = 0;
			float brgDwnLoad = 0;
			float horzLoad = 0;
			// The minimum trackers start at 9.9E+20, so the single reaction's values below always
			// replace them.
			float nlDwnMin = 9.9E+20F;
			float nlUpMin = 9.9E+20F;
			float brgDwnMin = 9.9E+20F;
			float brgUpMin = 9.9E+20F;
			int portectedMask = 0;
			int pierceMask = 0;

			// The masks are timber group bit masks: the protected mask decides whether the
			// reaction becomes the limiting reaction on the down side, the pierce mask is tested
			// on the uplift side.
			if (construct.IsWall)
			{
				// A wall is a wall.
				portectedMask = pierceMask = _options.WallAssumedJointGroup;
			}
			else if (!construct.IsWall)
			{
				// Both Hanger and Girder are held down trusses.
				if (_connection.ConnectionType == ConnectionType.Girder)
				{
					// For a girder connection, the girder construct supplies the protected group
					// and a truss or fixed truss supplies the pierce group; any other construct
					// type gets 0.
					portectedMask = construct.ConstructType == ConstructType.Girder ? construct.TimberGroup : 0;
					pierceMask = construct.ConstructType == ConstructType.Truss || construct.ConstructType == ConstructType.FixedTruss ?
						construct.TimberGroup : 0;
				}
				else if (_connection.ConnectionType == ConnectionType.Hanger)
				{
					if (_options.UseHeldDownTrussActualJointGroup)
					{
						portectedMask = construct.ConstructType == ConstructType.Girder ? construct.TimberGroup : 0;
						pierceMask = construct.ConstructType == ConstructType.Truss || construct.ConstructType == ConstructType.FixedTruss ?
							construct.TimberGroup : 0;
					}
					else
					{
						portectedMask = pierceMask = _options.HeldDownTrussAssumedJointGroup;
					}
				}
			}

			// If neither mask is set, both take the construct's timber group; if only one is zero,
			// it copies the other, so protected 0 and pierce 4 become 4 and 4.
			if (portectedMask == 0 && pierceMask == 0)
			{
				portectedMask = pierceMask = construct.TimberGroup;
			}
			else
			{
				if (portectedMask == 0)
				{
					portectedMask = Math.Max(portectedMask, pierceMask);
				}
				
				if (pierceMask == 0)
				{
					pierceMask = Math.Max(portectedMask, pierceMask);
				}
			}

			bool unprotectedFound = false;
			bool unpierceableFound = false;
			
			float fNailReduction = 0.0f;
			HangerFixingReaction reaction = _database.FindHangerFixingReactionRecord(reactionAttributes.ReactionId);
			
			// Returns false without touching the attributes when any input or the reaction record
			// is missing.
			if (hangerAttributes == null || fixingAttributes == null || reaction == null || construct == null)
				return false;

			// Nail values arrive scaled by the duration factor; bearing values are taken as
			// stored.
			GetReactions(reaction, fDOL, reactionDirection, ref nlDwnLoad, ref nlUpLoad, ref brgDwnLoad, ref brgUpLoad, ref horzLoad);
			reactionAttributes.HorizontalLoad = horzLoad;

			HangerFixingReaction overrideReaction = null;
			// With unprotectedFound starting false and brgDwnMin at its large start value, this
			// branch runs whenever the down bearing is below 9.9E+20 or the protected mask covers
			// every bit of the reaction's wood group. A mask of 6 covers group 2, since 6 & 2 ==
			// 2, but not group 9.
			if ((brgDwnLoad < brgDwnMin && (portectedMask & reaction.WoodGroup) == reaction.WoodGroup) 
				|| (!unprotectedFound && (portectedMask & reaction.WoodGroup) == reaction.WoodGroup) 
				|| (!unprotectedFound && brgDwnLoad < brgDwnMin))
			{
				brgDwnMin = brgDwnLoad;
				overrideReaction = reaction;
				if ((portectedMask & reaction.WoodGroup) == reaction.WoodGroup)
					unprotectedFound = true;
			}

			// Same selection for uplift bearing against the pierce mask; only the minimum is kept,
			// and no override reaction is taken from this side.
			if ((brgUpLoad < brgUpMin && (pierceMask & reaction.WoodGroup) == reaction.WoodGroup) 
				|| (!unpierceableFound && (pierceMask & reaction.WoodGroup) == reaction.WoodGroup) 
				|| (!unpierceableFound && brgUpLoad < brgUpMin))
			{
				brgUpMin = brgUpLoad;
				if ((pierceMask & reaction.WoodGroup) == reaction.WoodGroup)
					unpierceableFound = true;
			}

			if (nlDwnLoad < nlDwnMin)
			{
				nlDwnMin = nlDwnLoad;
			}

			if (nlUpLoad < nlUpMin)
			{
				nlUpMin = nlUpLoad;
			}

			// The minima are passed in as nail and bearing capacities; ModifyTrussReactions
			// deducts nails and writes the sums back onto the attributes.
			bool result = ModifyTrussReactions(construct, reaction, fixingAttributes, hangerAttributes, fDOL, nlDwnMin, nlUpMin,
				brgDwnMin, brgUpMin, reactionAttributes, ref fNailReduction, SlantNailList, reactionDirection, failureLog);

			// Limiting happens only when the down-side branch set overrideReaction; otherwise the
			// modified values stand unclamped.
			LimitReactions(overrideReaction, reactionAttributes, reactionDirection, fNailReduction, allowBlocking);

			return result;
		}

        private bool ModifyTrussReactions(EngineeredConstruct construct, 
                                          HangerFixingReaction reaction, 
                                          FixingAttributeData fixingAttributes, 
                                          HangerAttributeData hangerAttributes, 
                                          float fDOL, 
			                              float fNlDwnMin, 
                                          float fNlUpMin, 
                                          float fBrgDwnMin, 
                                          float fBrgUpMin, 
                                          ReactionAttributeData reactionAttributes, 
                                          ref float fNailReduction, 
			                              List<Guid> slantNailList, 
                                          ReactionDirection reactionDirection,
            DesignFailureLog failureLog)
		{
			// fNlUpBlock starts from the nail uplift and tracks the uplift that would remain if
			// the heel were blocked.
			float fNlUpBlock = fNlUpMin;
			bool isValid = ModifyTrussNailReactions(construct, reaction, fixingAttributes, hangerAttributes, fDOL, ref fNlDwnMin, 
													ref fNlUpMin, ref fNlUpBlock, ref fNailReduction, slantNailList, reactionDirection, failureLog);

            // Capacities are nail plus bearing after deductions; nail down 1200 less 300 deducted
            // plus bearing 400 gives 1300.
            float fDownLoad= fNlDwnMin + fBrgDwnMin;
            float fUpLoad= fNlUpMin + fBrgUpMin;
            // UpliftBlock is written on every direction, each time from that direction's values.
            reactionAttributes.UpliftBlock = fNlUpBlock + fBrgUpMin;
            SetReactionAttributesLoads(reactionAttributes, reactionDirection, fDownLoad, fUpLoad);

			int iModFactor = 1;
			// Truss passes use a modification factor of 1 and mark the values as supported-side.
			ModifyCountryRegionReactions(construct, fixingAttributes, reactionAttributes, reactionDirection, fDOL, iModFactor, true);
			return isValid;		
		}

		private bool ModifyTrussNailReactions(EngineeredConstruct construct,
                                              HangerFixingReaction reaction,
                                              FixingAttributeData fixingAttributes, 
			                                  HangerAttributeData hangerAttributes, 
                                              float fDOL, 
			                                  ref float fNlDwnMin, 
			                                  ref float fNlUpMin,
            ref float fNlUpBlock, ref float fNailReduction, List<Guid> slantNailList, ReactionDirection reactionDirection, DesignFailureLog failureLog)
		{
			bool result = true;
			bool blockHeelOn = _options.BlockReducedHeel;
			
			float fNailReductionLoop = 1.0f;
			float fNailConnectionValue = 0.0f;

            // Canada returns success at once with the nail values untouched.
            LormeNixRegion designRegion = DesignOptionsHandler.GetDesignRegion(_options);
            // Canadian trusses does not modify nails. 
            if(designRegion == LormeNixRegion.Canada)
                return true;

            bool penetratePlate = false;
            float minimumDistance = DesignOptionsHandler.GetDistanceTolerance(_options);
            HangerMember hangerMember = _database.FindHangerMemberRecord(hangerAttributes.HangerId, reaction.MemberIndex, false);
            // When the hanger member's minimum depth less distance tolerance is below the element
            // depth, every nail counts as piercing the plate and the geometric test runs only if
            // trace files are wanted.
            if (hangerMember != null && (hangerMember.MinDepth - minimumDistance < construct.ElementDepth))
            {
                penetratePlate = true;
            }
			fNailReduction = 0.0F;
			fNlUpBlock = fNlUpMin;

			int supportedConnectorCount = fixingAttributes.SupportedConnectors.Count;
			// Only nail fasteners are considered; connectors with missing records or other
			// fastener types are skipped.
			for (int i = 0; i < supportedConnectorCount; i++)
			{
                Guid sOperatableConnectorKey = fixingAttributes.SupportedConnectors[i];

				HangerFixingConnector fixingConnector = _database.FindHangerFixingConnectorRecord(sOperatableConnectorKey);
                if (fixingConnector == null)
                    continue;

				HangerConnector hangerConnector = _database.FindHangerConnectorRecord(fixingConnector.ConnectorId);
                if(hangerConnector == null || hangerConnector.FastenerType != FastenerTypesEnum.Nail)
                    continue;
                
                    fNailConnectionValue = _database.GetFixingConnectorSupportedValue(sOperatableConnectorKey, 
					reaction.Id, reactionDirection);

                bool penetrate = false;
                Point2D originPoint = construct.ConnectionLocation;
                Point2D fastenerPoint = construct.ConnectionLocation;
                if (!penetratePlate || _options.GenerateTraceFiles)
                {
                    penetrate = ConnectorPenetratesMember(sOperatableConnectorKey, construct, fixingAttributes, false,
                        designRegion, out originPoint, out fastenerPoint);
                }

                //For nails which penetrates a plate, nail modification factors are calculated.
                if (penetratePlate || penetrate)
                {
                    // A piercing nail is deducted by value × duration × quantity × (1 −
                    // penetration factor); 100 × 1.15 × 4 × 0.2 = 92 comes off down, uplift and
                    // blocked uplift, and fNailReduction keeps the largest share seen.
                    if (fNailConnectionValue != 0.0F)
					{
                        //Penetration Factor
                        fNailReductionLoop = 1.0f - GetNailPenetrationFactor(hangerConnector, construct, hangerMember);

						fNailReduction = Math.Max(fNailReductionLoop, fNailReduction);

						fNailConnectionValue = fNailConnectionValue * fDOL * fixingConnector.ConnectorQty * fNailReductionLoop;
						fNlDwnMin -= fNailConnectionValue;
						fNlUpMin -= fNailConnectionValue;
						fNlUpBlock -= fNailConnectionValue;
					}
                }
                else
                {
                    // A non-piercing nail whose application type has bit 1 set is added to the
                    // slant nail list once, so the supporting pass can remove it.
                    if (((int)hangerConnector.ApplicationType & 1) == 1)
                    {
                        int j = 0;

                        for (j = 0; j < slantNailList.Count; j++)
                        {
                            if (slantNailList[j] == fixingConnector.Id)
                                break;
                        }
                        if (j >= slantNailList.Count)
                        {
                            slantNailList.Add(fixingConnector.Id);
                        }
                    }

                    //For nails that do not penetrates a plate and are not slating the heel.
                    if (fixingConnector.RemovableConnector == false)
                    {
                        // A non-piercing nail that cannot be removed marks the truss unprotectable
                        // and ends the loop, leaving later connectors undeducted.
                        result = false;
                        if (failureLog != null)
                        {
                            DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.UnprotectableTruss, hangerConnector.FastenerType);
                        }
                        break;
                    }
                    else if (fNailConnectionValue != 0.0F)
                    {
                        // A removable nail is removed in full: value × duration × quantity, with
                        // no penetration reduction.
                        fNailConnectionValue = fNailConnectionValue * fDOL * fixingConnector.ConnectorQty;

                        fNlDwnMin -= fNailConnectionValue;
                        fNlUpMin -= fNailConnectionValue;

                        // Blocked uplift loses the full value unless block heel is on and the
                        // block-mode test says the nail pierces, in which case only the
                        // penetration share is deducted.
                        if (!blockHeelOn
                            || !ConnectorPenetratesMember(sOperatableConnectorKey, construct, fixingAttributes, true,
                                                          designRegion, out originPoint, out fastenerPoint))
                            fNlUpBlock -= fNailConnectionValue;
                        else
                        {
                            fNailReductionLoop = 1.0f - GetNailPenetrationFactor(hangerConnector, construct, hangerMember);
                            fNailReduction = Math.Max(fNailReductionLoop, fNailReduction);
                            fNlUpBlock -= fNailConnectionValue * fNailReductionLoop;
                        }
                    }
                    else
                    {
                        // A non-piercing nail with no supported value also makes the truss
                        // unprotectable and ends the loop.
                        result = false;
                        if (failureLog != null)
                        {
                            DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.UnprotectableTruss, hangerConnector.FastenerType);
                        }
                        break;
                    }
                }
			}

            // All three values are floored at 0, so heavy deductions leave zero capacity rather
            // than a negative one.
            fNlDwnMin = Math.Max(fNlDwnMin, 0.0f);
            fNlUpMin = Math.Max(fNlUpMin, 0.0f);
            fNlUpBlock = Math.Max(fNlUpBlock, 0.0f);

			return result;
		}

		private void ModifyTrussBearingReactions(HangerFixingReaction reaction, ReactionAttributeData reactionAttributes)
		{
			// Applies only to bearing enhancers with constructs on both sides, using the first
			// construct of each list.
			if (_connection.IsBearingEnhancer && _connection.SupportedConstructs.Count > 0 && _connection.SupportingConstructs.Count > 0)
			{
				EngineeredConstruct supporting = _connection.SupportingConstructs[0];
				float bearingThickness = 0.0f;
				
				// In Canada the supporting construct's bearing capacity is added directly;
				// elsewhere it is the lower Fcp of the two constructs times supporting element
				// thickness times supported total thickness, so Fcp 2 and 3 with thicknesses 40
				// and 35 give 2 × 40 × 35 = 2800.
				if (_options.Country == MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA)
				{ 
					bearingThickness = supporting.BearingCapacity;
				}
				else
				{  
					EngineeredConstruct supported = _connection.SupportedConstructs[0];
					float supportingThickness = supporting.ElementThickness;
					float supportedThickness = supported.TotalThickness;
					bearingThickness = Math.Min(supporting.Fcp, supported.Fcp) * supportingThickness * supportedThickness;
				}

				// DownLoad is replaced by bearing down plus that amount, and the record's
				// MaxDownLoad is raised to at least it, so the LimitReactions call that follows in
				// GetGirderReactions does not cut it back.
				reactionAttributes.DownLoad = reaction.BearingDown + bearingThickness;
				reaction.MaxDownLoad = Math.Max(reactionAttributes.DownLoad, reaction.MaxDownLoad);
			}
		}
		
		private float GetNailPenetrationFactor(HangerConnector hangerConnector, EngineeredConstruct construct, HangerMember hangerMember, bool includeMetalThickness= true)
		{
            if (hangerConnector == null)
                return 1.0f;

			//Joist Hanger nails only
			if (((int)hangerConnector.ApplicationType & 1)==1 || ((int)hangerConnector.ApplicationType & 2)==2)
				return 1.0f;

            // Application types with bit 1 or 2 set get factor 1 above. Otherwise the working
            // length is the nail length less the member's metal thickness when requested, capped
            // by the construct's total thickness.
            float hangerConnectorLength;
		    if (includeMetalThickness && hangerMember != null)
                hangerConnectorLength = hangerConnector.Length - hangerMember.MetalThickness;
            else
                hangerConnectorLength = hangerConnector.Length;
            
            // Thresholds are 6 and 10 diameters: deeper than 10 gives 1, shallower than 6 gives 0,
            // and in between the factor is depth / (10 × diameter). Diameter 3 gives 18 and 30, so
            // a depth of 24 gives 0.8 and callers deduct 0.2 of the nail value.
            float testDepth = Math.Min(hangerConnectorLength, construct.TotalThickness);
            float nailPenetration = hangerConnector.Diameter * 6;
            float fullNailPenetration = hangerConnector.Diameter * 10;

		    float tolerance = DesignOptionsHandler.GetDistanceTolerance(_options);

		    // A 10-diameter length below the distance tolerance also returns 1, meaning no
		    // reduction.
		    if (testDepth > fullNailPenetration || fullNailPenetration < tolerance) 
				return 1.0f;
			else if (testDepth < nailPenetration)
				return 0.0f;
			//Calculate Penetration Factor
			return testDepth / fullNailPenetration;
		}
		
		private void LimitReactions(HangerFixingReaction reaction, ReactionAttributeData reactionAttributes, 
			ReactionDirection reactionDirection, float fNailReduction, bool allowBlocking)
		{
			if(reaction != null && reactionAttributes != null)
			{
				float loadDownLeftFront = 0.0f;
				float loadUpRightBack = 0.0f;
				
				GetReactionAttributesLoads(ref loadDownLeftFront, ref loadUpRightBack, reactionAttributes, reactionDirection);
				
				// UpDown uses the down and uplift maxima and bearings; with blocking allowed the
				// blocked uplift is limited with the same values.
				if (reactionDirection == ReactionDirection.UpDown)
				{
					LimitReactions(ref loadDownLeftFront, ref loadUpRightBack, reaction.MaxDownLoad, reaction.MaxUplift, 
						reaction.BearingDown, reaction.BearingUplift, fNailReduction);
					
					if (allowBlocking)
					{
						float loadUpRightBackBlocked = reactionAttributes.UpliftBlock;
						LimitReactions(ref loadDownLeftFront, ref loadUpRightBackBlocked, reaction.MaxDownLoad, reaction.MaxUplift, 
							reaction.BearingDown, reaction.BearingUplift, fNailReduction);
						reactionAttributes.UpliftBlock = loadUpRightBackBlocked;
					}
				}
				else if (reactionDirection == ReactionDirection.LeftRight)
				{
					LimitReactions(ref loadDownLeftFront, ref loadUpRightBack, reaction.MaxLeftLoad, reaction.MaxRightLoad, 
						reaction.BearingLeft, reaction.BearingRight, fNailReduction);
				}
				else if (reactionDirection == ReactionDirection.FrontBack)
				{
					LimitReactions(ref loadDownLeftFront, ref loadUpRightBack, reaction.MaxFrontLoad, reaction.MaxBackLoad, 
						reaction.BearingFront, reaction.BearingBack, fNailReduction);
				}
				
				SetReactionAttributesLoads(reactionAttributes, reactionDirection, loadDownLeftFront, loadUpRightBack);
			}
		}
		
        private void LimitReactions(ref float loadDownLeftFront, ref float loadUpRightBack, float reacMaxDownLeftFrontLoad, float reacMaxUpRightBackLoad, float reacMaxBearingDownLeftFrontLoad, float reacMaxBearingUpRightBackLoad, float fNailReduction)
		{

            // Each side's limit is the maximum reduced by the nail share, max − (max − bearing) ×
            // reduction; max 1000, bearing 400 and reduction 0.25 give 850, and the load becomes
            // the smaller of 850 and its current value.
            float valueBloodDownLeftFront = reacMaxDownLeftFrontLoad;
            valueBloodDownLeftFront -= (valueBloodDownLeftFront - reacMaxBearingDownLeftFrontLoad) * fNailReduction;
            // If the bearing exceeds the maximum the formula would raise the limit; this Min keeps
            // it at the maximum.
            valueBloodDownLeftFront = Math.Min(valueBloodDownLeftFront, reacMaxDownLeftFrontLoad);
            loadDownLeftFront = Math.Min(valueBloodDownLeftFront, loadDownLeftFront);

            float valueBloodUpRightBack = reacMaxUpRightBackLoad;
            valueBloodUpRightBack -= (valueBloodUpRightBack - reacMaxBearingUpRightBackLoad) * fNailReduction;
            valueBloodUpRightBack = Math.Min(valueBloodUpRightBack, reacMaxUpRightBackLoad);
            loadUpRightBack = Math.Min(valueBloodUpRightBack, loadUpRightBack);
            
        }

        private bool GetGirderReactions(HangerAttributeData hangerAttributes, FixingAttributeData fixingAttributes, EngineeredConstruct construct, 
            EngineeredLoad load, ReactionAttributeData reactionAttributes, List<Guid> SlantNailList, ReactionDirection reactionDirection, DesignFailureLog failureLog, bool allowBlocking)
		{
			bool result = true;

			HangerFixingReaction reaction = _database.FindHangerFixingReactionRecord(reactionAttributes.ReactionId);
			if (hangerAttributes == null || fixingAttributes == null || reaction == null || construct == null)
				return false;

			float fNailReduction = 0.0f;
		    // Without a load the duration defaults to 1.
		    float fDOL = 1.0f;
            if(load != null)
                fDOL = load.Duration;

            // This direction's pair is overwritten with nail × duration factor + bearing before
            // any modification.
            ComputeReactions(reaction, fDOL, reactionAttributes, reactionDirection);
            ModifyGirderReactions(reaction, fixingAttributes, hangerAttributes, construct, load, reactionAttributes, ref fNailReduction, SlantNailList, reactionDirection,failureLog);

			// Limits use the reaction record, whose MaxDownLoad may have been raised by the
			// bearing enhancer step.
			LimitReactions(reaction, reactionAttributes, reactionDirection, fNailReduction, allowBlocking);

			return result;
		}
		
        private void ModifyGirderReactions(HangerFixingReaction reaction, FixingAttributeData fixingAttributes, HangerAttributeData hangerAttributes, EngineeredConstruct construct, EngineeredLoad load, ReactionAttributeData reactionAttributes, ref float fNailReduction, List<Guid> SlantNailList, ReactionDirection reactionDirection, DesignFailureLog failureLog)
		{
            float fDOL = 1.0f;
            if (load != null)
                fDOL = load.Duration;
			
            ModifyGirderNailReactions(reaction, fixingAttributes, hangerAttributes, construct, fDOL, reactionAttributes, ref fNailReduction, SlantNailList, reactionDirection, failureLog);

			//Reduce the bearing force
			if (reactionDirection == ReactionDirection.UpDown)
			{
				ModifyTrussBearingReactions(reaction, reactionAttributes);
			}
            
            // Girder passes take the modification factor from the load and mark the values as
            // supporting-side.
            int iModFactor = load.ReactionModFactor;
            ModifyCountryRegionReactions(construct, fixingAttributes, reactionAttributes, reactionDirection, fDOL, iModFactor,false);
		}

        private void ModifyGirderNailReactions(HangerFixingReaction reaction,
                                               FixingAttributeData fixingAttributes, 
                                               HangerAttributeData hangerAttributes, 
                                               EngineeredConstruct construct, 
                                               float fDOL, 
                                               ReactionAttributeData reactionAttributes, 
                                               ref float fNailReduction, 
                                               List<Guid> SlantNailList, 
                                               ReactionDirection reactionDirection,
                                               DesignFailureLog failureLog)
		{
			float fNailConnectionValue = 0.0f;
			float fNlDownLoad = 0.0f;
			float fNlUpLoad = 0.0f;	
			float fNomReduction = 0.0f;
			fNailReduction = fNomReduction;
			// Starts from the values ComputeReactions wrote, which already include bearing;
			// fNailReduction restarts at 0 on each call.
			GetReactionAttributesLoads(ref fNlDownLoad, ref fNlUpLoad, reactionAttributes, reactionDirection);
			HangerMember hangerMember = _database.FindHangerMemberRecord(hangerAttributes.HangerId, reaction.MemberIndex, false);
            LormeNixRegion designRegion = DesignOptionsHandler.GetDesignRegion(_options);

            if (designRegion == LormeNixRegion.Canada)
            {
                // For the Canada Region, only Stiffener Nail (ie., First Operatable key) has to be modified.
                if (fixingAttributes.SupportingConnectors.Count > 0)
                {
                    // Only the first supporting connector is considered; if it is a nail, both
                    // values of this direction are multiplied by its penetration factor, with
                    // metal thickness excluded, so a factor of 0.8 turns 1500 into 1200.
                    Guid sOperatableConnectorKey = fixingAttributes.SupportingConnectors[0];
                    HangerFixingConnector fixingConnector = _database.FindHangerFixingConnectorRecord(sOperatableConnectorKey);
                    if (fixingConnector != null)
                    {
                        HangerConnector hangerConnector = _database.FindHangerConnectorRecord(fixingConnector.ConnectorId);
                        if (hangerConnector != null && hangerConnector.FastenerType == FastenerTypesEnum.Nail)
                        {
                            bool includeHangerMetalThickness = false;
                            float fNailMod = 1.0f - GetNailPenetrationFactor(hangerConnector, construct, hangerMember, includeHangerMetalThickness);
                            fNailReduction = Math.Max(fNailReduction, fNailMod);
                            fNlDownLoad *= 1.0f - fNailReduction;
                            fNlUpLoad *= 1.0f - fNailReduction;
                        }
                    }
                }

                // Canada ends here and skips the slant nail step below.
                fNlDownLoad = Math.Max(fNlDownLoad, 0.0f);
                fNlUpLoad = Math.Max(fNlUpLoad, 0.0f);
                SetReactionAttributesLoads(reactionAttributes, reactionDirection, fNlDownLoad, fNlUpLoad);
                return;
            }
            else
            {
                bool penetratePlate = false;
                float minimumDistance = DesignOptionsHandler.GetDistanceTolerance(_options);
                if (hangerMember != null && (hangerMember.MinDepth - minimumDistance < construct.ElementDepth))
                {
                    penetratePlate = true;
                }

                int supportingConnectorCount = fixingAttributes.SupportingConnectors.Count;
                //Calculate nails which penetrates the plate.		
                for (int i = 0; i < supportingConnectorCount; i++)
                {
                    Guid sOperatableConnectorKey = fixingAttributes.SupportingConnectors[i];

                    HangerFixingConnector fixingConnector = _database.FindHangerFixingConnectorRecord(sOperatableConnectorKey);
                    if (fixingConnector == null)
                        continue;

                    HangerConnector hangerConnector = _database.FindHangerConnectorRecord(fixingConnector.ConnectorId);
                    if(hangerConnector == null || hangerConnector.FastenerType != FastenerTypesEnum.Nail)
                        continue;

                        fNailConnectionValue = _database.GetFixingConnectorSupportingValue(sOperatableConnectorKey,
                                                                                       reaction.Id, reactionDirection);
                    bool penetrate = false;
                    Point2D originPoint = construct.ConnectionLocation;
                    Point2D fastenerPoint = construct.ConnectionLocation;
                    if (!penetratePlate || _options.GenerateTraceFiles)
                    {
                        penetrate = ConnectorPenetratesMember(sOperatableConnectorKey, construct, fixingAttributes, false,
                            designRegion, out originPoint, out fastenerPoint);
                    }

                    // Piercing nails deduct their supporting value × duration × quantity × (1 −
                    // penetration factor), as on the truss side.
                    if (penetratePlate || penetrate)
                    {
                        if (fNailConnectionValue != 0.0f)
                        {
                            //Penetration Factor
                            float fNailReductionLoop = 1.0f - GetNailPenetrationFactor(hangerConnector, construct, hangerMember);
                            fNailReduction = Math.Max(fNailReduction, fNailReductionLoop);
                            fNailConnectionValue = fNailConnectionValue * fDOL * fixingConnector.ConnectorQty * fNailReductionLoop;
                            fNlDownLoad -= fNailConnectionValue;
                            fNlUpLoad -= fNailConnectionValue;
                        }
                    }
                    else if (!fixingConnector.RemovableConnector && failureLog != null)
                    {
                        // A non-piercing, non-removable nail is only logged; the capacities stay
                        // as they are.
                        DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.UnprotectableGirder, hangerConnector.FastenerType);
                    }
                }
            }

            //Calculate the remaining operatable connectors	
			if (SlantNailList != null)
			{
				// Slant nails collected on the supported pass are removed from the girder: each
				// removable one deducts its supporting value × duration, without quantity.
				for (int i = 0; i < SlantNailList.Count; i++)
				{
					HangerFixingConnector fixingConnector = _database.FindHangerFixingConnectorRecord(SlantNailList[i]);
					if ((fixingConnector == null || fixingConnector.RemovableConnector == false))
					{
						// A missing or non-removable slant nail zeroes the reaction's down and
						// uplift fields directly and ends the method.
						reactionAttributes.DownLoad = 0;
						reactionAttributes.UpLift = 0;
						if(failureLog != null)
						{
						    DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.UnprotectableGirder, FastenerTypesEnum.Undefined);
						}
                        return;
					}

                    HangerConnector hangerConnector = _database.FindHangerConnectorRecord(fixingConnector.ConnectorId);
                    if (hangerConnector!=null)
                    {
                        fNailConnectionValue = _database.GetFixingConnectorSupportingValue(SlantNailList[i],
                                                                                       reaction.Id, reactionDirection);

                        if (fNailConnectionValue != 0.0f)
                        {
                            fNailConnectionValue *= fDOL;
                            fNlDownLoad -= fNailConnectionValue;
                            fNlUpLoad -= fNailConnectionValue;
                        }
                        else
                        {
                            // A slant nail without a supporting value logs the girder as
                            // unprotectable and stops the method.
                            fNlDownLoad = 0.0f;
                            fNlUpLoad = 0.0f;
                            if (failureLog != null)
                            {
                                DesignFailureLogUtilities.AddGeneral(failureLog, HangerDesignStatus.UnprotectableGirder,
                                                                     hangerConnector.FastenerType);
                            }
                            return;
                        }
                    }
                }
			}
			
			fNlDownLoad = Math.Max(fNlDownLoad, 0.0f);
			fNlUpLoad = Math.Max(fNlUpLoad, 0.0f);
			SetReactionAttributesLoads(reactionAttributes, reactionDirection, fNlDownLoad, fNlUpLoad);
		}
		
		/// <summary>
		/// Unknown directions or null attributes leave the ref values as passed in.
		/// </summary>
		private static void GetReactionAttributesLoads(ref float loadDownLeftFront, ref float loadUpRightBack, ReactionAttributeData reactionAttributes, ReactionDirection reactionDirection)
		{
			if (reactionAttributes != null)
			{
				if (reactionDirection == ReactionDirection.UpDown)
				{
					loadDownLeftFront = reactionAttributes.DownLoad;
					loadUpRightBack = reactionAttributes.UpLift;
				}
				else if (reactionDirection == ReactionDirection.LeftRight)
				{
					loadDownLeftFront = reactionAttributes.LeftLoad;
					loadUpRightBack = reactionAttributes.RightLoad;
				}
				else if (reactionDirection == ReactionDirection.FrontBack)
				{
					loadDownLeftFront = reactionAttributes.FrontLoad;
					loadUpRightBack = reactionAttributes.BackLoad;
				}
			}
		}
		
		private static void SetReactionAttributesLoads(ReactionAttributeData reactionAttributes, ReactionDirection reactionDirection, float loadDownLeftFront, float loadUpRightBack)
		{
			if (reactionAttributes != null)
			{
				if (reactionDirection == ReactionDirection.UpDown)
				{
					reactionAttributes.DownLoad = loadDownLeftFront;
					reactionAttributes.UpLift = loadUpRightBack;
				}
				else if (reactionDirection == ReactionDirection.LeftRight)
				{
					reactionAttributes.LeftLoad = loadDownLeftFront;
					reactionAttributes.RightLoad = loadUpRightBack;
				}
				else if (reactionDirection == ReactionDirection.FrontBack)
				{
					reactionAttributes.FrontLoad = loadDownLeftFront;
					reactionAttributes.BackLoad = loadUpRightBack;
				}
			}
		}
        
        private void ModifyCountryRegionReactions(EngineeredConstruct construct, FixingAttributeData fixingAttributes, ReactionAttributeData reactionAttributes, ReactionDirection reactionDirection, float fDOL,int iModFactor, bool supported)
		{
			bool modifyLoads = false;
			float loadDownLeftFront = 0.0f;
			float loadUpRightBack = 0.0f;

			GetReactionAttributesLoads(ref loadDownLeftFront, ref loadUpRightBack, reactionAttributes, reactionDirection);

            LormeNixRegion designRegion = DesignOptionsHandler.GetDesignRegion(_options);
            // Canada changes values only for a supporting wall in the UpDown direction, through
            // TpiCalculator, which reports whether it changed them.
            if (designRegion == LormeNixRegion.Canada)
            {
                if (!supported && construct.IsWall && reactionDirection == ReactionDirection.UpDown)
                    modifyLoads = TpiCalculator.ModifyGirderCountryReactions(construct, fixingAttributes, _options, fDOL,
                                                                             iModFactor, ref loadDownLeftFront,
                                                                             ref loadUpRightBack);
            }
            else if (designRegion == LormeNixRegion.EA)
            {
                // EA scales both values by the connection's critical failure category: Interaction
                // by 0.8 / 0.85, so 1000 becomes about 941.2, and Hook by 0.75 / 0.85, about
                // 882.4. Any other category, or no connection, leaves them unchanged.
                FailureType criticalFailureCategory = _connection != null ? _connection.GetCriticalFailureCategory()
                                                          : FailureType.PassedEngineeringTest;
                if (criticalFailureCategory == FailureType.Interaction)
                {
                    loadUpRightBack = loadUpRightBack * 0.8f / 0.85f;
                    loadDownLeftFront = loadDownLeftFront * 0.8f / 0.85f;
                    modifyLoads = true;
                }
                else if (criticalFailureCategory == FailureType.Hook)
                {
                    loadUpRightBack = loadUpRightBack * 0.75f / 0.85f;
                    loadDownLeftFront = loadDownLeftFront * 0.75f / 0.85f;
                    modifyLoads = true;
                }
            }
            
			if (modifyLoads)
				SetReactionAttributesLoads(reactionAttributes, reactionDirection, loadDownLeftFront, loadUpRightBack);
		}
		
		private bool ConnectorPenetratesMember(Guid connectorId, EngineeredConstruct connectionMember,
            FixingAttributeData fixingAttributes, LormeNixRegion region)
		{
            Point2D originPoint;
            Point2D fastenerPoint;
            return ConnectorPenetratesMember(connectorId, connectionMember, fixingAttributes, false,
                                      region, out originPoint, out fastenerPoint);
		}

        /// <summary>
        /// Penetration results keyed by construct, origin point, connector id and block flag, each
        /// holding the result and its trace note; entries are only ever added, so they last as long
        /// as the handler.
        /// </summary>
        private readonly Dictionary<Tuple<EngineeredConstruct, Point2D, Guid, bool>, Tuple<bool, string>> _penetrationCheckResults =
			new Dictionary<Tuple<EngineeredConstruct, Point2D, Guid, bool>, Tuple<bool, string>>();

		/// <summary>
		/// Static string used as the lock object; all handler instances share it, so penetration
		/// checks run one at a time across instances.
		/// </summary>
		private static string _penetrationCheckResultsLock = "PenetrationCheckResultsLock";
        private bool ConnectorPenetratesMember(Guid connectorId, EngineeredConstruct connectionMember,
            FixingAttributeData fixingAttributes, bool block, LormeNixRegion region, out Point2D originPoint, out Point2D fastenerLocPoint)
		{
			// Stays true when the connector location is unknown; that outcome is neither cached
			// nor traced.
			bool doesPenetrate = true;
		    Point3D deltaPointFromConnectorCenter = new Point3D();
			lock (_penetrationCheckResultsLock)
			{                
				// Membership in the supporting list decides which set of fixing centre points
				// supplies the origin.
				bool isSupporter = _connection.SupportingConstructs.Contains(connectionMember);
                originPoint = GetClosestActualOriginPoint(fixingAttributes, connectionMember.ConnectionLocation, isSupporter);
                fastenerLocPoint = originPoint;
                Tuple<EngineeredConstruct, Point2D, Guid, bool> key = new Tuple<EngineeredConstruct, Point2D, Guid, bool>(connectionMember, originPoint, connectorId, block);
                string penetrationTracingInfo = string.Empty;
                
			    if (_database.GetFixingConnectorLocation(connectorId, out deltaPointFromConnectorCenter))
				{
			        fastenerLocPoint = new Point2D(deltaPointFromConnectorCenter.X, deltaPointFromConnectorCenter.Y);
					doesPenetrate = false;
					// A cached result still adds its trace note, so a fixing checked later gets
					// the note as well.
					if (_penetrationCheckResults.ContainsKey(key))
					{
						penetrationTracingInfo = _penetrationCheckResults[key].Item2;
						if(!string.IsNullOrEmpty(penetrationTracingInfo) && !fixingAttributes.TraceNotes.Contains(penetrationTracingInfo))
							fixingAttributes.TraceNotes.Add(penetrationTracingInfo);
						doesPenetrate = _penetrationCheckResults[key].Item1;
						return doesPenetrate;
					}
                    float endDist, edgeDist;
                    _database.GetFixingConnectorDistances(connectorId, out endDist, out edgeDist);
                    
                    // Generate rectangle points from delta point from connector center.
                    Polygon2D connectorRectangle = new Polygon2D();
                    // The four corners are the origin ± the connector offset in X and Y; a zero
                    // component makes duplicates, so an offset of (10, 0) leaves two test points.
                    connectorRectangle.Add(new Point2D(originPoint.X + deltaPointFromConnectorCenter.X, originPoint.Y + deltaPointFromConnectorCenter.Y));
                    connectorRectangle.Add(new Point2D(originPoint.X - deltaPointFromConnectorCenter.X, originPoint.Y + deltaPointFromConnectorCenter.Y));
                    connectorRectangle.Add(new Point2D(originPoint.X + deltaPointFromConnectorCenter.X, originPoint.Y - deltaPointFromConnectorCenter.Y));
                    connectorRectangle.Add(new Point2D(originPoint.X - deltaPointFromConnectorCenter.X, originPoint.Y - deltaPointFromConnectorCenter.Y));

			        Polygon2DUtils.RemoveDuplicatePoints(connectorRectangle);

			        List<LineSeg2D> commonSegments;
			        Dictionary<Ring, List<LineSeg2D>> segmentMap;
			        
                    // The first pass tests the rings of the construct's element collection; any
                    // corner that pierces a ring ends the pass.
                    Dictionary<Ring, LineSeg2D> ringLongestSegmentMap = GetRingLongestSegmentMap(connectionMember.ElementCollection.GetRingCollection());
			        GetConnectedElementInformation(ringLongestSegmentMap, endDist, edgeDist, out segmentMap, out commonSegments);
                    
                    foreach (Point2D connectorTestingPoint in connectorRectangle)
                    {
                        if (DoesPenetrateElementRing(ringLongestSegmentMap, segmentMap, commonSegments, connectorTestingPoint,
                            endDist, edgeDist, block))
				        {
					        doesPenetrate = true;
					        break;
				        }
			        }


                    // Pierce polygon operates on the ring, In case voids the pierceable area is computed wrongly,
                    // To overcome this issue and to honour the truss teaser voids some checks are introduced.
                    if (!doesPenetrate)
                    {
                        // The second pass uses the rings of the object profile and runs only when
                        // no corner pierced in the first pass.
                        ringLongestSegmentMap = GetRingLongestSegmentMap(connectionMember.ObjectProfile);
                        GetConnectedElementInformation(ringLongestSegmentMap, endDist, edgeDist, out segmentMap,
                                                       out commonSegments);

                        foreach (Point2D connectorTestingPoint in connectorRectangle)
                        {
                            if (DoesPenetrateElementRing(ringLongestSegmentMap, segmentMap, commonSegments,
                                                         connectorTestingPoint, endDist, edgeDist, block))
                            {
                                doesPenetrate = true;
                                break;
                            }
                        }
                    }

                    // Trace text is built only in the EA region; elsewhere it is empty and nothing
                    // is noted.
                    penetrationTracingInfo = GetPenetrationTracingInfo(_database, region, connectionMember, isSupporter,
                        originPoint, fastenerLocPoint, connectorId, endDist, edgeDist, doesPenetrate);
                    if (!string.IsNullOrEmpty(penetrationTracingInfo) && !fixingAttributes.TraceNotes.Contains(penetrationTracingInfo))
                        fixingAttributes.TraceNotes.Add(penetrationTracingInfo);

                    key = new Tuple<EngineeredConstruct, Point2D, Guid, bool>(connectionMember, originPoint, connectorId, block);
                    _penetrationCheckResults.Add(key, new Tuple<bool, string>(doesPenetrate, penetrationTracingInfo));
				}
			}

			return doesPenetrate;
		}

        private List<TimberGroupInfo> GetConstructTimberGroupList(EngineeredConstruct construct, FixingAttributeData fixingAttributes)
		{
            List<TimberGroupInfo> timberGroupList = null;
			if (construct != null)
			{
				//Create Hanger Rectangle
                Rect2D hangerRectangle = new Rect2D(0, fixingAttributes.FixingDimensionData.OverallHeight, fixingAttributes.FixingDimensionData.OverallWidth, fixingAttributes.FixingDimensionData.OverallHeight);

				// The hanger rectangle's vertical extent limits which elements are considered for
				// the timber group.
				timberGroupList = GetConstructTimberGroupInfoList(construct, fixingAttributes, hangerRectangle);
				if (timberGroupList == null)
                    timberGroupList = new List<TimberGroupInfo>();

                // If no Element Member Material is not found then tockerGroup and MaterialType is taken directly from Construct.
                // For Suite data, when EC is only passed Construct timber group will be used.
				if (timberGroupList.Count == 0)
                    timberGroupList.Add(new TimberGroupInfo(construct.TimberGroup, construct.TimberGroupName, construct.MaterialType));
				
                // Cache the timber group list used for this hanger. It is used as a validation while Hanger Library Export.
				if (fixingAttributes.UsedTimberGroupMap.ContainsKey(construct) == false)
					fixingAttributes.UsedTimberGroupMap.Add(construct, timberGroupList);
            }
            return timberGroupList;
		}
		
        private List<TimberGroupInfo> GetConstructTimberGroupInfoList(EngineeredConstruct construct, FixingAttributeData fixingAttributes,  Rect2D hangerRectangle)
		{
            List<TimberGroupInfo> timberGroupInfoLst = new List<TimberGroupInfo>();
			LormeNixRegion designRegion = DesignOptionsHandler.GetDesignRegion(_options);
            // 37330 Timber group lookup can be avoided for USTF Design Option
            if (designRegion != LormeNixRegion.NA)
            {                
                bool isGroupEleMaterialFound = false;                        
                // The fixing decides whether wood or hanger-wood groups are looked up.
                Interfaces.TimberGroupType timberGroupTypToUse = fixingAttributes.UseSupportingWoodGroup ? TimberGroupType.Wood :
                    TimberGroupType.HangerWood;
                ConstructElementCollection constructElementCollection = construct.ElementCollection;
                // The element lookup is tried only with more than one element; the collection is
                // filtered at the connection's X and the hanger's height.
                if (constructElementCollection != null && constructElementCollection.Count > 1)
                {
                    constructElementCollection = constructElementCollection.GetElementsConsideredForTimberGroup(construct.ConnectionLocation.X, Math.Abs(hangerRectangle.top - hangerRectangle.bottom));
                    isGroupEleMaterialFound = constructElementCollection != null && constructElementCollection.Any();
                    if (isGroupEleMaterialFound)
                    {
                        isGroupEleMaterialFound = false;
						// Multiple elements 2X6 SP & 2X4 SP should give only one timber group, method for that.
                        foreach (ConstructElement ele in constructElementCollection)
                        {
                            if (SuiteApiHelper.IsNullOrNullMaterial(ele.Material) == false && ele.Material is IMemberMaterial)
                            {
                                int memberJointGrp = 0;
                                string memberGrpStr = string.Empty;
                                DataMaterialType groupMaterialType = DataMaterialType.Undefined;
                                if (HangerDataCache.GetMaterialTimberGroupInfo(ele.Material, timberGroupTypToUse, _database.GetCountry(), out memberJointGrp, out memberGrpStr, out groupMaterialType))
                                {
                                    bool isMemberJointGroupNoFound = false;
                                    // Groups are deduplicated by value and type, so two elements
                                    // of the same material yield one entry.
                                    foreach (TimberGroupInfo timberGroupInfo in timberGroupInfoLst)
                                    {
                                        if (timberGroupInfo.Value == memberJointGrp && timberGroupInfo.Type == timberGroupTypToUse)
                                        {
                                            isMemberJointGroupNoFound = true;
                                            break;
                                        }
                                    }
                                    if (isMemberJointGroupNoFound == false)
                                    {
                                        timberGroupInfoLst.Add(new TimberGroupInfo(memberJointGrp, memberGrpStr, timberGroupTypToUse, groupMaterialType));
                                        isGroupEleMaterialFound = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // Falls back to the construct's element material when no element gave a new group;
                // the NA region skips both lookups.
                if (!isGroupEleMaterialFound)
                {
                    if (SuiteApiHelper.IsNullOrNullMaterial(construct.ElementMaterial) == false && construct.ElementMaterial is IMemberMaterial)
                    {
                        int memberJointGrp = 0;
                        string memberGrpStr = string.Empty;
                        DataMaterialType groupMaterialType = DataMaterialType.Undefined;
                        if (HangerDataCache.GetMaterialTimberGroupInfo(construct.ElementMaterial, timberGroupTypToUse, _database.GetCountry(), out memberJointGrp, out memberGrpStr, out groupMaterialType))
                            timberGroupInfoLst.Add(new TimberGroupInfo(memberJointGrp, memberGrpStr, timberGroupTypToUse, groupMaterialType));
                    }
                }
            }
			
			// With nothing found, the construct's own group is used; in EA a material type of 128
			// is mapped to Regular first.
			if(timberGroupInfoLst.Any() == false)
			{
                DataMaterialType constructMaterialType = construct.MaterialType;
                // In Europe, the material type of Eurostud is reported as SP. 
				if(designRegion==LormeNixRegion.EA)
					constructMaterialType = ( (int)construct.MaterialType == 128 ? DataMaterialType.Regular : construct.MaterialType);
                
                // Construct EC can be considered as member and material type is taken directly
                // For Suite data, when EC is only passed Construct timber group will be used.
                TimberGroupInfo timberGroupInfo = new TimberGroupInfo(construct.TimberGroup, construct.TimberGroupName, constructMaterialType);
				timberGroupInfoLst.Add(timberGroupInfo);
			}
			
            return timberGroupInfoLst;
		}
		#endregion
		
		private void GetReactions(HangerFixingReaction reaction, float fDOL, ReactionDirection reactionDirection,
			ref float fNlDwnLoad, ref float fNlUpLoad, ref float fBrgDnLoad, ref float fBrgUpLoad, ref float horzLoad)
		{
			// Nail values scale by the duration factor and bearing values stay as stored;
			// horizontal load is copied whatever the direction.
			float fDOLFact = GetDOLFact(reaction, fDOL);
			horzLoad = reaction.HorizontalLoad;
			if (reactionDirection == ReactionDirection.UpDown)
			{
				fNlDwnLoad = reaction.NailDownLoad * fDOLFact;
				fNlUpLoad = reaction.NailUplift * fDOLFact;
				fBrgDnLoad = reaction.BearingDown;
				fBrgUpLoad = reaction.BearingUplift;
			}
			else if (reactionDirection == ReactionDirection.LeftRight)
			{
				fNlDwnLoad = reaction.NailLoadLeft * fDOLFact;
				fNlUpLoad = reaction.NailLoadRight * fDOLFact;
				fBrgDnLoad = reaction.BearingLeft;
				fBrgUpLoad = reaction.BearingRight;
			}
			else if (reactionDirection == ReactionDirection.FrontBack)
			{
				fNlDwnLoad = reaction.NailLoadFront * fDOLFact;
				fNlUpLoad = reaction.NailLoadBack * fDOLFact;
				fBrgDnLoad = reaction.BearingFront;
				fBrgUpLoad = reaction.BearingBack;
			}
		}
			
		private void ComputeReactions(HangerFixingReaction reaction, float fDOL, ReactionAttributeData reactionAttributes, ReactionDirection reactionDirection)
		{
			// Each direction's pair becomes nail × duration factor + bearing; NailDownLoad 1000,
			// factor 1.15 and BearingDown 300 give DownLoad 1450.
			float fDOLFact = GetDOLFact(reaction, fDOL);
			reactionAttributes.HorizontalLoad = reaction.HorizontalLoad;

			if (reactionDirection == ReactionDirection.UpDown)
			{
				reactionAttributes.DownLoad = (reaction.NailDownLoad * fDOLFact) + reaction.BearingDown;
				reactionAttributes.UpLift = (reaction.NailUplift * fDOLFact) + reaction.BearingUplift;
			}
			else if (reactionDirection == ReactionDirection.LeftRight)
			{
				reactionAttributes.LeftLoad = (reaction.NailLoadLeft * fDOLFact) + reaction.BearingLeft;
				reactionAttributes.RightLoad = (reaction.NailLoadRight * fDOLFact) + reaction.BearingRight;
			}
			else if (reactionDirection == ReactionDirection.FrontBack)
			{
				reactionAttributes.FrontLoad = (reaction.NailLoadFront * fDOLFact) + reaction.BearingFront;
				reactionAttributes.BackLoad = (reaction.NailLoadBack * fDOLFact) + reaction.BearingBack;
			}
		}
		
		#region Reaction Check
        private bool CheckReactions(FixingAttributeData fixingAttributes, EngineeredConstruct construct, EngineeredLoad load, 
            ReactionAttributeData reactionAttributes, bool allowBlocking, 
            CapacityCheckingMode capacityCheckingMode, DesignFailureLog failureLog)
		{
			HangerFixingReaction reaction = _database.FindHangerFixingReactionRecord(reactionAttributes.ReactionId);
			
			// Simple Ratios
			bool result = SimpleRatiosCheck(fixingAttributes, load, reactionAttributes, allowBlocking, capacityCheckingMode, failureLog);
            // Combined checks run only after the simple ratios pass, or when every failure reason
            // is logged; their results are ANDed with the simple result.
            if (result || _options.LogAllFailureReasons)
			{
			    // SimpleRatios and None add no further check.
			    if (reaction.ReactionCheckMethod != ReactionCheckMethod.SimpleRatios
			        && reaction.ReactionCheckMethod != ReactionCheckMethod.None)
			    {
			        switch (reaction.ReactionCheckMethod)
			        {
			            // Sum of Ratios
			            case ReactionCheckMethod.SumOfRatios:
			                result = SumOfRatiosCheck(load, reactionAttributes, capacityCheckingMode, failureLog) && result;
			                break;
			            // Sum of Squares
			            case ReactionCheckMethod.SumOfSquares:
			                result = SumOfSquaresCheck(load, reactionAttributes, capacityCheckingMode, failureLog) && result;
			                break;
			            // Hankinson's Formulae
			            case ReactionCheckMethod.Hankinson:
			                result = HankinsonsCheck(construct, load, reactionAttributes, capacityCheckingMode, failureLog) && result;
			                break;
			        }
			    }
			}
			
			return result;
		}

		private bool SimpleRatiosCheck(FixingAttributeData fixingAttributes, EngineeredLoad load, ReactionAttributeData reactionAttributes, 
            bool allowBlocking, CapacityCheckingMode capacityCheckingMode, DesignFailureLog failureLog)
		{
			// Each force present in the load must not exceed the matching capacity; absent forces
			// are not checked.
			bool result = true;
			
			if (load.ForceDown != null)
			{
				if (reactionAttributes.DownLoad < load.ForceDown)
				{
                    DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailDownLoad, capacityCheckingMode);
                    if (_options.LogAllFailureReasons == false)
                        return false;
				    result = false;
				}
			}

			if (load.ForceUp != null)
			{
				if (reactionAttributes.UpLift < load.ForceUp)
				{
					bool failencurred = true;
					// When uplift fails but the blocked uplift is larger and blocking is allowed,
					// the fixing is marked block heel and passes if the blocked value covers the
					// force. UpLift 800, UpliftBlock 1100 and ForceUp 1000 pass; ForceUp 1200
					// still fails, with the block heel flag left set.
					if (reactionAttributes.UpliftBlock > reactionAttributes.UpLift && allowBlocking)
					{
						// Take the limited uplift into account only if the BlockReducedHeel option is on.
						failencurred = false;
						fixingAttributes.IsBlockHeel = true;
						if (load.ForceUp != null)
						{
							if (reactionAttributes.UpliftBlock < load.ForceUp)
							{
								failencurred = true;
							}
						}
					}

				    if (failencurred)
				    {
				        DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailUpLoad, capacityCheckingMode);
                        if (_options.LogAllFailureReasons == false)
                            return false;
				        result = false;
				    }			    
				}
			}

			if (load.ForceLeft != null)
			{
				if (reactionAttributes.LeftLoad < load.ForceLeft)
				{
                    DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailLeftLoad, capacityCheckingMode);
                    if (_options.LogAllFailureReasons == false)
                        return false;
				    result = false;
				}
			}

			if (load.ForceRight != null)
			{
				if (reactionAttributes.RightLoad < load.ForceRight)
				{
                    DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailRightLoad, capacityCheckingMode);
                    if (_options.LogAllFailureReasons == false)
                        return false;
				    result = false;
				}
			}

			if (load.ForceFront != null)
			{
				if (reactionAttributes.FrontLoad < load.ForceFront)
				{

                    DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailFrontLoad, capacityCheckingMode);
                    if (_options.LogAllFailureReasons == false)
                        return false;
				    result = false;
				}
			}

			if (load.ForceBack != null)
			{
				if (reactionAttributes.BackLoad < load.ForceBack)
				{
                    DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailBackLoad, capacityCheckingMode);
                    if (_options.LogAllFailureReasons == false)
                        return false;
				    result = false;
				}
			}

			return result;
		}
		
		private bool SumOfRatiosCheck(EngineeredLoad load, ReactionAttributeData reactionAttributes, CapacityCheckingMode capacityCheckingMode, DesignFailureLog failureLog)
		{
			bool result = true;

			float forceTolerance = DesignOptionsHandler.GetForceTolerance(_options); 

			// Capacities are floored at the force tolerance so that a zero capacity cannot cause a
			// division by zero.
			float loadDownLeftFrontLoadToCheck = Math.Max(reactionAttributes.DownLoad, forceTolerance);
			float loadUpRightBackLoadToCheck = Math.Max(reactionAttributes.UpLift, forceTolerance);
			float loadLeftLoadToCheck = Math.Max(reactionAttributes.LeftLoad, forceTolerance);
			float loadRightBackLoadToCheck = Math.Max(reactionAttributes.RightLoad, forceTolerance);

			float? sumOfRatios = null;
			
			// Only down, up, left and right enter the sum; front and back are ignored. 600 / 1000
			// + 300 / 1000 = 0.9 passes, 0.6 + 0.5 = 1.1 fails.
			if (load.ForceDown != null || load.ForceUp != null || load.ForceLeft != null || load.ForceRight != null)
			{
				float loadDownLeftFront = (load.ForceDown != null ? (float)load.ForceDown : 0.0f);
				float loadUpRightBack = (load.ForceUp != null ? (float)load.ForceUp : 0.0f);
				float loadLeft = (load.ForceLeft != null ? (float)load.ForceLeft : 0.0f);
				float loadRightBack = (load.ForceRight != null ? (float)load.ForceRight : 0.0f);
				
				sumOfRatios = loadDownLeftFront / loadDownLeftFrontLoadToCheck + loadUpRightBack / loadUpRightBackLoadToCheck + 
					loadLeft / loadLeftLoadToCheck + loadRightBack / loadRightBackLoadToCheck;
			}
			
			// A load with none of the four forces leaves the sum null, which is logged as a
			// failure.
			if (sumOfRatios == null || 1.0f < sumOfRatios)
			{
                DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailSumOfRatiosCheck, capacityCheckingMode);
                if (_options.LogAllFailureReasons == false)
                    return false;
                result = false;
			}
			
			return result;
		}
			
		private bool SumOfSquaresCheck(EngineeredLoad load, ReactionAttributeData reactionAttributes, CapacityCheckingMode capacityCheckingMode, DesignFailureLog failureLog)
		{
			bool result = true;

			float forceTolerance = DesignOptionsHandler.GetForceTolerance(_options); 

			float loadDownLeftFrontLoadToCheck = Math.Max(reactionAttributes.DownLoad, forceTolerance);
			float loadUpRightBackLoadToCheck = Math.Max(reactionAttributes.UpLift, forceTolerance);
			float loadLeftLoadToCheck = Math.Max(reactionAttributes.LeftLoad, forceTolerance);
			float loadRightBackLoadToCheck = Math.Max(reactionAttributes.RightLoad, forceTolerance);

			float? sumOfSquares = null;
			
			if (load.ForceDown != null || load.ForceUp != null || load.ForceLeft != null || load.ForceRight != null)
			{
				float loadDownLeftFront = (load.ForceDown != null ? (float)load.ForceDown : 0.0f);
				float loadUpRightBack = (load.ForceUp != null ? (float)load.ForceUp : 0.0f);
				float loadLeft = (load.ForceLeft != null ? (float)load.ForceLeft : 0.0f);
				float loadRightBack = (load.ForceRight != null ? (float)load.ForceRight : 0.0f);
				
				// Same ratios squared: 0.6² + 0.3² = 0.45, and 0.8² + 0.5² = 0.89 passes where the
				// plain sum of 1.3 would fail.
				sumOfSquares = loadDownLeftFront / loadDownLeftFrontLoadToCheck * (loadDownLeftFront / loadDownLeftFrontLoadToCheck) + 
					loadUpRightBack / loadUpRightBackLoadToCheck * (loadUpRightBack / loadUpRightBackLoadToCheck) + 
					loadLeft / loadLeftLoadToCheck * (loadLeft / loadLeftLoadToCheck) + 
					loadRightBack / loadRightBackLoadToCheck * (loadRightBack / loadRightBackLoadToCheck);
			}
			
			if (sumOfSquares == null || 1.0f < sumOfSquares)
			{
                DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailSumOfSquaresCheck, capacityCheckingMode);
                if (_options.LogAllFailureReasons == false)
                    return false;
                result = false;
			}
			
			return result;
		}

		#region hankinsons
		private bool HankinsonsCheck(EngineeredConstruct construct, EngineeredLoad load, ReactionAttributeData reactionAttributes, CapacityCheckingMode capacityCheckingMode, DesignFailureLog failureLog)
		{
			bool result = true;

            // Runs only when the load has a left or right force; otherwise the check passes.
            if (load.ForceLeft != null || load.ForceRight != null)
            {
                float radianAngle = Tolerance.DegreesToRadians(construct.Slope);
                // The lateral capacity is LeftLoad when ForceLeft is set, otherwise RightLoad; the
                // vertical one is DownLoad when ForceDown is set, otherwise UpLift. The angle is
                // atan(vertical / lateral) less the construct slope in radians.
                float loadLat = Math.Abs((load.ForceLeft == null ? 0 : 1) * reactionAttributes.LeftLoad - (load.ForceLeft == null ? 1 : 0) * reactionAttributes.RightLoad);
                float loadDownUp = Math.Abs((load.ForceDown == null ? 0 : 1) * reactionAttributes.DownLoad - (load.ForceDown == null ? 1 : 0) * reactionAttributes.UpLift);
                float angPriSec = (float)Math.Atan(loadDownUp / loadLat) - radianAngle;
                //Formula corrected
                double hanResLoadLB = (loadLat * loadDownUp) / (loadLat * Math.Sin(angPriSec) * Math.Sin(angPriSec) + (loadDownUp * Math.Cos(angPriSec) * Math.Cos(angPriSec)));

                // The allowed resultant is lateral × vertical / (lateral × sin² + vertical ×
                // cos²); lateral 500, vertical 1000 and slope 0 give atan(2), sin² 0.8 and cos²
                // 0.2, so 500000 / (400 + 200), about 833.
                double? hankinsons = null;

                if (load.ForceDown != null || load.ForceUp != null || load.ForceLeft != null || load.ForceRight != null)
                {
                    float leftLoad = load.ForceLeft == null ? 0.0f : (float)load.ForceLeft;
                    float rightLoad = load.ForceRight == null ? 0.0f : (float)load.ForceRight;
                    float resL = Math.Abs(leftLoad - rightLoad);
                    float downLoad = load.ForceDown == null ? 0.0f : (float)load.ForceDown;
                    float upLoad = load.ForceUp == null ? 0.0f : (float)load.ForceUp;
                    float resM = Math.Abs(downLoad - upLoad);
                    // The applied resultant is the hypotenuse of |left − right| and |down − up|;
                    // 300 and 400 give 500, and 500 / 833 ≈ 0.6 passes. The allowed value is
                    // floored at the force tolerance before dividing.
                    double resultant = Math.Sqrt((resL * resL) + (resM * resM));

                    // Prevent divide by zero, which causes an exception
                    // Considering Tolerance value to avoid NaNValue
                    float forceTolerance = DesignOptionsHandler.GetForceTolerance(_options);
                    hanResLoadLB = Math.Max(hanResLoadLB, forceTolerance); 
                    hankinsons = resultant / hanResLoadLB;
                }

                if (hankinsons != null && 1.0f < hankinsons)
                {
                    DesignFailureLogUtilities.Add(failureLog, HangerDesignStatus.FailHankinsonsCheck, capacityCheckingMode);
                    if (_options.LogAllFailureReasons == false)
                        return false;
                    result = false;
				}
			}
			return result;
		}
		#endregion


		#endregion
		
		#region Helper Methods
		private float GetDOLFact(HangerFixingReaction reaction, float fDOL)
		{
			float fDOLFact = 1.0f;
			if (reaction != null)
			{
				LormeNixRegion designRegion = DesignOptionsHandler.GetDesignRegion(_options);
				// Canada applies the duration only to reactions with a negative LoadDuration and
				// EA only to those with a positive one; other regions, or a null reaction, use 1.
				// EA with LoadDuration 1 and fDOL 1.15 gives 1.15.
				if (designRegion == LormeNixRegion.Canada && reaction.LoadDuration < 0)
				{
					fDOLFact = fDOL;
				}
				else if (designRegion == LormeNixRegion.EA && reaction.LoadDuration > 0)
				{
					fDOLFact = fDOL;
				}
			}
			return fDOLFact;
		}
		
		private void AddToReactionLimitMap(Guid loadId, ReactionAttributeData reactionAttributeData, Dictionary<Guid, List<ReactionAttributeData>> reactionLimitMap)
		{
			// Reactions are appended to an existing load entry; an entry with a null list is left
			// alone, and an empty load id or null map adds nothing.
			if (reactionLimitMap != null && reactionAttributeData != null
			    && loadId != Guid.Empty)
			{
				if (reactionLimitMap.ContainsKey(loadId))
				{
					List<ReactionAttributeData> reactionAttributeList = reactionLimitMap[loadId];
					if (reactionAttributeList != null)
					{
						reactionAttributeList.Add(reactionAttributeData);
					}
				}
				else
				{
					List<ReactionAttributeData> reactionAttributeList = new List<ReactionAttributeData>();
					reactionAttributeList.Add(reactionAttributeData);
					reactionLimitMap.Add(loadId, reactionAttributeList);
				}
			}
		}
				
		private bool IsCapacityCheckingRequired(CapacityCheckingMode currentCapacityCheckingMode, Guid fixingId)
		{
			// A missing database or fixing record means the mode is checked anyway.
			bool isNeeded = true;
			if (_database != null)
			{
				// Check for reaction difference between standard and Overall for the selected fixing.
                HangerFixing hangerFixing = _database.FindHangerFixingRecord(fixingId);
				if (hangerFixing != null)
				{
					isNeeded = HasFixingReactionEntry(currentCapacityCheckingMode, hangerFixing);
				}
			}
			return isNeeded;
		}
		
		private bool HasFixingReactionEntry(CapacityCheckingMode currentCapacityCheckingMode, HangerFixing hangerFixing)
		{
			bool isMemberEntry = false;
			if (_database != null && hangerFixing != null)
			{
				// Supporting and supported reaction ids are searched together, so a row on either
				// side counts.
				List<Guid> reactionIdList = new List<Guid>(hangerFixing.SupportingReactionIdList);
				reactionIdList.AddRange(hangerFixing.SupportedReactionIdList);
				isMemberEntry = HasFixingReactionEntry(_database, currentCapacityCheckingMode, reactionIdList);
			}
			return isMemberEntry;
		}

		private bool HasFixingReactionEntry(HangerDataManager database, CapacityCheckingMode currentCapacityCheckingMode,
			List<Guid> reactionIdList)
		{
			bool isMemberEntry = false;
			if (database != null && reactionIdList != null && reactionIdList.Count > 0)
			{
				foreach (Guid fixingReactionId in reactionIdList)
				{
                    HangerFixingReaction hangerFixingReaction = database.FindHangerFixingReactionRecord(fixingReactionId);
					if (hangerFixingReaction != null)
					{
						// Single mode needs any reaction with member index 0 or more; Overall
						// needs one whose member index equals the overall capacity index.
						if (currentCapacityCheckingMode == CapacityCheckingMode.Single)
						{
							if (hangerFixingReaction.MemberIndex >= 0)
							{
								isMemberEntry = true;
								break;
							}
						}
						else if (currentCapacityCheckingMode == CapacityCheckingMode.Overall)
						{
							if (hangerFixingReaction.MemberIndex == HangerDataCache.OverallCapacityIndex)
							{
								isMemberEntry = true;
								break;
							}
						}
					}
				}
			}
			return isMemberEntry;
		}
		#endregion

        private bool DoesPenetrateElementRing(Dictionary<Ring, LineSeg2D> ringLongestSegmentMap, 
                                              Dictionary<Ring, List<LineSeg2D>> segmentMap,
                                              List<LineSeg2D> commonSegments,
                                              Point2D penetrationLocation,
                                              float edgeDistance,
                                              float sideDistance,
                                              bool isBlock)
        {
            bool result = false;

            // Without a segment map the point pierces nothing.
            if (segmentMap != null && segmentMap.Count > 0)
            {
                float distTol = DesignOptionsHandler.GetDistanceTolerance(_options);
                foreach (KeyValuePair<Ring, List<LineSeg2D>> keyValuePair in segmentMap)
                {
                    bool doesPenetrate = false;
                    Ring ring = keyValuePair.Key;

                    //Decimal Coordinates cause problems with Nail Penetration Tests
                    Polygon2D polygonLst = ToClockwisePolygon2D(ring);

                    // Block mode skips the inside-polygon test, so every ring is examined for edge
                    // distances.
                    if (Polygon2DUtils.IsPointInPolygon(penetrationLocation, polygonLst) || isBlock)
                    {
                        doesPenetrate = true;
                        
                        List<LineSeg2D> boundarySegments = GetPolygonSegmentList(polygonLst);
                        foreach (LineSeg2D seg in boundarySegments)
                        {
                            // A side segment is one parallel to the ring's longest edge as chosen
                            // by GetLongestEdge.
                            bool isSideSegment = IsSideFacetSegment(seg, ring,
                                segmentMap, ringLongestSegmentMap);
                            
                            // If nail is at a distance (>=side distance) from all elements which are colinear
                            // or the distance between nail and bearment is >= (end distance or side distance based on seg type)
                            // In both cases, nail is not penetrating but just nearing to a seg within somewhat acceptable tolerance.
                            // If in any case, nail is in between end and side distance, consider connector as penetrating.
                            float distance = Math.Abs(LineSeg2DUtils.GetLsegDistAbovePoint(seg, penetrationLocation));
                            
                            // Side segments use the edgeDistance parameter, which receives the
                            // caller's end distance; other segments use sideDistance, which
                            // receives the caller's edge distance.
                            float distToPierce = isSideSegment ? edgeDistance : sideDistance;
                            // A point closer than the limit to an edge still pierces if its
                            // perpendicular foot lands on a shortened shared segment within the
                            // same limit; an unshared near edge clears the ring. At 5 units from
                            // an outer edge with a limit of 10 the ring is not pierced, while at 5
                            // units from a joint between two elements it is.
                            if (distance < distToPierce)
                            {
                                bool isPierced = false;
                                foreach (LineSeg2D colinearSegment in commonSegments)
                                {
                                    if (Math.Abs(LineSeg2DUtils.GetLsegDistAbovePoint(colinearSegment, penetrationLocation)) < distToPierce)
                                    {
                                        //On perpendicular projection calculation new LineSeg2D wrt new perpendicular line lies within region where pen point lies.
                                        Line perpendicularLine = Lines.CalcLinePerpPoint(Lines.CalcLinePointPoint(colinearSegment.Start, colinearSegment.End, 0.0f), penetrationLocation, 0.0f);
                                        Point2D intersectPoint = new Point2D();
                                        bool intersects = Point2DUtils.IntersectLineLseg(out intersectPoint, colinearSegment.Start, colinearSegment.End, perpendicularLine);

                                        // Solution is for nail and not for bolt and anchors. Prevent unboxing with value null error.
                                        if (intersects && LineSeg2DUtils.IsPointOnLseg(intersectPoint, colinearSegment, distTol))
                                        {
                                            isPierced = true;
                                            break;
                                        }
                                    }
                                }

                                if (!isPierced)
                                {
                                    doesPenetrate = false;
                                    break;
                                }
                            }
                        }
                        // A ring whose near edges are all shared counts as pierced and ends the
                        // search.
                        if (doesPenetrate)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        //Decimal Coordinates cause problems with Nail Penetration Tests
        private Polygon2D ToClockwisePolygon2D(Ring ring)
        {
            Polygon2D polygon = null;

            if (ring != null)
            {
                polygon = new Polygon2D();
                // A void ring yields an empty polygon; a solid ring is copied to 2D and reversed
                // when counter-clockwise.
                if (ring.IsVoid == false)
                {
                    foreach (Point3D point in ring.Vertices)
                    {
                        polygon.Add(new Point2D(point.X, point.Y));
                    }
                }
            }

            if (Polygon2DUtils.IsPolygonClockwise(polygon) == false)
                polygon.Reverse();
            return polygon;
        }

        private bool IsSideFacetSegment(LineSeg2D segment2D, Ring ring, 
            Dictionary<Ring, List<LineSeg2D>> segmentMap, 
            Dictionary<Ring, LineSeg2D> ringLongestSegmentMap)
        {
            bool isSideSeg = false;

            if(ringLongestSegmentMap != null && ring != null && segment2D != null &&
                ringLongestSegmentMap.ContainsKey(ring))
            {
                float distTol = DesignOptionsHandler.GetDistanceTolerance(_options);
                
                LineSeg2D topSegment2D = ringLongestSegmentMap[ring];
                if (topSegment2D != null)
                {
                    if (segmentMap.ContainsKey(ring))
                    {
                        List<LineSeg2D> segementList2D = segmentMap[ring];
                        if (segementList2D != null && segementList2D.Count > 0)
                        {
                            // Segments parallel to the longest edge within the distance tolerance
                            // are eligible, and the given segment must equal one of them.
                            List<LineSeg2D> eligibleSegementList2D = segementList2D.FindAll(x => LineSeg2DUtils.AreLsegsParallel(x, topSegment2D, distTol));
                            if (eligibleSegementList2D != null && eligibleSegementList2D.Count > 0)
                            {
                                foreach (LineSeg2D segement in eligibleSegementList2D)
                                {
                                    // If input segment is found in eligible list, it is side segment.
                                    if (segement.Equals(segment2D))
                                    {
                                        isSideSeg = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return isSideSeg;
        }
              
        /// <summary>
        /// Create line segments corresponding to each side of polygon.
        /// </summary>
        /// <param name="polygon">Polygon who's side line segments are required. It should be clockwise Polygon</param>
        /// <returns>List of line segments corresponding to each side of polygon.</returns>
        private List<LineSeg2D> GetPolygonSegmentList(Polygon2D polygon)
        {
            List<LineSeg2D> polygonSegmentList = new List<LineSeg2D>();
            if (polygon != null && polygon.Count > 1)
            {
                for (int i = 0; i < polygon.Count; i++)
                {
                    Point2D start = polygon[i];
                    // The last vertex joins the first, so n vertices give n segments; a square
                    // gives four.
                    Point2D end = polygon[i == (polygon.Count - 1) ? 0 : i + 1];
                    polygonSegmentList.Add(new LineSeg2D(start, end));
                }
            }
            return polygonSegmentList;
        }

        // Equivalent origin point based on the config.
        // If origin point decided by config is same as before - No Issue.
        // If origin point for supporter is same as center but it is supported - No values for supported [closest valid option]
        // If origin point for supporter is not same as center / origin decided by config 
        // but supporter is also supported from other side - No issue. This defaults to center
        // If pierce location for supporter is dependent on the slope location - [sloped girders/valley trusses] - No issue.
        // If origin decided by config is different from center and only one supporter - IMPROPER PLATE PLACEMENT
        private Point2D GetClosestActualOriginPoint(FixingAttributeData fixingAttributes, Point2D connectionLocation, 
            bool isSupporter)
        {
            Point2D geoShiftedLoc = new Point2D(connectionLocation);
            if (fixingAttributes != null)
            {
                List<Point2D> possibleOriginList = new List<Point2D>();
                possibleOriginList.AddRange(isSupporter ? fixingAttributes.SupportingCentreLocationPoints
                                                : fixingAttributes.SupportedCentreLocationPoints);
                Point2D? nearLoc = null;                
                float? nearLocDist = null;
                foreach (Point2D centreLoc in possibleOriginList)
                {
                    // Valid only if distance is less than the plate width.
                    // Again just to ensure the closest nearby point.
                    float dist = Point2DUtils.GetDistPointPoint(connectionLocation, centreLoc);
                    // Only centre points nearer than the fixing's overall width qualify, and the
                    // nearest wins; with width 50 and centres at 30 and 60 the one at 30 is used,
                    // and with none the connection location stays.
                    if (dist < fixingAttributes.FixingDimensionData.OverallWidth && (nearLocDist == null || dist < nearLocDist.Value))
                    {
                        nearLocDist = dist;
                        nearLoc = centreLoc;    
                    }
                                   
                }
                if (nearLoc != null)
                    geoShiftedLoc = new Point2D(nearLoc.Value);
            }
            return geoShiftedLoc;
        }

        private string GetPenetrationTracingInfo(HangerDataManager database, LormeNixRegion region, EngineeredConstruct construct, bool isSupporter, Point2D originPoint, Point2D fastenerLocPoint, Guid connectorId, float  endDist, float edgeDist, bool result)
        {
            string retVal = string.Empty;
            // Produces text only in the EA region with a database and construct; otherwise the
            // empty string leaves trace notes untouched.
            if(region == LormeNixRegion.EA && database != null && construct != null)
            {
                string constructName = construct.ElementCollection.GetElementCollectionLabels();
                string penResult = result ? Resources.successful.ToLower() : Resources.failed.ToLower();
                FastenerTypesEnum fastenerType = GetFastenerType(database, connectorId);
                string constriType = isSupporter ? Resources.supporting.ToLower() : Resources.supported.ToLower();
                retVal = string.Format(Resources.PenetrationTraceInfoFormat
                                       , fastenerType
                                       , penResult
                                       , constriType
                                       , constructName
                                       , originPoint.X
                                       , originPoint.Y
                                       , fastenerLocPoint.X
                                       , fastenerLocPoint.Y
                                       , endDist
                                       , edgeDist);
            }
            return retVal;
        }

        private FastenerTypesEnum GetFastenerType(HangerDataManager database, Guid connectorId)
        {
            // Any failed lookup reports the connector as a nail.
            FastenerTypesEnum retVal = FastenerTypesEnum.Nail; // NAIL friendly
            if(database != null)
            {
                HangerFixingConnector hfc = database.FindHangerFixingConnectorRecord(connectorId);
                if (hfc != null)
                {
                    HangerConnector hc = database.FindHangerConnectorRecord(hfc.ConnectorId);
                    if (hc != null)
                    {
                        retVal = hc.FastenerType;
                    }
                }
            }
            return retVal;
        }

        //ConnectionMemberModule port
        private void GetConnectedElementInformation(Dictionary<Ring, LineSeg2D> ringLongestSegmentMap, float endDist, float edgeDist, out Dictionary<Ring, List<LineSeg2D>> segmentMap, out List <LineSeg2D> commonSegments)
        {

            // Both outputs are null for an empty ring map, and commonSegments is also null when no
            // segments were collected.
            segmentMap = null;
            commonSegments = null;
            if (ringLongestSegmentMap != null && ringLongestSegmentMap.Count > 0)
            {
                segmentMap = GetConnectedElementSegmentMap(ringLongestSegmentMap);
                if (segmentMap != null && segmentMap.Count > 0)
                {
                    commonSegments = GetCommonSegments(segmentMap, endDist, edgeDist);
                }
            }
        }

        private Dictionary<Ring, LineSeg2D> GetRingLongestSegmentMap(IEnumerable<Ring> ringCollection)
        {
            // Each ring gets an entry, because GetLongestEdge returns a default segment for a void
            // ring rather than null.
            Dictionary<Ring, LineSeg2D> ringLongestSegmentMap = new Dictionary<Ring, LineSeg2D>();
            if (ringCollection != null && ringCollection.Count() > 0)
            {
                foreach (Ring ring in ringCollection)
                {
                    LineSeg2D longestEdge = GetLongestEdge(ring);
                    if (longestEdge != null)
                        ringLongestSegmentMap.Add(ring, longestEdge);
                }
            }
            return ringLongestSegmentMap;
        }
        
        private Dictionary<Ring, List<LineSeg2D>> GetConnectedElementSegmentMap(Dictionary<Ring, LineSeg2D> ringLongestSegmentMap)
        {
            Dictionary<Ring, List<LineSeg2D>> connectedElementSegmentMap = 
                new Dictionary<Ring, List<LineSeg2D>>();
            if(ringLongestSegmentMap != null && ringLongestSegmentMap.Count > 0)
            {
                List<Ring> ringCollection = 
                    new List<Ring>(ringLongestSegmentMap.Keys);
                if(ringCollection != null){
                    foreach(Ring ring in ringCollection)
                    {
                        // Segments are deduplicated per ring, and a ring without segments gets no
                        // entry.
                        for(int i = 0; i < ring.SegmentCount(); i++)
                        {
                            LineSeg2D segment = new LineSeg2D(ring.Segment(i));
                            if(connectedElementSegmentMap.ContainsKey(ring))
                            {
                                List<LineSeg2D> segementList = 
                                    connectedElementSegmentMap[ring];
                                if(segementList.Contains(segment) == false)
                                    segementList.Add(segment);
                            }
                            else
                            {
                                List<LineSeg2D> segementList =
                                    new List<LineSeg2D>();
                                segementList.Add(segment);
                                connectedElementSegmentMap.Add(ring, segementList);
                            }
                        }
                    }
                }
            }
            return connectedElementSegmentMap;
        }

        private List<LineSeg2D> GetCommonSegments(Dictionary<Ring, List<LineSeg2D>> segmentMap, float endDist, float edgeDist)
        {
            List<LineSeg2D> commonSegments = new List<LineSeg2D>();
            if (segmentMap != null)
            {
                float distTol = DesignOptionsHandler.GetDistanceTolerance(_options);
                float angTol = DesignOptionsHandler.GetAngleTolerance(_options);

                List<Ring> ringCollection = new List<Ring>(segmentMap.Keys);
                foreach (Ring ring1 in ringCollection)
                {
                    foreach (Ring ring2 in ringCollection)
                    {
                        // Every ordered pair of distinct rings is visited, so a boundary shared by
                        // two rings is found from both sides.
                        if (ring1 != ring2)
                        {
                            foreach (LineSeg2D seg1 in segmentMap[ring1])
                            {
                                List<LineSeg2D> ring2SegmentList = segmentMap[ring2];                    

                                // An identical segment is taken as is; otherwise a colinear
                                // overlapping segment contributes only the overlapping part.
                                LineSeg2D seg2 = ring2SegmentList.Find(x => LineSeg2DUtils.AreSame(x, seg1));
                                LineSeg2D commonSegment = null;
                                if (seg2 != null)
                                {
                                    commonSegment = seg2;
                                }
                                else
                                {
                                    LineSeg2D colinearSeg = ring2SegmentList.Find(x => LineSeg2DUtils.AreLsegsColinear(x, seg1, angTol, distTol) && LineSeg2DUtils.Overlap(x, seg1, distTol));
                                    if (colinearSeg != null)
                                    {
                                        LineSeg2D overlapSegment = new LineSeg2D();
                                        if (LineSeg2DUtils.LineSegmentsOverlap(seg1.Start, seg1.End, colinearSeg.Start, colinearSeg.End, distTol, overlapSegment))
                                            commonSegment = overlapSegment;
                                    }
                                }

                                // Pierce plate code from BlackBox.
                                if (commonSegment != null && !commonSegments.Contains(commonSegment))
                                {
                                    // Common segments are turned to run left to right, or bottom
                                    // to top when vertical, so the end shift below moves both ends
                                    // inward.
                                    LineSeg2D sortedCommonSegment = new LineSeg2D(commonSegment);
                                    // Start point should always be on the left.
                                    if (LineSeg2DUtils.IsVertical(commonSegment))
                                    {
                                        if (commonSegment.Start.Y > commonSegment.End.Y)
                                        {
                                            sortedCommonSegment = new LineSeg2D(commonSegment.End, commonSegment.Start);
                                        }
                                    }
                                    else if (commonSegment.Start.X > commonSegment.End.X)
                                    {
                                        sortedCommonSegment = new LineSeg2D(commonSegment.End, commonSegment.Start);
                                    }
                                    // PTS: 12896
                                    // Reducing the length of the segment to avoid corners. Distance safeguard to keep the
                                    // the length of the segment shorter than original length taken from the config.
                                    float distToPierce = (endDist + edgeDist) / 2;
                                    // Each end is pulled in by the smaller of (endDist + edgeDist)
                                    // / 2 and a third of the length; length 90 with endDist 20 and
                                    // edgeDist 10 gives 15, leaving 60, and length 30 gives 10,
                                    // leaving 10.
                                    distToPierce = Math.Min(commonSegment.Length / 3, distToPierce);
                                    float angle = sortedCommonSegment.Angle();
                                    float cos = (float)Math.Cos(angle);
                                    float sin = (float)Math.Sin(angle);
                                    Point2D start2 = new Point2D(sortedCommonSegment.Start.x + (distToPierce * Math.Abs(cos))
                                        , sortedCommonSegment.Start.y + (distToPierce * sin));
                                    Point2D end2 = new Point2D(sortedCommonSegment.End.x - (distToPierce * Math.Abs(cos))
                                        , sortedCommonSegment.End.y - (distToPierce * sin));
                                    LineSeg2D shortenedCommonSegment = new LineSeg2D(start2, end2);
                                    LineSeg2D intersectingCommonSegment = new LineSeg2D();
                                    // Checking whether [start2, end2] lies between [start, end] ensure that common
                                    // segment is not too small to be shortened. If too small skip it.
                                    bool isParallel14 = LineSeg2DUtils.AreLsegsColinear(sortedCommonSegment
                                        , shortenedCommonSegment, angTol, distTol);
                                    bool isOverlap = LineSeg2DUtils.LineSegmentsOverlap(sortedCommonSegment.Start
                                        , sortedCommonSegment.End, shortenedCommonSegment.Start
                                        , shortenedCommonSegment.End, distTol, intersectingCommonSegment);
                                    // The shortened segment is kept only if it stays colinear with
                                    // the original and lies inside it, which drops segments too
                                    // short to shorten.
                                    if (isParallel14 && isOverlap 
                                        && Tolerance.IsNearEqual((double)intersectingCommonSegment.Length,
                                                                (double)shortenedCommonSegment.Length, (double)distTol))
                                        commonSegments.Add(shortenedCommonSegment);
                                }
                            }
                        }
                    }
                }
            }
            return commonSegments;
        }
        
        private LineSeg2D GetLongestEdge(Ring ring)
        {
            // A null or void ring returns a default segment, not null.
            LineSeg2D longestEdge = new LineSeg2D();
            if(ring != null)
            {
                List<LineSeg2D> sortedSegmentList = GetSortedDescendingSegmentList(ring);
                if(sortedSegmentList != null && sortedSegmentList.Count > 0)
                    longestEdge = sortedSegmentList[0];
            }
            return longestEdge;
        }

        private List<LineSeg2D> GetSortedDescendingSegmentList(Ring ring)
        {
            List<LineSeg2D> sortedList = new List<LineSeg2D>();
            if (ring != null && ring.IsVoid == false)
            {
                List<Point2D> prevRingPoints = RingUtils.Points2D(ring);
                if(ring.SegmentCount() > 0)
                {
                    for(int i = 0; i < ring.SegmentCount(); i++)
                    {
                        sortedList.Add(new LineSeg2D(ring.Segment(i)));
                    }
                }

                if(sortedList.Count > 1)
                {
                    sortedList.Sort(CompareByLengthDescending);
                }
            }
            return sortedList;
        }

        private int CompareByLengthDescending(LineSeg2D segment1, LineSeg2D segment2)
        {
            if (segment1 != null && segment2 != null)
            {
                // Lengths equal within Tolerance.Distance are ordered by height, so of a
                // rectangle's two long horizontal edges the upper one comes first.
                if (Tolerance.IsNearEqual(segment1.Length, segment2.Length, Tolerance.Distance))
                    return CompareByYDescending(segment1, segment2);
                else
                    return segment2.Length.CompareTo(segment1.Length);
            }
            return 0;
        }

        private int CompareByYDescending(LineSeg2D segment1, LineSeg2D segment2)
        {
            if (segment1 != null && segment2 != null)
            {
                Line parallelLine = Lines.CalcLineVert(segment1.Start.X);
                // Both segments' lines are cut by the vertical line through segment1's start, and
                // the higher intersection sorts first.
                Point2D? xPoint1 = Point2DUtils.IntersectLines(new Line(segment1.Start, segment1.End), parallelLine);
                Point2D? xPoint2 = Point2DUtils.IntersectLines(new Line(segment2.Start, segment2.End), parallelLine);
                if(xPoint1 != null && xPoint2 != null)
                    return xPoint2.Value.Y.CompareTo(xPoint1.Value.Y);
            }
            return 0;
        }
        //ConnectionMemberModule port end

		#endregion

		#region Nested Types
		/// <summary>
		/// Reaction attributes associated with a connection load and its design result.
		/// </summary>
		internal class ReactionDesignData
		{
			/// <summary>
			/// Rank of the candidate within its load's sorted list, assigned during the walk in
			/// CheckApplicableReactions.
			/// </summary>
			internal int DesignIndex;
			internal bool IsDesignSuccess;
			internal EngineeredLoad Load;
			/// <summary>
			/// Capacities of the candidate; the checks reduce and clamp them in place.
			/// </summary>
			internal ReactionAttributeData Reaction;
			/// <summary>
			/// Per-candidate failure reasons, created only when a failure log is in use.
			/// </summary>
			internal DesignFailureLog FailureLog;

			internal ReactionDesignData(EngineeredLoad load, ReactionAttributeData reaction)
			{
				DesignIndex = 0;
				IsDesignSuccess = false;
				Load = load;
				Reaction = reaction;
				FailureLog = null;
			}
		}

		/// <summary>
		/// Collection of reaction design data.
		/// </summary>
		internal class ReactionDesignDataCollection : List<ReactionDesignData>
		{
			/// <summary>
			/// An index of -1 returns the first entry whose load is the same object.
			/// </summary>
			internal ReactionDesignData GetReaction(EngineeredLoad load)
			{
				return GetReaction(load, -1);
			}

			internal ReactionDesignData GetReaction(EngineeredLoad load, int designIndex)
			{
				foreach (ReactionDesignData reactionDesignData in this)
				{
					if (designIndex >= 0)
					{
						if (ReferenceEquals(reactionDesignData.Load, load) && reactionDesignData.DesignIndex == designIndex)
							return reactionDesignData;
					}
					else if (ReferenceEquals(reactionDesignData.Load, load))
					{
						return reactionDesignData;
					}
				}
				return null;
			}

			/// <summary>
			/// Returns null rather than an empty collection when no entry uses the load.
			/// </summary>
			internal ReactionDesignDataCollection GetAllReactionsForLoad(EngineeredLoad load)
			{
				ReactionDesignDataCollection reactionsForLoad = null;
				foreach (ReactionDesignData reactionDesignData in this)
				{
					if (ReferenceEquals(reactionDesignData.Load, load))
					{
						if (reactionsForLoad == null)
							reactionsForLoad = new ReactionDesignDataCollection();
						reactionsForLoad.Add(reactionDesignData);
					}
				}
				return reactionsForLoad;
			}

			internal bool ContainsDesignIndex(int designIndex)
			{
				foreach (ReactionDesignData reactionDesignData in this)
				{
					if (reactionDesignData.DesignIndex == designIndex)
						return true;
				}
				return false;
			}

			/// <summary>
			/// Orders by the reaction's DesignPriority; null entries or null reactions compare
			/// equal.
			/// </summary>
			internal int CompareByDesignPriority(ReactionDesignData reactData1, ReactionDesignData reactData2)
			{
				if (reactData1 != reactData2 && reactData1 != null && reactData1.Reaction != null
				    && reactData2 != null && reactData2.Reaction != null)
				{
					return reactData1.Reaction.DesignPriority.CompareTo(reactData2.Reaction.DesignPriority);
				}
				return 0;
			}
		}
		#endregion
    }
}
