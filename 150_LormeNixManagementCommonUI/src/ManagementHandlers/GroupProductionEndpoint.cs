/*
 * Sends group production info and group cancellation requests for lists of group ids to a named
 * recipient. It routes the two matching response types arriving on the bus to the two handlers
 * given at construction. Cancellation requests are sent under the suite queue identifier read from
 * bus configuration settings, while this endpoint's own BusQueue goes in the request as an
 * additional response queue.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MassTransit;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.Interfaces;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.Management.Common.UI.Properties;

namespace LormeNix.Management.Common.UI.ManagementHandlers
{
    public class GroupProductionEndpoint : BaseProductionEndpoint
	{
		private readonly Func<GroupProductionInfoResponse, Task> _groupProductionInfoResponseHandler;
		private readonly Func<GroupCancellationResponse, Task> _groupCancellationHandler;
		/// <summary>
		/// Read each time a cancellation request is built, so settings changes take effect on the
		/// next request.
		/// </summary>
		private readonly IBusConfigurationSettingsManagerBC _busConfigurationSettingsManagerBC;

		/// <summary>
		/// The importOrderCancellationHandler argument becomes the handler for group cancellation
		/// responses.
		/// </summary>
		public GroupProductionEndpoint(IIntegrationJsonSerializer integrationJsonSerializer,
												Func<GroupProductionInfoResponse, Task> groupProductionInfoResponseHandler, 
												Func<GroupCancellationResponse, Task> importOrderCancellationHandler,
												IBusConfigurationSettingsManagerBC busConfigurationSettingsManagerBC) : base(integrationJsonSerializer)
		{
			_groupProductionInfoResponseHandler = groupProductionInfoResponseHandler;
			_groupCancellationHandler           = importOrderCancellationHandler;
			_busConfigurationSettingsManagerBC  = busConfigurationSettingsManagerBC;
		}
		public async Task SendGroupProductionInfoRequest(List<long> groupIds, string recipientName)
		{
			// An empty name logs an error and sends nothing; a null name throws here.
			if (!recipientName.Equals(string.Empty))
			{
				var message = GetGroupProductionRequestMessage(groupIds, recipientName);
				await SendAsync(message, message.RecipientName);
			}
			else
			{
				SuiteLogger.Instance.WriteError(Properties.Resources.ProductionEndpoint_RecipientNameIsEmpty, null);
			}
		}
		
		public async Task SendGroupCancellationRequest(List<long> groupIds, string reason, string recipientName)
		{
			// Same guard as the info request; the reason text travels as the request Message.
			if (!recipientName.Equals(string.Empty))
			{
				var message = GetGroupCancellationRequestMessage(groupIds, reason, recipientName);
				await SendAsync(message, message.RecipientName);
			}
			else
			{
				SuiteLogger.Instance.WriteError(Properties.Resources.ProductionEndpoint_RecipientNameIsEmpty, null);
			}
		}

		private IntegrationMessage GetGroupProductionRequestMessage(List<long> groupIds, string recipientName)
		{
			var request = new GroupProductionInfoRequest { GroupIds = groupIds };
			return CreateIntegrationMessage(request, IntegrationMessageType.GroupProductionInfoRequest.Id, recipientName);
		}
		
		private IntegrationMessage GetGroupCancellationRequestMessage(List<long> groupIds, string reason, string recipientName)
		{
			var busConfigurationSettings = _busConfigurationSettingsManagerBC.GetSettings();
			var request = new GroupCancellationRequest
			{
				GroupIds              = groupIds,
				Message               = reason,
				AdditionalResponseQueue = BusQueue
			};
			// The last argument overrides the default sender name of BusQueue.
			return CreateIntegrationMessage(request, IntegrationMessageType.GroupCancellationRequest.Id, recipientName, busConfigurationSettings.SuiteQueueIdentifier);
		}

		protected override void RegisterTemporaryHandlers()
		{
			_busControl.ConnectHandler<IIntegrationMessage>(async context =>
			{
				// Messages are matched by type id, and any type other than the two responses is
				// dropped. A payload that does not parse to the expected type reaches the handler
				// as null.
				if (context.Message.MessageTypeId == IntegrationMessageType.GroupProductionInfoResponse.Id)
				{
					await _groupProductionInfoResponseHandler(GetPayload<GroupProductionInfoResponse>(context.Message));
				}
				else if (context.Message.MessageTypeId == IntegrationMessageType.GroupCancellationResponse.Id)
				{
					await _groupCancellationHandler(GetPayload<GroupCancellationResponse>(context.Message));
				}				
			});
		}
	}
}
