using System;
using System.Security.Cryptography;
using System.Text;
using LormeNix.Libraries.BusinessEntities;

namespace LormeNix.Libraries.BusinessLogic
{
    /// <summary>
    /// The truss properties that the library stores, one field (TrussLibraryFields row) each.
    /// Name, IsObsolete and LibraryName are the search names of the Label, Obsolete and
    /// TrussLibraryName fields.
    /// </summary>
    public enum PropertyNameType
    {
        Label,
        Name,
        Obsolete,
        IsObsolete,
        TrussLibraryName,
        LibraryName,
        GuidID,
        TrussType,
        Span,
        Spacing,
        Height,
        OverallHeight,
        BuildingCode,
        LoadingStandard,
        ExposureCategory,
        WindSpeed,
        TopChordLiveLoad,
        TopChordDeadLoad,
        BottomChordLiveLoad,
        BottomChordDeadLoad,
        LiveLoadSnow,
        LiveLoadRatio,
        LiveLoadAbsolute,
        LiveLoadDurationFactor,
        TotalLoadRatio,
        LiveLoadTotalAbsolute,
        BearingCount,
        BearingWidths,
        BearingLocations,
        Overhangs,
        ProfilePoints,
        TopChordMaterial,
        BottomChordMaterial,
        WebMaterial,
        LeftTopChordSlope,
        LeftBottomChordSlope,
        LeftHeelHeight,
        RightHeelHeight,
        LeftEndCut,
        RightEndCut,
        IsGirder,
        GableType,
        Ply,
        Comments,
        LastEdit,
        LastUserEdited
    }

    /// <summary>
    /// Maps each <see cref="PropertyNameType"/> to the id of its library field and to the type its
    /// values are stored as. A field's id is made from its property name, so it is the same on every
    /// machine.
    /// </summary>
    public static class ExtensionMethods
    {
        public static Guid GetGuid(this PropertyNameType propertyName)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("TrussLibraryField." + FieldOf(propertyName))));
            }
        }

        /// <summary>The property whose field has the given id; null when no field has it.</summary>
        public static PropertyNameType? GetPropertyNameType(this Guid trussLibraryFieldID)
        {
            foreach (PropertyNameType propertyName in Enum.GetValues(typeof(PropertyNameType)))
            {
                if (propertyName.GetGuid() == trussLibraryFieldID)
                    return FieldOf(propertyName);
            }
            return null;
        }

        public static PropertyTypes GetPropertyType(this PropertyNameType? propertyName)
        {
            switch (FieldOf(propertyName.Value))
            {
                case PropertyNameType.Obsolete:
                case PropertyNameType.IsGirder:
                    return PropertyTypes.Bool;
                case PropertyNameType.GuidID:
                    return PropertyTypes.GUID;
                case PropertyNameType.LoadingStandard:
                case PropertyNameType.ExposureCategory:
                case PropertyNameType.BearingCount:
                case PropertyNameType.LeftEndCut:
                case PropertyNameType.RightEndCut:
                case PropertyNameType.GableType:
                case PropertyNameType.Ply:
                    return PropertyTypes.Integer;
                case PropertyNameType.Span:
                case PropertyNameType.Spacing:
                case PropertyNameType.TopChordLiveLoad:
                case PropertyNameType.TopChordDeadLoad:
                case PropertyNameType.BottomChordLiveLoad:
                case PropertyNameType.BottomChordDeadLoad:
                case PropertyNameType.LiveLoadSnow:
                case PropertyNameType.LiveLoadRatio:
                case PropertyNameType.LiveLoadAbsolute:
                case PropertyNameType.LiveLoadDurationFactor:
                case PropertyNameType.TotalLoadRatio:
                case PropertyNameType.LiveLoadTotalAbsolute:
                    return PropertyTypes.Double;
                case PropertyNameType.Height:
                case PropertyNameType.OverallHeight:
                case PropertyNameType.WindSpeed:
                case PropertyNameType.LeftTopChordSlope:
                case PropertyNameType.LeftBottomChordSlope:
                case PropertyNameType.LeftHeelHeight:
                case PropertyNameType.RightHeelHeight:
                    return PropertyTypes.Single;
                case PropertyNameType.BearingWidths:
                case PropertyNameType.BearingLocations:
                case PropertyNameType.Overhangs:
                case PropertyNameType.ProfilePoints:
                    return PropertyTypes.GenericFloatList;
                case PropertyNameType.LastEdit:
                    return PropertyTypes.DateTime;
                default:
                    return PropertyTypes.String;
            }
        }

        private static PropertyNameType FieldOf(PropertyNameType propertyName)
        {
            switch (propertyName)
            {
                case PropertyNameType.Name:
                    return PropertyNameType.Label;
                case PropertyNameType.IsObsolete:
                    return PropertyNameType.Obsolete;
                case PropertyNameType.LibraryName:
                    return PropertyNameType.TrussLibraryName;
                default:
                    return propertyName;
            }
        }
    }
}
