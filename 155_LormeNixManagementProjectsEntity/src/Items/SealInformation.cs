/*
 * Pairs a seal with one of its seal items and exposes their fields together as one read-only view.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
    /// <summary>
    /// Represents the mapping collection of Seal and relative information
    /// </summary>
    public sealed class SealInformation
    {
        private readonly SealModel _seal;
        private readonly SealItemModel _sealItem;

        public SealInformation(SealModel seal, SealItemModel sealItem)
        {
            // Both arguments are required, so the properties below can read them without null
            // checks; each property reads the current model value on every access.
            _seal = seal ?? throw new ArgumentNullException(nameof(seal));
            _sealItem = sealItem ?? throw new ArgumentNullException(nameof(sealItem));
        }

        public string ReferenceNumber => _sealItem.ReferenceNumber;
        public Guid SentByUserId => _seal.SentByUserId;
        public DateTime SentDate => _seal.SentDate;
        public string Status => _seal.Status;
        public string TrackingNumber => _seal.TrackingNumber;
    }
}
