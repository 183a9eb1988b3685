/*
 * Hashtable from line names to lines that also keys each added line in a used-line set and keeps
 * the job points it was built from; the copy constructor makes shallow copies of both.
 */
using System.Collections;
using System.Collections.Generic;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.EntityManager
{
  internal class AccumulatedLinePermutation : Hashtable
  {
    private List<PointContainer> jobPoints = new List<PointContainer>();
    private Hashtable linesUsed = new Hashtable();

    public List<PointContainer> JobPoints => jobPoints;

    public Hashtable LinesUsed => linesUsed;

    public AccumulatedLinePermutation()
    {
    }

    public AccumulatedLinePermutation(AccumulatedLinePermutation permutation)
      : base(permutation)
    {
      jobPoints.AddRange((IEnumerable<PointContainer>) permutation.jobPoints);
      linesUsed = (Hashtable) permutation.linesUsed.Clone();
    }

    public override void Add(object key, object value)
    {
      base.Add(key, value);
      // Keying the used set by line makes a second Add of an already used line throw, even under
      // another name.
      linesUsed.Add(value, (object) null);
    }
  }
}
