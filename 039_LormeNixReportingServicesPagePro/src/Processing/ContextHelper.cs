/*
 * Builds the parameter name-to-value map and the text preview data store for one output report
 * from an output context. Values with no report definition are treated as shared: each is named
 * from its looked-up parameter definition. Values tied to this report's definition are collected
 * separately and then override shared ones of the same name. Both outputs are fresh instances and
 * stay empty when the context is null.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessLogic.OutputContext;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.ReportEngine.Core;

using ParameterValue = LormeNix.Reporting.BusinessEntities.OutputContext.ParameterValue;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
	public static class ContextHelper
	{
		public static void ExtractParameterData(Context context, BusinessEntities.Output.OutputReport outputReport,
			out ListDictionary parameterValueMap, out ActivePreviewDataStore textDataStore)
		{
			parameterValueMap = new ListDictionary();
			textDataStore = new ActivePreviewDataStore();
			if (context == null)
				return;
			var parameterDefinitionManager = ManagerBCMapper.Instance.GetManagerBC<
				ReportParameterDefinitionManagerBC, BusinessEntities.ReportDefinitions.ReportParameterDefinition>();
			var processExternalParameters = new System.Collections.Generic.Dictionary<string, ParameterValue>();
			var processReportSpecificParameters = new System.Collections.Generic.Dictionary<string, ParameterValue>();
			foreach (var parameterValue in context.ParameterValues)
			{
				// High level parameters (e.g. PARAM_ActivePreviewXmlData) will be ignored as there are massive amounts of data in this
				if (ReportParameterDefinitionManagerBC.IsSpecialParameterId(parameterValue.ReportParameterDefinitionId))
					continue;

				// Shared values get their name from the parameter definition, and the first value
				// seen for a name wins; values whose definition lookup fails are dropped.
				if (parameterValue.ReportDefinitionId == null)
				{
					if (parameterValue.ReportParameterDefinitionId != null)
					{
						var parameter =
							parameterDefinitionManager.Get(parameterValue.ReportParameterDefinitionId.Value);
						if (parameter == null)
							continue;
						parameterValue.Name = parameter.Name;
						if (processExternalParameters.ContainsKey(parameterValue.Name))
							continue;
						processExternalParameters.Add(parameterValue.Name, parameterValue);
						continue;
					}
				}
				else if (parameterValue.ReportDefinitionId == outputReport.ReportDefinitionId &&
				        !processReportSpecificParameters.ContainsKey(parameterValue.Name))
				{
					processReportSpecificParameters.Add(parameterValue.Name, parameterValue);
				}
			}
			foreach (var parameter in processExternalParameters.Values)
			{
				parameterValueMap.Add(parameter.Name, parameter.Value);
			}
			// Report-specific values are applied second, so they replace shared values. For
			// example, a shared Region of North and a report Region of South leave Region mapped
			// to South.
			foreach (var parameter in processReportSpecificParameters.Values)
			{
				if (parameterValueMap.Contains(parameter.Name))
				{
					parameterValueMap[parameter.Name] = parameter.Value;
				}
				else
				{
					parameterValueMap.Add(parameter.Name, parameter.Value);
				}
			}

            // Fills the data store from the report's text preview XML, which is fetched through
            // ContextBC rather than taken from the loop above.
            ParameterValue textPreviewValue = ContextBC.GetTextActivePreviewParameterValue(context, outputReport.ReportDefinitionId, false);
            textDataStore.LoadFromXml(textPreviewValue.Value);
		}
	}
}
