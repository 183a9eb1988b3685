/*
 * Declares a real-valued Area property whose fixed Guid is exposed both statically through Id and
 * through PropertyTypeID.
 */
using System;

namespace LormeNix.Materials.ModelAccess;

/// <summary>
/// A property type representing Area.
/// </summary>
public sealed class AreaPropertyType : RealPropertyType
{
    private static readonly Guid _id =
        new Guid("0E322E14-BAEF-46C8-9D9E-43609FE96146");

    public static Guid Id
    {
        get { return _id; }
    }

    public override Guid PropertyTypeID
    {
        get { return _id; }
    }

    public override string FieldName
    {
        get { return "Area"; }
    }

    public override string DisplayName
    {
        get { return "LormeNixProperty_Area"; }
    }

    public static AreaPropertyType Create(bool useSmallUnits)
    {
        // useSmallUnits selects units code 49, and otherwise 50 is used; the chosen code is stored
        // as-is in ExternalUnits.
        int units = useSmallUnits ?
            49 :
            50;

        AreaPropertyType propertyType = new AreaPropertyType();
        propertyType.ExternalUnits = units;
        return propertyType;
    }
}
