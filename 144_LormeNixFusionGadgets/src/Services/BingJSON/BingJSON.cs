using System.Runtime.Serialization;

namespace LormeNix.Fusion.Gadgets.Services.BingJSON
{
    // The map gadget's reading of the Bing Maps REST services' JSON answers (BingMapUC.TryMakeRequest):
    // a response holds resource sets, each holding resources; a resource is a geocoded location or a
    // route, told apart by the answer's "__type" (Name:Namespace), which DataContractJsonSerializer reads.

    /// <summary>An answer of the REST services.</summary>
    [DataContract]
    public class Response
    {
        [DataMember(Name = "statusCode", EmitDefaultValue = false)]
        public int StatusCode { get; set; }

        [DataMember(Name = "resourceSets", EmitDefaultValue = false)]
        public ResourceSet[] ResourceSets { get; set; }
    }

    [DataContract]
    public class ResourceSet
    {
        [DataMember(Name = "estimatedTotal", EmitDefaultValue = false)]
        public long EstimatedTotal { get; set; }

        [DataMember(Name = "resources", EmitDefaultValue = false)]
        public Resource[] Resources { get; set; }
    }

    /// <summary>A resource of an answer.</summary>
    [DataContract(Namespace = Resource.RestNamespace)]
    [KnownType(typeof(Location))]
    [KnownType(typeof(Route))]
    public class Resource
    {
        internal const string RestNamespace = "http://schemas.microsoft.com/search/local/ws/rest/v1";

        [DataMember(Name = "name", EmitDefaultValue = false)]
        public string Name { get; set; }
    }

    /// <summary>A geocoded place: its points (latitude, longitude).</summary>
    [DataContract(Namespace = Resource.RestNamespace)]
    public class Location : Resource
    {
        [DataMember(Name = "geocodePoints", EmitDefaultValue = false)]
        public Point[] GeocodePoints { get; set; }
    }

    /// <summary>A point: Coordinates[0] the latitude, Coordinates[1] the longitude.</summary>
    [DataContract]
    public class Point
    {
        [DataMember(Name = "type", EmitDefaultValue = false)]
        public string Type { get; set; }

        [DataMember(Name = "coordinates", EmitDefaultValue = false)]
        public double[] Coordinates { get; set; }
    }

    /// <summary>A route: its travel distance, in the unit the request asked for.</summary>
    [DataContract(Namespace = Resource.RestNamespace)]
    public class Route : Resource
    {
        [DataMember(Name = "travelDistance", EmitDefaultValue = false)]
        public double TravelDistance { get; set; }
    }
}
