/*
 * Holds a lumber setting made of one common material, a flat flag and a list of members treated as
 * exceptions. Both Copy overloads replace the state and build a fresh exception list, so later
 * adds or removals on either list do not reach the other. The member objects themselves stay
 * shared.
 */
using System.Collections.Generic;
using System.Linq;

using LormeNix.MaterialManagement.BusinessInterfaces;

using BiMember = LormeNix.Pieces.Member;
using BiMaterial = LormeNix.MaterialManagement.BusinessInterfaces.IMaterial;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    public class LumberList
    {
        private IMaterial pCommonMat;
        private bool bFlat;
        private IList<BiMember> mpExceptions;

        public LumberList()
        {
            pCommonMat = null;
            bFlat = false;
            mpExceptions = new List<BiMember>();
        }

        public IMaterial PCommonMat
        {
            get
            {
                return pCommonMat;
            }
            set
            {
                pCommonMat = value;
            }
        }
        public bool BFlat
        {
            get
            {
                return bFlat;
            }
            set
            {
                bFlat = value;
            }
        }
        /// <summary>
        /// Unlike Copy, the setter keeps the caller's list object itself.
        /// </summary>
        public IList<BiMember> MpExceptions
        {
            get
            {
                return mpExceptions;
            }
            set
            {
                mpExceptions = value;
            }
        }

        /// <summary>
        /// A null source, or copying onto itself, leaves everything unchanged.
        /// </summary>
        public void Copy(LumberList from)
        {
            if (from == null || this == from)
            {
                return;
            }
            this.pCommonMat = from.pCommonMat;
            this.bFlat = from.bFlat;
            this.mpExceptions = new List<BiMember>();
            foreach (BiMember m in from.mpExceptions)
            {
                this.mpExceptions.Add(m);
            }
        }
        public void Copy(BiMaterial pMat, bool bFlatFlag, IList<BiMember> lumberException)
        {
            // A null material skips the whole copy, including the flag and the exceptions.
            // Otherwise lumberException must not be null, because the foreach would throw.
            if(pMat == null)
            {
                return;
            }
            this.pCommonMat = pMat;
            this.bFlat = bFlatFlag;
            this.mpExceptions = new List<BiMember>();
            foreach(BiMember m in lumberException)
            {
                this.mpExceptions.Add(m);
            }
        }
    }
}
