/*
 * Serializable pair of text values holding a job description and a job number.
 */
using System;

namespace LormeNix.Engineering.DisplayProperties
{
    [Serializable]
    public struct BasicJobInformation
    {
        public string JobDescription { get; set; }

        public string JobNumber { get; set; }
    }
}
