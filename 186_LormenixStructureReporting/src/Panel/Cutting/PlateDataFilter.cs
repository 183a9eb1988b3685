/*
 * Selects walls and their plate members for the plate cutting report. IsPlate treats four member
 * types as plates (plate, double top, double bottom and multiple top plate), and
 * ComponentDataFilter uses it to leave plates out. AcceptStudsSection always returns false.
 */
using System;
using Daldaren.Entity;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Structure.Reporting.Panel.Cutting
{
    class PlateDataFilter : IDataFilter
    {
        public static bool IsPlate(IEntity entity)
        {
            IWoodWallMember wallMember = entity as IWoodWallMember;
            // Non-wall-member entities fail the null check and are never plates.
            return wallMember != null &&
                (wallMember.Type == MemberType.Plate || wallMember.Type == MemberType.DoubleTopPlate || wallMember.Type == MemberType.DoubleBottomPlate || wallMember.Type == MemberType.MultipleTopPlate);
        }

        public bool Accept(IEntity entity)
        {
            return entity is IWoodWall || IsPlate(entity);
        }

        public bool AcceptStudsSection(IEntity member)
        {
            return false;
        }
    }
}
