using Daldaren.ServiceInterfaces.FloorSystems;
using Daldaren.Shared;
using System;
using System.Collections.Generic;

namespace FloorSystems.FEMFloorSystems
{
    /// <summary>
    /// Builds a dictionary of decking material ratings at various framing spacings 
    /// </summary>
    internal class DeckingRatings
    {
        /// <summary>
        /// Keyed by on-center spacing in inches, as stored by LoadRating. Float keys mean an exact
        /// lookup only hits identical values, hence the tolerance scan in the lookups.
        /// </summary>
        Dictionary<float, List<FEMResultRecommendation>> ratings;

        /// <summary>
        /// Returns the decking recommendations for the framing spacing
        /// </summary>
        /// <param name="framingSpacing"> Desired O.C. spacing framing spacing</param>
        /// <remarks> This method looks for an exact match, but if not found, looks for the closest O.C spacing that is greater
        /// That decking recommendation is returned if found.  Otherwise an empty list is returned.
        /// </remarks>
        /// <returns> Decking recommendations </returns>
        public List<FEMResultRecommendation> RatingsForSpacing(float framingSpacing)
        {
            List<FEMResultRecommendation> recs;
            // look for direct match
            if (ratings.TryGetValue(framingSpacing, out recs))
            {
                return recs;
            }
            //look for one that is close
            foreach (var key in ratings.Keys)
            {
                if(Math.Abs(key - framingSpacing)  < Units.ToleranceDistance)
                {
                    return ratings[key];
                }
            }
            //otherwise return the next greater value
            float? nextGreater = null;
            foreach (var key in ratings.Keys)
            {
                if (key > framingSpacing && (nextGreater == null || key < nextGreater))
                {
                    nextGreater = key;
                }
            }
            if (nextGreater.HasValue)
            {
                return ratings[nextGreater.Value];
            }
            // Reached when no key is close to or larger than the requested spacing, including when
            // nothing has been loaded.
            return new List<FEMResultRecommendation>();
        }

        /// <summary>
        /// Returns the bucket of the decking material with this ID at the matched spacing, chosen
        /// the same way as in RatingsForSpacing. Returns -3 when no spacing matches, and also when
        /// the spacing matches but the material is absent there.
        /// </summary>
        public int MaterialRatingAtSpacing(float framingSpacing, Guid deckingRecID)
        {
            List<FEMResultRecommendation> recs;
            if (ratings.TryGetValue(framingSpacing, out recs))
            {
                return MatchOnMaterial(deckingRecID, recs);
            }
            //look for one that is close
            foreach (var key in ratings.Keys)
            {
                if (Math.Abs(key - framingSpacing) < Units.ToleranceDistance)
                {
                    return MatchOnMaterial(deckingRecID, ratings[key]);
                }
            }
            //otherwise return the next greater value
            float? nextGreater = null;
            foreach (var key in ratings.Keys)
            {
                if (key > framingSpacing && (nextGreater == null || key < nextGreater))
                {
                    nextGreater = key;
                }
            }
            if (nextGreater.HasValue)
            {
                return MatchOnMaterial(deckingRecID, ratings[nextGreater.Value]);
            }
            return -3;
        }

        /// <summary>
        /// The first recommendation with a matching material ID wins; any later duplicates are
        /// ignored.
        /// </summary>
        private static int MatchOnMaterial(Guid ID, List<FEMResultRecommendation> recs)
        {
            foreach (var rec in recs)
            {
                if (rec.Material.MaterialDetails.ID == ID)
                {
                    return rec.Bucket;
                }
            }
            return -3;
        }

        public DeckingRatings()
        {
            ratings = new Dictionary<float, List<FEMResultRecommendation>>();
        }

        /// <summary>
        /// Groups recommendations by the material's own on-center spacing in inches. A spacing seen
        /// before gets the recommendation appended, keeping load order within the group.
        /// </summary>
        public void LoadRating(FEMResultRecommendation rec)
        {
            List<FEMResultRecommendation> recs;
            var conversionInches = (float)rec.Material.OnCenterSpacing(LormeNix.Foundation.Units.LengthMeasurementUnit.Inches);
            if (ratings.TryGetValue(conversionInches, out recs))
            {
                recs.Add(rec);
                return;
            }
            recs = new List<FEMResultRecommendation>();
            recs.Add(rec);
            ratings.Add(conversionInches, recs);
        }
    }
}
