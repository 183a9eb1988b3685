/*
 * Turns production data into typed bus messages and sends each one to a named queue, returning the
 * reply as a Response. Every public method takes the same path: it checks that the endpoint
 * configurator reports itself configured and that the queue name is not blank. It then builds a
 * MessagePayload from a message type id and a body serialized by _messageSerializer, sends it
 * through the shared lazily created endpoint, and returns the reply. If the check fails, the
 * caller gets a new, empty Response. Exceptions are logged and become one added error string
 * instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.ManagerBC;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.MessengerService.DataTransferObjects;
using LormeNix.ProductionShared.DataTransferObjects;

namespace LormeNix.Management.Integration.Production
{
    /// <summary>
    /// Sends production messages over the bus; all public sends return a Response, and send
    /// failures come back in its Errors rather than as exceptions.
    /// </summary>
    public class ProductionBusMessageSender : IProductionBusMessageSender
    {
        #region Member Variables

        /// <summary>
        /// Answers IsConfigured() before every send and supplies the endpoint configuration when
        /// the default constructor's lazy endpoint is first built.
        /// </summary>
        private readonly IEndpointConfigurator _endpointConfigurator;
        /// <summary>
        /// Shared by every send method; the endpoint is created on first access to Value, so
        /// constructing this class opens nothing.
        /// </summary>
        private readonly Lazy<IBusSendEndpoint> _lazySendEndpoint;
        /// <summary>
        /// Turns each message body object into the Data of a MessagePayload.
        /// </summary>
        private readonly IntegrationDataSerializer _messageSerializer;
        #region Error strings

        /// <summary>
        /// Appended to Response.Errors whenever a send method catches an exception.
        /// </summary>
        private const string _failedSendErrorMessage = "Failed to send to Production";

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Builds everything from the stored bus configuration settings.
        /// </summary>
        public ProductionBusMessageSender()
        {
            _endpointConfigurator = new EndpointConfigurator(BusConfigurationSettingsManagerBC.GetBusConfiguration());
            // The lambda reads _endpointConfigurator when Value is first used, so the assignment
            // above must come first; if no send passes the configured check,
            // GetEndpointConfiguration is never called.
            _lazySendEndpoint = new Lazy<IBusSendEndpoint>(() => new BusSendOnlyEndpoint(_endpointConfigurator.GetEndpointConfiguration()));
            _messageSerializer = new IntegrationDataSerializer(new IntegrationJsonSerializer());
        }

        /// <summary>
        /// Lets code in the same assembly supply a ready endpoint and configurator instead of
        /// building them from stored settings.
        /// </summary>
        internal ProductionBusMessageSender(IBusSendEndpoint busSendEndpoint, IEndpointConfigurator endpointConfigurator)
        {
            _endpointConfigurator = endpointConfigurator;
            // Wraps the given endpoint so the send methods can use the same
            // _lazySendEndpoint.Value path as with the default constructor.
            _lazySendEndpoint = new Lazy<IBusSendEndpoint>(() => busSendEndpoint);
            _messageSerializer = new IntegrationDataSerializer(new IntegrationJsonSerializer());
        }

        #endregion

        #region Methods

        /// <summary>
        /// The only synchronous send; it blocks the calling thread until the reply arrives.
        /// </summary>
        public LormeNix.MessengerService.DataTransferObjects.Response TransferToProduction(string productionQueue, IEnumerable<GroupDTO> productionData, bool autoCreate)
        {
            Response response = new Response();
            try
            {
                if (_endpointConfigurator.IsConfigured() && !string.IsNullOrWhiteSpace(productionQueue))
                {
                    // autoCreate picks the message kind: true sends a ProductionProjectImport,
                    // false a ProductionStandardImport, both carrying the same groups.
                    var message = autoCreate ? CreateProjectImport(productionData) : CreateStandardImport(productionData);
                    // GetAwaiter().GetResult() rethrows the task's own exception rather than an
                    // AggregateException, and the catch below handles it like any other.
                    response = _lazySendEndpoint.Value.SendMessage<Response>(message, productionQueue).GetAwaiter().GetResult();
                }
            }            
            catch (Exception e)
            {
                SuiteLogger.Instance.WriteError(e.ToString());
                // response is assigned only after the send completes, so a failure appends the
                // error to the fresh Response from the start, not to a partial reply.
                response.Errors = response.Errors.Concat(new List<string> { _failedSendErrorMessage }).ToArray();
            }
            return response;
        }
        /// <summary>
        /// Sends assembly drawing file data as one AssemblyDrawingFileImport message to
        /// recipientQueue.
        /// </summary>
        public async Task<Response> TransferAssemblyFiles(string recipientQueue, IEnumerable<AssemblyDrawingFileImportData> fileData)
        {
            var response = new Response();

            try
            {
                if (_endpointConfigurator.IsConfigured() && !string.IsNullOrWhiteSpace(recipientQueue))
                {
                    // fileData is enumerated here by ToList; an exception during enumeration is
                    // caught below like a send failure.
                    var message = new MessagePayload
                    {
                        MessageTypeId = IntegrationMessageType.AssemblyDrawingFileImport.Id,
                        Data = _messageSerializer.SerializeMessage(new AssemblyDrawingFileImport
                        {
                            AssemblyDrawings = fileData.ToList()
                        })
                    };

                    // ConfigureAwait(false) lets the continuation run without the caller's
                    // synchronization context.
                    response = await _lazySendEndpoint.Value.SendMessage<Response>(message, recipientQueue)
                                                      .ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                SuiteLogger.Instance.WriteError(e.ToString());
                response.Errors = response.Errors.Concat(new List<string> { _failedSendErrorMessage }).ToArray();
            }

            return response;
        }

        /// <summary>
        /// Sends the requested delivery dates, keyed by group id, as one
        /// UpdateRequestedDeliveryDate message.
        /// </summary>
        public async Task<Response> UpdateRequestedDeliveryDate(string productionQueue, IDictionary<long, DateTime> updatedRequestedDeliveryDates)
        {
            var result = new Response();

            try
            {
                if (_endpointConfigurator.IsConfigured() && !string.IsNullOrWhiteSpace(productionQueue))
                {
                    // Each dictionary entry becomes one DateUpdateData; for example {42: d} yields
                    // a single entry with GroupId 42 and Date d. An empty dictionary still sends a
                    // message with an empty list.
                    var message = new MessagePayload
                    {
                        MessageTypeId = IntegrationMessageType.UpdateRequestedDeliveryDate.Id,
                        Data = _messageSerializer.SerializeMessage(new UpdateRequestedDeliveryDate
                        {
                            Dates = updatedRequestedDeliveryDates.Select(kvp => new DateUpdateData
                            {
                                GroupId = kvp.Key,
                                Date = kvp.Value
                            }).ToList()
                        })
                    };
                    result = await _lazySendEndpoint.Value.SendMessage<Response>(message, productionQueue)
                                                    .ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                SuiteLogger.Instance.WriteError(e.ToString());
                result.Errors = result.Errors.Concat(new List<string> { _failedSendErrorMessage }).ToArray();
            }

            return result;
        }

        /// <summary>
        /// Same flow as UpdateRequestedDeliveryDate, but the dates go out under the
        /// UpdateScheduledDeliveryDate message type.
        /// </summary>
        public async Task<Response> UpdateScheduledDeliveryDate(string productionQueue, IDictionary<long, DateTime> updatedScheduledDeliveryDates)
        {
            var result = new Response();

            try
            {
                if (_endpointConfigurator.IsConfigured() && !string.IsNullOrWhiteSpace(productionQueue))
                {
                    // Key/value pairs map to GroupId/Date exactly as in the requested-date
                    // message.
                    var message = new MessagePayload
                    {
                        MessageTypeId = IntegrationMessageType.UpdateScheduledDeliveryDate.Id,
                        Data = _messageSerializer.SerializeMessage(new UpdateScheduledDeliveryDate
                        {
                            Dates = updatedScheduledDeliveryDates.Select(kvp => new DateUpdateData
                            {
                                GroupId = kvp.Key,
                                Date = kvp.Value
                            }).ToList()
                        })
                    };

                    result = await _lazySendEndpoint.Value.SendMessage<Response>(message, productionQueue)
                                                    .ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                SuiteLogger.Instance.WriteError(e.ToString());
                result.Errors = result.Errors.Concat(new List<string> { _failedSendErrorMessage }).ToArray();
            }

            return result;
        }
        /// <summary>
        /// Wraps the groups as a standard production import; called by TransferToProduction when
        /// autoCreate is false.
        /// </summary>
        private IMessagePayload CreateStandardImport(IEnumerable<GroupDTO> groups)
        {
            return new MessagePayload
            {
                MessageTypeId = IntegrationMessageType.ProductionStandardImport.Id,
                Data = _messageSerializer.SerializeMessage(new ProductionStandardImport
                {
                    Groups = groups.ToList()
                })
            };
        }

        /// <summary>
        /// Wraps the groups as a project import; called by TransferToProduction when autoCreate is
        /// true.
        /// </summary>
        private IMessagePayload CreateProjectImport(IEnumerable<GroupDTO> groups)
        {
            return new MessagePayload
            {
                MessageTypeId = IntegrationMessageType.ProductionProjectImport.Id,
                Data = _messageSerializer.SerializeMessage(new ProductionProjectImport
                {
                    Groups = groups.ToList()
                })
            };
        }

        /// <summary>
        /// Forwards an already built batch list response to productionQueue.
        /// </summary>
        public async Task<Response> SendRequestedMBABatchList(string productionQueue, MBAProductionBatchListResponse mbaProductionBatchListResponse)
        {
            var result = new Response();

            try
            {
                if (_endpointConfigurator.IsConfigured() && !string.IsNullOrWhiteSpace(productionQueue))
                {
                    // The given object is serialized as the message body itself, without being
                    // wrapped in another message class.
                    var message = new MessagePayload
                    {
                        MessageTypeId = IntegrationMessageType.MBAProductionBatchListResponse.Id,
                        Data = _messageSerializer.SerializeMessage(mbaProductionBatchListResponse)
                    };
                    result = await _lazySendEndpoint.Value.SendMessage<Response>(message, productionQueue)
                                                    .ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                SuiteLogger.Instance.WriteError(e.ToString());
                result.Errors = result.Errors.Concat(new List<string> { _failedSendErrorMessage }).ToArray();
            }

            return result;
        }

        /// <summary>
        /// Forwards an already built scheduled delivery date response to productionQueue, following
        /// the same flow as SendRequestedMBABatchList.
        /// </summary>
        public async Task<Response> SendMBAScheduleDeliveryDates(string productionQueue, MBAProductionScheduledDeliveryDateResponse mBAProductionBatchListResponse)
        {
            var result = new Response();

            try
            {
                if (_endpointConfigurator.IsConfigured() && !string.IsNullOrWhiteSpace(productionQueue))
                {
                    // As in the batch list send, the response object itself is serialized as the
                    // body, under the MBAProductionScheduledDeliveryDateResponse type id.
                    var message = new MessagePayload
                    {
                        MessageTypeId = IntegrationMessageType.MBAProductionScheduledDeliveryDateResponse.Id,
                        Data = _messageSerializer.SerializeMessage(mBAProductionBatchListResponse)
                    };
                    result = await _lazySendEndpoint.Value.SendMessage<Response>(message, productionQueue)
                                                    .ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                SuiteLogger.Instance.WriteError(e.ToString());
                result.Errors = result.Errors.Concat(new List<string> { _failedSendErrorMessage }).ToArray();
            }

            return result;
        }

        #endregion
    }
}
