using LormeNix.Foundation.Utilities.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Globalization;
using System.Text;
using System.Xml;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.Helper.DataCollation;
using LormeNix.Reporting.Helper.HeadlessProcessing;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Expressions;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Services.DeliveryService.Helper;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Helpers;
using System.IO;
using System.Linq;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;

namespace LormeNix.Reporting.Helper.OutputContext
{
    using ParameterValue = LormeNix.Reporting.BusinessEntities.OutputContext.ParameterValue;

	public static class OutputContextHelper
	{
		/// <summary>
		/// Looks at the <see cref="OutputScheme"/> and work out what parameters need to be defined to satisfy the reports.
		/// </summary>
		/// <param name="context">The Output <see cref="Context"/> into which the input parameters are to be saved</param>
		/// <param name="scheme">The <see cref="OutputScheme"/> detailing the report output requirements and Requested Prints</param>
		/// <param name="usedOutputReports">A list of the <see cref="OutputReport">OutputReports</see> used to render the output.  This parameter can be NULL.</param>
		/// <param name="primaryContextPart">The primary data Context supplied on the scheme's command line.</param>
		/// <returns>A List of <see cref="InputParameterGroup"/> representing the parameters expected by the scheme.</returns>
		public static List<InputParameterGroup> BuildInputParameterGroups(Context context, OutputScheme scheme, IReadOnlyList<OutputReport> usedOutputReports, DataContextPart primaryContextPart)
		{
			bool isReportWrapper = OutputSchemeBC.IsReportWrapper(scheme);
			Dictionary<string, InputParameterGroup> inputParameterGroups = new Dictionary<string, InputParameterGroup>();
			List<ReportParameter> inputParameters = new List<ReportParameter>();
			List<Guid> knownInputParameterGuids = new List<Guid>();
			Dictionary<ReportParameter, Report> sharedParameters = new Dictionary<ReportParameter, Report>();
			Dictionary<Guid, List<ReportParameter>> outputReportParameters = new Dictionary<Guid, List<ReportParameter>>();
			Dictionary<ReportParameter, Report> schemeParameters = new Dictionary<ReportParameter, Report>();
			Dictionary<Guid, List<ReportParameter>> configurableReportParameters = new Dictionary<Guid, List<ReportParameter>>();
			Dictionary<Guid, Report> reportInformation = new Dictionary<Guid, Report>();
			Dictionary<Guid, Report> outputReportsParsed = new Dictionary<Guid, Report>();
			Dictionary<Guid, OutputReport> outputReportsById = new Dictionary<Guid, OutputReport>();

			ReadOnlyCollection<DataContextPart> dataContexts;
			if (primaryContextPart != null)
			{
				// Local parameters evaluate their values against this primary data context. It is
				// assigned to each parent report before a UserReportParameter is built.
				dataContexts = new ReadOnlyCollection<DataContextPart>(new List<DataContextPart>(1) { primaryContextPart });
			}
			else
			{
				dataContexts = null;
			}

			// A null list means "use every report the scheme would run". A collation flow narrows
			// this to the reports it actually uses.
			if (usedOutputReports == null)
			{
				if (scheme.CollationFlow != null)
				{
					usedOutputReports = CollationProcessor.FindUsedOutputReports(scheme, scheme.CollationFlow);
				}
				else
				{
					usedOutputReports = scheme.SortedOutputReports;
				}
			}

			foreach (OutputReport outputReport in usedOutputReports)
			{
				// Reports are parsed once per report definition. Output reports that share a
				// definition reuse the same parsed Report, so settings applied to it are shared
				// between them.
				if (!reportInformation.ContainsKey(outputReport.ReportDefinitionId))
				{
					try
					{
						RDLParser rdlParser = new RDLParser(outputReport.ReportDefinition.Template, outputReport.ReportDefinitionId);
						Report report = rdlParser.Parse();
						if (report != null)
						{
							report.Name = outputReport.ReportDefinition.Name;
							report.ReportDefinition.ReportDefinitionId = outputReport.ReportDefinitionId;
							reportInformation.Add(outputReport.ReportDefinitionId, report);
							outputReportsParsed.Add(outputReport.Id, report);
							// The output language depends on the scheme and on the first output
							// report that uses this definition. Later output reports that share
							// the parsed Report keep that language.
							InitialiseReportLanguage(outputReport, report, scheme);
						}
					}
					catch (Exception ex)
					{
						ExceptionHelper.Instance.ProcessException(ex);
					}
				}
				else
				{
					// The definition was parsed for an earlier output report and is reused.
					outputReportsParsed.Add(outputReport.Id, reportInformation[outputReport.ReportDefinitionId]);
				}
			}

			ReportParameter subjectParameter = null;
			ReportParameter bodyParameter = null;
			// Only the last report in usedOutputReports that has an editable email override is
			// kept here. Each later match overwrites the subject, body and id set by an earlier
			// one.
			Guid? reportDefinitionIdWithEmailOverride = null;
			string bodyText = string.Empty;
			string subjectText = string.Empty;
			DeliveryDefinition schemeDeliveryDef = GetRuntimeDeliveryDefinition(scheme, false);

			// Get the output level input parameters (WaterMark, EmailSubject and EmailBody).
			// For a wrapper scheme the email subject and body parameters are passed down to the reports.
			// Output level parameters are attached to the first report that parsed.
			Report firstReport = usedOutputReports.Where(r => reportInformation.ContainsKey(r.ReportDefinitionId)).Select(r => reportInformation[r.ReportDefinitionId]).FirstOrDefault();
			if (firstReport != null)
			{

				if (scheme.Watermarked)
				{
					schemeParameters.Add(GetConstantParameter(ReportParameterDefinitionManagerBC.ConstantParameter.Watermark, scheme.DefaultWatermark), firstReport);
				}

				if (HasEmailDeliveryTarget(schemeDeliveryDef))
				{
					// Add the scheme's subject and body parameters if they are editable
					foreach (OutputReport outputReport in usedOutputReports)
					{
						DeliveryDefinition overridenDeliveryDef = GetRuntimeDeliveryDefinition(outputReport, false);
						// A report with its own delivery target does not inherit the scheme's
						// email settings. Only reports left as NotSet count toward the scheme's
						// subject and body.
						if (overridenDeliveryDef == null || overridenDeliveryDef.TargetType == TargetType.Inherit)
						{
							// We've got email selected for this report
							if (schemeDeliveryDef.TargetType == TargetType.EmailAttach)
							{
								if (schemeDeliveryDef.EmailAllowBodyEdit == true)
								{
									ReportParameter bodyParam = GetConstantParameter(
										ReportParameterDefinitionManagerBC.ConstantParameter.EmailBody,
										scheme.DeliveryDefinition.EmailMessageBody);
									if (isReportWrapper)
									{
										bodyParameter = bodyParam;
										bodyText = schemeDeliveryDef.EmailMessageBody;
									}
									else
									{
										schemeParameters.Add(bodyParam, firstReport);
									}
								}
							}

							// Only add the subject if it's editable
							if (schemeDeliveryDef.EmailAllowSubjectEdit == true)
							{
								ReportParameter subjectParam = GetConstantParameter(
									ReportParameterDefinitionManagerBC.ConstantParameter.EmailSubject,
									scheme.DeliveryDefinition.EmailSubject);
								if (isReportWrapper)
								{
									subjectParameter = subjectParam;
									subjectText = schemeDeliveryDef.EmailSubject;
								}
								else
								{
									schemeParameters.Add(subjectParam, firstReport);
								}
							}

							// Only the first report that inherits the scheme's delivery is needed
							// to add the scheme's subject and body. Without this break,
							// schemeParameters.Add would throw on a duplicate key for the second
							// inheriting report.
							break;
						}
					}
				}
			}

			// Construct the email input parameters for each output report that (by default) is configured as Email
			foreach (OutputReport outputReport in usedOutputReports)
			{
				outputReportsById.Add(outputReport.Id, outputReport);

				// We don't create overrides for any output reports that aren't set to 'Email'
				DeliveryDefinition reportDeliveryDef = GetRuntimeDeliveryDefinition(outputReport, false);

				if (HasEmailDeliveryTarget(reportDeliveryDef))
				{
					List<ReportParameter> reportLevelParams = new List<ReportParameter>();

					// Add the body and subject parameters if they are editable.
					if (reportDeliveryDef.TargetType == TargetType.EmailAttach)
					{
						if (reportDeliveryDef.EmailAllowBodyEdit == true)
						{
							ReportParameter bodyParam = GetConstantParameter(
								ReportParameterDefinitionManagerBC.ConstantParameter.EmailBody,
								outputReport.DeliveryDefinition.EmailMessageBody);

							// For a wrapper scheme the body and subject parameters are passed down to the reports
							if (isReportWrapper)
							{
								bodyParameter = bodyParam;
								bodyText = reportDeliveryDef.EmailMessageBody;
								reportDefinitionIdWithEmailOverride = outputReport.ReportDefinitionId;
							}
							else
							{
								reportLevelParams.Add(bodyParam);
							}
						}
					}
					if (reportDeliveryDef.EmailAllowSubjectEdit == true)
					{
						ReportParameter subjectParam = GetConstantParameter(
							ReportParameterDefinitionManagerBC.ConstantParameter.EmailSubject,
							 outputReport.DeliveryDefinition.EmailSubject);
						if (isReportWrapper)
						{
							subjectParameter = subjectParam;
							subjectText = reportDeliveryDef.EmailSubject;
							reportDefinitionIdWithEmailOverride = outputReport.ReportDefinitionId;
						}
						else
						{
							reportLevelParams.Add(subjectParam);
						}
					}

					// Each output report Id is added once in this loop, so this branch only guards
					// against a second entry under the same Id.
					if (outputReportParameters.ContainsKey(outputReport.Id))
					{
						outputReportParameters[outputReport.Id].AddRange(reportLevelParams);
					}
					else
					{
						outputReportParameters.Add(outputReport.Id, reportLevelParams);
					}
				}
			}

			// Go through all the OutputReports (we cannot use OutputReportOutputParameters because it doesn't contain any scheme parameters)
			// and retrieve the report definitions for each new report so that their parameters can be obtained.
			foreach (OutputReport outputReport in usedOutputReports)
			{
				Report report;

				// Reports whose template failed to parse or parsed to null are skipped here, so
				// they add no parameters.
				if (!outputReportsParsed.TryGetValue(outputReport.Id, out report))
				{
					continue;
				}
				
				// If we've got critical/major errors, we don't want to get the user to fill in the parameters here.
				// Doing so could cause a crash...
				if (report.ReportDefinition.ErrorMaxSeverity > 4)
				{
					return null;
				}

				List<ReportParameter> reportParameters = report.ReportDefinition.RequiredParameters;

				// When a wrapper scheme has an editable email subject or body, that parameter is
				// appended to every report's parameter list. The copy made below keeps the shared
				// RequiredParameters list of the parsed report unchanged.
				if (subjectParameter != null || bodyParameter != null)
				{
					reportParameters = new List<ReportParameter>(reportParameters);
					if (subjectParameter != null) { reportParameters.Add(subjectParameter); }
					if (bodyParameter != null) { reportParameters.Add(bodyParameter); }
				}

				Guid reportDefinitionId = outputReport.ReportDefinitionId;
				TargetType deliveryTarget = GetRuntimeDeliveryTarget(scheme, outputReport);

				AssignReportSettings(outputReport, report);

				// Loop through all the parameters
				foreach (ReportParameter parameter in reportParameters)
				{
					// If we haven't already added the parameter and it's not hidden...
					if (!inputParameters.Contains(parameter) &&
						IsReportParameterAllowed(parameter, deliveryTarget, report))
					{
						// A parameter without an Id is local to its report definition and is
						// looked up by name later. A parameter with an Id is shared across reports
						// and is looked up by definition Id.
						if (!parameter.Id.HasValue)
						{
							// This is a local report parameter.  We'll add it to a collection of local
							// parameters keyed on the reportDefinitionId
							if (configurableReportParameters.ContainsKey(reportDefinitionId))
							{
								configurableReportParameters[reportDefinitionId].Add(parameter);
							}
							else
							{
								List<ReportParameter> localParameters = new List<ReportParameter>();
								localParameters.Add(parameter);
								configurableReportParameters.Add(reportDefinitionId, localParameters);
							}
						}
						else if (!knownInputParameterGuids.Contains(parameter.Id.Value))
						{
							sharedParameters.Add(parameter, report);
							knownInputParameterGuids.Add(parameter.Id.Value);
						}
						inputParameters.Add(parameter);
					}
				}
			}

			// If we've got any new shared parameters
			if (sharedParameters.Count > 0)
			{
				// All shared parameters go into one group, whatever report they come from.
				InputParameterGroup inputParameterGroup = new InputParameterGroup(ReportingResourceHelper.GetResourceString(("InputParameter_SharedGroup")));

				foreach (KeyValuePair<ReportParameter, Report> kvp in sharedParameters)
				{
					ParameterValue parameterValue = GetSharedParamValue(context, kvp.Key.Id.Value);
					UserReportParameter userParam = new UserReportParameter(kvp.Value, kvp.Key);

					bool needInput;

					// If we haven't found a saved value...
					if (parameterValue == null)
					{
						// ...and the value is NULL or the Report Parameter should be created even if it doesn't have a value or
						// may be left blank...
						if (userParam.Value != null || userParam.AllowBlank || userParam.Nullable)
						{
							string paramValueAsString = null;
							if (userParam.Value != null)
							{
								paramValueAsString = userParam.Value.ToString();
							}
							// A fresh value with no scheme, report or definition scope.
							// GetSharedParamValue will match it by definition Id alone.
							parameterValue = new ParameterValue(Guid.NewGuid(), kvp.Key.Id, blockId: null,
								outputSchemeId: null, outputReportId: null, name: userParam.Name, value: paramValueAsString, reportDefinitionId: null, timestamp: SqlBinary.Null);
						}
						// With no saved value, the user is always asked. The wrapper subject and
						// body override this below.
						needInput = true;
					}
					else
					{
						// ...use the local helper method to determine whether user input is required...
						needInput = IsInputNeeded(userParam, parameterValue);
					}

					// If we're looking at the 'body' or 'subject' validation parameters for an individual
					// report, they are actually from the Scheme parameter group (even though they're wraapped
					// up and passed down in the Report's input parameter group).  We don't want this parameter
					// group to always pop up - so we don't require input.
					if (kvp.Key == subjectParameter)
					{
						// Clone before overwriting the value, because the saved value belongs to
						// the context. Writing to it directly would change the stored entry that
						// MergeInputParameterGroups later matches by Id.
						parameterValue = (ParameterValue)parameterValue.Clone();
						parameterValue.Value = subjectText ?? string.Empty;
						// The value is tagged with the report definition that carries the email
						// override, so that CopyEmailDeliveryDataToParameters and
						// CopyEmailParametersToDeliveryData can find the matching report again by
						// ReportDefinitionId.
						if (reportDefinitionIdWithEmailOverride != null)
						{
							parameterValue.ReportDefinitionId = reportDefinitionIdWithEmailOverride;
						}
						// Subject and body are prefilled from the delivery definition, so this
						// group should not prompt just because of them.
						needInput = false;
					}
					else if (kvp.Key == bodyParameter)
					{
						parameterValue = (ParameterValue)parameterValue.Clone();
						parameterValue.Value = bodyText ?? string.Empty;
						if (reportDefinitionIdWithEmailOverride != null)
						{
							parameterValue.ReportDefinitionId = reportDefinitionIdWithEmailOverride;
						}
						needInput = false;
					}

					using (LocalizationManager.EnableUiLocalization())
					{
						inputParameterGroup.GetEditableInputParameters().Add(new InputParameter(kvp.Key.Id, null, null, null, userParam.Name, userParam.Prompt,
							userParam.DataTypeCode, userParam.Nullable, userParam.AllowBlank, userParam.DisplayValues, (object[])userParam.DataValues,
							parameterValue, needInput, userParam.InputRequired, userParam.MultiValue, AutoBoolToNullableBool(userParam.UsedInQuery), userParam.ValidValueProvider,
							userParam.IsMultiLine, IsFileNameParameter(kvp.Key), userParam.UseFileSelectMode, userParam.OpenFileDialogData, userParam.SettingAndParameterMode));
					}
				}
				inputParameterGroups.Add(inputParameterGroup.Name, inputParameterGroup);
			}

			ReportParameterDefinitionManagerBC reportParameterDefinitionManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();

			Guid constantEmailSubjectId = reportParameterDefinitionManagerBC.GetConstantParameterDefinitionId(ReportParameterDefinitionManagerBC.ConstantParameter.EmailSubject);
			Guid constantEmailBodyId = reportParameterDefinitionManagerBC.GetConstantParameterDefinitionId(ReportParameterDefinitionManagerBC.ConstantParameter.EmailBody);

			// If we've got any new scheme parameters
			if (schemeParameters.Count > 0)
			{
				Guid constantWatermarkId = reportParameterDefinitionManagerBC.GetConstantParameterDefinitionId(ReportParameterDefinitionManagerBC.ConstantParameter.Watermark);

				InputParameterGroup inputParameterGroup = new InputParameterGroup(String.Format(CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString(("InputParameter_SchemeGroup")), scheme.Name));
				Guid schemeId = scheme.Id;

				foreach (KeyValuePair<ReportParameter, Report> kvp in schemeParameters)
				{
					ParameterValue parameterValue = GetSchemeParamValue(context, kvp.Key.Id.Value, schemeId);
					UserReportParameter userParam = new UserReportParameter(kvp.Value, kvp.Key);

					bool needInput;

					// If we haven't found a saved value...
					if (parameterValue == null)
					{
						// ...and the value is NULL or the Report Parameter should be created even if it doesn't have a value or
						// may be left blank...
						if (userParam.Value != null || userParam.AllowBlank || userParam.Nullable)
						{
							string paramValueAsString = null;
							if (userParam.Value != null)
							{
								paramValueAsString = userParam.Value.ToString();
							}
							parameterValue = new ParameterValue(Guid.NewGuid(), kvp.Key.Id, blockId: null,
								outputSchemeId: new Guid?(schemeId), outputReportId: null, name: userParam.Name, value: paramValueAsString, reportDefinitionId: null, timestamp: SqlBinary.Null);
						}
						needInput = true;

						// Constant parameters replace the generic default with the scheme's own
						// text. The watermark prompts only when the scheme has a default
						// watermark.
						if (kvp.Key.Id != null)
						{
							if (kvp.Key.Id.Value == constantWatermarkId)
							{
								// Watermarks added into the Watermark parameter from the scheme - only ask if the user has requested it
								if (!string.IsNullOrEmpty(scheme.DefaultWatermark))
								{
									// Unlike the other branches, this value carries no report
									// definition Id. It is scoped to the scheme only.
									parameterValue = new ParameterValue(Guid.NewGuid(), kvp.Key.Id, null, new Guid?(schemeId), null, userParam.Name, scheme.DefaultWatermark, null, SqlBinary.Null);
									needInput = IsInputNeeded(userParam, parameterValue);
								}
							}
							else if (kvp.Key.Id.Value == constantEmailSubjectId)
							{
								// Subject and body come from the runtime delivery definition, so
								// an existing override wins over the stored definition. No prompt
								// is shown, because the value is already known.
								parameterValue = new ParameterValue(Guid.NewGuid(), kvp.Key.Id, null, new Guid?(schemeId), null, userParam.Name, schemeDeliveryDef.EmailSubject, null, SqlBinary.Null);
								needInput = false;
							}
							else if (kvp.Key.Id.Value == constantEmailBodyId)
							{
								parameterValue = new ParameterValue(Guid.NewGuid(), kvp.Key.Id, null, new Guid?(schemeId), null, userParam.Name, schemeDeliveryDef.EmailMessageBody, null, SqlBinary.Null);
								needInput = false;
							}
						}
					}
					else
					{
						// ...use the local helper method to determine whether user input is required...
						needInput = IsInputNeeded(userParam, parameterValue);
					}

					using (LocalizationManager.EnableUiLocalization())
					{
						inputParameterGroup.GetEditableInputParameters().Add(new InputParameter(kvp.Key.Id, null, new Guid?(schemeId), null, userParam.Name, userParam.Prompt,
							userParam.DataTypeCode, userParam.Nullable, userParam.AllowBlank, userParam.DisplayValues, (object[])userParam.DataValues,
							parameterValue, needInput, userParam.InputRequired, userParam.MultiValue, AutoBoolToNullableBool(userParam.UsedInQuery), userParam.ValidValueProvider,
							userParam.IsMultiLine, IsFileNameParameter(kvp.Key), userParam.UseFileSelectMode, userParam.OpenFileDialogData, userParam.SettingAndParameterMode));
					}
				}
				inputParameterGroups.Add(inputParameterGroup.Name, inputParameterGroup);
			}

			foreach (KeyValuePair<Guid, List<ReportParameter>> kvp in outputReportParameters)
			{
				if (kvp.Value.Count > 0)
				{
					// The group is named after the report, so output reports with the same report
					// name share one dictionary key. The indexer assignment means the later report
					// replaces the earlier group.
					InputParameterGroup inputParameterGroup = new InputParameterGroup(outputReportsParsed[kvp.Key].Name);

					foreach (ReportParameter parameter in kvp.Value)
					{
						ParameterValue parameterValue = GetOutputReportParamValue(context, parameter.Id.Value, kvp.Key);
						UserReportParameter userParam = new UserReportParameter(outputReportsParsed[kvp.Key], parameter);

						bool needInput;

						// If we haven't found a saved value...
						if (parameterValue == null)
						{
							// ...and the value is NULL or the Report Parameter should be created even if it doesn't have a value or
							// may be left blank...
							if (userParam.Value != null || userParam.AllowBlank || userParam.Nullable)
							{
								string paramValueAsString = null;
								if (userParam.Value != null)
								{
									paramValueAsString = userParam.Value.ToString();
								}
								parameterValue = new ParameterValue(Guid.NewGuid(), parameter.Id, blockId: null,
									outputSchemeId: null, outputReportId: new Guid?(kvp.Key), name: userParam.Name, value: paramValueAsString, reportDefinitionId: null, timestamp: SqlBinary.Null);
							}
							needInput = true;

							// Non-wrapper schemes take the email subject and body from the output report's delivery definition
							OutputReport outputReport;
							// Wrapper schemes never reach this lookup, because their subject and
							// body were moved into the shared group. The else branch handles any
							// other parameter that has no saved value.
							if (!isReportWrapper && parameter.Id != null && outputReportsById.TryGetValue(kvp.Key, out outputReport))
							{
								if (parameter.Id.Value == constantEmailSubjectId)
								{
									DeliveryDefinition outputReportDeliveryDef = GetRuntimeDeliveryDefinition(outputReport, false);
									parameterValue = new ParameterValue(Guid.NewGuid(), parameter.Id, blockId: null,
										outputSchemeId: null, outputReportId: new Guid?(kvp.Key), name: userParam.Name, value: outputReportDeliveryDef.EmailSubject, reportDefinitionId: null, timestamp: SqlBinary.Null);
									needInput = false;
								}
								else if (parameter.Id.Value == constantEmailBodyId)
								{
									DeliveryDefinition outputReportDeliveryDef = GetRuntimeDeliveryDefinition(outputReport, false);
									parameterValue = new ParameterValue(Guid.NewGuid(), parameter.Id, blockId: null,
										outputSchemeId: null, outputReportId: new Guid?(kvp.Key), name: userParam.Name, value: outputReportDeliveryDef.EmailMessageBody, reportDefinitionId: null, timestamp: SqlBinary.Null);
									needInput = false;
								}
							}
							else
							{
								// parameterValue is null here only when there was no default and
								// blank and null are not allowed. In that case the parameter's own
								// InputRequired flag decides.
								needInput = parameterValue == null ? userParam.InputRequired : IsInputNeeded(userParam, parameterValue);
							}
						}
						else
						{
							// ...use the local helper method to determine whether user input is required...
							needInput = IsInputNeeded(userParam, parameterValue); 
						}

						using (LocalizationManager.EnableUiLocalization())
						{
							inputParameterGroup.GetEditableInputParameters().Add(new InputParameter(parameter.Id, null, null, new Guid?(kvp.Key), userParam.Name, userParam.Prompt,
								userParam.DataTypeCode, userParam.Nullable, userParam.AllowBlank, userParam.DisplayValues, (object[])userParam.DataValues,
								parameterValue, needInput, userParam.InputRequired, userParam.MultiValue, AutoBoolToNullableBool(userParam.UsedInQuery), userParam.ValidValueProvider,
								userParam.IsMultiLine, IsFileNameParameter(parameter), userParam.UseFileSelectMode, userParam.OpenFileDialogData, userParam.SettingAndParameterMode));
						}
					}
					inputParameterGroups[inputParameterGroup.Name] = inputParameterGroup;
				}
			}

			foreach (KeyValuePair<Guid, List<ReportParameter>> kvp in configurableReportParameters)
			{
				if (kvp.Value.Count > 0)
				{
					InputParameterGroup inputParameterGroup = null;
					// Local parameters join the per-report group of the same name built above, if
					// there is one, so each report shows a single group.
					if (inputParameterGroups.ContainsKey(reportInformation[kvp.Key].Name)) {
						inputParameterGroup = inputParameterGroups[reportInformation[kvp.Key].Name];
					}
					if (inputParameterGroup == null) {
						inputParameterGroup = new InputParameterGroup(reportInformation[kvp.Key].Name);
					}

					foreach (ReportParameter parameter in kvp.Value)
					{
						// Local values are matched by parameter name and report definition. They
						// are not matched by output report, so two output reports with the same
						// definition share their saved local values.
						ParameterValue parameterValue = GetReportParamValue(context, parameter.Name.ToString(), kvp.Key);
						Report parentReport = reportInformation[kvp.Key];
						// Assigned on each iteration because the same parsed Report can be the
						// parent of several parameters. UserReportParameter reads DataContexts to
						// evaluate defaults.
						parentReport.DataContexts = dataContexts;
						UserReportParameter userParam = new UserReportParameter(parentReport, parameter);

						bool needInput;

						// If we haven't found a saved value...
						if (parameterValue == null)
						{
							// ...and the sesrialization type isn't Report...
							if (parameter.OwnerReport.SettingAndParameterMode == SettingAndParameterMode.Legacy)
							{
								// ...and the value is NULL or the Report Parameter should be created even if it doesn't have a value or
								// may be left blank...
								// This is different to the 'normal' behaviour in that we check to see if the Serialization Type is 'Report'.
								// If it is, we give users a chance to remember the value they use the next time the report is executed.
								// Otherwise, we treat it just the same as a shared output parameter.
								object val = userParam.Value;
								if (val != null || userParam.AllowBlank || userParam.Nullable)
								{
									string paramValueAsString = null;
									if (val != null)
									{
										if (val is decimal)
										{
											paramValueAsString = ((decimal)val).ToString(CultureInfo.InvariantCulture);
										}
										else if (val is double || val is float)
										{
											// The unboxing cast to double throws when val is a
											// boxed float, because unboxing must match the exact
											// type.
											paramValueAsString = ((double)val).ToString(CultureInfo.InvariantCulture);
										}
										else if (val is DateTime)
										{
											// The "o" round-trip format keeps the full precision
											// and kind of the date, for example
											// 2020-01-02T03:04:05.0000000.
											paramValueAsString = ((DateTime)val).ToString("o", CultureInfo.InvariantCulture);
										}
										else
										{
											paramValueAsString = userParam.Value.ToString();
										}
									}
									parameterValue = new ParameterValue(Guid.NewGuid(), blockId: null,
										reportParameterDefinitionId: null, reportDefinitionId: new Guid?(kvp.Key), outputSchemeId: null, outputReportId: null, name: userParam.Name, value: paramValueAsString, timestamp: SqlBinary.Null);
								}
							}
							else
							{
								// ...we'll see whether the ReportParameter will support being deserialized from the value object...
								string paramValueAsString;
								// For other modes, the selection list key is preferred over the
								// display value, so the stored value survives changes to list
								// labels. Values not found in the list fall back to the typed
								// conversion, then to ToString.
								if (parameter.MultiValue)
								{
									// If the user's dealing with a multivalue parameter, we need to setup a comma-separated list of values...
									ArrayList valueList = userParam.Values;
									List<string> stringForms = new List<string>();

									foreach (object value in valueList)
									{
										String itemStr;
										if (parameter.TryFindSelectionListKey(parentReport, value, out itemStr))
										{
											stringForms.Add(itemStr);
										}
										else
										{
											if (ValuePersistenceHelper.TryObjectToString(value, parameter.DataTypeCode, out paramValueAsString))
											{
												stringForms.Add(paramValueAsString);
											}
											else
											{
												stringForms.Add(value.ToString());
											}
										}
									}
									// Each item is converted on its own before being joined into
									// one multi-value string, so a key and a converted value can
									// sit together in the list.
									paramValueAsString = ValuePersistenceHelper.MakeMultiValueString(stringForms);
								}
								else
								{
									object value = userParam.Value;
									// ...and try to see whether each item corresponds to an item within a selection list...
									String itemStr;
									if (value == null)
									{
										paramValueAsString = null;
									}
									else if (parameter.TryFindSelectionListKey(parentReport, value, out itemStr))
									{
										paramValueAsString = itemStr;
									}
									else if (!ValuePersistenceHelper.TryObjectToString(value, parameter.DataTypeCode, out paramValueAsString))
									{
										// ...and if there's no selection list, attempt to simply convert to a string...
										paramValueAsString = value.ToString();
									}
								}
								parameterValue = new ParameterValue(Guid.NewGuid(), blockId: null,
									reportParameterDefinitionId: null, reportDefinitionId: new Guid?(kvp.Key), outputSchemeId: null, outputReportId: null, name: userParam.Name, value: paramValueAsString, timestamp: SqlBinary.Null);
							}
							needInput = true;
						}
						else
						{
							// ...use the local helper method to determine whether user input is required...
							needInput = IsInputNeeded(userParam, parameterValue);
						}

						using (LocalizationManager.EnableUiLocalization())
						{
							inputParameterGroup.GetEditableInputParameters().Add(new InputParameter(null, new Guid?(kvp.Key), null, null, userParam.Name, userParam.Prompt,
								userParam.DataTypeCode, userParam.Nullable, userParam.AllowBlank, userParam.DisplayValues, (object[])userParam.DataValues,
								parameterValue, needInput, userParam.InputRequired, userParam.MultiValue, AutoBoolToNullableBool(userParam.UsedInQuery), userParam.ValidValueProvider,
								userParam.IsMultiLine, IsFileNameParameter(parameter), userParam.UseFileSelectMode, userParam.OpenFileDialogData, userParam.SettingAndParameterMode));
						}
					}
					if (!inputParameterGroups.ContainsKey(inputParameterGroup.Name))
					{
						inputParameterGroups.Add(inputParameterGroup.Name, inputParameterGroup);
					}
				}
			}

			List<InputParameterGroup> newInputParameterGroups = new List<InputParameterGroup>(inputParameterGroups.Values);
			// The scheme records whether any group exists. Groups where nothing needs input still
			// count.
			scheme.DeliveryDefinition.NeedsParameters = newInputParameterGroups.Count > 0;

			return newInputParameterGroups;
		}

