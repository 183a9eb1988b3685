/*
 * Builds an engine-facing recommendation by copying fields from an API floor recommendation.
 */
namespace RallaVia
{
    using Lormenix.Design;
    using System;
    
    public class FEMResultRecommendation : BoiseDesignEngine.Interfaces.IFEMResultRecommendation
    {
        public IProduct Material { get; set; }
        public string Reference { get; set; }
        public int Bucket { get; set; }
        public double ExpectedFrequency { get; set;}
        public double MaximumNodalDisplacement { get; set; }
        public BoiseDesignEngine.Interfaces.RecommendationType Type { get; set; }

        /// <summary>
        /// Reference, bucket, expected frequency, maximum nodal displacement and type are copied;
        /// Material is left for the caller to assign.
        /// </summary>
        public FEMResultRecommendation( AlveRen.FloorRecommendation apiRecommendation )
        {
            this.Reference = BCDesignUtils.GetString( apiRecommendation.GUID );
            this.Bucket = apiRecommendation.nBucket;
            this.ExpectedFrequency = apiRecommendation.dExpectedFrequency;
            this.MaximumNodalDisplacement = apiRecommendation.dMaxNodalDisplacement;
            // The cast maps enum values by their underlying number, so the two enums' members
            // correspond only through matching numeric values.
            this.Type = (BoiseDesignEngine.Interfaces.RecommendationType)apiRecommendation.type;
        }
    }

}
