/*
 * A truss detail placed on a roof design. It holds a fixed type, width, location and id, plus
 * either display properties or a data provider taken from another detail. The three constructors
 * take these from a TrussDesignDetail's detail, from explicit values, or from another ITrussDetail
 * placed at a new location. DetailDataProvider builds a new provider on each read when display
 * properties are present. Otherwise it returns the stored provider, which the first two
 * constructors leave null.
 */
using System;
using LormeNix.ModeledTruss.Details;
using LormeNix.Geometry;
using Daldaren.Entity;
using LormeNix.Toolbox;


namespace Daldaren.Shared.DisplayProperties
{
    public class RoofDesignDetail : ITrussDetail
    {
        private System.Guid detailID = System.Guid.Empty;
        private ITrussDetailDataProvider detailDataProvider;
        private TrussDetailType detailType;
        private float width;
        private Point2D baseLocation;
        private IDisplayRoofTrussDetailProperty displayProperties;

        /// <summary>
        /// Location comes from the detail itself, and no data provider is stored.
        /// </summary>
        public RoofDesignDetail(TrussDesignDetail initial, IDisplayRoofTrussDetailProperty displayProperties)
        {
            width = initial.Detail.DetailWidth;
            detailID = initial.Detail.DetailID;
            detailType = initial.Detail.DetailType;
            this.displayProperties = displayProperties;
            baseLocation = initial.Detail.Location;
            detailID = initial.Detail.DetailID;
            
        }

        internal RoofDesignDetail(TrussDetailType detailType, float detailWidth, Point2D location, System.Guid id, IDisplayRoofTrussDetailProperty displayProperties)
        {
            this.detailType = detailType;
            width = detailWidth;
            baseLocation = location;
            this.displayProperties = displayProperties;
            detailID = id;
        }

        /// <summary>
        /// Takes type, width, id and provider from initial but the location from the argument.
        /// displayProperties stays null, so DetailDataProvider returns initial's provider.
        /// </summary>
        public RoofDesignDetail(ITrussDetail initial, Point2D location)
        {
            width = initial.DetailWidth;
            detailID = initial.DetailID;
            detailType = initial.DetailType;
            detailDataProvider = initial.DetailDataProvider;
            baseLocation = location;
            detailID = initial.DetailID;
        }

        public ITrussDetailDataProvider DetailDataProvider
        {
            get
            {
                if (displayProperties != null)
                {
                    // Custom details whose contained properties are CustomizableDetailProperties
                    // supply their CustomDetailData under type Custom. Everything else is passed
                    // as ITrussDetailData under the stored type, and the as-cast gives null when
                    // the display properties do not implement it.
                    if (displayProperties is DisplayCustomizableDetailProperties settings &&
                        settings.IsCustomDetail)
                    {
                        if (displayProperties.ContainedDetailProperties is CustomizableDetailProperties customProps)
                            return new TrussDetailDataProvider(TrussDetailType.Custom, customProps.CustomDetailData);
                    }

                    return new TrussDetailDataProvider(detailType, displayProperties as ITrussDetailData);
                }
                return detailDataProvider;
            }
        }

        public TrussDetailType DetailType
        {
            get { return detailType; }
        }

        public float DetailWidth
        {
            get { return width; }
        }
        public Point2D Location
        {
            get { return baseLocation; }
        }

        public Guid DetailID
        {
            get { return detailID; }
        }
    }
}
