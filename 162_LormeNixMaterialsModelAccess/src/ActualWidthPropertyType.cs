/*
 * Describes the width property as a real value with a fixed Guid, and its factory methods set the
 * ExternalUnits code the property carries.
 */
using System;

namespace LormeNix.Materials.ModelAccess;

public sealed class ActualWidthPropertyType : RealPropertyType
{
    #region Fields

    public static Guid Id { get; } = new Guid("A7A277FE-39E6-44BA-BB9D-6BF388CFF9E0");

    #endregion

    #region Construction

    public static ActualWidthPropertyType CreateSmall()
    {
        // CreateSmall passes units code 1 and CreateTiny passes 0; Create stores the code
        // unchanged.
        return Create(1);
    }

    public static ActualWidthPropertyType CreateTiny()
    {
        return Create(0);
    }

    public static ActualWidthPropertyType Create(int externalUnits)
    {
        // ExternalUnits is set only after construction, so every factory goes through Create.
        var propertyType = new ActualWidthPropertyType();
        propertyType.ExternalUnits = externalUnits;
        return propertyType;
    }

    #endregion

    #region PropertyType Members

    public override Guid PropertyTypeID => Id;

    public override string FieldName => "Width";

    public override string DisplayName => "LormeNixProperty_Width";

    #endregion
}
