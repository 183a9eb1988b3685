/*
 * Takes a serializable copy of a bearing support's webbing option, read once from the source in
 * the constructor and exposed read-only.
 */
using System;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
	[Serializable]
	public class ExchangeRoofBottomChordBearingSupportData : IRoofBottomChordBearingSupportData
	{
		private PossibleWebbingOptions _webbingOption;

		public ExchangeRoofBottomChordBearingSupportData(IRoofBottomChordBearingSupportData from)
		{
			_webbingOption = from.WebbingOption;
		}

		public PossibleWebbingOptions WebbingOption => _webbingOption;
	}
}
