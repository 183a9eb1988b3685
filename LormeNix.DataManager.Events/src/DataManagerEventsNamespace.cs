// LormeNix.DataManager.Events, which no part holds: the Data Manager (part 002) imports the namespace and calls none of
// its types; this class only lets the namespace exist.
namespace LormeNix.DataManager.Events
{
    public static class DataManagerEventsNamespace
    {
    }
}
