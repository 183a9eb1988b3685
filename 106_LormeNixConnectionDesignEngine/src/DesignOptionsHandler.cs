/*
 * Decides which standard connection, if any, applies to an engineered connection, flags hanger
 * products against usage, reaction and factory-fit settings, and resolves hanger design options
 * and tolerances. GetStandardConnection first finds the first loading condition whose wind speed,
 * dead load and live load ranges contain the connection's values. It then tests each standard
 * connection tied to that condition through DoesConnectionMatchStandardConnection, which maps
 * supported and supporting constructs onto entity type members with GetEntityTypeMember. When a
 * log list is given, both walks go on past the first match so every condition and candidate gets a
 * log entry. The option getters share one order: an explicit value on HangerDesignOptions, then
 * the options' data access or the per-country cached one, then a fixed default.
 */
using System;
using System.Collections.Generic;
using LormeNix.ConnectionDesign.Data;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.EntityTypes;
using LormeNix.Geometry.Utilities;
using ConnectionType = LormeNix.ConnectionDesign.Objects.ConnectionType;

namespace LormeNix.ConnectionDesign.Engine
{
	public static class DesignOptionsHandler
	{
		/// <summary>
		/// Overload for callers that need only the primary member; passing a null list skips
		/// building the allowed-member list.
		/// </summary>
		public static EntityTypeMember GetEntityTypeMember(EngineeredConstruct construct)
		{
			return GetEntityTypeMember(construct,
				(List<EntityTypeMember>)null);
		}

		/// <summary>
		/// Maps a construct's type to its primary entity type member and, when a list is given,
		/// rewrites that list with every member accepted as a match. The list is cleared only in
		/// the cases that fill it. For GenericMember, Hanger, RoofToWall, WallToWall or any type
		/// with no case, the caller's list keeps whatever it held before.
		/// </summary>
		public static EntityTypeMember GetEntityTypeMember(EngineeredConstruct construct,
			List<EntityTypeMember> matchingAllowedEntityTypeMembers)
		{
			// Returned for a null construct and for construct types that set no member.
			var ret = default(EntityTypeMember);
			if (construct != null)
				switch (construct.ConstructType)
				{
					// These four types leave both the result and the caller's list untouched.
					case ConstructType.GenericMember: break;
					case ConstructType.Hanger: break;
					case ConstructType.RoofToWall: break;
					case ConstructType.WallToWall: break;
					case ConstructType.Shearwall:
						ret = EntityTypeMember.Shearwall;
						if (matchingAllowedEntityTypeMembers != null)
						{
							matchingAllowedEntityTypeMembers.Clear();
							matchingAllowedEntityTypeMembers.Add(EntityTypeMember.Shearwall);
							matchingAllowedEntityTypeMembers.Add(
								EntityTypeMember.ShearwallHoldDown);
						}
						break;
					case ConstructType.Headwall:
						ret = EntityTypeMember.Headwall;
						if (matchingAllowedEntityTypeMembers != null)
						{
							matchingAllowedEntityTypeMembers.Clear();
							matchingAllowedEntityTypeMembers.Add(EntityTypeMember.Headwall);
							matchingAllowedEntityTypeMembers.Add(
								EntityTypeMember.HeadwallHoldDown);
						}
						break;
					case ConstructType.Endwall:
						ret = EntityTypeMember.Endwall;
						if (matchingAllowedEntityTypeMembers != null)
						{
							matchingAllowedEntityTypeMembers.Clear();
							matchingAllowedEntityTypeMembers.Add(EntityTypeMember.Endwall);
							matchingAllowedEntityTypeMembers.Add(
								EntityTypeMember.EndwallHoldDown);
						}
						break;
					// The allowed list comes from the construct's own elements, each
					// EntityTypeMemberCode cast to a member, and the first element becomes the
					// result. Elements coded Headwall then Endwall return Headwall. Duplicates are
					// kept. Without a list the result stays SpecialMember, and with no elements
					// the list ends empty and the result also stays SpecialMember.
					case ConstructType.SpecialMember:
						ret = EntityTypeMember.SpecialMember;
						if (matchingAllowedEntityTypeMembers != null)
						{
							matchingAllowedEntityTypeMembers.Clear();
							if (construct.ElementCollection != null &&
								construct.ElementCollection.Count > 0)
								foreach (var constructElement in construct.ElementCollection)
									matchingAllowedEntityTypeMembers.Add(
										(EntityTypeMember)constructElement.EntityTypeMemberCode);
							if (matchingAllowedEntityTypeMembers.Count > 0)
								ret = matchingAllowedEntityTypeMembers[0];
						}
						break;
					// The primary member is the runt block, but any of the five listed members
					// lets a construct pass the entity type member checks.
					case ConstructType.WallBracing:
						ret = EntityTypeMember.WallBracingRuntBlock;
						if (matchingAllowedEntityTypeMembers != null)
						{
							matchingAllowedEntityTypeMembers.Clear();
							matchingAllowedEntityTypeMembers.Add(
								EntityTypeMember.WallBracingRuntBlock);
							matchingAllowedEntityTypeMembers.Add(EntityTypeMember.WallBracingGhost);
							matchingAllowedEntityTypeMembers.Add(EntityTypeMember.WallBracing2D);
							matchingAllowedEntityTypeMembers.Add(
								EntityTypeMember.WallBracingWoodSubGirt);
							matchingAllowedEntityTypeMembers.Add(
								EntityTypeMember.WallBracingWallFramingWithWoodNailer);
						}
						break;
					case ConstructType.Floor:
						ret = EntityTypeMember.Floor;
						if (matchingAllowedEntityTypeMembers != null)
						{
							matchingAllowedEntityTypeMembers.Clear();
							matchingAllowedEntityTypeMembers.Add(EntityTypeMember.Floor);
						}
						break;
					// SwitchMember accepts Headwall or Shearwall but returns the default member,
					// so a match can only come through the list and AreMatchingEntityTypeMembers.
					case ConstructType.SwitchMember:
						if (matchingAllowedEntityTypeMembers != null)
						{
							matchingAllowedEntityTypeMembers.Clear();
							matchingAllowedEntityTypeMembers.Add(EntityTypeMember.Headwall);
							matchingAllowedEntityTypeMembers.Add(EntityTypeMember.Shearwall);
						}
						break;
				}
			return ret;
		}

		/// <summary>
		/// True only when the options exist and hold at least one standard connection; loading
		/// conditions are not looked at here.
		/// </summary>
		internal static bool IsAnyStandardConnectionSet(
			StandardConnectionOptions standardConnectionOptions)
		{
			var ret = false;
			if (standardConnectionOptions != null)
			{
				var standardConnectionCollection =
					standardConnectionOptions.StandardConnectionCollection;
				if (standardConnectionCollection != null &&
					standardConnectionCollection.Count > 0)
					ret = true;
			}
			return ret;
		}

		/// <summary>
		/// Overload that runs the lookup without collecting logs.
		/// </summary>
		internal static void SetStandardConnection(
			ConnectionAttributeData connectionAttributes, EngineeredConnection connection,
			StandardConnectionOptions standardConnectionOptions)
		{
			SetStandardConnection(connectionAttributes, connection, standardConnectionOptions,
				(List<StandardConnectionLog>)null);
		}

