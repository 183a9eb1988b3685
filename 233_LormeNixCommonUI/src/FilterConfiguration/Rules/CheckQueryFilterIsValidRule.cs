/*
 * Validation rule that fails with the rule's Message when the bound data source supplies a query
 * packet that MetadataParser rejects by throwing InvalidSyntaxException. If the data source is not
 * an IQueryPacketProvider, or it returns a null packet, the result stays valid.
 */
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Interfaces;
using LormeNix.Foundation.UI.Validation.Rules;
using System.Globalization;
using System.Windows.Controls;

namespace LormeNix.Common.UI.FilterConfiguration.Rules
{
	public class CheckQueryFilterIsValidRule : RuleBase
	{
		public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
		{
			ValidationResult validationResult = ValidationResult.ValidResult;
			if (Context.DataSource is IQueryPacketProvider dataSource)
			{
				QueryPacket packet = dataSource.GetQueryPacket();
				if (packet != null)
				{
					try
					{
						// Only a thrown InvalidSyntaxException counts; the call's return value, if
						// any, is ignored.
						MetadataParser.IsValidPacket(packet);
					}
					catch (InvalidSyntaxException)
					{
						validationResult = new ValidationResult(false, Message);
					}
				}
			}

			return validationResult;
		}
	}
}
