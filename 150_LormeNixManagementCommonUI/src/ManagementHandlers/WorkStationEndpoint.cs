/*
 * Requests assembly station data from a named recipient over the bus and passes each assembly
 * stations import that arrives to the handler given at construction, ignoring other message types.
 */
using System;
using System.Threading.Tasks;
using MassTransit;
using LormeNix.Foundation.Core.Logging;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.Management.Common.UI.Properties;

namespace LormeNix.Management.Common.UI.ManagementHandlers
{
    public class WorkStationEndpoint : BaseProductionEndpoint
	{
		private readonly Func<AssemblyStationsImport, Task> _assemblyStationsImportHandler;

		public WorkStationEndpoint(IIntegrationJsonSerializer integrationJsonSerializer, Func<AssemblyStationsImport, Task> assemblyStationsImportHandler) : base(integrationJsonSerializer)
		{
			_assemblyStationsImportHandler = assemblyStationsImportHandler;
		}

		public async Task SendAssemblyStationsRequest(string recipientName)
		{
			// An empty name logs an error and sends nothing; a null name throws at Equals.
			if (!recipientName.Equals(string.Empty))
			{
				var message = GetAssemblyStationsRequestMessage(recipientName);
				await SendAsync(message, message.RecipientName);
			}
			else
			{
				SuiteLogger.Instance.WriteError(Properties.Resources.ProductionEndpoint_RecipientNameIsEmpty, null);
			}
		}

		private IntegrationMessage GetAssemblyStationsRequestMessage(string recipientName)
		{
			// An empty request: the message type id alone tells the recipient what to return.
			var request = new AssemblyStationsRequest();
			return CreateIntegrationMessage(request, IntegrationMessageType.AssemblyStationsRequest.Id, recipientName);
		}

		protected override void RegisterTemporaryHandlers()
		{
			_busControl.ConnectHandler<IIntegrationMessage>(async context =>
			{
				if (context.Message.MessageTypeId == IntegrationMessageType.AssemblyStationsImport.Id)
				{
					// The handler receives null when the payload does not parse to an
					// AssemblyStationsImport.
					await _assemblyStationsImportHandler(GetPayload<AssemblyStationsImport>(context.Message));
				}
			});
		}
	}
}