		/// <summary>
		/// Overwrites StandardConnection on the attributes with the lookup result, including null
		/// when nothing matches. With null attributes the lookup is not run at all.
		/// </summary>
		internal static void SetStandardConnection(
			ConnectionAttributeData connectionAttributes, EngineeredConnection connection,
			StandardConnectionOptions standardConnectionOptions,
			List<StandardConnectionLog> standardConnectionLogs)
		{
			if (connectionAttributes != null)
				connectionAttributes.StandardConnection = GetStandardConnection(connection,
					standardConnectionOptions, standardConnectionLogs);
		}

		/// <summary>
		/// Works in two stages. Stage one walks the loading conditions in order and keeps the first
		/// one DoesConnectionMatchLoadingCondition accepts. Stage two tests every standard
		/// connection carrying that condition's ID. Because ret is overwritten on each match, the
		/// last matching candidate wins: if A and B both match, B is returned. Returns null when no
		/// standard connections are configured, no loading conditions exist, none passes, or no
		/// candidate matches.
		/// </summary>
		internal static StandardConnection GetStandardConnection(EngineeredConnection connection,
			StandardConnectionOptions standardConnectionOptions,
			List<StandardConnectionLog> standardConnectionLogs)
		{
			StandardConnection ret = null;
			if (IsAnyStandardConnectionSet(standardConnectionOptions))
			{
				// A non-null list turns on logging. One new log per tested condition and per
				// tested candidate is appended to the caller's list, which is not cleared first.
				var shouldLog = standardConnectionLogs != null;
				var loadingConditions = GetLoadingConditions(standardConnectionOptions);
				if (loadingConditions != null && loadingConditions.Count > 0)
				{
					LoadingCondition passedLoadingCondition = null;
					foreach (var loadingCondition in loadingConditions)
						if (loadingCondition != null)
						{
							var standardConnectionLog = shouldLog
								? new StandardConnectionLog()
								: null;
							// The match test runs before the passed check, so with logging every
							// later condition is still evaluated and logged after one has passed,
							// while only the first passing one is kept.
							if (DoesConnectionMatchLoadingCondition(standardConnectionOptions,
									connection, loadingCondition, standardConnectionLog) &&
								passedLoadingCondition == null)
							{
								passedLoadingCondition = loadingCondition;
								// Without logging, the walk stops at the first passing condition.
								if (!shouldLog)
									break;
							}
							if (shouldLog)
							{
								// A condition log with no loading-condition failure recorded is
								// marked Passed before it is stored.
								if (!DesignFailureLogUtilities.IsLoadingConditionFailed(
										standardConnectionLog))
									DesignFailureLogUtilities.Add(standardConnectionLog,
										StandardConnectionCheckStatus.Passed);
								standardConnectionLogs.Add(standardConnectionLog);
							}
						}

					// When no condition passed, the logs get LoadingConditionSkipped. If the list
					// is still empty, for example because every condition was null, one new log
					// carries the status. Otherwise every log in the list gets it, including
					// entries the caller added before this call.
					if (passedLoadingCondition == null)
					{
						if (shouldLog)
						{
							if (standardConnectionLogs.Count == 0)
							{
								var standardConnectionLog = new StandardConnectionLog();
								DesignFailureLogUtilities.Add(standardConnectionLog,
									StandardConnectionCheckStatus.LoadingConditionSkipped);
								standardConnectionLogs.Add(standardConnectionLog);
							}
							else
							{
								foreach (var standardConnectionLog in standardConnectionLogs)
									DesignFailureLogUtilities.Add(standardConnectionLog,
										StandardConnectionCheckStatus.LoadingConditionSkipped);
							}
						}
					}
					else
					{
						// Only candidates whose LoadingConditionID equals the passed condition's
						// ID are tested; others are neither tested nor logged.
						var standardConnectionCollection =
							standardConnectionOptions.StandardConnectionCollection;
						if (standardConnectionCollection != null &&
							standardConnectionCollection.Count > 0)
							foreach (var standardConnection in standardConnectionOptions
								.StandardConnectionCollection)
								if (standardConnection.LoadingConditionID ==
									passedLoadingCondition.ID)
								{
									var standardConnectionLog = shouldLog
										? new StandardConnectionLog()
										: null;
									// No break after a match: each remaining candidate is still
									// tested, so each gets a log and a later match replaces an
									// earlier one.
									if (DoesConnectionMatchStandardConnection(
											standardConnectionOptions, connection,
											standardConnection, standardConnectionLog))
										ret = standardConnection;
									if (shouldLog)
									{
										// Candidate logs are checked with IsFailed rather than the
										// loading-condition test used above before being marked
										// Passed.
										if (!DesignFailureLogUtilities.IsFailed(
												standardConnectionLog))
											DesignFailureLogUtilities.Add(standardConnectionLog,
												StandardConnectionCheckStatus.Passed);
										standardConnectionLogs.Add(standardConnectionLog);
									}
								}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Checks the connection's wind speed, dead load and live load against the condition's
		/// inclusive ranges. A value equal to a bound passes; wind 110 against 100 to 110 passes,
		/// 111 fails. A missing value fails its check. All three checks run even after one fails,
		/// so a log can hold up to three failure statuses.
		/// </summary>
		internal static bool DoesConnectionMatchLoadingCondition(
			StandardConnectionOptions standardConnectionOptions,
			EngineeredConnection connection, LoadingCondition loadingCondition,
			StandardConnectionLog standardConnectionLog)
		{
			var ret = false;
			// The condition ID goes into the log before the null checks, so a call that returns
			// false early is still tied to its condition.
			if (standardConnectionLog != null && loadingCondition != null)
				standardConnectionLog.LoadingConditionID = loadingCondition.ID;
			// Null options, connection or condition return false with no failure status added.
			if (standardConnectionOptions != null && connection != null && loadingCondition != null)
			{
				var shouldLog = standardConnectionLog != null;
				// Starts true; each failed range check clears it.
				ret = true;
				if (connection.WindSpeed.HasValue)
				{
					var windSpeed = connection.WindSpeed.Value;
					if (windSpeed < loadingCondition.MinWindSpeed ||
						loadingCondition.MaxWindSpeed < windSpeed)
					{
						ret = false;
						if (shouldLog)
							DesignFailureLogUtilities.Add(standardConnectionLog,
								StandardConnectionCheckStatus.FailLoadingConditionWindSpeed);
					}
				}
				else
				{
					ret = false;
					if (shouldLog)
						DesignFailureLogUtilities.Add(standardConnectionLog,
							StandardConnectionCheckStatus.FailLoadingConditionWindSpeed);
				}
				if (connection.DeadLoad.HasValue)
				{
					var deadLoad = connection.DeadLoad.Value;
					if (deadLoad < loadingCondition.MinDeadLoad ||
						loadingCondition.MaxDeadLoad < deadLoad)
					{
						ret = false;
						if (shouldLog)
							DesignFailureLogUtilities.Add(standardConnectionLog,
								StandardConnectionCheckStatus.FailLoadingConditionDeadLoad);
					}
				}
				else
				{
					ret = false;
					if (shouldLog)
						DesignFailureLogUtilities.Add(standardConnectionLog,
							StandardConnectionCheckStatus.FailLoadingConditionDeadLoad);
				}
				if (connection.LiveLoad.HasValue)
				{
					var liveLoad = connection.LiveLoad.Value;
					if (liveLoad < loadingCondition.MinLiveLoad ||
						loadingCondition.MaxLiveLoad < liveLoad)
					{
						ret = false;
						if (shouldLog)
							DesignFailureLogUtilities.Add(standardConnectionLog,
								StandardConnectionCheckStatus.FailLoadingConditionLiveLoad);
					}
				}
				else
				{
					ret = false;
					if (shouldLog)
						DesignFailureLogUtilities.Add(standardConnectionLog,
							StandardConnectionCheckStatus.FailLoadingConditionLiveLoad);
				}
			}
			return ret;
		}

		/// <summary>
		/// Tests one candidate in a fixed order: connection type, supported constructs present,
		/// optional span and height ranges, then material, entity type and entity type member on
		/// the supported and supporting sides. Without a log it returns false at the first failing
		/// type, construct-count, material, entity or member check, while span and height failures
		/// clear ret and later blocks are skipped by the (ret || shouldLog) guards. With a log
		/// every check runs and each failure reason is recorded.
		/// </summary>
		internal static bool DoesConnectionMatchStandardConnection(
			StandardConnectionOptions standardConnectionOptions,
			EngineeredConnection connection, StandardConnection standardConnection,
			StandardConnectionLog standardConnectionLog)
		{
			var ret = false;
			if (standardConnectionLog != null && standardConnection != null)
				standardConnectionLog.StandardConnectionID = standardConnection.ID;
			if (standardConnectionOptions != null && connection != null &&
				standardConnection != null)
			{
				var shouldLog = standardConnectionLog != null;
				ret = true;
				// With logging, a type mismatch does not stop the method, so the remaining reasons
				// are still recorded.
				if (connection.ConnectionType != standardConnection.ConnectionType)
				{
					ret = false;
					if (shouldLog)
						DesignFailureLogUtilities.Add(standardConnectionLog,
							StandardConnectionCheckStatus.ConnectionTypeMismatch);
					else
						return false;
				}
				// SupportedConstructs is read without a null check, so callers must supply a
				// non-null collection.
				if (connection.SupportedConstructs.Count <= 0)
				{
					ret = false;
					if (shouldLog)
						DesignFailureLogUtilities.Add(standardConnectionLog,
							StandardConnectionCheckStatus.FailNoSupportedConstructs);
					else
						return false;
				}

				// Compares the largest Span among supported constructs with the candidate's span
				// range. The maximum starts at 0, so an empty collection is tested as a span of 0.
				if (standardConnection.UseSupportedSpan && (ret || shouldLog))
				{
					float maxSupportedSpan = 0;
					foreach (var engineeredConstruct in connection.SupportedConstructs)
						maxSupportedSpan = Math.Max(maxSupportedSpan, engineeredConstruct.Span);
					// Null options make GetDistanceTolerance read the NA region's data; the larger
					// of that and Tolerance.Distance is passed to the range test.
					var distanceTolerances = GetDistanceTolerance(null);
					var tolerance = Math.Max(distanceTolerances, Tolerance.Distance);
					if (!ConditionHandler.IsMinMaxTestSuccessful(maxSupportedSpan,
							standardConnection.SupportedSpanMin,
							standardConnection.SupportedSpanMax, tolerance))
					{
						ret = false;
						if (shouldLog)
							DesignFailureLogUtilities.Add(standardConnectionLog,
								StandardConnectionCheckStatus.FailSupportedSpan);
					}
				}

				if (standardConnection.UseSupportedHeight && (ret || shouldLog))
				{
					// Height is the largest GetElementDepth(false, null) among supported
					// constructs, tested with the same tolerance rule as span.
					float maxSupportedHeight = 0;
					foreach (var engineeredConstruct in connection.SupportedConstructs)
						maxSupportedHeight = Math.Max(maxSupportedHeight,
							engineeredConstruct.GetElementDepth(false, null));
					var distanceTolerances = GetDistanceTolerance(null);
					var tolerance = Math.Max(distanceTolerances, Tolerance.Distance);
					if (!ConditionHandler.IsMinMaxTestSuccessful(maxSupportedHeight,
							standardConnection.SupportedHeightMin,
							standardConnection.SupportedHeightMax, tolerance))
					{
						ret = false;
						if (shouldLog)
							DesignFailureLogUtilities.Add(standardConnectionLog,
								StandardConnectionCheckStatus
									.SupportedHorizontalElementHeightMismatch);
					}
				}

				// The configured supported construct is looked up by ID; when the lookup gives
				// null, every supported-side material, entity and member check is skipped and
				// cannot fail the match.
				var supportedConstruct =
					standardConnectionOptions.ConnectionConstructCollection[
						standardConnection.SupportedConstructID];
				if (supportedConstruct != null)
				{
					// Material fails only when both sides are defined and share no flag from the
					// mapped set; an Undefined side on either end passes. With logging, each
					// failing construct adds its own status, so two failing constructs record it
					// twice.
					if (ret || shouldLog)
						foreach (var engineeredConstruct in connection.SupportedConstructs)
							if (supportedConstruct.MaterialTypes !=
									DataMaterialType.Undefined &&
								engineeredConstruct.MaterialType != DataMaterialType.Undefined &&
								!HasAnyUsedFlagsInCommon(supportedConstruct.MaterialTypes,
									engineeredConstruct.MaterialType))
							{
								ret = false;
								if (shouldLog)
									DesignFailureLogUtilities.Add(standardConnectionLog,
										StandardConnectionCheckStatus.FailSupportedDataMaterialType);
								else
									return false;
							}
					if (ret || shouldLog)
						foreach (var engineeredConstruct in connection.SupportedConstructs)
							if (!supportedConstruct.EntityTypes.Contains(
									engineeredConstruct.EntityTypeID))
							{
								ret = false;
								if (shouldLog)
									DesignFailureLogUtilities.Add(standardConnectionLog,
										StandardConnectionCheckStatus.FailSupportedEntityType);
								else
									return false;
							}
					if (ret || shouldLog)
					{
						// A construct passes when the configured member list for its entity type
						// ID holds its primary member or any of its allowed members. A missing
						// table or missing entry fails. A wall bracing construct configured with
						// only WallBracing2D passes through the allowed list though its primary
						// member is the runt block.
						var entityTypeIDsAndMembersTable =
							supportedConstruct.EntityTypeIDsAndMembersTable;
						foreach (var engineeredConstruct in connection.SupportedConstructs)
						{
							var configuredEntityTypeMembers =
								entityTypeIDsAndMembersTable?.GetEntityMemberTypes(
									engineeredConstruct.EntityTypeID);
							// A new list per construct is needed because GetEntityTypeMember
							// leaves the list untouched for some construct types, so a reused list
							// would carry the previous construct's members.
							var matchingAllowedEntityTypeMembers =
								new List<EntityTypeMember>();
							var entityTypeMember = GetEntityTypeMember(engineeredConstruct,
								matchingAllowedEntityTypeMembers);
							if (configuredEntityTypeMembers == null ||
								(!configuredEntityTypeMembers.Contains(entityTypeMember) &&
								 !AreMatchingEntityTypeMembers(configuredEntityTypeMembers,
									 matchingAllowedEntityTypeMembers)))
							{
								ret = false;
								if (shouldLog)
									DesignFailureLogUtilities.Add(standardConnectionLog,
										StandardConnectionCheckStatus.FailSupportedEntityTypeMember);
								else
									return false;
							}
						}
					}
				}

				// The supporting side repeats the material, entity type and member checks with
				// supporting statuses. There is no count check on SupportingConstructs, so an
				// empty collection passes these loops.
				var supportingConstruct =
					standardConnectionOptions.ConnectionConstructCollection[
						standardConnection.SupportingConstructID];
				if (supportingConstruct != null)
				{
					if (ret || shouldLog)
						foreach (var engineeredConstruct in connection.SupportingConstructs)
							if (supportingConstruct.MaterialTypes !=
									DataMaterialType.Undefined &&
								engineeredConstruct.MaterialType != DataMaterialType.Undefined &&
								!HasAnyUsedFlagsInCommon(supportingConstruct.MaterialTypes,
									engineeredConstruct.MaterialType))
							{
								ret = false;
								if (shouldLog)
									DesignFailureLogUtilities.Add(standardConnectionLog,
										StandardConnectionCheckStatus
											.FailSupportingDataMaterialType);
								else
									return false;
							}
					if (ret || shouldLog)
						foreach (var engineeredConstruct in connection.SupportingConstructs)
							if (!supportingConstruct.EntityTypes.Contains(
									engineeredConstruct.EntityTypeID))
							{
								ret = false;
								if (shouldLog)
									DesignFailureLogUtilities.Add(standardConnectionLog,
										StandardConnectionCheckStatus
											.FailSupportingEntityType);
								else
									return false;
							}
					if (ret || shouldLog)
					{
						var entityTypeIDsAndMembersTable =
							supportingConstruct.EntityTypeIDsAndMembersTable;
						foreach (var engineeredConstruct in connection.SupportingConstructs)
						{
							var configuredEntityTypeMembers =
								entityTypeIDsAndMembersTable?.GetEntityMemberTypes(
									engineeredConstruct.EntityTypeID);
							var matchingAllowedEntityTypeMembers =
								new List<EntityTypeMember>();
							var entityTypeMember = GetEntityTypeMember(engineeredConstruct,
								matchingAllowedEntityTypeMembers);
							if (configuredEntityTypeMembers == null ||
								(!configuredEntityTypeMembers.Contains(entityTypeMember) &&
								 !AreMatchingEntityTypeMembers(configuredEntityTypeMembers,
									 matchingAllowedEntityTypeMembers)))
							{
								ret = false;
								if (shouldLog)
									DesignFailureLogUtilities.Add(standardConnectionLog,
										StandardConnectionCheckStatus
											.FailSupportingEntityTypeMember);
								else
									return false;
							}
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns true when either value is Undefined. Otherwise it is true only if some flag from
		/// GetAvailableStandardConnectionDataMaterialTypeFlags is set in both, so two types sharing
		/// only a flag outside that set count as having nothing in common.
		/// </summary>
		private static bool HasAnyUsedFlagsInCommon(DataMaterialType dataMaterialType1,
			DataMaterialType dataMaterialType2)
		{
			var ret = true;
			if (dataMaterialType1 != DataMaterialType.Undefined &&
				dataMaterialType2 != DataMaterialType.Undefined)
			{
				ret = false;
				foreach (var mappedFlag in
					DataUtilities.GetAvailableStandardConnectionDataMaterialTypeFlags())
					if (dataMaterialType1.HasFlag(mappedFlag) &&
						dataMaterialType2.HasFlag(mappedFlag))
					{
						ret = true;
						break;
					}
			}
			return ret;
		}

		/// <summary>
		/// Resets the hanger's usage status to NotChecked, then ORs in failure flags from the
		/// entity type usage entry of each supported construct for the hanger's product type and
		/// connection type. It also writes MaxUserAllowedReaction; connectionAttributes is not
		/// null-checked, so it must be non-null whenever a usage entry and supported constructs
		/// exist.
		/// </summary>
		internal static void SetHangerAttributesUsage(HangerAttributeData hangerAttributes,
			ConnectionAttributeData connectionAttributes, EngineeredConnection connection,
			ConnectionDesignOptions connectionDesignOptions)
		{
			if (hangerAttributes != null)
			{
				hangerAttributes.ProductUsageStatus = ProductUsageCheckStatus.NotChecked;
				if (connection != null && connectionDesignOptions != null)
				{
					var productTypeUsage = GetProductTypeUsage(
						connectionDesignOptions.ProductTypeUsageCollection,
						hangerAttributes.ProductTypeID);
					if (productTypeUsage != null && connection.SupportedConstructs != null &&
						connection.SupportedConstructs.Count > 0)
					{
						float hangerMaxDownwardsReaction;
						// Running maximum and minimum of MaxReaction over constructs that have a
						// usage entry; constructs without one are left out.
						float allMaxReaction = 0;
						float allMinReaction = float.MaxValue;
						float allMaxDownwardReaction = 0;
						foreach (var construct in connection.SupportedConstructs)
						{
							hangerMaxDownwardsReaction = 0;
							var entityTypeUsage = GetEntityTypeUsage(construct.EntityTypeID,
								productTypeUsage, connection.ConnectionType);
							if (entityTypeUsage != null)
							{
								// The entity type failure is flagged only when
								// IsUsableByEntityType is set and the usage entry is not selected.
								if (hangerAttributes.IsUsableByEntityType &&
									!entityTypeUsage.IsSelected)
									hangerAttributes.ProductUsageStatus |=
										ProductUsageCheckStatus.FailUsableByEntityType;
								// The span failure needs the entry's IsMaxSpan to be false and the
								// hanger's IsUsableByMaxSpan to be true, and fails only when the
								// construct's Span is strictly above MaxSpan.
								if (!entityTypeUsage.IsMaxSpan && hangerAttributes.IsUsableByMaxSpan)
									if (entityTypeUsage.MaxSpan < construct.Span)
										hangerAttributes.ProductUsageStatus |=
											ProductUsageCheckStatus.FailUsableByMaxSpan;
								hangerMaxDownwardsReaction = entityTypeUsage.MaxReaction;
								allMaxDownwardReaction = Math.Max(allMaxDownwardReaction,
									hangerMaxDownwardsReaction);
								allMinReaction = Math.Min(allMinReaction,
									hangerMaxDownwardsReaction);
								// The chord and heel arrangement checks do not depend on any
								// IsUsableBy flag on the hanger attributes.
								var arrangement = construct.ConnectedElementArrangement;
								if (arrangement == ConnectedElementArrangement.SingleTopChord &&
									!entityTypeUsage.DoesSupportTopChord)
									hangerAttributes.ProductUsageStatus |=
										ProductUsageCheckStatus.NotUsableByAnchoredChordType;
								if (arrangement == ConnectedElementArrangement.SingleBottomChord &&
									!entityTypeUsage.DoesSupportBotChord)
									hangerAttributes.ProductUsageStatus |=
										ProductUsageCheckStatus.NotUsableByGirderChordType;
								if (arrangement == ConnectedElementArrangement.NormalHeel &&
									!entityTypeUsage.DoesSupportHeel)
									hangerAttributes.ProductUsageStatus |=
										ProductUsageCheckStatus.NotUsableByHeelType;
							}
						}

						// This always ends as the smallest MaxReaction seen, since the running
						// maximum is never below it: readings 500 and 800 give min(800, 500) =
						// 500. When no construct had a usage entry, min(0, float.MaxValue) gives
						// 0.
						hangerMaxDownwardsReaction =
							Math.Min(allMaxDownwardReaction, allMinReaction);
						connectionAttributes.MaxUserAllowedReaction = hangerMaxDownwardsReaction;
					}
				}
			}
		}

		/// <summary>
		/// IsFactoryFitted starts false on every call and becomes true only for Hanger connections
		/// whose product type has a factory-fit entry with a selected entity type matching a
		/// supporting construct. When fixing attributes are given and IsHangerExcluded reports the
		/// hanger excluded for that entry, it is reset to false.
		/// </summary>
		internal static void SetFactoryFitHangerAttributes(HangerDataManager xmlDatabase,
			HangerAttributeData hangerAttributes, EngineeredConnection connection,
			ConnectionDesignOptions connectionDesignOptions,
			FixingAttributeData fixingAttributes = null)
		{
			if (hangerAttributes != null)
			{
				hangerAttributes.IsFactoryFitted = false;
				if (connection != null && connectionDesignOptions != null)
				{
					var factoryFitProduct = GetFactoryFitProduct(
						connectionDesignOptions.FactoryFitProductCollection,
						hangerAttributes.ProductTypeID);
					if (factoryFitProduct != null && connection.SupportingConstructs != null &&
						connection.SupportingConstructs.Count > 0 &&
						connection.ConnectionType == ConnectionType.Hanger)
						foreach (var construct in connection.SupportingConstructs)
						{
							var factoryFitEntityType = GetFactoryFitEntityType(
								construct.EntityTypeID, factoryFitProduct,
								connection.ConnectionType);
							if (factoryFitEntityType != null && factoryFitEntityType.IsSelected)
							{
								hangerAttributes.IsFactoryFitted = true;
								if (fixingAttributes != null &&
									DataUtilities.IsHangerExcluded(hangerAttributes.Name,
										fixingAttributes.Title,
										factoryFitEntityType.ExcludedConnectors, xmlDatabase))
								{
									// Both branches break, so the first supporting construct with
									// a selected entry decides the result and later constructs are
									// not considered.
									hangerAttributes.IsFactoryFitted = false;
									break;
								}
								break;
							}
						}
				}
			}
		}

		/// <summary>
		/// Tests the loads against the user limit from the connection attributes; without
		/// attributes the limit is float.MaxValue and nothing can fail. The whole test is skipped
		/// when the force tolerance is not below the limit, e.g. tolerance 1 with a limit of 0,
		/// which SetHangerAttributesUsage writes when no usage entry matched.
		/// </summary>
		internal static void SetHangerAttributesMaxReaction(HangerAttributeData hangerAttributes,
			ConnectionAttributeData connectionAttributes, ReactionAttributeData reactionAttributes,
			EngineeredLoad load, float forceTolerance, bool allowBlocking)
		{
			if (hangerAttributes != null && reactionAttributes != null && load != null)
			{
				var userMaxReaction = connectionAttributes != null
					? connectionAttributes.MaxUserAllowedReaction
					: float.MaxValue;
				if (forceTolerance < userMaxReaction)
				{
					// With blocking allowed, it fails when the uplift block exceeds the upward
					// force and the user limit is below that uplift block. This runs whether or
					// not IsUsableByMaxReaction is set.
					if (allowBlocking && load.ForceUp.HasValue &&
						reactionAttributes.UpliftBlock > load.ForceUp.Value &&
						userMaxReaction < reactionAttributes.UpliftBlock)
						hangerAttributes.ProductUsageStatus |=
							ProductUsageCheckStatus.FailUsableByMaxReaction;
					if (hangerAttributes.IsUsableByMaxReaction)
					{
						// The six directional forces are checked in a fixed order against the
						// limit; a missing force is skipped, a force equal to the limit passes,
						// and the first one above it sets the flag and returns. Limit 500 with
						// ForceDown 600 fails.
						if (load.ForceDown.HasValue)
							if (userMaxReaction < load.ForceDown.Value)
							{
								hangerAttributes.ProductUsageStatus |=
									ProductUsageCheckStatus.FailUsableByMaxReaction;
								return;
							}
						if (load.ForceUp.HasValue)
							if (userMaxReaction < load.ForceUp.Value)
							{
								hangerAttributes.ProductUsageStatus |=
									ProductUsageCheckStatus.FailUsableByMaxReaction;
								return;
							}
						if (load.ForceLeft.HasValue)
							if (userMaxReaction < load.ForceLeft.Value)
							{
								hangerAttributes.ProductUsageStatus |=
									ProductUsageCheckStatus.FailUsableByMaxReaction;
								return;
							}
						if (load.ForceRight.HasValue)
							if (userMaxReaction < load.ForceRight.Value)
							{
								hangerAttributes.ProductUsageStatus |=
									ProductUsageCheckStatus.FailUsableByMaxReaction;
								return;
							}
						if (load.ForceFront.HasValue)
							if (userMaxReaction < load.ForceFront.Value)
							{
								hangerAttributes.ProductUsageStatus |=
									ProductUsageCheckStatus.FailUsableByMaxReaction;
								return;
							}
						if (load.ForceBack.HasValue)
							if (userMaxReaction < load.ForceBack.Value)
								hangerAttributes.ProductUsageStatus |=
									ProductUsageCheckStatus.FailUsableByMaxReaction;
					}
				}
			}
		}

		/// <summary>
		/// Checks six usability properties in a fixed order, adding each failure's status to the
		/// log. With null options or LogAllFailureReasons set, every failure is logged and false
		/// returned at the end; otherwise the method returns at the first failure. hangerAttributes
		/// is dereferenced directly, so it must be non-null.
		/// </summary>
		internal static bool IsUsableByUserDesignOptions(HangerAttributeData hangerAttributes,
			HangerDesignOptions options, DesignFailureLog failureLog)
		{
			var ret = true;

			if (!hangerAttributes.IsUsableByEntityType)
			{
				DesignFailureLogUtilities.Add(failureLog,
					ProductUsageCheckStatus.FailUsableByEntityType);
				if (options == null || options.LogAllFailureReasons)
					ret = false;
				else
					return false;
			}

			if (!hangerAttributes.IsUsableByMaxSpan)
			{
				DesignFailureLogUtilities.Add(failureLog, ProductUsageCheckStatus.FailUsableByMaxSpan);
				if (options == null || options.LogAllFailureReasons)
					ret = false;
				else
					return false;
			}

			if (!hangerAttributes.IsUsableByMaxReaction)
			{
				DesignFailureLogUtilities.Add(failureLog,
					ProductUsageCheckStatus.FailUsableByMaxReaction);
				if (options == null || options.LogAllFailureReasons)
					ret = false;
				else
					return false;
			}

			if (!hangerAttributes.IsUsableBySupportsTopChord)
			{
				DesignFailureLogUtilities.Add(failureLog,
					ProductUsageCheckStatus.NotUsableByAnchoredChordType);
				if (options == null || options.LogAllFailureReasons)
					ret = false;
				else
					return false;
			}

			if (!hangerAttributes.IsUsableBySupportsBottomChord)
			{
				DesignFailureLogUtilities.Add(failureLog,
					ProductUsageCheckStatus.NotUsableByGirderChordType);
				if (options == null || options.LogAllFailureReasons)
					ret = false;
				else
					return false;
			}

			if (!hangerAttributes.IsUsableBySupportsNormalHeel)
			{
				DesignFailureLogUtilities.Add(failureLog,
					ProductUsageCheckStatus.NotUsableByHeelType);
				if (options == null || options.LogAllFailureReasons)
					ret = false;
				else
					return false;
			}

			return ret;
		}

		/// <summary>
		/// False when any fixing in the record has a failure log that FailProductUsage reports; a
		/// null record or fixing list returns true.
		/// </summary>
		internal static bool IsUsableByUserDesignOptions(HangerDesignRecord hangerDesignRecord)
		{
			var ret = true            ;
			if (hangerDesignRecord != null &&
				hangerDesignRecord.FixingList != null)
				foreach (var fixingDesignRecord in hangerDesignRecord.FixingList)
					if (fixingDesignRecord.FailureLog != null &&
						DesignFailureLogUtilities.FailProductUsage(fixingDesignRecord.FailureLog))
					{
						ret = false;
						break;
					}

			return ret;
		}

		/// <summary>
		/// True when materialID is among the attributes' PreferredConnectors. The database is only
		/// null-checked, not queried, so a null database returns false even for a listed ID.
		/// </summary>
		internal static bool IsPreferredStandardConnector(Guid materialID,
			HangerDataManager database, ConnectionAttributeData connectionAttributes)
		{
			var ret = false               ;
			if (database != null && connectionAttributes != null &&
				connectionAttributes.PreferredConnectors != null)
				foreach (var preferedConenctor in connectionAttributes.PreferredConnectors)
					if (materialID == preferedConenctor)
					{
						ret = true;
						break;
					}

			return ret;
		}

		/// <summary>
		/// Collects connector names for each preferred connector ID of the attached standard
		/// connection through the database's map. Duplicate names are dropped and first-seen order
		/// is kept. Returns an empty list when the database, attributes or standard connection is
		/// null.
		/// </summary>
		internal static List<string> GetStandardConnectionPreferredXmlNames(
			HangerDataManager database, ConnectionAttributeData connectionAttributes)
		{
			var ret = new List<string>();
			if (database != null && connectionAttributes != null &&
				connectionAttributes.StandardConnection != null)
				foreach (var materialID in connectionAttributes.StandardConnection
					.PreferredConnectors)
				foreach (var name in database.GetConnectorNamesFromMap(materialID))
					if (!ret.Contains(name))
						ret.Add(name);

			return ret;
		}

		/// <summary>
		/// Scans all connector materials without stopping, so with duplicate IDs the last match
		/// wins. No match leaves both outputs empty, and a null description becomes empty.
		/// </summary>
		internal static void GetConnectorMaterialNameAndDescription(Guid materialID, out string name,
			out string description)
		{
			name = description = string.Empty;
			foreach (var material in SuiteApiHelper.GetConnectorMaterials())
				if (material.Id == materialID)
				{
					name = material.Name;
					description = material.Description ?? string.Empty;
				}
		}

		/// <summary>
		/// Uses the explicit option first, then options.DataAccess, else the cached data access for
		/// options.Country; null options or an unresolved value give false. The getters below
		/// follow the same order and differ only in the value read and the default.
		/// </summary>
		public static bool GetCanConnectorSupportLessTrusses(HangerDesignOptions options)
		{
			bool? ret = null;
			if (options != null)
			{
				ret = options.CanConnectorSupportLessTrusses;

				if (!ret.HasValue)
				{
					var xmlDataAccess = options.DataAccess != null
						? options.DataAccess
						: HangerDataCache.GetXmlDataAccess(options.Country);
					if (xmlDataAccess != null) ret = xmlDataAccess.GetConnectorSupportLessTrusses();
				}
			}

			if (ret == null)
				return false;
			return ret.Value;
		}

		public static bool GetAllowToSetUseNails(HangerDesignOptions options)
		{
			bool? ret = null;
			if (options != null)
			{
				ret = options.AllowToSetUseNails;

				if (!ret.HasValue)
				{
					var xmlDataAccess = options.DataAccess != null
						? options.DataAccess
						: HangerDataCache.GetXmlDataAccess(options.Country);
					if (xmlDataAccess != null) ret = xmlDataAccess.GetAllowToSetUseNails();
				}
			}

			if (ret == null)
				return false;
			return ret.Value;
		}

		public static bool GetAllowNailDiameterOnSupportingMemberCheck(HangerDesignOptions options)
		{
			bool? ret = null;
			if (options != null)
			{
				ret = options.AllowNailDiameterOnSupportingMemberCheck;

				if (!ret.HasValue)
				{
					var xmlDataAccess = options.DataAccess != null
						? options.DataAccess
						: HangerDataCache.GetXmlDataAccess(options.Country);
					if (xmlDataAccess != null)
						ret = xmlDataAccess.GetAllowNailDiameterOnSupportingMemberCheck();
				}
			}

			if (ret == null)
				return false;
			return ret.Value;
		}

		public static bool GetAllowSeatLengthCheck(HangerDesignOptions options)
		{
			bool? ret = null;
			if (options != null)
			{
				ret = options.AllowSeatLengthCheck;

				if (!ret.HasValue)
				{
					var xmlDataAccess = options.DataAccess != null
						? options.DataAccess
						: HangerDataCache.GetXmlDataAccess(options.Country);
					if (xmlDataAccess != null) ret = xmlDataAccess.GetAllowSeatLengthCheck();
				}
			}

			if (ret == null)
				return false;
			return ret.Value;
		}

		/// <summary>
		/// There is no explicit region on the options, so the region always comes from the data
		/// access, with NA when options are null or nothing is found.
		/// </summary>
		public static LormeNixRegion GetDesignRegion(this HangerDesignOptions options)
		{
			LormeNixRegion? ret = null;
			if (options != null)
			{
				var xmlDataAccess = options.DataAccess != null
					? options.DataAccess
					: HangerDataCache.GetXmlDataAccess(options.Country);
				if (xmlDataAccess != null) ret = xmlDataAccess.GetRegion();
			}

			if (ret == null)
				return LormeNixRegion.NA;
			return ret.Value;
		}

		public static bool GetUseSupportSpan(HangerDesignOptions options)
		{
			bool? ret = null;
			if (options != null)
			{
				ret = options.UseSupportSpan;

				if (!ret.HasValue)
				{
					var xmlDataAccess = options.DataAccess != null
						? options.DataAccess
						: HangerDataCache.GetXmlDataAccess(options.Country);
					if (xmlDataAccess != null) ret = xmlDataAccess.GetUseSupportSpan();
				}
			}

			if (ret == null)
				return false;
			return ret.Value;
		}

		/// <summary>
		/// Unlike most getters here, an unresolved value defaults to true.
		/// </summary>
		public static bool GetAllowGeometryCheckOnWallMember(HangerDesignOptions options)
		{
			bool? ret = null;
			if (options != null)
			{
				ret = options.AllowGeometryCheckOnWallMember;

				if (!ret.HasValue)
				{
					var xmlDataAccess = options.DataAccess != null
						? options.DataAccess
						: HangerDataCache.GetXmlDataAccess(options.Country);
					if (xmlDataAccess != null)
						ret = xmlDataAccess.GetAllowGeometryCheckOnWallMember();
				}
			}

			if (ret == null)
				return true;
			return ret.Value;
		}

		/// <summary>
		/// An unresolved value defaults to true.
		/// </summary>
		public static bool GetAllowFloorBeamHangerApplicationTypeCheck(HangerDesignOptions options)
		{
			bool? ret = null;
			if (options != null)
			{
				ret = options.AllowFloorBeamHangerApplicationTypeCheck;

				if (!ret.HasValue)
				{
					var xmlDataAccess = options.DataAccess != null
						? options.DataAccess
						: HangerDataCache.GetXmlDataAccess(options.Country);
					if (xmlDataAccess != null)
						ret = xmlDataAccess.GetAllowFloorBeamHangerApplicationTypeCheck();
				}
			}

			if (ret == null)
				return true;
			return ret.Value;
		}

		/// <summary>
		/// An unresolved value defaults to true.
		/// </summary>
		public static bool GetAllowConnectionTypeUsageCheck(HangerDesignOptions options)
		{
			bool? ret = null;
			if (options != null)
			{
				ret = options.AllowConnectionTypeUsageCheck;

				if (!ret.HasValue)
				{
					var xmlDataAccess = options.DataAccess != null
						? options.DataAccess
						: HangerDataCache.GetXmlDataAccess(options.Country);
					if (xmlDataAccess != null)
						ret = xmlDataAccess.GetAllowConnectionTypeUsageCheck();
				}
			}

			if (ret == null)
				return true;
			return ret.Value;
		}

		public static bool GetAllowConstructOverstressCkeck(HangerDesignOptions options)
		{
			bool? ret = null;
			if (options != null)
			{
				ret = options.AllowConstructOverstressCkeck;

				if (!ret.HasValue)
				{
					var xmlDataAccess = options.DataAccess != null
						? options.DataAccess
						: HangerDataCache.GetXmlDataAccess(options.Country);
					if (xmlDataAccess != null)
						ret = xmlDataAccess.GetAllowConstructOverstressCkeck();
				}
			}

			if (ret == null)
				return false;
			return ret.Value;
		}

		public static bool GetAllowSupportedTrussMaxDepthCheck(HangerDesignOptions options)
		{
			bool? ret = null;
			if (options != null)
			{
				// The explicit option read here is AllowSupportedTrussDepthCheck; the data
				// fallback is GetAllowSupportedTrussMaxDepthCheck.
				ret = options.AllowSupportedTrussDepthCheck;

				if (!ret.HasValue)
				{
					var xmlDataAccess = options.DataAccess != null
						? options.DataAccess
						: HangerDataCache.GetXmlDataAccess(options.Country);
					if (xmlDataAccess != null)
						ret = xmlDataAccess.GetAllowSupportedTrussMaxDepthCheck();
				}
			}

			if (ret == null)
				return false;
			return ret.Value;
		}

		public static bool GetAllowGirderChordDepthCheck(HangerDesignOptions options)
		{
			bool? ret = null;
			if (options != null)
			{
				ret = options.AllowGirderChordDepthCheck;

				if (!ret.HasValue)
				{
					var xmlDataAccess = options.DataAccess != null
						? options.DataAccess
						: HangerDataCache.GetXmlDataAccess(options.Country);
					// The data fallback for this option is
					// GetAllowSpecialSupportingGirderDepthCheck.
					if (xmlDataAccess != null)
						ret = xmlDataAccess.GetAllowSpecialSupportingGirderDepthCheck();
				}
			}

			if (ret == null)
				return false;
			return ret.Value;
		}

		/// <summary>
		/// Defaults to Single when neither the options nor the data give a mode.
		/// </summary>
		public static CapacityCheckingMode GetCapacityCheckingMode(HangerDesignOptions options)
		{
			CapacityCheckingMode? ret = null;
			if (options != null)
			{
				ret = options.CapacityCheckingMode;

				if (!ret.HasValue)
				{
					var xmlDataAccess = options.DataAccess != null
						? options.DataAccess
						: HangerDataCache.GetXmlDataAccess(options.Country);
					if (xmlDataAccess != null)
						ret = xmlDataAccess.GetPreferredCapacityCheckingMode();
				}
			}

			if (ret == null)
				return CapacityCheckingMode.Single;
			return ret.Value;
		}

		public static bool GetAllowToSkipSingleCapacityCheckingMode(HangerDesignOptions options)
		{
			bool? ret = null;
			if (options != null)
			{
				ret = options.AllowToSkipSingleCapacityCheckingMode;

				if (!ret.HasValue)
				{
					var xmlDataAccess = options.DataAccess != null
						? options.DataAccess
						: HangerDataCache.GetXmlDataAccess(options.Country);
					if (xmlDataAccess != null)
						ret = xmlDataAccess.GetAllowToSkipSingleCapacityCheckingMode();
				}
			}

			if (ret == null)
				return false;
			return ret.Value;
		}

		public static bool GetAllowConnectorAreaCheck(HangerDesignOptions options)
		{
			bool? ret = null;
			if (options != null)
			{
				ret = options.AllowConnectorAreaCheck;

				if (!ret.HasValue)
				{
					var xmlDataAccess = options.DataAccess != null
						? options.DataAccess
						: HangerDataCache.GetXmlDataAccess(options.Country);
					if (xmlDataAccess != null)
						ret = xmlDataAccess.GetAllowConnectorAreaCheck();
				}
			}

			if (ret == null)
				return false;
			return ret.Value;
		}

		public static bool GetAllowIsInStockFlagCheck(HangerDesignOptions options)
		{
			bool? ret = null;
			if (options != null)
			{
				ret = options.AllowIsInStockFlagCheck;

				if (!ret.HasValue)
				{
					var xmlDataAccess = options.DataAccess != null
						? options.DataAccess
						: HangerDataCache.GetXmlDataAccess(options.Country);
					if (xmlDataAccess != null) ret = xmlDataAccess.GetAllowIsInStockFlagCheck();
				}
			}

			if (ret == null)
				return false;
			return ret.Value;
		}

		/// <summary>
		/// Explicit tolerance first, then the tolerances from the options' data source. Null
		/// options fall back to tolerances for whatever GetCountryMatchingSQLDatabase returns for
		/// the NA region, and 0 is returned when nothing resolves. The distance, force, angle and
		/// DOL tolerances below follow the same order.
		/// </summary>
		public static float GetBigDistanceTolerance(HangerDesignOptions options)
		{
			float? ret = null;
			if (options != null)
			{
				ret = options.BigDistanceTolerance;

				if (!ret.HasValue)
				{
					var xmlDesignTolerances = GetDesignTolerances(options);
					if (xmlDesignTolerances != null)
						ret = xmlDesignTolerances.BigDistanceTolerance;
				}
			}
			else
			{
				var xmlDesignTolerances =
					GetDesignTolerances(
						HangerDataCache.GetCountryMatchingSQLDatabase(LormeNixRegion.NA));
				if (xmlDesignTolerances != null)
					ret = xmlDesignTolerances.BigDistanceTolerance;
			}

			if (ret == null)
				return 0;
			return ret.Value;
		}

		/// <summary>
		/// DoesConnectionMatchStandardConnection calls this with null, so its span and height
		/// tolerances come from the NA-region fallback.
		/// </summary>
		public static float GetDistanceTolerance(HangerDesignOptions options)
		{
			float? ret = null;
			if (options != null)
			{
				ret = options.DistanceTolerance;

				if (!ret.HasValue)
				{
					var xmlDesignTolerances = GetDesignTolerances(options);
					if (xmlDesignTolerances != null)
						ret = xmlDesignTolerances.DistanceTolerance;
				}
			}
			else
			{
				var xmlDesignTolerances =
					GetDesignTolerances(
						HangerDataCache.GetCountryMatchingSQLDatabase(LormeNixRegion.NA));
				if (xmlDesignTolerances != null)
					ret = xmlDesignTolerances.DistanceTolerance;
			}

			if (ret == null)
				return 0;
			return ret.Value;
		}

		public static float GetForceTolerance(this HangerDesignOptions options)
		{
			float? ret = null;
			if (options != null)
			{
				ret = options.ForceTolerance;

				if (!ret.HasValue)
				{
					var xmlDesignTolerances = GetDesignTolerances(options);
					if (xmlDesignTolerances != null)
						ret = xmlDesignTolerances.ForceTolerance;
				}
			}
			else
			{
				var xmlDesignTolerances =
					GetDesignTolerances(
						HangerDataCache.GetCountryMatchingSQLDatabase(LormeNixRegion.NA));
				if (xmlDesignTolerances != null)
					ret = xmlDesignTolerances.ForceTolerance;
			}

			if (ret == null)
				return 0;
			return ret.Value;
		}

		public static float GetAngleTolerance(HangerDesignOptions options)
		{
			float? ret = null;
			if (options != null)
			{
				ret = options.AngleTolerance;

				if (!ret.HasValue)
				{
					var xmlDesignTolerances = GetDesignTolerances(options);
					if (xmlDesignTolerances != null)
						ret = xmlDesignTolerances.AngleTolerance;
				}
			}
			else
			{
				var xmlDesignTolerances =
					GetDesignTolerances(
						HangerDataCache.GetCountryMatchingSQLDatabase(LormeNixRegion.NA));
				if (xmlDesignTolerances != null)
					ret = xmlDesignTolerances.AngleTolerance;
			}

			if (ret == null)
				return 0;
			return ret.Value;
		}

		public static float GetDolTolerance(HangerDesignOptions options)
		{
			float? ret = null;
			if (options != null)
			{
				ret = options.DolTolerance;

				if (!ret.HasValue)
				{
					var xmlDesignTolerances = GetDesignTolerances(options);
					if (xmlDesignTolerances != null)
						ret = xmlDesignTolerances.DolTolerance;
				}
			}
			else
			{
				var xmlDesignTolerances =
					GetDesignTolerances(
						HangerDataCache.GetCountryMatchingSQLDatabase(LormeNixRegion.NA));
				if (xmlDesignTolerances != null)
					ret = xmlDesignTolerances.DolTolerance;
			}

			if (ret == null)
				return 0;
			return ret.Value;
		}

		/// <summary>
		/// Unlike the other tolerances, there is no NA-region fallback here: null options give 0.
		/// </summary>
		public static float GetAreaTolerance(HangerDesignOptions options)
		{
			float? ret = null;
			if (options != null)
			{
				ret = options.AreaTolerance;

				if (!ret.HasValue)
				{
					var xmlDesignTolerances = GetDesignTolerances(options);
					if (xmlDesignTolerances != null)
						ret = xmlDesignTolerances.AreaTolerance;
				}
			}

			if (ret == null)
				return 0;
			return ret.Value;
		}

		/// <summary>
		/// An unknown country returns null without asking the cache.
		/// </summary>
		private static DesignTolerances GetDesignTolerances(MANAGED_CTRY_CODE country)
		{
			DesignTolerances ret = null;
			if (country != MANAGED_CTRY_CODE.CTRY_UNKNOWN)
			{
				var xmlDataAccess = HangerDataCache.GetXmlDataAccess(country);
				if (xmlDataAccess != null) ret = xmlDataAccess.GetDesignTolerances();
			}

			return ret;
		}

		/// <summary>
		/// Prefers the options' own DataAccess over a cache lookup by Country.
		/// </summary>
		private static DesignTolerances GetDesignTolerances(HangerDesignOptions options)
		{
			DesignTolerances ret = null;
			if (options != null)
			{
				var xmlDataAccess = options.DataAccess != null
					? options.DataAccess
					: HangerDataCache.GetXmlDataAccess(options.Country);
				if (xmlDataAccess != null) ret = xmlDataAccess.GetDesignTolerances();
			}

			return ret;
		}

		/// <summary>
		/// Returns the first entry with a matching product type ID, or null when the collection is
		/// null, empty or has no match.
		/// </summary>
		private static ProductTypeUsage GetProductTypeUsage(ProductTypeUsageCollection
			productTypeUsageCollection, Guid ProductTypeID)
		{
			ProductTypeUsage productTypeUsage = null;
			if (productTypeUsageCollection != null && productTypeUsageCollection.Count > 0)
			{
				foreach (var curProductTypeUsage in productTypeUsageCollection)
				{
					if (curProductTypeUsage.ProductTypeID == ProductTypeID)
					{
						productTypeUsage = curProductTypeUsage;
						break;
					}
				}
			}

			return productTypeUsage;
		}

		private static FactoryFitProduct GetFactoryFitProduct(FactoryFitProductCollection
			factoryFitProductCollection, Guid ProductTypeID)
		{
			FactoryFitProduct ret = null;
			if (factoryFitProductCollection != null && factoryFitProductCollection.Count > 0)
			{
				foreach (var factoryFitProduct in factoryFitProductCollection)
				{
					if (factoryFitProduct.ProductTypeID == ProductTypeID)
					{
						ret = factoryFitProduct;
						break;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Only Hanger and HoldDown have usage collections; any other connection type gives null.
		/// The first entry with a matching entity type ID wins.
		/// </summary>
		private static EntityTypeUsage GetEntityTypeUsage(Guid entityTypeID,
			ProductTypeUsage productTypeUsage, ConnectionType connectionType)
		{
			EntityTypeUsage ret = null;
			if (productTypeUsage != null && connectionType != ConnectionType.None)
			{
				EntityTypeUsageCollection entityTypeUsageCollection = null;
				switch (connectionType)
				{
					case ConnectionType.Hanger:
						entityTypeUsageCollection =
							productTypeUsage.HangerEntityTypeUsageCollection;
						break;
					case ConnectionType.HoldDown:
						entityTypeUsageCollection =
							productTypeUsage.HoldDownEntityTypeUsageCollection;
						break;
				}

				if (entityTypeUsageCollection != null && entityTypeUsageCollection.Count > 0)
				{
					foreach (var curEntityTypeUsage in entityTypeUsageCollection)
					{
						if (curEntityTypeUsage.EntityTypeID == entityTypeID)
						{
							ret = curEntityTypeUsage;
							break;
						}
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Same lookup as GetEntityTypeUsage, over the factory-fit collections for Hanger and
		/// HoldDown.
		/// </summary>
		private static FactoryFitEntityType GetFactoryFitEntityType(Guid entityTypeID,
			FactoryFitProduct factoryFitProduct, ConnectionType connectionType)
		{
			FactoryFitEntityType ret = null;
			if (factoryFitProduct != null && connectionType != ConnectionType.None)
			{
				FactoryFitEntityTypeCollection factoryFitEntityTypeCollection = null;
				switch (connectionType)
				{
					case ConnectionType.Hanger:
						factoryFitEntityTypeCollection =
							factoryFitProduct.HangerFactoryFitEntityTypeCollection;
						break;
					case ConnectionType.HoldDown:
						factoryFitEntityTypeCollection =
							factoryFitProduct.HoldDownFactoryFitEntityTypeCollection;
						break;
				}

				if (factoryFitEntityTypeCollection != null &&
					factoryFitEntityTypeCollection.Count > 0)
				{
					foreach (var factoryFitEntityType in factoryFitEntityTypeCollection)
					{
						if (factoryFitEntityType.EntityTypeID == entityTypeID)
						{
							ret = factoryFitEntityType;
							break;
						}
					}
				}
			}

			return ret;
		}

		private static LoadingConditionCollection GetLoadingConditions(
			StandardConnectionOptions standardConnectionOptions)
		{
			LoadingConditionCollection ret = null;
			if (standardConnectionOptions != null)
				ret = standardConnectionOptions.LoadingConditionCollection;
			return ret;
		}

		/// <summary>
		/// True when the two lists share at least one member; a null or empty list on either side
		/// gives false.
		/// </summary>
		private static bool AreMatchingEntityTypeMembers(
			List<EntityTypeMember> entityTypeMembers,
			List<EntityTypeMember> constructEntityTypeMembers)
		{
			var ret = false;
			if (entityTypeMembers != null && constructEntityTypeMembers != null)
				foreach (var entityTypeMember in constructEntityTypeMembers)
					if (entityTypeMembers.Contains(entityTypeMember))
					{
						ret = true;
						break;
					}

			return ret;
		}
	}
}
