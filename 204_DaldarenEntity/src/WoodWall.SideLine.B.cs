using System;

namespace Daldaren.Entity
{
    internal partial class WoodWall
    {
        /// <summary>
        /// The line the wall's primary side is drawn and picked with (a plane cut or ledger taken
        /// from the wall names it): the wall's outline line of its kind, load bearing or not, field
        /// framed or panelized. Its opposite detail names the other side.
        /// </summary>
        public Enum PrimarySideLineDetail
        {
            get
            {
                if (IsLoadBearing)
                {
                    return IsFieldFramed ? WoodWallLineID.LoadBearingWall_Field : WoodWallLineID.LoadBearingWall_Panel;
                }
                return IsFieldFramed ? WoodWallLineID.NonLoadBearingWall_Field : WoodWallLineID.NonLoadBearingWall_Panel;
            }
        }
    }
}