		/// <summary>
		/// Determine from the specified <see cref="ReportParameter"/> and the relevant <see cref="OutputContext"/> if user input is required. User 
		/// input is taken to be required if:
		/// 	1. The relevant <see cref="ParameterValue"/> is NULL
		///		2. <see cref="ReportParameter.InputRequired"/> is set
		/// or
		///		A combination of <see cref="ReportParameter.PromptWhenEmpty"/> being set and...
		///			3. The <see cref="ReportParameter"/> can be NULL and the the saved <see cref="ParameterValue"/> is NULL (<see cref="ReportParameter.Nullable"/> is set)
		///			or
		///			4. The <see cref="ReportParameter"/>'s type is <see cref="System.TypeCode.String"/>, it can be empty (<see cref="ReportParameter.AllowBlank"/> is set) and
		///					the relevant <see cref="ParameterValue.Value"/> is an empty value
		/// </summary>
		/// <param name="parameter">The <see cref="ReportParameter"/> to be used in the evaluation</param>
		/// <param name="reportDefinitionId">The <see cref="Guid"/> identifying which <see cref="BusinessEntities.ReportDefinitions.ReportDefinition">ReportDefinition</see> the <paramref name="parameter"/> belongs to</param>
		/// <param name="context"><see cref="Context"/> containing any stored data overrides</param>
		/// <returns>A boolean value indicating whether user input is required for <paramref name="parameter"/></returns>
		public static bool IsInputNeeded(ReportParameter parameter, System.Guid reportDefinitionId, Context context)
		{
			ParameterValue paramValue;
			if (!parameter.Id.HasValue)
			{
				// All - um - local report parameters don't have an id.  So, we'll look them up by name...
				paramValue = GetReportParamValue(context, parameter.Name.ToString(), reportDefinitionId);
			}
			else
			{
				// ...otherwise, we'll search using the Guid.
				paramValue = GetSharedParamValue(context, parameter.Id.Value);
			}
			
			// Local parameters are found by name and report definition, and shared ones by
			// definition Id alone. A missing saved value always forces input.
			if (paramValue == null || parameter.IsInputRequired)
			{
				return true;
			}
			if (parameter.PromptWhenEmpty)
			{
				string value = paramValue.Value;
				// && binds tighter than ||, so this reads (Nullable and null) or (String and
				// AllowBlank and empty).
				return parameter.Nullable && value == null || (parameter.DataTypeCode == System.TypeCode.String && parameter.AllowBlank && String.IsNullOrEmpty(value));
			}
			return false;
		}

