/*
 * Builds the floor-truss flavour of descriptive supporter properties. It reports the Floor detail
 * factory type and creates the initial interior-condition display properties from the level's
 * floor container settings and the caller's parameters.
 */
namespace Daldaren.Shared.DisplayProperties
{
   public class DisplayDescriptiveFloorTrussPropertiesFactory : DisplayDescriptiveSupporterPropertiesFactory
   {
      public override DetailFactoryType GetDetailFactoryType()
      {
         return DetailFactoryType.Floor;
      }

      public override DisplayDescriptiveSupporterProperties GetInitialProperties(DescriptiveSupporterPropertiesParams propertiesParams)
      {
         DescriptiveSupporterProperties properties = new DescriptiveSupporterProperties();
         // The same IncludeBearingOption flag sets AllowBearing here and AllowProfileChangeOptions
         // below, so a caller that disables bearing also limits the detail type picker to two
         // choices.
         properties.AllowBearing = propertiesParams.IncludeBearingOption;   

         // The level's floor container settings supply both the truss framing defaults for the
         // four detail records and the facility accessor that the result and its nested detail
         // properties receive.
         DisplayFloorContainerProperties floorContainerProperties = propertiesParams.Level.GetSettings<DisplayFloorContainerProperties>();
         DisplayFloorInteriorConditionProperties result = new DisplayFloorInteriorConditionProperties(properties, floorContainerProperties.TrussFramingProps, propertiesParams.Span);
         result.RecursivelySetFacilityAccessor(floorContainerProperties.FacilityAccessor);
         result.AllowProfileChangeOptions = propertiesParams.IncludeBearingOption;
         result.VerticalOnly = propertiesParams.VerticalOnly;
         return result;
      }
   }
}
