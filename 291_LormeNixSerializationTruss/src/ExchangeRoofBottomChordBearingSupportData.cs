/*
 * Wraps a single nullable webbing option for a roof bottom-chord bearing support detail.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeRoofBottomChordBearingSupportData : ITrussDetailData
    {
        public PossibleWebbingOptions? WebbingOption { get; set; }

        public ExchangeRoofBottomChordBearingSupportData()
        {
        }

        /// <summary>
        /// Stores the option as given; a null argument stays null.
        /// </summary>
        public ExchangeRoofBottomChordBearingSupportData(PossibleWebbingOptions? webbingOption)
        {
            WebbingOption = webbingOption;
        }
    }
}