		/// <summary>
		/// Adds all the values from an object <see cref="List{T}">List</see> &lt; <see cref="InputParameterGroup"/> &gt; into the supplied context.
		/// </summary>
		/// <param name="context">The <see cref="Context"/> to which the parameter values (and report id if necessary) are to be added.</param>
		/// <param name="inputParameterGroups">The list of <see cref="InputParameterGroup">InputParameterGroups</see> from which the input parameters'
		/// values should be saved into <paramref name="context"/></param>
		public static void MergeInputParameterGroups(Context context, List<InputParameterGroup> inputParameterGroups)
		{
			EntityCollection<ParameterValue> paramValues = context.GetEditableParameterValues();
			SortedDictionary<Guid, int> paramIds = new SortedDictionary<Guid, int>();

			// Adding to a SortedDictionary throws on a duplicate Id, so the context must not
			// already hold two values with the same Id.
			for (int index = 0; index < paramValues.Count; index += 1)
			{
				paramIds.Add(paramValues[index].Id, index);
			}

			foreach (InputParameterGroup group in inputParameterGroups)
			{
				foreach (InputParameter inputParam in group.InputParameters)
				{
					int index;

					ParameterValue paramValue = inputParam.ParameterValue;
					if (paramValue != null)
					{
						// Because OutputContext is a collection of name / value pairs, we need to make sure that
						// the ParameterValue is UPDATED rather than ADDED if it already exists.
						// Otherwise, the context call to Add the ParameterValue to the ParameterValues collection will fail
						// because it is keyed on Name (and the current object will already have been added to the collection).
						if (paramIds.TryGetValue(paramValue.Id, out index))
						{
							// The group's instance replaces the stored one at the same position.
							// This is why cloned values keep the Id of the original.
							paramValues[index] = paramValue;
						}
						else
						{
							// The index is recorded before Add, so a later group that refers to
							// the same value updates it instead of adding it again.
							paramIds[paramValue.Id] = paramValues.Count;
							// New values take the context's block so that they are saved with it.
							paramValue.BlockId = context.BlockId;
							paramValues.Add(paramValue);
						}
					}
				}
			}
		}

