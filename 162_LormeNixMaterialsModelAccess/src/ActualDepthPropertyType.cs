/*
 * Describes the depth property as a real value with a fixed Guid, and its factory methods set the
 * ExternalUnits code the property carries.
 */
using System;

namespace LormeNix.Materials.ModelAccess;

public sealed class ActualDepthPropertyType : RealPropertyType
{
    #region Fields

    public static Guid Id { get; } = new Guid("72730C42-A8B6-40B3-BFEE-BD3CD3898223");

    #endregion

    #region Construction

    public static ActualDepthPropertyType CreateSmall()
    {
        // CreateSmall passes units code 1 and CreateTiny passes 0; Create stores the code
        // unchanged.
        return Create(1);
    }

    public static ActualDepthPropertyType CreateTiny()
    {
        return Create(0);
    }

    public static ActualDepthPropertyType Create(int externalUnits)
    {
        // ExternalUnits is set only after construction, so every factory goes through Create.
        var propertyType = new ActualDepthPropertyType();
        propertyType.ExternalUnits = externalUnits;
        return propertyType;
    }

    #endregion

    #region PropertyType Members

    public override Guid PropertyTypeID => Id;

    public override string FieldName => "Depth";

    public override string DisplayName => "LormeNixProperty_Depth";

    #endregion
}
