/*
 * Gives the display name of an EntityTypeMember for a component item: wall-panel items use the
 * application's wall member alias, and other items, or a wall alias that comes back empty, use the
 * enum's localized display resource. Wrong value counts or a second value that isn't an
 * EntityTypeMember give null, and None gives an empty string.
 */
using System;
using System.Globalization;
using LormeNix.EntityTypes;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Converters
{
    public sealed class EntityTypeMemberTypeNameConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 2)
            {
                return null;
            }

            var item = values[0] as ComponentItem;
            var memberType = values[1] as EntityTypeMember?;

            if (!memberType.HasValue)
            {
                return null;
            }
            if (memberType.Value == EntityTypeMember.None)
            {
                return string.Empty;
            }

            string memberTypeName = string.Empty;
            if (item != null && item.Component.IsWallPanel)
            {
                memberTypeName = ApplicationModel.GetWallMemberTypeAlias(ApplicationModel.GetWallMemberType(memberType.Value));
            }

            if(memberTypeName == string.Empty)
            {
                // This resolves to this namespace's EnumToDisplayConverter, which needs the enum
                // type as parameter and reads the resource "EntityTypeMember_" plus the value's
                // name.
                memberTypeName = (string)(new EnumToDisplayConverter().Convert(memberType, targetType, typeof(EntityTypeMember), culture));
            } 

            return memberTypeName;
        }
    }
}
