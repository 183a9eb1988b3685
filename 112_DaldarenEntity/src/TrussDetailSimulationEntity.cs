using System;
using System.Collections.Generic;
using Daldaren.Interfaces;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledTruss;

namespace Daldaren.Entity
{
    /// <summary>
    /// A truss detail simulated on a truss designed on its own: the detail's name, its properties
    /// (the truss parameters it is simulated with) and its custom variables. The custom detail's
    /// creator reads the properties as the simulated information and sets the design.
    /// </summary>
    [Serializable]
    public class TrussDetailSimulationEntity : TrussDesignITruss, ITrussDetailSimulationEntity
    {
        public TrussDetailSimulationEntity(string detailName, TrussDetailSimulationProperties properties)
            : base(null)
        {
            DetailName = detailName;
            Properties = properties;
        }

        public string DetailName { get; }

        public override string EntityName => DetailName;

        public override string EntityTypeName => nameof(TrussDetailSimulationEntity);

        public TrussDetailSimulationProperties Properties { get; set; }

        public ICustomDetailSimulatedInformation SimulationDetails => Properties;

        public List<ILineParameterVariable<float>> CustomVariables { get; set; } = new List<ILineParameterVariable<float>>();

        /// <summary>
        /// The simulator view's title: the entity's name.
        /// </summary>
        public string ViewTitle => "{0}";

        /// <summary>
        /// Nothing of a simulated detail is highlighted.
        /// </summary>
        public EntityInfo GetHighlightInfo() => null;

        /// <summary>
        /// The detail has no solid-filled polygons of its own.
        /// </summary>
        public List<Daldaren.Geometry.PolygonN> GetImagePolygons() => new List<Daldaren.Geometry.PolygonN>();

        /// <summary>
        /// The detail gives no dimensions of its own.
        /// </summary>
        public List<DetailDimensionInformation> GetDimensionInformation() => new List<DetailDimensionInformation>();
    }

    /// <summary>
    /// What a truss detail gives for dimensioning it; its callers read none of its members yet.
    /// </summary>
    public class DetailDimensionInformation
    {
    }
}

namespace LormeNix.Plates
{
    /// <summary>
    /// The truss-detail contracts import this namespace and use none of its types; this holder
    /// only makes the namespace exist.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
