/*
 * One analytics event as queued, written to cache files and serialized into the batch post body;
 * MakeLocalEvent fills a default EventDttm and a blank UserId.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Analytics.Client
{
    public sealed class EventHeaderDto
    {
        public string ApplicationName { get; set; }
        public string EventName { get; set; }
        public string UserId { get; set; }
        public string SessionId { get; set; }
        public string CorrelationId { get; set; }
        public DateTime EventDttm { get; set; }
        public IList<EventDetailDto> Details { get; set; }
    }
}
