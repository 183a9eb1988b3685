/*
 * The root product contract. It gives identity (Key plus a separate MaterialKey), naming (name,
 * original name, alias, description), an untyped image, a user-defined flag and the material type.
 */
using LormeNix.Materials.Common;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IMaterialProduct 
    {
        MaterialKey Key { get; }
        MaterialKey MaterialKey { get; }
        String Name {get;}
        String Description { get; }
        String OriginalName { get; }
        String Alias { get; }
        Object Image { get; }
        bool IsUserDefined { get; }
        MaterialType MaterialType { get; }
    }
}
