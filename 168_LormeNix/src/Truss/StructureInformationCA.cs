/*
 * Captures the building-code values a truss was set up with so that two structures can be
 * compared. These are the province, occupancy category, building code, loading standard, ground
 * snow load and a transverse pitch taken from the wind and snow pressure zones. The first
 * constructor reads them from NBCC building-code properties. Those come from the truss design's
 * defaults when a design exists and otherwise from the job's display building-code settings.
 * AreSame checks these values, with small tolerances on the floats, and then defers to the base
 * class comparison.
 */
using LormeNix.Analog.Objects;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.ModeledTruss;
using LormeNix.Truss.Analog.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.Truss
{
    [Serializable]
    public class StructureInformationCA : StructureInformation
    {

        #region Fields

        private ProvinceType _provinceType;
        private OccupancyCategory _occupancyCategory;
        private float _groundSnowLoad;
        private float _transversePitch;
        /// <summary>
        /// True only when the truss reported at least one pressure zone. AreSame uses it to decide
        /// whether transverse pitch takes part in the comparison.
        /// </summary>
        private bool _checkTransversePitch;
        private LormeNix.Engineering.BuildingCode.LoadingStandardType _loadingStandardType;
        private LormeNix.Defaults.BuildingCode _buildingCodeEng;

        #endregion


        #region Constructors

        public StructureInformationCA( IModeledTruss truss )
        {
            BuildingCodePropertiesNBCC buildingCode;
            if( ( truss.TrussDesign ) != null )
            {
                buildingCode = BuildingCodeSettingsMapUtil.CreateBuildingCodeProperties( (IBCBuildingCodeSettings)truss.TrussDesign.Defaults.BuildingCodeSettings ) as BuildingCodePropertiesNBCC;
            }
            else
            {
                var settings = truss.JobSettingsContainer.GetSettings<LormeNix.Engineering.BuildingCode.Display.DisplayBuildingCodeJobSettings>();
                buildingCode = settings.ContainedProperties.BuildingCode as BuildingCodePropertiesNBCC;
            }

            // When the properties are not NBCC, every field keeps its zero or false value. Two
            // such objects then match on these fields and can differ only in the base comparison.
            if( buildingCode == null )
            {
                return;
            }

            _provinceType = buildingCode.ProvinceEnum;
            _occupancyCategory = buildingCode.OccupancyCategory;
            _buildingCodeEng = buildingCode.BuildingCodeEng;
            _loadingStandardType = buildingCode.LoadingStandardType;
            _groundSnowLoad = buildingCode.LoadingStandardProperties.GetGroundSnowLoad();
            IEnumerable<IPressureZoneData> list = truss.WindAndSnowLoadingInfo();
            _checkTransversePitch = ( list != null ) ? list.Any() : false;

            // Holds the largest absolute pitch across all zones. It starts at 0, so with no zones
            // the stored pitch is 0. The result is multiplied by 180/π, so a maximum of 0.5 is
            // stored as about 28.65.
            float maxPitch = 0;
            if( ( list != null ) )
            {
                foreach( var zone in list )
                {
                    if( Math.Abs( zone.PitchInDegrees ) > maxPitch )
                    {
                        maxPitch = Math.Abs( zone.PitchInDegrees );
                    }
                }
            }

            _transversePitch = ( maxPitch * 180.0f / (float)Math.PI );
        }

        /// <summary>
        /// Serialization constructor: SerializationHelper.SetFields fills this object's fields from
        /// the stored values instead of recomputing them from a truss.
        /// </summary>
        public StructureInformationCA( SerializationInfo info, StreamingContext context )
        {
            SerializationHelper.SetFields( this, info, context );
        }

        #endregion


        #region Methods

        public override bool AreSame( StructureInformation structureInfo, bool isDescriptiveTruss )
        {
            StructureInformationCA structureInfoCA = structureInfo as StructureInformationCA;

            if( structureInfoCA == null )
            {
                return false;
            }

            if( _provinceType != structureInfoCA._provinceType )
            {
                return false;
            }

            if( _occupancyCategory != structureInfoCA._occupancyCategory )
            {
                return false;
            }

            if( _buildingCodeEng != structureInfoCA._buildingCodeEng )
            {
                return false;
            }

            if( _loadingStandardType != structureInfoCA._loadingStandardType )
            {
                return false;
            }

            // Snow loads within 0.01 of each other count as equal. For example, 1.204 and 1.21
            // differ by 0.006 and pass.
            if( Math.Abs( _groundSnowLoad - structureInfoCA._groundSnowLoad ) > 0.01f )
            {
                return false;
            }

            // Pitch only matters when both sides have pressure zones; if either side lacks them,
            // any pitch difference is ignored.
            if( _checkTransversePitch && structureInfoCA._checkTransversePitch && Math.Abs( _transversePitch - structureInfoCA._transversePitch ) > 0.01f )
            {
                return false;
            }


            return base.AreSame( structureInfo, isDescriptiveTruss );

        }

        #endregion

    }
}
