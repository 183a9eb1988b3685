using System;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    // What part 088's auto-frame asks of a truss end: whether an entity defines it, whether that is a
    // plane's cut line, and the end made a fixed line where it lies.
    public partial class TrussEnd
    {
        /// <summary>
        /// Whether an entity's line defines the end.
        /// </summary>
        public bool IsValidEntity
        {
            get { return definingEntity != null && definingEntity.IsValidEntity; }
        }

        /// <summary>
        /// Whether the end is defined by a plane's cut line (the segment picked as the plane's cut line,
        /// or of its cut line's mask).
        /// </summary>
        public bool IsDefinedOffPlaneCutLine
        {
            get
            {
                if (!IsValidEntity || !(definingEntity.SelectedEntity is IPlane))
                    return false;
                return Equals(definingEntity.SelectedEntityDetail, LineID.CutLine) ||
                    definingEntity.LocalMask == Types.MaskDetail(null, LineID.CutLine);
            }
        }

        /// <summary>
        /// Makes the end's line a fixed line in space where it now lies (no longer following its entity).
        /// </summary>
        public void MakeAbsolute()
        {
            if (definingEntity != null)
                definingEntity.MakeAbsolute();
        }
    }
}
