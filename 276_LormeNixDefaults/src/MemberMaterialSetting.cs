/*
 * Holds one member's material settings: a fixity, a default material, a consider list and a flat
 * flag, bound to a fixed member entry. Initialize resets the settings but never the member, and
 * Clone and Copy both keep the member while moving the settings across.
 */
using System;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using EntityTypeMember = LormeNix.EntityTypes.EntityTypeMember;

namespace LormeNix.Defaults
{
    [Serializable]
    public class MemberMaterialSetting : ICloneable
    {
        private Fixity fixity;

        private IMaterial defaultMat;

        private IConsiderList invID;

        private bool _isFlat = false;

        private readonly EntityTypeMember fabItemMember;

        internal MemberMaterialSetting(EntityTypeMember fabMbr)
        {
            Initialize();
            // The member is set after Initialize and Initialize never assigns it, so it keeps this
            // value.
            fabItemMember = fabMbr;
        }

        /// <summary>
        /// Initializes the object.
        /// </summary>
        public virtual void Initialize()
        {
            Fixity = Fixity.Empty;
            DefaultMat = MaterialCategory.NullMaterial;
            InvID = null;
            IsFlat = false;
        }

        public Fixity Fixity
        {
            get => fixity;
            set => fixity = value;
        }

        public IMaterial DefaultMat
        {
            get => defaultMat;
            set => defaultMat = value;
        }

        public IConsiderList InvID
        {
            get => invID;
            set => invID = value;
        }

        public bool IsFlat
        {
            get => _isFlat;
            set => _isFlat = value;
        }

        public EntityTypeMember FabItemMember => fabItemMember;

        /// <summary>
        /// Make a duplicate copy of the current instance of <see cref="MemberMaterialSetting" />.
        /// </summary>
        /// <returns><see cref="MemberMaterialSetting" /> with cloned fields.</returns>
        public virtual object Clone()
        {
            MemberMaterialSetting clone = (MemberMaterialSetting)MemberwiseClone();
            // Gives the clone its own fixity so edits to it don't reach this instance. This needs
            // fixity to be non-null, or the call throws.
            clone.fixity = (Fixity)fixity.Clone();

            return clone;
        }

        /// <summary>
        /// Copy from another <see cref="MemberMaterialSetting" /> instance.
        /// </summary>
        /// <param name="from">Instance to copy from.</param>
        public virtual void Copy(MemberMaterialSetting from)
        {
            if (from == null || object.ReferenceEquals(this, from))
            {
                return;
            }

            // A null source fixity makes this one null. Otherwise the existing fixity, or
            // Fixity.Empty if there is none, is kept and filled in place below.
            Fixity = from.Fixity == null ? null
                : Fixity == null ? Fixity.Empty : Fixity;

            if (Fixity != null)
            {
                Fixity.Copy(from.Fixity);
            }

            // The material and consider list are shared by reference, not copied.
            DefaultMat = from.DefaultMat;
            InvID = from.InvID;
            IsFlat = from.IsFlat;
        }
    }
}
