using System;
using System.Runtime.Serialization;

namespace SharedTypes
{
    /// <summary>
    /// One lot of a job's seal lists (true seals and non-seals).
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class LotLocation
    {
    }
}
