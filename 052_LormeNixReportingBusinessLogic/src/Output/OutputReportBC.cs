/*
 * Static helpers for output reports. They validate the delivery definition by delegating to
 * DeliveryDefinitionBC, and they choose whether settings belong to the report or to its report
 * definition. They also generate a report name that does not clash with names already in use, and
 * pick the effective delivery definition, where an override beats the default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Validation;

using LormeNix.Reporting.Resources;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessExceptions;
using LormeNix.Reporting.BusinessEntities.Settings;

namespace LormeNix.Reporting.BusinessLogic.Output
{
	public class OutputReportBC : RootEntityBC<OutputReport>
	{
		private const string OutputReportMustEnterFileNameValueInDeliveryDefinitionId = "OutputReport_MustEnterFileNameValueInDeliveryDefinition";
		private const string OutputReportMustEnterFilePathValueInDeliveryDefinitionId = "OutputReport_MustEnterFilePathValueInDeliveryDefinition";
		private const string OutputReportMustEnterEmailToValueInDeliveryDefinitionId = "OutputReport_MustEnterEmailToValueInDeliveryDefinition";
		private const string OutputReportMustEnterEmailSenderValueInDeliveryDefinitionId = "OutputReport_MustEnterEmailSenderValueInDeliveryDefinition";

		public static BrokenRule[] ValidateDeliveryDefinition(OutputReport report, bool keyErrorToDeliveryDefinition)
		{
			DeliveryDefinition deliveryDef = report.DeliveryDefinition!;

			// The flag only chooses which entity the broken rules are attached to. Validation
			// always runs against the report's delivery definition.
			BaseEntity keyToEntity = keyErrorToDeliveryDefinition ? deliveryDef : report;
			string propertyName = "TargetType";
			return DeliveryDefinitionBC.Validate(keyToEntity, deliveryDef, propertyName);
		}

		public static void GetSettingsTargetData(OutputReport outputReport, out Guid targetId, out SettingsTargetType targetType)
		{
			// A report with a non-empty scheme id keeps its own settings. Otherwise its settings
			// are looked up on the report definition.
			if (outputReport.OutputSchemeId != Guid.Empty)
			{
				targetId = outputReport.Id;
				targetType = SettingsTargetType.OutputReport;
			}
			else
			{
				targetId = outputReport.ReportDefinition.Id;
				targetType = SettingsTargetType.ReportDefinition;
			}
		}

		public static string GenerateReportName(OutputReport outputReport, HashSet<string> usedNames)
		{
			string baseName = outputReport.ReportDefinition.UiName;

			//This algorithm assumes we need to do at most numUsedNames +1 iterations....no need to loop
			// forerver
			string uniqueName;
			// Numbering starts at 1, so the bare UI name is never returned. For example, with base
			// "Sales" and used names {"Sales1","Sales2"}, the loop tries Sales1, then Sales2, and
			// returns "Sales3".
			int counter = 0;
			do
			{
				counter++;
				uniqueName = string.Format("{0}{1:D}", baseName, counter);
			} while (usedNames.Contains(uniqueName));

			return uniqueName;
		}

		public static bool TryGetDeliveryDefinition(OutputReport outputReport, out DeliveryDefinition? deliveryDef)
		{
			deliveryDef = null;
			// The overridden definition takes precedence. The plain delivery definition is used
			// only when no override is set.
			if (outputReport.OverriddenDeliveryDefinition != null)
			{
				deliveryDef = outputReport.OverriddenDeliveryDefinition;
			}
			else if (outputReport.DeliveryDefinition != null)
			{
				deliveryDef = outputReport.DeliveryDefinition;
			}

			return deliveryDef != null;
		}
	}
}