		public static ParameterValue GetParameterValueFromFunctionReportParameter(Context context, ReportParameter rdlParameter, OutputReport currentReport, OutputScheme currentScheme)
		{

			ParameterValue paramValue = null;

			// If the supplied parameter doesn't have a Guid, we know it must be a local (i.e. report-specific) parameter
			if (rdlParameter.Id.GetValueOrDefault(System.Guid.Empty) == System.Guid.Empty)
			{
				paramValue = GetReportParamValue(context, rdlParameter.Name.ToString(), currentReport.ReportDefinitionId);
			}
			else
			{
				Guid paramId = rdlParameter.Id.GetValueOrDefault(System.Guid.Empty);
				// Lookup order is shared first, then output report, then scheme. A shared value
				// hides a report or scheme value that has the same definition Id.
				paramValue = GetSharedParamValue(context, paramId);
				if (paramValue == null)
				{
					paramValue = GetOutputReportParamValue(context, paramId, currentReport.Id);
				}
				if (paramValue == null)
				{
					paramValue = GetSchemeParamValue(context, paramId, currentScheme.Id);
				}
			}

			return paramValue;
		}

		public static ParameterValue CreateParameterValueForActivePreview(Context context, ReportParameter rdlParameter, OutputReport currentReport, Report runtimeReport)
		{

			UserReportParameter userParameter = new UserReportParameter(runtimeReport, rdlParameter);
			string strUserValue = null;
			if (userParameter.Value != null)
			{
				var val = userParameter.Value;
				if (val is decimal)
				{
					var d = (decimal)val;
					strUserValue = d.ToString(CultureInfo.InvariantCulture);
				}
				else if (userParameter.Value is double || userParameter.Value is float)
				{
					// As above, this unboxing cast throws for a boxed float.
					strUserValue = ((double)userParameter.Value).ToString(CultureInfo.InvariantCulture);
				}
				else if (val is DateTime)
				{
					strUserValue = ((DateTime)val).ToString("o", CultureInfo.InvariantCulture);
				}
				else
				{
					strUserValue = userParameter.Value.ToString();
				}
			}
			ParameterValue paramValue;
			if (rdlParameter.Id != null)
			{
				// This is a SHARED report definition parameter, and so the value is keyed on the parameter definition only
				paramValue = new ParameterValue(Guid.NewGuid(), blockId: null, reportParameterDefinitionId: rdlParameter.Id, reportDefinitionId: null, outputSchemeId: null, outputReportId: null, name: userParameter.Name, value: strUserValue, timestamp: SqlBinary.Null);
			}
			else
			{
				// This is a LOCAL report definition parameter, and so we want to create a value for it - linked to the current report's definition
				paramValue = new ParameterValue(Guid.NewGuid(), blockId: null, reportParameterDefinitionId: null, reportDefinitionId: currentReport.ReportDefinitionId, outputSchemeId: null, outputReportId: null, name: userParameter.Name, value: strUserValue, timestamp: SqlBinary.Null);
			}

			// The new value is added without checking for an existing one. Calling this twice for
			// a parameter leaves two entries.
			context.GetEditableParameterValues().Add(paramValue);
			return paramValue;
		}

		public static bool HaveParametersBeenAdded(OutputScheme currentScheme, IReadOnlyList<OutputReport> usedOutputReports, Context currentContext, MultiMap<Guid, ReportParameter> initialParameterRequirements, out bool isInputNeeded, out bool hasParameters)
		{

			isInputNeeded = false;
			bool parametersAdded = false;

			MultiMap<Guid, ReportParameter> requiredParameters = OutputContextHelper.GetRequestedParameters(currentScheme, usedOutputReports);
			IEnumerable<ReportParameter> reportParameters = default(IEnumerable<ReportParameter>);
			foreach (Guid reportDefinitionId in requiredParameters.Keys)
			{
				if (requiredParameters.TryGetValues(reportDefinitionId, out reportParameters))
				{
					foreach (ReportParameter reportParameter in reportParameters)
					{
						// Only parameters absent from the caller's snapshot count as added.
						// isInputNeeded reflects only those new parameters.
						if (!initialParameterRequirements.ContainsValue(reportDefinitionId, reportParameter))
						{
							parametersAdded = true;
							isInputNeeded |= OutputContextHelper.IsInputNeeded(reportParameter, reportDefinitionId, currentContext);
						}
					}
				}
			}
			// True when any report definition contributes an allowed parameter, whether or not it
			// is new.
			hasParameters = requiredParameters.Keys.Count > 0;
			return parametersAdded;
		}

		public static MultiMap<Guid, ReportParameter> GetRequestedParameters(OutputScheme scheme, IReadOnlyList<OutputReport> usedOutputReports)
		{

			MultiMap<Guid, string> reportParameterNameDictionary = new MultiMap<Guid, string>();
			MultiMap<Guid, ReportParameter> outputReportOutputParameters = new MultiMap<Guid, ReportParameter>();

			if (scheme != null)
			{

				if (usedOutputReports == null)
				{
					// Unlike BuildInputParameterGroups, the fallback here is all the scheme's
					// reports, with no collation or sorting applied.
					usedOutputReports = scheme.OutputReports;
				}

				Dictionary<Guid, Report> reportInformation = new Dictionary<Guid, Report>();

				foreach (OutputReport outputReport in usedOutputReports)
				{
					Report report;
					if (!reportInformation.TryGetValue(outputReport.ReportDefinitionId, out report))
					{
						try
						{
							RDLParser rdlParser = new RDLParser(outputReport.ReportDefinition.Template, outputReport.ReportDefinitionId);
							report = rdlParser.Parse();
							if (report != null)
							{
								report.Name = outputReport.ReportDefinition.Name;
								reportInformation.Add(outputReport.ReportDefinitionId, report);
							}
						}
						catch (Exception ex)
						{
							ExceptionHelper.Instance.ProcessException(ex);
							// After a failed parse, the same definition is parsed again for each
							// later output report that uses it, because nothing is cached for it.
							continue;
						}
					}
					if (report != null)
					{
						List<ReportParameter> reportParameters = report.ReportDefinition.RequiredParameters;
						if (reportParameters != null && reportParameters.Count > 0)
						{
							TargetType deliveryTarget = GetRuntimeDeliveryTarget(scheme, outputReport);

							AssignReportSettings(outputReport, report);

							foreach (ReportParameter reportParameter in report.ReportDefinition.RequiredParameters)
							{
								if (IsReportParameterAllowed(reportParameter, deliveryTarget, report))
								{
									// Parameters are deduplicated by name within each report
									// definition, so only the first parameter with a given name is
									// kept.
									if (!reportParameterNameDictionary.ContainsValue(outputReport.ReportDefinitionId, reportParameter.Name.Nm))
									{
										reportParameterNameDictionary.Add(outputReport.ReportDefinitionId, reportParameter.Name.Nm);
										outputReportOutputParameters.Add(outputReport.ReportDefinitionId, reportParameter);
									}
								}
							}
						}
					}
				}
			}
			return outputReportOutputParameters;
		}

