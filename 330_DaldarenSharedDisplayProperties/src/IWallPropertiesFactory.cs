using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A maker of one kind of wall's properties; the wall input settings find the kinds by this
    /// type (part 320's wood walls implement it).
    /// </summary>
    public interface IWallPropertiesFactory
    {
        CommonWallProperties NewInstanceProperties();

        /// <summary>A copy of the source when it is of this kind, else new settings.</summary>
        CommonWallProperties NewInstanceProperties(CommonWallProperties source);

        DisplayCommonWallProperties NewInstanceDisplayProperties();

        DisplayCommonWallProperties NewInstanceDisplayProperties(CommonWallProperties source);

        /// <summary>The name of the kind of wall.</summary>
        string WallPropertiesTypeString();

        Type GetDisplayPropertiesType();

        Type GetDisplayPropertiesCollectionType();

        /// <summary>The kind's settings for an imported wall: a load-bearing and a
        /// non-load-bearing variant, built on wallProps.</summary>
        CommonWallProperties[] CreateFromOCM(CommonWallProperties wallProps, Daldaren.DisplayProperties.PropertiesWall ocmProps);

        DisplayWallPropertiesCollection NewInstancePropertiesCollection(WallPropertiesCollection collection);

        /// <summary>The name of the kind's icon.</summary>
        string DefaultIcon { get; }

        /// <summary>The fixed id of the kind, which stored settings refer to.</summary>
        Guid FactoryID { get; }
    }
}
