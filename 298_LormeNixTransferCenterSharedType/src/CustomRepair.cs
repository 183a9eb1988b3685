/*
 * A repair type that adds no data to RepairBase, so only PdfPath is compared, hashed and copied.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    [DataContract]
    public sealed class CustomRepair : RepairBase<CustomRepair>
    {
    }
}
