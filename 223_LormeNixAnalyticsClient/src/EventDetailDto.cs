/*
 * Name and value pair in an analytics event's Details list.
 */
namespace LormeNix.Analytics.Client
{
    public sealed class EventDetailDto
    {
        public string DetailName { get; set; }
        public string DetailValue { get; set; }
    }
}
