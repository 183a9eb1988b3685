/*
 * Sends throttled progress reports and checks for cancellation during an iterative comparison. The
 * caller calls StartIteration, then IterationStep as candidates shrink, then EndIteration with
 * that iteration's best cost and mapping. Peek may be called from another thread to ask that the
 * next report carry a ComparisonResult built from the latest best mapping.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace LormeNix.Reporting.DesignerModel.ComparisonEngine
{
  public class ComparisonProgressReporter
  {
    private const int _stepSizeFactor = 20;
    private readonly CancellationToken _cancellationToken;
    private readonly IProgress<ComparisonProgressReport> _progressReporter;
    private readonly DateTime _startTime;
    private double _bestCost;
    private List<Edge> _bestMapping;
    private int _receivedPeekRequest;

    private bool _performCheck;
    private int _iteration;
    private int _initialCandidates;
    private int _stepSize;
    private int _nextStep;

    /// <summary>
    /// Progress&lt;T&gt; posts the action to the SynchronizationContext it captures at
    /// construction, if there is one.
    /// </summary>
    public ComparisonProgressReporter(CancellationTokenSource tokenSource, Action<ComparisonProgressReport> reportProgressAction)
    {
      _startTime = DateTime.Now;
      // Stays positive infinity until the first EndIteration, so earlier reports carry that value.
      _bestCost = double.PositiveInfinity;
      _cancellationToken = tokenSource.Token;
      _progressReporter = new Progress<ComparisonProgressReport>(reportProgressAction);
    }

    public CancellationToken CancellationToken
    {
      get { return _cancellationToken; }
    }

    public DateTime StartTime
    {
      get { return _startTime; }
    }

    public void Peek()
    {
      // Sets the flag atomically; several calls before the next report count as one.
      Interlocked.CompareExchange(ref _receivedPeekRequest, 1, 0);
    }

    internal void StartIteration(int iteration, int initialCandidates)
    {
      CheckIfCancelled();
      _iteration = iteration;
      _initialCandidates = initialCandidates;
      // Reports about every twentieth of the candidates: 1000 candidates give a step of 50, and
      // fewer than 40 give a step of 1.
      _stepSize = Math.Max(1, _initialCandidates / _stepSizeFactor);

      CalculateNextStep(_initialCandidates);
      SendProgressReport(_initialCandidates);
    }

    internal void IterationStep(int remainingCandidates)
    {
      if (_performCheck && remainingCandidates < _nextStep)
      {
        CheckIfCancelled();
        SendProgressReport(remainingCandidates);
        CalculateNextStep(remainingCandidates);
      }
    }

    internal void EndIteration(double bestCost, List<Edge> bestMapping)
    {
      CheckIfCancelled();
      _bestCost = bestCost;
      _bestMapping = bestMapping;
      SendProgressReport(0);
    }

    internal void CheckIfCancelled()
    {
      _cancellationToken.ThrowIfCancellationRequested();
    }

    /// <summary>
    /// Puts the next threshold one step below the given count and stops checking once that
    /// threshold is no longer above the step size. With a step of 5, a report at 94 sets the next
    /// threshold to 89, and a report at 10 or fewer ends the checks for that iteration.
    /// </summary>
    private void CalculateNextStep(int candidates)
    {
      _nextStep = candidates - _stepSize;
      _performCheck = _stepSize < _nextStep;
    }

    private void SendProgressReport(int remainingCandidates)
    {
      ComparisonResult currentOptimum = null;
      // The peek flag is cleared only once a best mapping exists, so a Peek made before the first
      // EndIteration stays pending until then.
      if (_bestMapping != null && Interlocked.CompareExchange(ref _receivedPeekRequest, 0, 1) == 1)
      {
        currentOptimum = new ComparisonResult(false, _bestCost, _bestMapping, _startTime);
      }
      _progressReporter.Report(new ComparisonProgressReport(_iteration, remainingCandidates, _initialCandidates, _bestCost, currentOptimum));
    }
  }
}
