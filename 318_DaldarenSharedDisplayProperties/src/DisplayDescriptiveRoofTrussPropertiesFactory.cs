using System;

using LormeNix.ModeledTruss.DescriptiveTruss;
using LormeNix.TrussBase.Interfaces;
using LormeNix.DisplayProperties;
using static LormeNix.ModeledTruss.IModeledTruss;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// This factory creates interior condition display properties for roof trusses.
    /// </summary>
    public class DisplayDescriptiveRoofTrussPropertiesFactory : DisplayDescriptiveSupporterPropertiesFactory
    {
        /// <summary>
        /// Get the detail factory type for this factory.
        /// </summary>
        /// <returns>this factory's detail factory type.</returns>
        public override DetailFactoryType GetDetailFactoryType()
        {
            return DetailFactoryType.RoofTruss;
        }

        /// <summary>
        /// Returns the initial properties for this properties type
        /// </summary>
        /// <param name="propertiesParams">Required parameters for creating properties object</param>
        /// <returns>The initial properties</returns>
        public override DisplayDescriptiveSupporterProperties GetInitialProperties(DescriptiveSupporterPropertiesParams propertiesParams)
        {
			// Every call creates new empty contained and detail objects, so no two results share
			// state. Only Span is read from propertiesParams.
			return new DisplayRoofInteriorConditionProperties(new DescriptiveSupporterProperties(), new BottomChordBearingSupportDetailProperties(), new BeamPocketDetailProperties(), propertiesParams.Span);
        }
    }
}
