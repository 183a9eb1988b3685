/*
 * Defines the catalogue of integration message kinds, each a fixed Guid with a readable name, held
 * as static readonly instances that cannot be added to from outside because the constructor is
 * private. A receiver turns the Guid it gets into one of these values with Parse, which hands back
 * the shared instance or null. Equals, GetHashCode and the two operators all rest on Id, so values
 * from Parse and the static fields compare equal and hash alike. Adding a message kind takes both
 * a new field and a matching line in Parse.
 */
using System;

namespace LormeNix.IntegrationMessaging.Messages
{
    /// <summary>
    /// Integration Message Type Guids are not meant for end user consumption.
    /// </summary>
    public sealed class IntegrationMessageType : IIntegrationType
    {
        // In case we ever need a mapping from guid or name to type without reflection.
        private IntegrationMessageType(Guid id, string name)
        {
            // Id and Name are only set in this constructor, and their private setters keep outside
            // code from changing a shared instance after creation.
            Id = id;
            Name = name;
        }

        /// <summary>
        /// Id is what Parse matches and what equality and hashing use; Name plays no part in
        /// either.
        /// </summary>
        public Guid Id { get; private set; }
        public string Name { get; private set; }

        // Create all the integration message types that can currently be sent

        // Message for creating a work order in production
        public static readonly IntegrationMessageType ProductionStandardImport = new IntegrationMessageType(new Guid("94074370-527a-4fa6-81c5-8d8c4e388d76"), "Production Standard Import");
        /// <summary>
        /// Static readonly fields are initialised in textual order on first use of the type, so
        /// every field is set before Parse reads it.
        /// </summary>
        public static readonly IntegrationMessageType ProductionStandardImportResponse = new IntegrationMessageType(new Guid("433aa9fa-5031-41df-b182-46ed693e2672"), "Production Standard Import Response");
        public static readonly IntegrationMessageType ProductionProjectImport = new IntegrationMessageType(new Guid("296ac666-95d2-4e76-b6fc-31a3f27b5b1c"), "Production Project Import");
        public static readonly IntegrationMessageType ProductionProjectImportResponse = new IntegrationMessageType(new Guid("c8cc2094-9db7-4d14-8cf8-a3a1bdb1c0a1"), "Production Project Import Response");
        // Item Modification Notification
        public static readonly IntegrationMessageType ItemsModifiedNotification = new IntegrationMessageType(new Guid("c9849cd6-f2db-43c2-86e6-ba6ab2dea86f"), "Items Modified Notification");
        public static readonly IntegrationMessageType UpdateRequestedDeliveryDate = new IntegrationMessageType(new Guid("e08da3e4-b2c5-4619-922d-916700facc98"), "Update Requested Delivery Date");
        public static readonly IntegrationMessageType UpdateScheduledDeliveryDate = new IntegrationMessageType(new Guid("f6889996-95d7-418b-8a52-8b81300a79e1"), "Update Scheduled Delivery Date");
        public static readonly IntegrationMessageType CommunicationRegistrationInfo = new IntegrationMessageType(new Guid("aced4922-33b0-4694-b03a-0848722176ac"), "Communication Registration Info");
        public static readonly IntegrationMessageType CommunicationRegistrationRequest = new IntegrationMessageType(new Guid("1e942fb8-0238-4c46-8edf-c7fd312e5f1e"), "Communication Registration Request");
        public static readonly IntegrationMessageType CommunicationRegistrationConfirmation = new IntegrationMessageType(new Guid("2bebc8da-b558-445b-be98-55cdc71d8122"), "Communication Registration Confirmation");
        /// <summary>
        /// The Name text is independent of the field identifier; this field carries "Import Orders
        /// Cancelled Notification", so code that shows or looks up by Name should use the string,
        /// not the field name.
        /// </summary>
        public static readonly IntegrationMessageType GroupCancellationResponse = new IntegrationMessageType(new Guid("0116a977-0ebf-4741-9eb9-61873e858c88"), "Import Orders Cancelled Notification");
        public static readonly IntegrationMessageType GroupProductionInfoRequest = new IntegrationMessageType(new Guid("6d509971-65cc-48af-adcd-81e385026b04"), "Group Production Info Request");
        public static readonly IntegrationMessageType GroupProductionInfoResponse = new IntegrationMessageType(new Guid("7d569b67-ad45-4eeb-b289-fd430fe53fcd"), "Group Production Info Response");
        public static readonly IntegrationMessageType GroupMilestonesNotification = new IntegrationMessageType(new Guid("9eebd1c0-ab7c-4934-a46b-fedb9f8c161a"), "Group Milestones Notification");
        public static readonly IntegrationMessageType GroupCancellationRequest = new IntegrationMessageType(new Guid("a31c167c-6bfa-4312-b96e-71f9021adcb0"), "Import Orders Cancellation Request");
        public static readonly IntegrationMessageType AssemblyDrawingFileImport = new IntegrationMessageType(new Guid("3f985249-565c-4dbe-8b5e-db35230b32e2"), "Assembly Drawing Import");
        public static readonly IntegrationMessageType AssemblyDrawingFileRequest = new IntegrationMessageType(new Guid("e2e18d4d-b4a8-4912-8759-303bd5e6fe30"), "Assembly Drawing File Request");
        public static readonly IntegrationMessageType AssemblyStationsRequest = new IntegrationMessageType(new Guid("f99b2b1f-c36b-4e8f-9b18-cdf6a0c0aba6"), "Assembly Stations Request");
        public static readonly IntegrationMessageType AssemblyStationsImport = new IntegrationMessageType(new Guid("e6f0f49e-ac1e-49fa-9fd3-94adad455171"), "Assembly Stations Import");
        public static readonly IntegrationMessageType CuttingSchemesRequest = new IntegrationMessageType(new Guid("bf9a0599-8051-428b-89f1-cd896a7df7e1"), "Cutting Schemes Request");
        public static readonly IntegrationMessageType CuttingSchemesImport = new IntegrationMessageType(new Guid("5b9e3541-ad5a-4feb-b5e1-2fc848da4260"), "Cutting Schemes Import");
        public static readonly IntegrationMessageType ProductionMBABatchListRequest = new IntegrationMessageType(new Guid("ed0a0f94-c42a-4ac7-9dc8-ed0e06273a14"), "Production Requests MBA Batch List");
        public static readonly IntegrationMessageType MBAProductionBatchListResponse = new IntegrationMessageType(new Guid("bf4fed82-f11e-4857-ace1-fbb40619417d"), "MBA Response To Production Batch List Request");
        public static readonly IntegrationMessageType ProductionMBAJobDataRequest = new IntegrationMessageType(new Guid("d59bd203-0839-4c8b-8428-5709acc20227"), "Production Requests MBA Job Data For Selected Batch List");
        public static readonly IntegrationMessageType MBAProductionJobDataImport = new IntegrationMessageType(new Guid("0fa2c313-c872-4954-a43b-e1f4cf0ba8be"), "MBA Response To Production Job Data Request");
        public static readonly IntegrationMessageType ProductionMBAMilestonesNotification = new IntegrationMessageType(new Guid("ddb80998-3cc5-4d1c-beac-175d094a0ac9"), "MBA Job Group Milestones Notification");
        public static readonly IntegrationMessageType ProductionMBAScheduledDeliveryDateRequest = new IntegrationMessageType(new Guid("db82f45b-7bbb-4a10-a32b-660da1c3286e"), "Production Requests MBA Scheduled Delivery Date");
        public static readonly IntegrationMessageType MBAProductionScheduledDeliveryDateResponse = new IntegrationMessageType(new Guid("8c0b0b35-304f-44af-847d-a3057cb3f9e8"), "MBA Response to Production Request for Scheduled Delivery Date");

