/*
 * Abstract base for engine commands that report on one plated connection in a modeled truss;
 * subclasses supply the availability check and the run step.
 */
using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
  public abstract class PlateAnalysisReportCommand : TrussDesignEngineCommand
  {
    /// <summary>
    /// Sealed, so every subclass reports the same PlateAnalysisReport identifier.
    /// </summary>
    public sealed override TrussDesignEngineCommandIdentifier CommandID
    {
      get
      {
        return TrussDesignEngineCommandIdentifier.PlateAnalysisReport;
      }
    }

    protected PlateAnalysisReportCommand()
    {
    }

    public abstract bool CanExecute(IModeledTrussFrame modeledTruss, IPlatedConnection plate);

    public abstract bool Execute(IModeledTrussFrame modeledTruss, IPlatedConnection plate);
  }
}