		/// <summary>
		/// Determines whether the scheme has any input parameter that may need to be asked from the user.
		/// </summary>
		/// <param name="scheme">The scheme to be inspected</param>
		/// <returns>True if the scheme has at least one input parameter</returns>
		public static bool HasInputParameter(OutputScheme scheme)
		{
			Dictionary<Guid, Report> reportInformation = new Dictionary<Guid, Report>();

			// Every definition is parsed before the cheap watermark and email checks below, so
			// those checks do not avoid the parsing cost.
			foreach (OutputReport outputReport in scheme.OutputReports)
			{
				if (!reportInformation.ContainsKey(outputReport.ReportDefinitionId))
				{
					try
					{
						RDLParser rdlParser = new RDLParser(outputReport.ReportDefinition.Template, outputReport.ReportDefinitionId);
						Report report = rdlParser.Parse();
						if (report != null)
						{
							report.Name = outputReport.ReportDefinition.Name;
							reportInformation.Add(outputReport.ReportDefinitionId, report);
						}
					}
					catch (Exception ex)
					{
						ExceptionHelper.Instance.ProcessException(ex);
					}
				}
			}

			// If the scheme is watermarked, we need to ask for an input parameter
			if (scheme.Watermarked)
			{
				return true;
			}
			
			if (scheme.DeliveryDefinition != null)
			{
				if (scheme.DeliveryDefinition.TargetType == TargetType.EmailAttach || scheme.DeliveryDefinition.TargetType == TargetType.EmailBody)
				{
					// Check whether the scheme's subject or body is editable
					foreach (OutputReport outputReport in scheme.OutputReports)
					{

						// This mirrors BuildInputParameterGroups but reads the stored
						// DeliveryDefinition, not the runtime override, so the two can disagree
						// when an override exists.
						if (outputReport.DeliveryDefinition == null || outputReport.DeliveryDefinition.TargetType == TargetType.Inherit)
						{
							// We've got email selected for this report
							if (scheme.DeliveryDefinition.EmailAllowBodyEdit != null)
							{
								if (scheme.DeliveryDefinition.EmailAllowBodyEdit.Value == true)
								{
									return true;
								}
							}

							if (scheme.DeliveryDefinition.EmailAllowSubjectEdit != null)
							{
								if (scheme.DeliveryDefinition.EmailAllowSubjectEdit.Value == true)
								{
									return true;
								}
							}
							break;
						}
					}
				}
			}

			foreach (OutputReport outputReport in scheme.OutputReports)
			{
				// We don't create overrides for any output reports that aren't set to 'Email'
				if (outputReport.DeliveryDefinition != null)
				{
					if (outputReport.DeliveryDefinition.TargetType == TargetType.EmailAttach || outputReport.DeliveryDefinition.TargetType == TargetType.EmailBody)
					{
						if (outputReport.DeliveryDefinition.EmailAllowBodyEdit != null)
						{
							if (outputReport.DeliveryDefinition.EmailAllowBodyEdit.Value == true)
							{
								return true;
							}
						}
						if (outputReport.DeliveryDefinition.EmailAllowSubjectEdit != null)
						{
							if (outputReport.DeliveryDefinition.EmailAllowSubjectEdit.Value == true)
							{
								return true;
							}
						}
					}
				}
			}

			foreach (OutputReport outputReport in scheme.OutputReports)
			{
				// Get the report definition data from the dictionary we created
				Report report;
				if (reportInformation.TryGetValue(outputReport.ReportDefinitionId, out report))
				{
					List<ReportParameter> reportParameters = report.ReportDefinition.RequiredParameters;
					if (((reportParameters != null)) && reportParameters.Count > 0)
					{

						TargetType deliveryTarget = GetRuntimeDeliveryTarget(scheme, outputReport);

						AssignReportSettings(outputReport, report);

						// Loop through the report parameters
						foreach (ReportParameter reportParameter in report.ReportDefinition.RequiredParameters)
						{
							if (IsReportParameterAllowed(reportParameter, deliveryTarget, report))
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Populates a list of <see cref="InputParameterGroup"/> objects with command line values and returns a list of validation errors
		/// where the inputs are not valid
		/// </summary>
		/// <param name="inputParameterGroups">a list of <see cref="InputParameterGroup"/> objects to validate that there are.
		/// There may be many such lists corresponding to the components of a scheme.</param>
		/// <param name="commandLineParameters">command line parameters. Any value not fied in this list will come from the DocFactory 
		/// database when parameters are shown in a form.</param>
		/// <param name="suppressParameterInput">If true, command line values will suppress the need for inputs.</param>
		/// <param name="suppressParameterAlwaysPrompt">If true, command line values will suppress the need for inputs which are marked as 'Required' on the report.</param>
		/// <param name="someValuesFromCommandLine">out parameter that tells us if at least one command line value was used</param>
		/// <returns>The list of broken rules, or null if there were no values to apply.</returns>
		public static List<BrokenRule> ApplyCommandLineParameters(List<InputParameterGroup> inputParameterGroups, ReadOnlyCollection<NamedSelectFromValue> commandLineParameters, bool suppressParameterInput, bool suppressParameterAlwaysPrompt, out bool someValuesFromCommandLine)
		{
			/*
				The command line parameters need to be validated against the same rules as the UI
				PromptWhenEmpty, Required, Nullable etc
			*/
			someValuesFromCommandLine = false;

			// nothing to apply if there are no input parameter groups
			if (inputParameterGroups.Count == 0)
			{
				return null;
			}

			// Null means nothing was applied, which is different from an empty list, which means
			// every value converted.
			if (commandLineParameters == null || commandLineParameters.Count == 0)
			{
				return null;
			}

			// first copy the valid parameters into a dictionary
			Dictionary<string, NamedSelectFromValue> valueDictionary = new Dictionary<string, NamedSelectFromValue>(commandLineParameters.Count);
			foreach (NamedSelectFromValue parameter in commandLineParameters)
			{
				if (parameter.IsValid)
				{
					// Duplicate names on the command line make Add throw. Parameters already
					// marked invalid are ignored.
					valueDictionary.Add(parameter.Name, parameter);
				}
			}

			if (valueDictionary.Count == 0)
			{
				return null;
			}
			List<BrokenRule> brokenRules = new List<BrokenRule>();
			// now look for parameters that are valid in all input groups that match our dictionary of names.
			// When we find a matching Input Parameter, try to parse the value and convert it to typed object of the same
			// type. The command line values are always strings. The Input parameter may be an enum, selection list, date,
			// integer etc.
			// We try to use the same behavior, and validation rules, as in the UI.
			foreach (InputParameterGroup group in inputParameterGroups)
			{
				foreach (InputParameter input in group.InputParameters)
				{
					// Names are matched exactly and case-sensitively, and across all groups. One
					// command line value can fill same-named parameters in several groups.
					if (valueDictionary.ContainsKey(input.Name))
					{
						// we found a match
						bool conversionSucceeded = true;
						string stringFromCommandLine = valueDictionary[input.Name].Value as string;
						if (input.IsMultiValue)
						{
							List<object> convertedValue = ParameterValue.ConvertStringToMultiValueType(stringFromCommandLine, input.DataType, false);
							if (convertedValue == null)
							{
								conversionSucceeded = false;
							}
							else if (!object.ReferenceEquals(input.Value, convertedValue))
							{
								input.Value = convertedValue;
								someValuesFromCommandLine = true;
								if (suppressParameterInput)
								{
									input.NeedsInput = false;
								}
							}
							else
							{
								if (suppressParameterAlwaysPrompt && input.RequiresInput)
								{
									input.NeedsInput = false;
								}
							}
						}
						else
						{
							object convertedValue = ParameterValue.ConvertStringToValueType(stringFromCommandLine, input.DataType, false);
							if (convertedValue == null)
							{
								conversionSucceeded = false;
							}
							else if ((input.CompareValue(convertedValue) != 0))
							{
								input.Value = convertedValue;
								someValuesFromCommandLine = true;
								if (suppressParameterInput)
								{
									input.NeedsInput = false;
								}
							}
							else
							{
								if (suppressParameterAlwaysPrompt && input.RequiresInput)
								{
									input.NeedsInput = false;
								}
							}
						}
						// If the value cannot be converted to the proper datatype,
						// flag the parameter as in error and report a broken rule
						if (!conversionSucceeded)
						{
							// The command line entry is marked invalid for every group after the
							// first failure, but the conversion is still tried for other
							// same-named parameters.
							valueDictionary[input.Name].IsValid = false;
							brokenRules.Add(new BrokenRule("CommandLineParameterValueError", new string[] { valueDictionary[input.Name].Name, valueDictionary[input.Name].Value as string }, null));
						}
					}
				}
			}
			return brokenRules;
		}

		public static bool IsInputNeeded(List<InputParameterGroup> inputParameterGroups)
		{
			foreach (InputParameterGroup inputParameterGroup in inputParameterGroups)
			{
				foreach (InputParameter inputParameter in inputParameterGroup.InputParameters)
				{
					// lets skip any processing if we have no need for user input
					if (inputParameter.NeedsInput)
					{
						// if we are headleass, then we can skip this if there is a command line parameter
						// note that if this is the case, the parameter value is never saved
						// this is okay as all that is required is the PostProcess Preview not be shown
						// and this can be inferred by the existance of any command line parameter
						if (!HeadlessProcessingHelper.IsProcessingHeadless || !inputParameter.HasValue)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		public static bool IsInputRequired(List<InputParameterGroup> inputParameterGroups, bool suppressParameterAlwaysPrompt)
		{
			// Both flags turn off required prompts completely, even for parameters marked as
			// required.
			if (suppressParameterAlwaysPrompt || HeadlessProcessingHelper.IsProcessingHeadless)
			{
				return false;
			}

			foreach (InputParameterGroup inputParameterGroup in inputParameterGroups)
			{
				foreach (InputParameter inputParameter in inputParameterGroup.InputParameters)
				{
					if (inputParameter.RequiresInput)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Copies the data from the Scheme's DeliveryDefinition into any relevant parameters.
		/// </summary>
		/// <param name="scheme">The OutputScheme stiring where we'll find the subject and body.</param>
		/// <param name="contextToUpdate">The Context containing the OutputScheme's EmailSubject and parameter.</param>
		/// <returns>A boolean value indicating whether updating went okay.</returns>
		public static bool CopyEmailDeliveryDataToParameters(OutputScheme scheme, Context contextToUpdate)
		{
			bool parameterUpdated = false;

			ReportParameterDefinitionManagerBC refBC = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();

			Guid constantEmailSubjectId = refBC.GetConstantParameterDefinitionId(ReportParameterDefinitionManagerBC.ConstantParameter.EmailSubject);
			Guid constantEmailBodyId = refBC.GetConstantParameterDefinitionId(ReportParameterDefinitionManagerBC.ConstantParameter.EmailBody);

			DeliveryDefinition schemeDeliveryDef = GetRuntimeDeliveryDefinition(scheme, false);

			// Supports the auth case for easily discovering the value for a report by guid
			Dictionary<Guid, DeliveryDefinition> reportDelDefsForParam = new Dictionary<Guid, DeliveryDefinition>();
			bool isWrapped = OutputSchemeBC.IsReportWrapper(scheme);
			Guid? reportWithEmailOverrideId = null;
			DeliveryDefinition reportWithEmailOverrideDeliveryDef = null;
			foreach (OutputReport report in scheme.OutputReports)
			{
				DeliveryDefinition reportDelDef = GetRuntimeDeliveryDefinition(report, false);
				// Reports that inherit the scheme delivery are left out here. Their values are
				// scoped to the scheme and handled through schemeDeliveryDef.
				if (reportDelDef.TargetType != TargetType.Inherit)
				{
					if (isWrapped)
					{
						// We'll only check to see if we've found an actual document.  Otherwise,
						// there's no point in updating the values - because they'll never be applied.
						if (HasEmailDeliveryTarget(reportDelDef))
						{
							reportWithEmailOverrideId = report.ReportDefinitionId;
							reportWithEmailOverrideDeliveryDef = reportDelDef;
						}
					}
					else
					{
						// Add throws if two output reports share an Id.
						reportDelDefsForParam.Add(report.Id, reportDelDef);
					}
				}
			}

			// Work through the Context parameters
			foreach (ParameterValue paramValue in contextToUpdate.ParameterValues)
			{
				if (paramValue.ReportParameterDefinitionId != null)
				{
					bool isEmailSubject = paramValue.ReportParameterDefinitionId.Value == constantEmailSubjectId;
					bool isEmailBody = paramValue.ReportParameterDefinitionId.Value == constantEmailBodyId;

					if (isEmailSubject || isEmailBody)
					{
						DeliveryDefinition deliDef = null;

						// We need to support both the auth environment and the 'normal' environment.
						if (paramValue.OutputSchemeId != null)
						{
							// Output Scheme param
							if (paramValue.OutputSchemeId.Value == scheme.Id)
							{
								deliDef = schemeDeliveryDef;
							}
						}
						else if (paramValue.OutputReportId != null)
						{
							// Output Report param
							if (!reportDelDefsForParam.TryGetValue(paramValue.OutputReportId.Value, out deliDef))
							{
								deliDef = null;
							}
						}
						else if (paramValue.ReportDefinitionId != null && reportWithEmailOverrideId != null)
						{
							// The context is containing a 'report' id in the ReportDefinitionId, so
							// this is the reportWithEmailOverrideId that we're looking for
							if (paramValue.ReportDefinitionId.Value == reportWithEmailOverrideId.Value)
							{
								deliDef = reportWithEmailOverrideDeliveryDef;
							}
						}

						if (deliDef != null)
						{
							if (isEmailSubject)
							{
								paramValue.Value = deliDef.EmailSubject;
							}
							else if (isEmailBody)
							{
								paramValue.Value = deliDef.EmailMessageBody;
							}
							parameterUpdated = true;
						}
					}
				}
			}
			return parameterUpdated;
		}

		/// <summary>
		/// Copies relevant parameters into the delivery data.
		/// </summary>
		/// <param name="schemeToUpdate">The OutputScheme which (if necessary) needs updating.</param>
		/// <param name="context">The Context containing the OutputScheme's EmailSubject and EmailMessageBody parameters.</param>
		/// <returns>A boolean value indicating whether updating went okay.</returns>
		public static bool CopyEmailParametersToDeliveryData(OutputScheme schemeToUpdate, Context context)
		{
			bool schemeUpdated = false;

			bool isWrapped = OutputSchemeBC.IsReportWrapper(schemeToUpdate);
			bool subjectAllowed = false;
			bool bodyAllowed = false;
			DeliveryDefinition schemeDeliveryDef = GetRuntimeDeliveryDefinition(schemeToUpdate, false);

			// If the OutputScheme's DeliveryMode is email...
			if (HasEmailDeliveryTarget(schemeDeliveryDef))
			{
				subjectAllowed = schemeDeliveryDef.EmailAllowSubjectEdit ?? false;
				bodyAllowed = schemeDeliveryDef.EmailAllowBodyEdit ?? false;
			}
			else
			{
				subjectAllowed = false;
				bodyAllowed = false;
			}

			SortedDictionary<Guid, OutputReport> reportsForDeliveryDef = new SortedDictionary<Guid, OutputReport>();
			MultiMap<Guid, OutputReport> reportsForParam = new MultiMap<Guid, OutputReport>(true);

			bool hasReportWithEditOverride = false;

			foreach (OutputReport outputReport in schemeToUpdate.OutputReports)
			{
				DeliveryDefinition reportDeliveryDef = GetRuntimeDeliveryDefinition(outputReport, false);

				bool isEmbeddedWithEditOverride = false;

				if (HasEmailDeliveryTarget(reportDeliveryDef))
				{
					// A report with its own email target is collected when it allows editing
					// either field. A NotSet report inherits the scheme's permissions.
					isEmbeddedWithEditOverride = (reportDeliveryDef.EmailAllowSubjectEdit ?? false) || (reportDeliveryDef.EmailAllowBodyEdit ?? false);
				}
				else if (reportDeliveryDef.TargetType == TargetType.Inherit)
				{
					isEmbeddedWithEditOverride = subjectAllowed || bodyAllowed;
					hasReportWithEditOverride |= isEmbeddedWithEditOverride;
				}

				if (isEmbeddedWithEditOverride)
				{
					reportsForDeliveryDef.Add(outputReport.Id, outputReport);
					reportsForParam.Add(outputReport.ReportDefinitionId, outputReport);
				}
			}

			// The scheme's subject and body only apply when at least one report inherits the scheme's delivery
			if (!hasReportWithEditOverride)
			{
				subjectAllowed = false;
				bodyAllowed = false;
			}

			// We should now have a map allowing us to (in the auth environment) find all reports that use a particular report definition.
			// Don't bother doing anything if there's not at least one report with the ability to have their delivery defintion
			// edited.  Otherwise we're going to be updating all manner of deliver definitions about which we don't care!
			if (reportsForDeliveryDef.Count > 0
				|| subjectAllowed
				|| bodyAllowed)
			{
				ReportParameterDefinitionManagerBC refBC = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();

				Guid constantEmailSubjectId = refBC.GetConstantParameterDefinitionId(ReportParameterDefinitionManagerBC.ConstantParameter.EmailSubject);
				Guid constantEmailBodyId = refBC.GetConstantParameterDefinitionId(ReportParameterDefinitionManagerBC.ConstantParameter.EmailBody);

				// Work through the Context parameters
				foreach (ParameterValue paramValue in context.ParameterValues)
				{
					bool isEmailSubject = false;
					bool isEmailBody = false;

					if (paramValue.ReportParameterDefinitionId != null)
					{
						if (paramValue.ReportParameterDefinitionId.Value == constantEmailSubjectId)
						{
							isEmailSubject = true;
						}
						else if (paramValue.ReportParameterDefinitionId.Value == constantEmailBodyId)
						{
							isEmailBody = true;
						}
						else
						{
							// Only email subject and body values are copied back. Other parameters
							// are skipped.
							continue;
						}

						IEnumerable<OutputReport> reportsFoundByValue = null;
						OutputReport reportFoundById;

						// We need to support both the auth environment and the 'normal' environment.
						if (paramValue.OutputSchemeId != null && paramValue.OutputSchemeId.Value == schemeToUpdate.Id)
						{
							// Output Scheme param
							if (isEmailSubject)
							{
								// Writing through createOverride true edits an override copy, not
								// the stored delivery definition.
								if (subjectAllowed) { GetRuntimeDeliveryDefinition(schemeToUpdate, true).EmailSubject = paramValue.Value; schemeUpdated = true; }
							}
							else if (isEmailBody)
							{
								if (bodyAllowed) { GetRuntimeDeliveryDefinition(schemeToUpdate, true).EmailMessageBody = paramValue.Value; schemeUpdated = true; }
							}
						}
						else if (paramValue.OutputReportId != null && reportsForDeliveryDef.TryGetValue(paramValue.OutputReportId.Value, out reportFoundById))
						{
							// Output Report param
							reportsFoundByValue = new OutputReport[] { reportFoundById };
						}
						else if (paramValue.ReportDefinitionId != null && isWrapped)
						{
							// The context is containing a 'report' id in the ReportDefinitionId, so
							// it is possible that this is a Custom Function which is supplying the value.
							reportsFoundByValue = reportsForParam[paramValue.ReportDefinitionId.Value];
						}
						if (reportsFoundByValue != null)
						{
							foreach (OutputReport reportFoundByValue in reportsFoundByValue)
							{
								// Each report's own edit flag is checked again, because an
								// inheriting report was collected on the scheme's permission,
								// which may differ.
								if (isEmailSubject && (GetRuntimeDeliveryDefinition(reportFoundByValue, false).EmailAllowSubjectEdit ?? false))
								{
									GetRuntimeDeliveryDefinition(reportFoundByValue, true).EmailSubject = paramValue.Value;
									schemeUpdated = true;
								}
								else if (isEmailBody && (GetRuntimeDeliveryDefinition(reportFoundByValue, false).EmailAllowBodyEdit ?? false))
								{
									GetRuntimeDeliveryDefinition(reportFoundByValue, true).EmailMessageBody = paramValue.Value;
									schemeUpdated = true;
								}
							}
						}
					}
				}
			}
			return schemeUpdated;
		}

		/// <summary>
		/// Looks at the selected <see cref="OutputScheme">OutputScheme's</see> <see cref="DeliveryDefinition"/>
		/// and the <see cref="OutputReport">OutputReports'</see> <see cref="DeliveryDefinition">DeliveryDefinitions</see>
		/// to determine if <see cref="FileDeliveryDefinition">FileDeliveryDefinitions</see> are/or embedded into an
		/// <see cref="EmailDeliveryDefinition">EmailDeliveryDefinition</see>/Gateway target that has the
		/// <see cref="DeliveryDefinition">DeliveryDefinition's</see> FilePath set to DocFactory Documents.
		/// </summary>
		/// <param name="schemeToCheck">The <see cref="OutputScheme"/> to check <see cref="FileDeliveryDefinition">FileDeliveryDefinitions</see> for.</param>
		/// <returns>A boolean value indicating whether the scheme delivers to the DocFactory Documents Folder or any of it's <see cref="OutputReport">OutputReports</see>.</returns>
		public static bool SchemeTargetsDocumentsFolder(OutputScheme schemeToCheck)
		{
			bool deliverySchemeWriteToDocumentsFolder = false;
			bool delieverySchemeViaOutputReports = false;

			DeliveryDefinition deliveryDefinition = GetRuntimeDeliveryDefinition(schemeToCheck, false);

			if (deliveryDefinition != null)
			{
				if (deliveryDefinition.TargetType == TargetType.File)
				{
					deliverySchemeWriteToDocumentsFolder = FileDeliveryDefinitionTargetsDocumentsFolder(deliveryDefinition);
				}
				else if (deliveryDefinition.TargetType == TargetType.EmailAttach || deliveryDefinition.TargetType == TargetType.EmailBody)
				{
					deliverySchemeWriteToDocumentsFolder = EmailDeliveryDefinitionTargetsDocumentsFolder(deliveryDefinition);
				}
			}

			foreach (OutputReport outputReport in schemeToCheck.OutputReports)
			{
				DeliveryDefinition reportDeliveryDefinition = GetRuntimeDeliveryDefinition(outputReport, false);

				if (reportDeliveryDefinition != null)
				{
					if (reportDeliveryDefinition.TargetType == TargetType.File)
					{
						delieverySchemeViaOutputReports = delieverySchemeViaOutputReports || FileDeliveryDefinitionTargetsDocumentsFolder(reportDeliveryDefinition);
					}
					else if (reportDeliveryDefinition.TargetType == TargetType.EmailAttach || reportDeliveryDefinition.TargetType == TargetType.EmailBody)
					{
						delieverySchemeViaOutputReports = delieverySchemeViaOutputReports || EmailDeliveryDefinitionTargetsDocumentsFolder(reportDeliveryDefinition);
					}
					else if (reportDeliveryDefinition.TargetType == TargetType.Inherit)
					{
						// Inheriting reports follow the scheme's result. The scheme's own result
						// is returned only through this path, so a scheme with no reports returns
						// false.
						delieverySchemeViaOutputReports = delieverySchemeViaOutputReports || deliverySchemeWriteToDocumentsFolder;
					}
				}

				if (delieverySchemeViaOutputReports)
				{
					break;
				}
			}

			// Only the result from the report loop is returned.
			return delieverySchemeViaOutputReports;
		}

		/// <summary>
		/// Looks at the specified <see cref="DeliveryDefinition"/>'s <see cref="DeliveryDefinition.FilePath"/> to determine if any
		/// element of said path contains the 'file path token' for the DocFactory Documents Folder.
		/// </summary>
		/// <param name="deliveryDefinition">The <see cref="DeliveryDefinition"/> to look for a <see cref="DeliveryDefinition.FilePath"/> in.</param>
		/// <returns>A boolean value indicating whether the specified <see cref="DeliveryDefinition"/>'s <see cref="DeliveryDefinition.FilePath"/> contains
		/// an element that has the 'file path token' for the DocFactory Documents Folder</returns>
		public static bool FileDeliveryDefinitionTargetsDocumentsFolder(DeliveryDefinition deliveryDefinition)
		{
			return PathTargetsDocumentsFolder(deliveryDefinition.FilePath);
		}

		/// <summary>
		/// Looks at the specified <see cref="AdditionalAttachment">AdditionalAttachments</see>' <see cref="DeliveryDefinition.FilePath">FilePaths</see>
		/// to determine if any element of said path contains the 'file path token' for the DocFactory Documents Folder.
		/// </summary>
		/// <param name="deliveryDefinition">The <see cref="DeliveryDefinition"/> with the <see cref="AdditionalAttachment">AdditionalAttachments</see>
		/// in which to look for the <see cref="AdditionalAttachment.Path">paths</see>.</param>
		/// <returns>A boolean value indicating whether any of the <see cref="AdditionalAttachment">AdditionalAttachments'</see>
		/// <see cref="AdditionalAttachment.Path">Paths</see> contains
		/// an element that has the 'file path token' for the DocFactory Documents Folder</returns>
		public static bool EmailDeliveryDefinitionTargetsDocumentsFolder(DeliveryDefinition deliveryDefinition)
		{
			List<AdditionalAttachment> additionalAttachments = null;

			if (deliveryDefinition.AdditionalAttachments != null)
			{
				additionalAttachments = DeliveryDefinition.AdditionalAttachmentsFromXml(deliveryDefinition.AdditionalAttachments);

				foreach (AdditionalAttachment attachment in additionalAttachments)
				{
					if (PathTargetsDocumentsFolder(attachment.Path))
					{
						return true;
					}
				}
			}

			return false;
		}


		/// <summary>
		/// Determines which delivery definition needs to be used for processing and optionally creating delivery definition override.
		/// </summary>
		/// <param name="scheme">The current output scheme</param>
		/// <param name="createOverride">If true, an override is created for the output scheme so that changes can be made to the overridden delivery definition.</param>
		/// <returns>A <see cref="DeliveryDefinition"/> that should be used </returns>
		private static DeliveryDefinition GetRuntimeDeliveryDefinition(OutputScheme scheme, bool createOverride)
		{
			// An existing override always wins. It is created only when a caller intends to change
			// it.
			if (scheme.OverriddenDeliveryDefinition == null)
			{
				if (createOverride)
				{
					scheme.InitializeOverridenDeliveryDefinition();
					return scheme.OverriddenDeliveryDefinition;
				}
				else
				{
					return scheme.DeliveryDefinition;
				}
			}
			else
			{
				return scheme.OverriddenDeliveryDefinition;
			}
		}

		/// <summary>
		/// Determines which delivery definition needs to be used for processing and optionally creating delivery definition override.
		/// </summary>
		/// <param name="outputReport">The current output report</param>
		/// <param name="createOverride">If true, an override is created for the output report so that changes can be made to the overridden delivery definition.</param>
		/// <returns>A <see cref="DeliveryDefinition"/> that should be used </returns>
		private static DeliveryDefinition GetRuntimeDeliveryDefinition(OutputReport outputReport, bool createOverride)
		{
			if (outputReport.OverriddenDeliveryDefinition == null)
			{
				if (createOverride)
				{
					outputReport.InitializeOverridenDeliveryDefinition();
					return outputReport.OverriddenDeliveryDefinition;
				}
				else
				{
					return outputReport.DeliveryDefinition;
				}
			}
			else
			{
				return outputReport.OverriddenDeliveryDefinition;
			}
		}

		/// <summary>
		/// Gets the target type based on scheme. A report's own delivery target overrides the scheme's one.
		/// </summary>
		/// <param name="scheme">Output scheme that holds the parameters</param>
		/// <param name="outputReport">The output report</param>
		/// <returns>Delivery Target Type</returns>
		private static TargetType GetRuntimeDeliveryTarget(OutputScheme scheme, OutputReport outputReport)
		{
			// Default used when there is no scheme
			TargetType deliveryTarget = TargetType.Printer;

			// Get the scheme definition.
			if (scheme != null)
			{
				deliveryTarget = GetRuntimeDeliveryDefinition(scheme, false).TargetType;

				if (outputReport != null)
				{
					DeliveryDefinition reportDeliveryDefinition = GetRuntimeDeliveryDefinition(outputReport, false);

					// A NotSet report inherits the scheme target.
					if (reportDeliveryDefinition != null && reportDeliveryDefinition.TargetType != TargetType.Inherit)
					{
						deliveryTarget = reportDeliveryDefinition.TargetType;
					}
				}
			}
			return deliveryTarget;
		}

		private static void AssignReportSettings(OutputReport outputReport, Report parsedReport)
		{
			// Settings are assigned once per parsed Report, so output reports that share a
			// definition also share the first report's settings.
			if (parsedReport.ReportSettings == null)
			{
				// Set the export settings string in the report
				DeliveryHelper.AssignSettings(outputReport, LoggedInUserHelper.UserId, parsedReport);
			}
		}

		private static void InitialiseReportLanguage(OutputReport outputReport, Report parsedReport, OutputScheme scheme)
		{
			parsedReport.SetOutputLanguage(GetOutputLanguageForReport(scheme, outputReport));
		}

		private static Guid GetOutputLanguageForReport(OutputScheme scheme, OutputReport outputReport)
		{
			DeliveryDefinition schemeDeliveryDefinition = GetRuntimeDeliveryDefinition(scheme, false);
			DeliveryDefinition reportDeliveryDefinition = GetRuntimeDeliveryDefinition(outputReport, false);

			ReportingLanguage outputLanguage = schemeDeliveryDefinition?.Language;
			// A report language marked as inherit leaves the scheme's language in place. With
			// neither set, the default language is used.
			if (reportDeliveryDefinition != null && reportDeliveryDefinition.Language != null && ReportingLanguageBC.IsInheritItem(reportDeliveryDefinition.Language) == false)
			{
				outputLanguage = reportDeliveryDefinition.Language;
			}
			return outputLanguage?.Id ?? ReportingLanguageBC.DefaultId;
		}

		private static bool IsReportParameterAllowed(ReportParameter param, TargetType deliveryTarget, Report parentReport)
		{
			if (param != null)
			{
				bool isAllowed = true;

				// we might need to check the control setting and skip the parameter
				if (!String.IsNullOrWhiteSpace(param.ControllingSettingName))
				{
					// if the setting is HIDDEN, note this is different than 'setting and parameter' that might take action in 
					//the report itself. 'Setting and parameter' relates to wether the parameter is NOT removed from the report
					// IsParameter Hidden means the setting such as 'Fillable' is not usually in force - the parameter will not appear
					// to the user as an option to be set.
					isAllowed = !param.IsHiddenBySetting(parentReport);
				}

				// Honour per-report settings and delivery options...
				if (isAllowed && param.DeliveryTypes != null)
				{
					// A non-null DeliveryTypes list restricts the parameter to those targets. An
					// empty list hides it for every target.
					isAllowed = param.DeliveryTypes.Contains(deliveryTarget);
				}
				return isAllowed;
			}
			return false;
		}

		/// <summary>
		/// Determines whether <see cref="ReportParameter"/> is a filename parameter by looking at it's <see cref="ReportParameter.ValidValues"/> for
		/// <see cref="ValueSourceType.FileName"/>.
		/// </summary>
		/// <param name="parameter">The <see cref="ReportParameter"/> to find out whether it is a file-name/path parameter.</param>
		/// <returns>A boolean value detailing whether the <see cref="ReportParameter">ReportParameter's</see> <see cref="ReportParameter.ValidValues"/>
		/// has a <see cref="ValueSourceType"/> of <see cref="ValueSourceType.FileName"/>.</returns>
		private static bool IsFileNameParameter(ReportParameter parameter)
		{
			return (parameter != null && parameter.ValidValues != null && parameter.ValidValues.ValuesSourceType == ValueSourceType.FileName);
		}

		private static bool HasEmailDeliveryTarget(DeliveryDefinition deliveryDef)
		{
			return deliveryDef != null && (deliveryDef.TargetType == TargetType.EmailAttach || deliveryDef.TargetType == TargetType.EmailBody);
		}

		private static ParameterValue GetSharedParamValue(Context context, Guid sharedParameterId)
		{
			// Find the parameter value based on the (shared) input parameter's id
			foreach (ParameterValue paramValue in context.ParameterValues)
			{
				// This matches on definition Id only, so the first value in the context wins, even
				// one scoped to a scheme or report.
				if (paramValue.ReportParameterDefinitionId == sharedParameterId)
				{
					return paramValue;
				}
			}
			return null;
		}

		private static ParameterValue GetReportParamValue(Context context, string name, Guid reportDefinitionId)
		{
			// Find the parameter value based on the (local) input parameter's name and report definition
			foreach (ParameterValue paramValue in context.ParameterValues)
			{
				if ((paramValue.ReportDefinitionId == reportDefinitionId) && paramValue.Name == name)
				{
					return paramValue;
				}
			}
			return null;
		}

		private static ReportParameter GetConstantParameter(ReportParameterDefinitionManagerBC.ConstantParameter constantParameter)
		{
			return GetConstantParameter(constantParameter, null);
		}

		private static ReportParameter GetConstantParameter(ReportParameterDefinitionManagerBC.ConstantParameter constantParameter, string defaultValue)
		{
			ReportParameterDefinition paramDefinition = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>().GetConstantParameterDefinition(constantParameter);

			if (paramDefinition != null)
			{
				XmlDocument xml = new XmlDocument();
				xml.LoadXml(paramDefinition.Definition);

				ReportParameter param = new ReportParameter(null, null, xml.DocumentElement);
				if (param != null)
				{
					param.Id = paramDefinition.Id;
					// The constant's enum value is used as the object number to tell the constant
					// parameters apart.
					param.ObjectNumber = (int)constantParameter;

					switch (constantParameter)
					{
						case ReportParameterDefinitionManagerBC.ConstantParameter.Watermark:
							{
								param.Prompt = ReportingResourceHelper.GetResourceString("InputParameter_WaterMark");
								param.AllowBlank = true;
								break;
							}
						case ReportParameterDefinitionManagerBC.ConstantParameter.EmailSubject:
							{
								param.Prompt = ReportingResourceHelper.GetResourceString("InputParameter_EmailSubject");
								param.AllowBlank = true;
								break;
							}
						case ReportParameterDefinitionManagerBC.ConstantParameter.EmailBody:
							{
								param.Prompt = ReportingResourceHelper.GetResourceString("InputParameter_EmailBody");
								param.AllowBlank = true;
								param.IsMultiLine = true;
								break;
							}
					}

					// The default is written as a Direct default value element, so the delivery
					// text shows as the parameter's starting value.
					if (defaultValue != null)
					{
						StringBuilder valueXml = new StringBuilder();
						using (XmlWriter writer = XmlWriter.Create(valueXml))
						{
							writer.WriteStartElement("DefaultValue");
							writer.WriteStartElement("Values");
							writer.WriteElementString("Value", defaultValue);
							writer.WriteEndElement();
							writer.WriteEndElement();
						}
						XmlDocument doc = new XmlDocument();
						doc.LoadXml(valueXml.ToString());

						param.DefaultValue = new DefaultValue(null, param, doc.DocumentElement, ExpressionType.String);
					}
					return param;
				}
			}
			return null;
		}

		private static ParameterValue GetSchemeParamValue(Context context, Guid schemeParameterId, Guid schemeId)
		{
			// Find the parameter value based on the (shared) input parameter's id
			foreach (ParameterValue paramValue in context.ParameterValues)
			{
				if (paramValue.ReportParameterDefinitionId == schemeParameterId)
				{
					if (paramValue.OutputSchemeId == schemeId)
					{
						return paramValue;
					}
				}
			}
			return null;
		}

		private static ParameterValue GetOutputReportParamValue(Context context, Guid outputReportParameterId, Guid outputReportId)
		{
			// Find the parameter value based on the (report specific) parameter's id and the owning report
			foreach (ParameterValue paramValue in context.ParameterValues)
			{
				if (paramValue.ReportParameterDefinitionId == outputReportParameterId)
				{
					if (paramValue.OutputReportId == outputReportId)
					{
						return paramValue;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Converts a Boolean from TrueFalseAutoEnum flags to a nullable Boolean - and takes into
		/// account the Auto switch
		/// </summary>
		/// <param name="autoBool">The value in TrueFalseAutoEnum format that needs converting to a nullable boolean.</param>
		/// <returns>A nullable boolean given the specified Auto value.</returns>
		public static bool? AutoBoolToNullableBool(TrueFalseAutoEnum autoBool)
		{
			switch (autoBool)
			{
				case TrueFalseAutoEnum.True:
					{
						return true;
					}
				case TrueFalseAutoEnum.False:
					{
						return false;
					}
				case TrueFalseAutoEnum.Auto:
					{
						return null;
					}
			}
			return null;
		}

		/// <summary>
		/// Converts a nullable Boolean to TrueFalseAutoEnum flags
		/// </summary>
		/// <param name="nullableBool">The value in nullable bool format that needs converting to a TrueFalseAutoEnum.</param>
		/// <returns>A TrueFalseAutoEnum given the specified nullable boolean value.</returns>
		public static TrueFalseAutoEnum NullableBoolToAutoBool(bool? nullableBool)
		{
			if (nullableBool != null)
			{
				// Any non-null value other than false maps to True.
				return nullableBool == false ? TrueFalseAutoEnum.False : TrueFalseAutoEnum.True;
			}
			return TrueFalseAutoEnum.Auto;
		}

		/// <summary>
		/// Determines whether a report output will be saved into the DocFactory Documents Folder by looking for the Documents Folder'
		/// file path token within the path's individal elements.
		/// </summary>
		/// <param name="path">The file path to search for the DF Doc Folder token</param>
		/// <returns>A boolean value indicating whether one of the path's elements has the SpellToken for the DF Document Folder.</returns>
		private static bool PathTargetsDocumentsFolder(string path)
		{
			char tokenDelimiter = '%';
			string token = tokenDelimiter + "UserFolder" + tokenDelimiter;
			// Only the whole path element is compared, ignoring case, so "%UserFolder%\out"
			// matches and "x%UserFolder%y" does not. Only the platform separator is used for
			// splitting.
			string[] filePathElements = path.Split(Path.DirectorySeparatorChar);

			if (filePathElements != null && filePathElements.Length > 0)
			{
				for (int i = 0; i < filePathElements.Length; i++)
				{
					if (string.Compare(filePathElements[i], token, true, CultureInfo.InvariantCulture) == 0)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Determines from the specified <see cref="ReportParameter">ReportParameter's</see> definition and the relevant
		/// <see cref="ParameterValue"/> from the <see cref="Context"/> (if it exists) if user input is required. User
		/// input is taken to be required if:
		///		1. <see cref="UserReportParameter.InputRequired"/> is set
		/// or
		///		A combination of <see cref="ReportParameter.PromptWhenEmpty"/> being set and...
		///			2. The relevant <see cref="ParameterValue.Value"/> is NULL and <see cref="ReportParameter.Nullable"/> is set
		///			or
		///			3. The <see cref="UserReportParameter">UserReportParameter's</see> <see cref="UserReportParameter.DataTypeCode"/> is 
		///				<see cref="System.TypeCode.String"/>, it can be empty (<see cref="UserReportParameter.AllowBlank"/> is set) and
		///				the relevant <see cref="ParameterValue.Value"/> is an empty value
		/// </summary>
		/// <param name="reportParameter">The <see cref="UserReportParameter"/> to be used in the evaluation</param>
		/// <param name="parameterValue">The relevant <see cref="ParameterValue"/></param>
		/// <returns>A boolean value indicating whether user input is required for <paramref name="reportParameter"/></returns>
		private static bool IsInputNeeded(UserReportParameter reportParameter, ParameterValue parameterValue)
		{
			if (reportParameter.InputRequired)
			{
				return true;
			}
			if (reportParameter.PromptWhenEmpty)
			{
				// A null parameterValue is allowed only while PromptWhenEmpty is false, because
				// this line dereferences it.
				string paramValue = parameterValue.Value;
				return reportParameter.Nullable && paramValue == null || (reportParameter.DataTypeCode == System.TypeCode.String && reportParameter.AllowBlank && String.IsNullOrEmpty(paramValue));
			}
			return false;
		}
	}
}