        /// <summary>
        /// Tests the id against each of the 28 fields one after another and stops at the first
        /// match; for example, Parse(ProductionProjectImport.Id) fails the first two checks and
        /// returns the field at the third.
        /// </summary>
        public static IntegrationMessageType Parse(Guid id)
        {
            if (ProductionStandardImport.Id == id) { return ProductionStandardImport; }
            if (ProductionStandardImportResponse.Id == id) { return ProductionStandardImportResponse; }
            if (ProductionProjectImport.Id == id) { return ProductionProjectImport; }
            if (ProductionProjectImportResponse.Id == id) { return ProductionProjectImportResponse; }
            if (ItemsModifiedNotification.Id == id) { return ItemsModifiedNotification; }
            // These two checks run in the opposite order to the field declarations, which has no
            // effect because every field's Guid is distinct, so at most one check can match.
            if (UpdateScheduledDeliveryDate.Id == id) { return UpdateScheduledDeliveryDate; }
            if (UpdateRequestedDeliveryDate.Id == id) { return UpdateRequestedDeliveryDate; }
            if (CommunicationRegistrationInfo.Id == id) { return CommunicationRegistrationInfo; }
            if (CommunicationRegistrationRequest.Id == id) { return CommunicationRegistrationRequest; }
            if (CommunicationRegistrationConfirmation.Id == id) { return CommunicationRegistrationConfirmation; }
            if (GroupCancellationResponse.Id == id) { return GroupCancellationResponse; }
            if (GroupProductionInfoRequest.Id == id) { return GroupProductionInfoRequest; }
            if (GroupProductionInfoResponse.Id == id) { return GroupProductionInfoResponse; }
            if (GroupMilestonesNotification.Id == id) { return GroupMilestonesNotification; }
            if (GroupCancellationRequest.Id == id) { return GroupCancellationRequest; }
            if (AssemblyDrawingFileImport.Id == id) { return AssemblyDrawingFileImport; }
            if (AssemblyDrawingFileRequest.Id == id) { return AssemblyDrawingFileRequest; }
            if (AssemblyStationsRequest.Id == id) { return AssemblyStationsRequest; }
            if (AssemblyStationsImport.Id == id) { return AssemblyStationsImport; }
            if (CuttingSchemesRequest.Id == id) { return CuttingSchemesRequest; }
            if (CuttingSchemesImport.Id == id) { return CuttingSchemesImport; }
            if (ProductionMBABatchListRequest.Id == id) { return ProductionMBABatchListRequest; }
            if (MBAProductionBatchListResponse.Id == id) { return MBAProductionBatchListResponse; }
            if (ProductionMBAJobDataRequest.Id == id) { return ProductionMBAJobDataRequest; }
            if (MBAProductionJobDataImport.Id == id) { return MBAProductionJobDataImport; }
            if (ProductionMBAMilestonesNotification.Id == id) { return ProductionMBAMilestonesNotification; }
            if (ProductionMBAScheduledDeliveryDateRequest.Id == id) { return ProductionMBAScheduledDeliveryDateRequest; }
            if (MBAProductionScheduledDeliveryDateResponse.Id == id) { return MBAProductionScheduledDeliveryDateResponse; }
            // Any Guid not listed above lands here, so callers must test for null before reading
            // Id or Name.
            return null;
        }

        /// <summary>
        /// Two instances are equal when their Ids match, whatever their Names; with only the static
        /// fields in existence this reduces to comparing the same objects.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The class is sealed, so the cast matches only this exact type; a null argument or a
            // value of another integration type gives false.
            var item = obj as IntegrationMessageType;
            if (item == null)
            {
                return false;
            }
            return Id.Equals(item.Id);
        }

        /// <summary>
        /// Hashing the Id keeps this consistent with Equals, so equal values land in the same
        /// bucket of a dictionary or set.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public static bool operator ==(IntegrationMessageType lhs, IntegrationMessageType rhs)
        {
            // The null test uses ReferenceEquals because lhs == null inside this operator would
            // call the operator again and recurse until the stack overflows.
            if (ReferenceEquals(lhs, null))
            {
                if (ReferenceEquals(rhs, null)) { return true; }
                return false;
            }
            // When lhs is non-null and rhs is null, Equals returns false through its failed cast,
            // so only two nulls compare equal.
            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Defined as the negation of == so the two operators can never disagree, including when
        /// either side is null.
        /// </summary>
        public static bool operator !=(IntegrationMessageType lhs, IntegrationMessageType rhs)
        {
            return !(lhs == rhs);
        }
    }
}
