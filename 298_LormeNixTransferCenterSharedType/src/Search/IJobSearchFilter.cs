/*
 * Enumerations that describe what a job search can target and how, plus the base filter contract:
 * a field name and a negation flag.
 */
using System;

namespace LormeNix.TransferCenter.SharedTypes.Search
{
    public enum SearchableField
    {
        UserId,
        Type,
        Status
    }


    /// <summary>
    /// Each named member is its own bit, so members combine with |; for example Name | Office = 2 |
    /// 16 = 18, and Any is 0 with no bit set.
    /// </summary>
    [Flags]
    public enum SearchableStringField
    {
        Any = 0,
        TrackingNumber = 1 << 0,
        Name = 1 << 1,
        Description = 1 << 2,
        Version = 1 << 3,
        Office = 1 << 4,
        Sender = 1 << 5,
        Company = 1 << 6,
        State = 1 << 7
    }


    public enum SearchableRangedField
    {
        SentDate,
        ComponentCount,
        DownloadCount
    }


    public enum SearchQueryOperation
    {
        And,
        Or
    }


    public enum StringMatchOption
    {
        Exact,
        Contains,
        StartsWith,
        EndsWith
    }


    public interface IJobSearchFilter
    {
        string Field { get; }

        bool Not { get; }
    }
}
