using System;
using System.Collections.Generic;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.Plates;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Entity;
using LormeNix.Settings;

namespace Daldaren.Entity
{
    /// <summary>
    /// Common Display Methods for a Truss Detail.
    /// </summary>
    public interface ITrussDetailSimulationEntity : IEntity, IDisplayInSimulator, IModeledTrussDetail, ISupportedModes, ITrussProfile
    {
        /// <summary>
        /// Gets the name of the Truss Detail.
        /// This is used on selection UI
        /// </summary>
        /// <value>The name of the detail.</value>
        String DetailName { get; }

        /// <summary>
        /// Gets the image polygons. These polygons are filled with a solid color
        /// instead of the normal transparent color. The color is determined
        /// by what the color of the parent entity is.
        /// </summary>
        /// <returns>List of PolygonN</returns>
        List<PolygonN> GetImagePolygons();

        /// <summary>
        /// Gets or sets the properties of the detail.
        /// </summary>
        /// <value>The properties.</value>
        TrussDetailSimulationProperties Properties { get; set; }

        /// <summary>
        /// Gets or sets a List of Custom Variables (Such as Heel Bird's Mouth Length
        /// or EHNY.
        /// </summary>
        /// <value>The custom variables.</value>
        List<ILineParameterVariable<float>> CustomVariables { get; set; }

        /// <summary>
        /// Gets a List of dimensions information for dimensioning the detail.
        /// </summary>
        /// <returns></returns>
        List<DetailDimensionInformation> GetDimensionInformation();
        
    }
}
