/*
 * Requests cutting schemes from a named recipient over the bus and hands each cutting schemes
 * import that arrives to the handler given at construction; other message types received are
 * ignored.
 */
using System;
using System.Threading.Tasks;
using MassTransit;
using LormeNix.Foundation.Core.Logging;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.Management.Common.UI.Properties;

namespace LormeNix.Management.Common.UI.ManagementHandlers
{
    public class CuttingSchemeEndpoint : BaseProductionEndpoint
	{
		private readonly Func<CuttingSchemesImport, Task> _cuttingSchemeHandler;

		public CuttingSchemeEndpoint(IIntegrationJsonSerializer integrationJsonSerializer, Func<CuttingSchemesImport, Task> cuttingSchemeHandler) : base(integrationJsonSerializer)
		{
			_cuttingSchemeHandler = cuttingSchemeHandler;
		}

		public async Task SendCuttingSchemeRequest(string recipientName)
		{
			// An empty name logs an error and sends nothing; a null name throws at this Equals
			// call.
			if (!recipientName.Equals(string.Empty))
			{
				var message = GetCuttingSchemeRequestMessage(recipientName);
				await SendAsync(message, message.RecipientName);
			}
			else
			{
				SuiteLogger.Instance.WriteError(Properties.Resources.ProductionEndpoint_RecipientNameIsEmpty, null);
			}
		}

		private IntegrationMessage GetCuttingSchemeRequestMessage(string recipientName)
		{
			// The request carries no data; only its type id and recipient matter.
			var request = new CuttingSchemesRequest();
			return CreateIntegrationMessage(request, IntegrationMessageType.CuttingSchemesRequest.Id, recipientName);
		}

		protected override void RegisterTemporaryHandlers()
		{
			_busControl.ConnectHandler<IIntegrationMessage>(async context =>
			{
				if (context.Message.MessageTypeId == IntegrationMessageType.CuttingSchemesImport.Id)
				{
					// The handler gets null when the payload does not parse to a
					// CuttingSchemesImport.
					await _cuttingSchemeHandler(GetPayload<CuttingSchemesImport>(context.Message));
				}
			});
		}
	}
}
