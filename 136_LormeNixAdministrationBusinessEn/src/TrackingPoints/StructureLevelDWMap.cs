namespace LormeNix.Administration.BusinessEntities.TrackingPoints
{
    /// <summary>
    /// Enumeration with all the points mapping from structure level table in the database with the data warehouse attribute index.
    /// </summary>
    public enum StructureLevelDWMap
    {
        /// <summary>
        /// The date and time the order was dated
        /// </summary>
        DttmOrderDate = 0,
        /// <summary>
        /// The date and time the quote came in
        /// </summary>
        DttmQuoteInDate = 1,
        /// <summary>
        /// The date and time the quote was lost
        /// </summary>
        DttmQuoteLost = 2,
        /// <summary>
        /// The date and time the quote was sent
        /// </summary>
        DttmQuoteSent = 3, 
        /// <summary>
        /// The date and time the structure was completed
        /// </summary>
        DttmDesignCompleted = 4,
        /// <summary>
        /// The date and time the structure was built
        /// </summary>
        DttmBuilt = 5, 
        /// <summary>
        /// The date and time the structure was invoiced
        /// </summary>
        DttmInvoiced = 6,
        /// <summary>
        /// The date and time the structure was delivered
        /// </summary>
        DttmDelivered = 7,
        /// <summary>
        /// The date and time the structure was sent for repair
        /// </summary>
        DttmRepair = 8, 
        /// <summary>
        /// The date and time the structure quote was completed
        /// </summary>
        DttmQuoteCompleted = 9,
        /// <summary>
        /// The date and time the structure quote was released to shop
        /// </summary>
        DttmReleasedToShop = 14,
        /// <summary>
        /// The date and time the structure quote was at the table
        /// </summary>
        DttmAtTable = 15,
        /// <summary>
        /// The date and time the structure quote was at the saw
        /// </summary>
        DttmAtSaw = 16,
        /// <summary>
        /// The date and time the structure quote was cut
        /// </summary>
        DttmCut = 17,
        /// <summary>
        /// The date and time the structure was requested as a quote from UI
        /// </summary>
        DttmReqQuoteDate = 10,
        /// <summary>
        /// The date and time the structure was requested as a production from UI
        /// </summary>
        DttmScheduledProduction = 24,
        /// <summary>
        /// The date and time the structure was requested its deliver from UI
        /// </summary>
        DttmRequestedDelivery = 25,
        /// <summary>
        /// The date and time the structure is due to its design as per details on the schedule from UI
        /// </summary>
        DttmDesignDue = 11,
        /// <summary>
        /// The date and time the structure is due to its delivery as per details on the schedule from UI
        /// </summary>
        DttmDeliveryScheduled = 12,
        /// <summary>
        /// The date and time the structure is due to its quote as per details on the schedule from UI
        /// </summary>
        DttmQuoteDue = 22,
        /// <summary>
        /// The date and time the structure is due to its submittals as per details on the schedule from UI
        /// </summary>
        DttmSubmittalsDue = 23,
        /// <summary>
        /// The date and time the structure is ready for its production as per details on the schedule from UI
        /// </summary>
        DttmProductionReady = 13,
        /// <summary>
        /// The date and time the structure submittals was sent as per details on the schedule from UI
        /// </summary>
        DttmSubmittalsSent = 20,
        /// <summary>
        /// The date and time the structure submittals was approved as per details on the schedule from UI
        /// </summary>
        DttmSubmittalsApproved = 21,
        /// <summary>
        /// The date and time the structure design process was cancelled as per details on the schedule from UI
        /// </summary>
        DttmCancelled = 18,
        /// <summary>
        /// The date and time the structure design process is put on hold as per details on the schedule from UI
        /// </summary>
        DttmOnHold = 19

}
}
