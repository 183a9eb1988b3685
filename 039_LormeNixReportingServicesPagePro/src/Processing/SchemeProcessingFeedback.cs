/*
 * Carries the accumulated error text and highest error severity that PageProcessingPool sends as
 * progress when a delivery finishes without failing.
 */
namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
  public class SchemeProcessingFeedback
  {
    private int _errorMaximumSeverity;
    private string _accumulatedErrors;

    public SchemeProcessingFeedback(string accumulatedErrors, int errorMaxSeverity)
    {
      _errorMaximumSeverity = errorMaxSeverity;
      _accumulatedErrors = accumulatedErrors;
    }

    public string AccumulatedErrors
    {
      get { return _accumulatedErrors; }
    }

    public int ErrorMaximumSeverity
    {
      get { return _errorMaximumSeverity; }
    }
  }
}
