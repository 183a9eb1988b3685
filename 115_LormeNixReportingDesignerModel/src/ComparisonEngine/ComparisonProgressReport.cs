/*
 * Holds an immutable snapshot of comparison progress: the iteration number, how many candidates
 * remain out of the initial count, the best cost so far, and an optional current best result.
 */
namespace LormeNix.Reporting.DesignerModel.ComparisonEngine
{
  public class ComparisonProgressReport
  {
    private readonly int _iteration;
    private readonly double _bestCost;
    private readonly int _remainingCandidates;
    private readonly int _initialCandidates;
    private readonly ComparisonResult _currentOptimum;

    public ComparisonProgressReport(int iteration, int remainingCandidates, int initialCandidates,
                                    double bestCost, ComparisonResult currentOptimum)
    {
      _iteration = iteration;
      _bestCost = bestCost;
      _remainingCandidates = remainingCandidates;
      _initialCandidates = initialCandidates;
      _currentOptimum = currentOptimum;
    }

    public int Iteration
    {
      get { return _iteration; }
    }

    public int RemainingCandidates
    {
      get { return _remainingCandidates; }
    }

    public int InitialCandidates
    {
      get { return _initialCandidates; }
    }

    public double BestCost
    {
      get { return _bestCost; }
    }

    public ComparisonResult CurrentOptimum
    {
      get { return _currentOptimum; }
    }

    /// <summary>
    /// A best cost of 0 returns 100. Otherwise the result is iteration + 1 minus the fraction of
    /// candidates still remaining; for example, iteration 2 with 25 of 100 left gives 2.75.
    /// </summary>
    public double GetPercentageCompletion()
    {
      if (_bestCost == 0)
      {
        return 100;
      }

      return _remainingCandidates == 0 ?
             (_iteration + 1) :
             (_iteration + 1) - (double)_remainingCandidates / _initialCandidates;
    }
  }
}
