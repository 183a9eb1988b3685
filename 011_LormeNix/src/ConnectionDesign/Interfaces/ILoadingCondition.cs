/*
 * Describes a named loading condition with settable minimum and maximum wind speed, dead load and
 * live load.
 */
namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface ILoadingCondition
    {
         string Name{ get; set; }
         string Description{ get; set; }

         /// <summary>
         /// The setters are independent of each other, so nothing here keeps each Min at or below
         /// its Max.
         /// </summary>
         float MinWindSpeed{get; set;}
         float MaxWindSpeed{get; set;}
         float MinDeadLoad{get; set;}
         float MaxDeadLoad{get; set;}
         float MinLiveLoad{get; set;}
         float MaxLiveLoad{get; set;}

    }
}
