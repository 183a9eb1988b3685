using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    using ReportEngine = LormeNix.Reporting.ReportEngine.Core;
	/// <summary>
	/// A design wrapper for a <see cref="ReportEngine.PrecalculatedValues"/> collection. 
	/// </summary>
	public class DesignPrecalculatedValues : ObservableFacadeCollection<DesignPrecalculatedValue, ReportEngine.PrecalculatedValue>
	{
		#region Instance fields

		// The RDL object wrapped by this model object.
		private readonly ReportEngine.PrecalculatedValues _rdlPrecalcValues;
		private readonly string _calculationsName;

		#endregion Instance fields
		#region Constructors

		// This is one case where we need to use a Parent property (to gain access to the ExpressionCollection).
		public DesignPrecalculatedValues(BaseDesignItem parent, ReportEngine.PrecalculatedValues rdlPrecalcValues, string calculationsName):
			base("PrecalculatedValues", parent, rdlPrecalcValues.Values)
		{
			_rdlPrecalcValues = rdlPrecalcValues;
			_calculationsName = calculationsName;
			// Items wrapped from the existing RDL collection are given the calculations name here.
			// Items added later get it in CreateItem or CreatePrecalculatedValue.
			foreach (DesignPrecalculatedValue precalc in this)
			{
				precalc.CalculationsName = _calculationsName;
			}
			InitialiseSummaryMessage(ReportingResourceHelper.GetResourceString("DesignerModel_PrecalculatedValues_None"), 
				ReportingResourceHelper.GetResourceString("DesignerModel_PrecalculatedValues_One"), 
				ReportingResourceHelper.GetResourceString("DesignerModel_PrecalculatedValues_Many"));
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Builds a new RDL value and its wrapper under this collection's parent, with the
		/// calculations name set. This method does not add it to the collection.
		/// </summary>
		internal DesignPrecalculatedValue CreatePrecalculatedValue()
		{
			ReportEngine.PrecalculatedValue rdlValue = new ReportEngine.PrecalculatedValue(DesignParent.Link.OwnerReport, _rdlPrecalcValues, null);
			DesignPrecalculatedValue value = new DesignPrecalculatedValue(DesignParent, rdlValue);
			value.CalculationsName = _calculationsName;
			return value;
		}

		/// <summary>
		/// Used by the base class when a (Core) item has been added to the (Core) collection.
		/// It creates a wrapping 'Design' item.
		/// </summary>
		/// <param name="parent">Parent design item.</param>
		/// <param name="rdlItem">The corresponding 'Core' item wrapped by this instance.</param>
		/// <returns>A 'Design' item.</returns>
		protected internal override DesignPrecalculatedValue CreateItem(
			BaseDesignItem parent, 
			ReportEngine.PrecalculatedValue rdlItem)
		{
			// Items added through the base collection get the same calculations name as the ones
			// wrapped in the constructor.
			return new DesignPrecalculatedValue(parent, rdlItem) {CalculationsName = _calculationsName};
		}

		#endregion Methods
	}
}
