/*
 * Keeps two observable lists of lot locations, the true seals and the non seals. Each list is
 * exposed read-only and changed only by clearing and refilling it through its Set method. Clone
 * builds a new SealInfo and fills it through CopyFrom. The equality operators defer to static
 * object.Equals, so both handle null operands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using SharedTypes;

namespace LormeNix.TransferCenter.SharedTypes
{
    public sealed partial class SealInfo : Observable, IEquatable<SealInfo>
    {
        #region Private Fields

        private ObservableCollection<LotLocation> _trueSeals;
        private ObservableCollection<LotLocation> _nonSeals;
       
        #endregion

        #region Public Properties


        /// <summary>
        /// Gets the current true seals.
        /// </summary>
        [DataMember]
        public ObservableCollection<LotLocation> TrueSeals
        {
            get => _trueSeals;
            // Null becomes a new empty collection; the private setter leaves SetTrueSeals as the
            // only public way to change the contents.
            private set => SetObject(ref _trueSeals, value ?? new ObservableCollection<LotLocation>());
        }

        /// <summary>
        /// Sets the true seals.
        /// </summary>
        /// <param name="seals">The seals.</param>
        public void SetTrueSeals(IEnumerable<LotLocation> seals)
        {
            // Items are added by reference, not copied, so each LotLocation object is shared with
            // the source sequence; null entries are kept and a null sequence leaves the list
            // empty.
            _trueSeals.Clear();
            if (seals != null)
            {
                foreach (LotLocation trueSeal in seals)
                {
                    _trueSeals.Add(trueSeal);
                }
            }
        }

        /// <summary>
        /// Gets the non true seals.
        /// </summary>
        [DataMember]
        public ObservableCollection<LotLocation> NonSeals
        {
            get => _nonSeals;
            private set => SetObject(ref _nonSeals, value ?? new ObservableCollection<LotLocation>());
        }

        /// <summary>
        /// Sets the non true seals.
        /// </summary>
        /// <param name="seals">The seals.</param>
        public void SetNonSeals(IEnumerable<LotLocation> seals)
        {
            // Same rule as SetTrueSeals: clear, then add the given items by reference.
            _nonSeals.Clear();
            if (seals != null)
            {
                foreach (LotLocation nonTrueSeal in seals)
                {
                    _nonSeals.Add(nonTrueSeal);
                }
            }
        }
        #endregion

        #region From ICloneable

        /// <summary>
        /// Callers receive object and must cast back to SealInfo; the copy goes as deep as CopyFrom
        /// makes it.
        /// </summary>
        public object Clone()
        {
            var newItem = new SealInfo();
            newItem.CopyFrom(this);
            return newItem;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Static object.Equals returns true for two nulls or the same reference and false when
        /// only one side is null, otherwise it calls the virtual Equals(object), so this operator
        /// never calls itself.
        /// </summary>
        public static bool operator ==(SealInfo left, SealInfo right) => Equals(left, right);

        public static bool operator !=(SealInfo left, SealInfo right) => !Equals(left, right);

        #endregion
    }
}
