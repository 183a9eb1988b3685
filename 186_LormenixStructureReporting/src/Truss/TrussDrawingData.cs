/*
 * Carries what a truss drawing needs through ITrussCRIDrawingData: the ID of one entity and a job
 * portal, both fixed at construction, alongside constant settings that request the default font
 * size.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using Daldaren.ServiceInterfaces;
using System;

namespace LormeNix.Structure.Reporting.Truss
{
    public class TrussDrawingData : ITrussCRIDrawingData
    {
        #region Private data

        private readonly Guid modelID;
        private readonly IJobPortalEx portal;

        #endregion

        #region Public functions

        public Guid ModelID
        {
            get { return modelID; }
        }

        public IJobPortalEx Portal
        {
            get { return portal; }
        }

        public bool UseDefaultFontSize
        {
            get { return true; }
        }

        /// <summary>
        /// The font sizes and condition number are constant zeros, paired with UseDefaultFontSize
        /// returning true.
        /// </summary>
        public int FontSize
        {
            get { return 0; }
        }

        public int DimensionFontSize
        {
            get { return 0; }
        }

        public int MDSMConditionNumber
        {
            get { return 0; }
        }

        public TrussDrawingData(IEntity ent, IJobPortalEx portal)
        {
            // Only the entity's ID is kept, not the entity itself.
            this.modelID = ent.ID;
            this.portal = portal;
        }

        #endregion
    }
}
