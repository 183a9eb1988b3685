/*
 * Declares an enum-backed property whose values come from AngleAndStrapGroupType and are stored
 * under the field name ConnectorGroup.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.ModelAccess;

/// <summary>
/// A property type representing an enum for Angle and Strap Group.
/// </summary>
public sealed class AngleAndStrapGroupPropertyType : EnumPropertyType
{
    private static readonly Guid _id = new Guid("A2990BF1-54EF-41E5-91B2-8BCA1AB7D0FA");

    public override Guid PropertyTypeID => _id;
    /// <summary>
    /// The stored field name is ConnectorGroup, not the class name.
    /// </summary>
    public override string FieldName => "ConnectorGroup";
    public override string DisplayName => "LormeNixProperty_ConnectorGroup";
    public override string FormulaDisplayName => "LormeNixProperty_AngleAndStrapGroupEnum";
    /// <summary>
    /// The string holds one {0} composite-format slot, so anyone formatting it must supply one
    /// argument.
    /// </summary>
    public override string PropertyValueResString => "AngleAndStrapGroupEnum_{0}";
    public override Type EnumForm => typeof(AngleAndStrapGroupType);
}
