/*
 * Manages Context entities: attaching stored parameter values to loaded contexts, resolving a
 * context from its context string, saving batches of edits and stripping parameter values. A
 * default context with a fixed id is fetched, or created when absent, and held in MainContext.
 * Removal either edits one in-memory context and saves it through Update, or deletes values
 * directly in the store for all contexts. After a store-wide delete, both the Context and
 * ParameterValue caches are cleared so later reads reload from the store.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessLogic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic.OutputContext;
using LormeNix.Common.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;

namespace LormeNix.Reporting.BusinessManagers.OutputContext
{
	public class ContextManagerBC : RootEntityManagerBC<Context, ContextManagerBC>
	{
		private Context _mainContext;		// the FRED context that holds the frame properties for designing.

		public Context MainContext
		{
			get
			{
				if (_mainContext == null)
				{
					// Resolved lazily on first access and kept for the life of this manager
					// instance. The first call may insert the default context into the store.
					_mainContext = GetDefaultContext();
				}

				return _mainContext;
			}
		}

		#region Virtual Methods
		protected override bool Realize(Context entity)
		{
			// Child parameter values are looked up by the parent's runtime type and id.
			ParameterValue[] parameterValues = ManagerBCMapper
													.Instance
													.GetManagerBC<ParameterValueManagerBC,ParameterValue>()
													.GetByParent(entity.GetType(), entity.Id);
			// The values are appended to the existing editable collection rather than replacing
			// it. This method always reports success.
			entity.GetEditableParameterValues().AddRange(parameterValues);
			
			return true;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Gets a <see cref="LormeNix.Reporting.BusinessEntities.OutputContext.Context"/> from the unique representation
		/// of its context string.
		/// </summary>
		/// <param name="contextString"></param>
		/// <returns></returns>
		public Context GetByContextString(string contextString)
		{
			Context context = null;	// the context that will be returned.

			// A null or empty string resolves to the default context rather than to a lookup.
			if (string.IsNullOrEmpty(contextString))
			{
				// the constext string can be empty if it is the FRED context.
				context = GetDefaultContext();
			}
			else
			{
				// The custom function returns only the id, or null when nothing matches. The full
				// entity is then loaded through Get.
				Guid? contextId = TransactionManager
					.DefaultInstance
					.ExecuteCustomFunction<Guid?, Context>(ContextBC.CustomFunction.GetByContextString, contextString);

				if (contextId.HasValue)
				{
					// if we have a valid it then use it when querying the db.
					context = Get(contextId.Value);
				}

				// The new context is only built in memory and is not inserted. A caller that needs
				// it stored must save it separately.
				if (context == null)
				{
					// if no db value is found then just create a valid context.
					context = new Context(contextString);
				}
			}
			
			return context;
		}

		public List<BrokenRule> Update(EntityCollection<Context> contexts)
		{
			// first get a list of the changed fields for each Context in the collection
			List <ChangedEntity> changedItems = new List<ChangedEntity>();	// the raw collection of changed items
			foreach (Context context in contexts)
			{
				// The stored copy is read so GetChanges can compare it with the edited one and
				// record only the fields that differ.
				Context current  = Get(context.Id); 
				changedItems.AddRange(ManagerBCHelper.GetChanges(current, context, Cache));
			}

			// All contexts' changes are sorted together and saved in one call.
			ChangedEntity[] changes = ManagerBCHelper.SortChangesForSave( changedItems.ToArray());

			List<BrokenRule> errors = TransactionManager.DefaultInstance.Save(changes);

			// The cache is refreshed only when the save reported no broken rules. The returned
			// list may be null or empty on success.
			if (errors == null || errors.Count == 0)
			{
				ManagerBCHelper.UpdateCache(changes, Cache);
			}
			return errors;
		}

		/// <summary>
		/// Determines the watermark value of a given report.
		/// </summary>
		/// <param name="scheme">The report's OutputScheme.</param>
		/// <param name="context">The 'main' output context.</param>
		/// <returns>The watermark value.</returns>
		public static string GetWatermarkValue(OutputScheme scheme, Context context)
		{
			string result = String.Empty;
			// With no scheme, or an unwatermarked one, the result stays the empty string.
			// Otherwise the scheme's default watermark applies unless the context overrides it.
			if (scheme != null && scheme.Watermarked)
			{
				result = scheme.DefaultWatermark;

				Guid watermarkId =
					ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>().GetConstantParameterDefinitionId(
						ReportParameterDefinitionManagerBC.ConstantParameter.Watermark);

				// The context must be non-null here. The first parameter value that matches both
				// the watermark definition id and this scheme's id wins. For example, a context
				// holding a watermark value for scheme A does not affect scheme B, which keeps its
				// default.
				foreach (ParameterValue parameterValue in context.ParameterValues)
				{
					if (parameterValue.ReportParameterDefinitionId == watermarkId &&
					    parameterValue.OutputSchemeId == scheme.Id)
					{
						result = parameterValue.Value;
						break;
					}
				}
			}

			return result;
		}

		#endregion
        #region public methods
        
		public static List<BrokenRule> RemoveValuesFromContext(Context contextToUpdate, Guid? schemeId, List<Guid> outputReportIds, List<Guid> reportDefinitionIds, List<Guid> reportParamDefinitionIds)
		{
			// The context is saved only if at least one value was removed. A null return therefore
			// means nothing changed, not that saving succeeded.
			if (RemoveParameterValues(contextToUpdate, schemeId, outputReportIds, reportDefinitionIds, reportParamDefinitionIds))
			{
				return ManagerBCMapper.Instance.GetManagerBC<ContextManagerBC, Context>().Update(contextToUpdate);
			}
			return null;

		}

		public static	void RemoveValuesFromAllContexts(Guid? schemeId, List<Guid> outputReportIds, List<Guid> reportDefinitionIds, List<Guid> reportParamDefinitionIds)
		{
			if (schemeId.HasValue)
			{
				// Each id list runs one store-side delete per id. A null list is skipped.
				TransactionManager.DefaultInstance.ExecuteCustomFunction(ParameterValueBC.CustomFunction.DeleteParameterValuesByOutputSchemeId, typeof(ParameterValue), schemeId.Value);
			}
			if (outputReportIds != null)
			{
				foreach (Guid id in outputReportIds)
				{
					TransactionManager.DefaultInstance.ExecuteCustomFunction(ParameterValueBC.CustomFunction.DeleteParameterValuesByOutputReportId, typeof(ParameterValue), id);
				}
			}
			if (reportDefinitionIds != null)
			{
				foreach (Guid id in reportDefinitionIds)
				{
					TransactionManager.DefaultInstance.ExecuteCustomFunction(ParameterValueBC.CustomFunction.DeleteParameterValuesByReportDefinitionId, typeof(ParameterValue), id);
				}
			}
			if (reportParamDefinitionIds != null)
			{
				foreach (Guid id in reportParamDefinitionIds)
				{
					TransactionManager.DefaultInstance.ExecuteCustomFunction(ParameterValueBC.CustomFunction.DeleteParameterValuesByReportParameterDefinitionId, typeof(ParameterValue), id);
				}
			}
			// Contexts hold their parameter values once loaded, so both caches are dropped to keep
			// stale values from being served.
			ParameterValueManagerBC.ClearCache();
			ClearCache();
		}


        #endregion
        #region internal methods

        internal static void ClearCache()
        {
            // Clears the cache of the registered ContextManagerBC instance, which need not be the
            // instance that happens to be calling it.
            ManagerBCMapper.Instance.GetManagerBC<ContextManagerBC, Context>().Cache.Clear();
        }

        #endregion

        #region Private Methods

		private Context GetDefaultContext()
		{
			Guid contextId = new Guid("970951e8-0cea-4284-96f9-c7efb777f627");	// Guid for the Fred Context xml file.
			Context context = Get(contextId);
			// When the default context is missing, an empty one with the fixed id is inserted.
			if (context == null)
			{
				Context newContext = new Context(contextId, string.Empty, null, new SqlBinary());
				List<BrokenRule> rules = Insert(newContext);
				// After a clean insert, the context is re-read so the returned object is the
				// stored one. If the insert failed or the re-read found nothing, the unsaved
				// object is returned instead.
				if (rules == null || rules.Count < 1)
				{
					context = Get(contextId);
				}
				if( context == null)
				{
					context = newContext;
				}
			}
			return context;
		}

        private static bool RemoveParameterValues(Context context, Guid? schemeId, List<Guid> outputReportIds, List<Guid> reportDefinitionIds, List<Guid> reportParamDefinitionIds)
        {
            List<ParameterValue> valuesToRemove = new List<ParameterValue>();
            foreach (ParameterValue parameterValue in context.ParameterValues)
            {
                // The checks form a priority chain, and only the first non-null id of a value is
                // compared. For example, a value with both an OutputSchemeId and an OutputReportId
                // is matched only against schemeId. A null schemeId never matches a value that
                // carries a scheme id.
                if (parameterValue.OutputSchemeId != null)
                {
                    if (parameterValue.OutputSchemeId == schemeId)
                    {
                        valuesToRemove.Add(parameterValue);
                    }
                }
                else if (parameterValue.OutputReportId != null)
                {
                    if (outputReportIds != null && outputReportIds.Contains(parameterValue.OutputReportId.Value))
                    {
                        valuesToRemove.Add(parameterValue);
                    }
                }
                else if (parameterValue.ReportDefinitionId != null)
                {
                    if (reportDefinitionIds != null && reportDefinitionIds.Contains(parameterValue.ReportDefinitionId.Value))
                    {
                        valuesToRemove.Add(parameterValue);
                    }


                }
                else if (parameterValue.ReportParameterDefinitionId != null)
                {
                    if (reportParamDefinitionIds != null && reportParamDefinitionIds.Contains(parameterValue.ReportParameterDefinitionId.Value))
                    {
                        valuesToRemove.Add(parameterValue);
                    }
                }
            }
            // Matches are gathered first and removed afterwards, so the loop never modifies a
            // collection while it is enumerating it.
            if (valuesToRemove.Count > 0)
            {
                EntityCollection<ParameterValue> parameterValues = context.GetEditableParameterValues();
                foreach (ParameterValue valueToRemove in valuesToRemove)
                {
                    parameterValues.Remove(valueToRemove);
                }
                return true;
            }
            return false;
        }
		
		#endregion
    }
}
