/*
 * Turns an integration message's byte payload into a typed payload object, choosing the target
 * type by the message type Id. Each instance builds, once, a table from every
 * IntegrationMessageType Id to a lambda. Each lambda hands the bytes to an
 * IntegrationDataSerializer, which decodes UTF-8 and runs the injected JSON serializer for one
 * concrete class. The table goes to a PayloadParser, and Parse forwards every message to it. The
 * lambdas read the _serializer field when they are called, not when the table is built, which is
 * why the constructor can build the table before that field is set.
 */
using LormeNix.IntegrationMessaging.Messages.PayloadDataDTOs;
using System;
using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
    /// <summary>
    /// Supports only the message types listed in GenerateParseMapping. Supporting another type
    /// means adding a key and a lambda there, plus a payload class to deserialize into.
    /// </summary>
    public class ProductionSuitePayloadParser : IPayloadParser
    {
        /// <summary>
        /// Keyed by message type Id. Each value takes raw payload bytes and returns the
        /// deserialized object typed as IPayloadData. The same dictionary instance is passed to the
        /// PayloadParser constructor.
        /// </summary>
        private readonly IDictionary<Guid, Func<byte[], IPayloadData>> _parseMapping;
        /// <summary>
        /// Read only inside the mapping lambdas. It must be assigned before the first lambda runs,
        /// and the constructor does this before any Parse call can happen.
        /// </summary>
        private IntegrationDataSerializer _serializer;
        /// <summary>
        /// Parse delegates all of its work to this object.
        /// </summary>
        private PayloadParser _parser;


        /// <summary>
        /// The supplied serializer's settings, such as TypeNameHandling and any binder, control how
        /// every payload here is read.
        /// </summary>
        public ProductionSuitePayloadParser(IIntegrationJsonSerializer integrationJsonSerializer)
        {
            // Building the table first works because the lambdas capture this and look up
            // _serializer only when invoked. The collection initializer calls Add for each entry,
            // so a repeated Id would throw ArgumentException here.
            _parseMapping = GenerateParseMapping();
            _serializer = new IntegrationDataSerializer(integrationJsonSerializer);
            // Must run after _parseMapping is assigned; otherwise the parser would receive null.
            _parser = new PayloadParser(_parseMapping);
        }

        public IPayloadData Parse(IIntegrationMessage message)
        {
            // Adds no logic of its own, so any exception from the lookup or from deserialization
            // passes straight to the caller.
            return _parser.Parse(message);
        }

        /// <summary>
        /// Each entry pairs a type Id with a lambda that deserializes into the matching class. Each
        /// lambda returns its result as IPayloadData, so every target class must convert implicitly
        /// to IPayloadData for this to compile. Names differ at one entry: the key
        /// ProductionMBAMilestonesNotification deserializes into
        /// ProductionMBAJobMilestonesNotification. Example: for a message whose type Id equals
        /// IntegrationMessageType.CuttingSchemesImport.Id, the bytes are decoded to a JSON string
        /// and read as a CuttingSchemesImport.
        /// </summary>
        private IDictionary<Guid, Func<byte[], IPayloadData>> GenerateParseMapping()
        {
            // Returns a new dictionary with 28 entries on each call. The constructor calls it only
            // once, so each parser instance holds one table.
            return new Dictionary<Guid, Func<byte[], IPayloadData>>
            {
                {
                    IntegrationMessageType.ProductionStandardImport.Id,
                    data => _serializer.DeserializeMessage<ProductionStandardImport>(data)
                },
                {
                    IntegrationMessageType.ProductionStandardImportResponse.Id,
                    data => _serializer.DeserializeMessage<ProductionStandardImportResponse>(data)
                },
                {

                    IntegrationMessageType.ProductionProjectImport.Id,
                    data => _serializer.DeserializeMessage<ProductionProjectImport>(data)
                },
                {
                    IntegrationMessageType.ProductionProjectImportResponse.Id,
                    data => _serializer.DeserializeMessage<ProductionProjectImportResponse>(data)
                },
                {
                    IntegrationMessageType.ItemsModifiedNotification.Id,
                    data => _serializer.DeserializeMessage<ItemsModifiedNotification>(data)
                },
                {
                   IntegrationMessageType.UpdateRequestedDeliveryDate.Id,
                   data => _serializer.DeserializeMessage<UpdateRequestedDeliveryDate>(data)
                },
                {
                   IntegrationMessageType.UpdateScheduledDeliveryDate.Id,
                   data => _serializer.DeserializeMessage<UpdateScheduledDeliveryDate>(data)
                },

                {
                   IntegrationMessageType.CommunicationRegistrationInfo.Id,
                   data => _serializer.DeserializeMessage<CommunicationRegistrationInfo>(data)
                },
                {
                   IntegrationMessageType.CommunicationRegistrationRequest.Id,
                   data => _serializer.DeserializeMessage<CommunicationRegistrationRequest>(data)
                },
                {
                   IntegrationMessageType.CommunicationRegistrationConfirmation.Id,
                   data => _serializer.DeserializeMessage<CommunicationRegistrationConfirmation>(data)
                },
                {
                   IntegrationMessageType.GroupCancellationResponse.Id,
                   data => _serializer.DeserializeMessage<GroupCancellationResponse>(data)
                },
                {
                   IntegrationMessageType.GroupProductionInfoRequest.Id,
                   data => _serializer.DeserializeMessage<GroupProductionInfoRequest>(data)
                },
                {
                   IntegrationMessageType.GroupProductionInfoResponse.Id,
                   data => _serializer.DeserializeMessage<GroupProductionInfoResponse>(data)
                },
                {
                   IntegrationMessageType.GroupMilestonesNotification.Id,
                   data => _serializer.DeserializeMessage<GroupMilestonesNotification>(data)
                },
                {
                   IntegrationMessageType.GroupCancellationRequest.Id,
                   data => _serializer.DeserializeMessage<GroupCancellationRequest>(data)
                },
                {
                    IntegrationMessageType.AssemblyDrawingFileImport.Id,
                    data => _serializer.DeserializeMessage<AssemblyDrawingFileImport>(data)
                },
                {
                    IntegrationMessageType.AssemblyDrawingFileRequest.Id,
                    data => _serializer.DeserializeMessage<AssemblyDrawingFileRequest>(data)
                },
                {
                    IntegrationMessageType.AssemblyStationsRequest.Id,
                    data => _serializer.DeserializeMessage<AssemblyStationsRequest>(data)
                },
                {
                    IntegrationMessageType.AssemblyStationsImport.Id,
                    data => _serializer.DeserializeMessage<AssemblyStationsImport>(data)
                },

                                {
                   IntegrationMessageType.CuttingSchemesRequest.Id,
                   data => _serializer.DeserializeMessage<CuttingSchemesRequest>(data)
                },
                                {
                    IntegrationMessageType.CuttingSchemesImport.Id,
                    data => _serializer.DeserializeMessage<CuttingSchemesImport>(data)
                },
                                                {
                   IntegrationMessageType.ProductionMBABatchListRequest.Id,
                   data => _serializer.DeserializeMessage<ProductionMBABatchListRequest>(data)
                },

               {
                    IntegrationMessageType.ProductionMBAJobDataRequest.Id,
                    data => _serializer.DeserializeMessage<ProductionMBAJobDataRequest>(data)
                },
               {
                    IntegrationMessageType.ProductionMBAMilestonesNotification.Id,
                    data => _serializer.DeserializeMessage<ProductionMBAJobMilestonesNotification>(data)
                },
               {
                    IntegrationMessageType.ProductionMBAScheduledDeliveryDateRequest.Id,
                    data => _serializer.DeserializeMessage<ProductionMBAScheduledDeliveryDateRequest>(data)
                },
               {
                    IntegrationMessageType.MBAProductionBatchListResponse.Id,
                    data => _serializer.DeserializeMessage<MBAProductionBatchListResponse>(data)
                },

              {
                    IntegrationMessageType.MBAProductionJobDataImport.Id,
                    data => _serializer.DeserializeMessage<MBAProductionJobDataImport>(data)
              },
              {
                    IntegrationMessageType.MBAProductionScheduledDeliveryDateResponse.Id,
                    data => _serializer.DeserializeMessage<MBAProductionScheduledDeliveryDateResponse>(data)
              }
            };
        }
    }
}
