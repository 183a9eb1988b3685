/*
 * Finds every consistent way to bind a recognizer's named template lines to the lines of actual
 * job points. GetLineCombos runs the steps in order, and they share the container and permutation
 * fields. FindAutoframePoints clears those fields and builds one point container per group of
 * rule-linked point references. FindJobPoints attaches to each container the job points whose line
 * types cover it and has each generate its own permutations. GenerateLinePermutations then joins
 * the containers level by level, and each joined permutation is flattened into a collection of its
 * distinct lines.
 */
using System.Collections;
using System.Collections.Generic;
using Daldaren.Autoframe;
using Daldaren.Entity;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.EntityManager
{
  internal class AutoframeLinePermutations
  {
    private RoofscapeRecognizer roofscapeRecognizer;
    private List<AccumulatedLinePermutation> linePermutations = new List<AccumulatedLinePermutation>();
    private List<AutoframePointContainer> autoframePointContainerList = new List<AutoframePointContainer>();

    public List<AccumulatedLinePermutation> LinePermutations => linePermutations;

    public AutoframeLinePermutations()
    {
    }

    public AutoframeLinePermutations(RoofscapeRecognizer rr)
    {
      roofscapeRecognizer = rr;
    }

    /// <summary>
    /// The result of FindJobPoints is not checked. A container with no matching job point makes the
    /// join produce nothing at its level, so the returned list is then empty, as it is when no
    /// containers were found.
    /// </summary>
    public ArrayList GetLineCombos(PointContainerCollection jobPoints)
    {
      FindAutoframePoints();
      FindJobPoints(jobPoints);
      GenerateLinePermutations();
      ArrayList lineCombos = new ArrayList();
      foreach (AccumulatedLinePermutation linePermutation in linePermutations)
      {
        TrussSetGeometricLineCollection setGeometricLineCollection = new TrussSetGeometricLineCollection();
        foreach (DictionaryEntry dictionaryEntry in (Hashtable)linePermutation)
          setGeometricLineCollection.AddUnique((TrussSetGeometricLine)dictionaryEntry.Value);
        lineCombos.Add((object)setGeometricLineCollection);
      }
      return lineCombos;
    }

    public void GenerateLinePermutations()
    {
      if (roofscapeRecognizer == null)
        return;
      // num is only a flag, 1 when any container exists, so the join always starts at container 0.
      int num = autoframePointContainerList.Count != 0 ? 1 : 0;
      if (num == 0)
        return;
      linePermutations.Clear();
      int levelIndex = num - 1;
      foreach (AutoframeJobPoint uamJobPoint in autoframePointContainerList[levelIndex].AutoframeJobPoints)
      {
        foreach (AccumulatedLinePermutation linePermutation in uamJobPoint.LinePermutations)
        {
          // The job point's own permutation objects are tagged and put in the list directly,
          // without being copied.
          linePermutation.JobPoints.Add(uamJobPoint.Point);
          linePermutations.Add(linePermutation);
        }
      }
      GeneratePermutations(levelIndex + 1, ref linePermutations);
    }

    /// <summary>
    /// Joins the level's candidate permutations onto each current one, then recurses to the next
    /// level; it stops past the last container or once no permutations are left.
    /// </summary>
    private void GeneratePermutations(int levelIndex, ref List<AccumulatedLinePermutation> currentPermutations)
    {
      if (levelIndex >= autoframePointContainerList.Count || currentPermutations.Count == 0)
        return;
      AutoframePointContainer autoframePointContainer = autoframePointContainerList[levelIndex];
      List<AccumulatedLinePermutation> accumulatedLinePermutationList1 = new List<AccumulatedLinePermutation>();
      foreach (AutoframeJobPoint uamJobPoint in autoframePointContainer.AutoframeJobPoints)
      {
        foreach (AccumulatedLinePermutation linePermutation in uamJobPoint.LinePermutations)
        {
          linePermutation.JobPoints.Add(uamJobPoint.Point);
          accumulatedLinePermutationList1.Add(linePermutation);
        }
      }
      List<AccumulatedLinePermutation> accumulatedLinePermutationList2 = new List<AccumulatedLinePermutation>();
      foreach (AccumulatedLinePermutation currentPermutation in currentPermutations)
      {
        foreach (AccumulatedLinePermutation uamLinePermutation in accumulatedLinePermutationList1)
        {
          // A candidate is compatible when every current binding is either repeated exactly by the
          // candidate, or has a name absent from the candidate and a line unused there; values
          // compare by reference. Example: current {a→L1} accepts {a→L1, b→L2} but rejects {a→L2}
          // and {b→L1}. This guarantees the merge below never rebinds a name or reuses a line, so
          // its Add calls cannot throw.
          bool flag = true;
          foreach (DictionaryEntry dictionaryEntry in currentPermutation)
          {
            if (uamLinePermutation.ContainsKey(dictionaryEntry.Key))
            {
              if (dictionaryEntry.Value != uamLinePermutation[dictionaryEntry.Key])
                flag = false;
            }
            else if (uamLinePermutation.LinesUsed.ContainsKey(dictionaryEntry.Value))
            {
              flag = false;
              break;
            }
            if (!flag)
              break;
          }
          if (flag)
          {
            // The candidate must also connect: some line at one of the current permutation's job
            // points must appear among the lines of the candidate's first job point.
            bool foundIntersectionPoint = false;
            foreach (PointContainer jobPoint1 in currentPermutation.JobPoints)
            {
              TrussSetGeometricLineCollection lines = jobPoint1.Lines;
              foreach (TrussSetGeometricLine jobPoint2 in (CollectionBase)uamLinePermutation.JobPoints[0].Lines)
              {
                if (lines.Contains(jobPoint2))
                {
                  foundIntersectionPoint = true;
                  break;
                }
              }
              if (foundIntersectionPoint)
                break;
            }
            if (foundIntersectionPoint)
            {
              AccumulatedLinePermutation accumulatedLinePermutation = new AccumulatedLinePermutation(currentPermutation);
              foreach (DictionaryEntry dictionaryEntry in uamLinePermutation)
              {
                if (!accumulatedLinePermutation.ContainsKey(dictionaryEntry.Key))
                  accumulatedLinePermutation.Add(dictionaryEntry.Key, dictionaryEntry.Value);
              }
              // The candidate's first job point is the job point that generated it.
              accumulatedLinePermutation.JobPoints.Add(uamLinePermutation.JobPoints[0]);
              accumulatedLinePermutationList2.Add(accumulatedLinePermutation);
            }
          }
        }
      }
      currentPermutations = accumulatedLinePermutationList2;
      GeneratePermutations(levelIndex + 1, ref currentPermutations);
    }

    private void GetPointContainers()
    {
      if (roofscapeRecognizer == null)
        return;
      // Rule-derived groups take precedence. Without any, a recognizer with exactly one entity
      // gets a single container for that entity with no rules, and any other recognizer gets no
      // containers.
      ArrayList pointNameList = GetPointNameList();
      if (pointNameList.Count > 0)
      {
        foreach (AutoframePointNames autoframePointNames in pointNameList)
        {
          AutoframePointContainer autoframePointContainer = new AutoframePointContainer(autoframePointNames.Rules);
          PointContainer pointContainer = new PointContainer();
          foreach (string name in (ArrayList)autoframePointNames)
          {
            // A dotted reference such as a.end names an entity before its first dot; the suffix
            // after the dot is not used here.
            int length = name.IndexOf(".");
            if (length > -1)
            {
              string entityName = name.Substring(0, length);
              RoofscapeRecognizerEntity recognizerEntity = roofscapeRecognizer.Entities.Find(entityName);
              if (recognizerEntity != null)
              {
                TrussSetGeometricLine trussSetGeometricLine = new TrussSetGeometricLine(entityName, recognizerEntity.Properties.EntityType, recognizerEntity.Properties.ReuseInAutoframe);
                pointContainer.Lines.Add(trussSetGeometricLine);
              }
            }
            else
            {
              // An undotted reference is a collection variable. Every entity whose lowercase name
              // occurs anywhere in the variable's value text is added, once per name and type.
              CommonVariable commonVariable = roofscapeRecognizer.Variables.Find(name);
              if (commonVariable != null && commonVariable.Properties.Type == VariableType.Collection)
              {
                string lower1 = commonVariable.Properties.ValueText.ToLower();
                foreach (RoofscapeRecognizerEntity recognizerEntity in (CollectionBase)roofscapeRecognizer.Entities)
                {
                  string lower2 = recognizerEntity.Properties.Name.ToLower();
                  if (lower1.Contains(lower2))
                  {
                    bool flag = false;
                    foreach (TrussSetGeometricLine trussSetGeometricLine in (CollectionBase)pointContainer.Lines)
                    {
                      if (((TrussSetGeometricEntity)trussSetGeometricLine).Name.ToLower() == lower2 && (int)trussSetGeometricLine.LineType == (int)recognizerEntity.Properties.EntityType)
                      {
                        flag = true;
                        break;
                      }
                    }
                    if (!flag)
                    {
                      TrussSetGeometricLine trussSetGeometricLine = new TrussSetGeometricLine(lower2, recognizerEntity.Properties.EntityType, recognizerEntity.Properties.ReuseInAutoframe);
                      pointContainer.Lines.Add(trussSetGeometricLine);
                    }
                  }
                }
              }
            }
          }
          autoframePointContainer.AutoframePoint = pointContainer;
          autoframePointContainerList.Add(autoframePointContainer);
        }
      }
      else
      {
        if (roofscapeRecognizer.Entities.Count != 1)
          return;
        PointContainer pointContainer = new PointContainer();
        RoofscapeRecognizerEntity entity = roofscapeRecognizer.Entities[0];
        if (entity != null)
        {
          TrussSetGeometricLine trussSetGeometricLine = new TrussSetGeometricLine(entity.Properties.Name, entity.Properties.EntityType, entity.Properties.ReuseInAutoframe);
          pointContainer.Lines.Add(trussSetGeometricLine);
          AutoframePointContainer autoframePointContainer = new AutoframePointContainer();
          autoframePointContainer.AutoframePoint = pointContainer;
          autoframePointContainerList.Add(autoframePointContainer);
        }
      }
    }

    /// <summary>
    /// Turns each rule containing '=' into its point references and merges rules that share a
    /// reference into groups.
    /// </summary>
    private ArrayList GetPointNameList()
    {
      ArrayList pointNameList1 = new ArrayList();
      foreach (CommonRule rule in (CollectionBase)roofscapeRecognizer.Rules)
      {
        ArrayList pointNameList2 = new ArrayList();
        string lower = rule.Properties.Text.ToLower();
        if (lower.IndexOf("=") > -1)
        {
          foreach (RoofscapeRecognizerEntity recognizerEntity in (CollectionBase)roofscapeRecognizer.Entities)
          {
            // Only the first occurrence of "name." is examined. The suffixes end, start and
            // eitherpoint yield a reference such as a.end, while length or any other suffix yields
            // none. References are collected in entity order and then variable order, not in text
            // order.
            string str = recognizerEntity.Properties.Name.ToLower() + ".";
            int length = str.Length;
            string s = "";
            int num = lower.IndexOf(str);
            if (num > -1)
            {
              // The text after "name." is compared by prefix, so a short suffix simply matches nothing.
              string rest = lower.Substring(num + length);
              if (rest.StartsWith("end", System.StringComparison.Ordinal))
                s = str + "end";
              else if (rest.StartsWith("start", System.StringComparison.Ordinal))
                s = str + "start";
              else if (!rest.StartsWith("length", System.StringComparison.Ordinal) && rest.StartsWith("eitherpoint", System.StringComparison.Ordinal))
                s = str + "eitherpoint";
              if (s.Length > 0)
                pointNameList2.Add((object)s);
            }
          }
          foreach (CommonVariable variable in (CollectionBase)roofscapeRecognizer.Variables)
          {
            if (variable.Properties.Type == VariableType.Collection)
            {
              string lower1 = variable.Properties.Name.ToLower();
              if (lower1.Length > 0 && lower.IndexOf(lower1) > -1)
                pointNameList2.Add((object)lower1);
            }
          }
        }
        // Only rules with exactly two references link points. Example: a.end = b.start makes the
        // group [a.end, b.start]; a later b.start = c.end finds b.start there and adds c.end and
        // the rule to that group instead of starting a new one.
        if (pointNameList2.Count == 2)
        {
          bool flag = false;
          foreach (AutoframePointNames autoframePointNames in pointNameList1)
          {
            foreach (string str in (ArrayList)autoframePointNames)
            {
              // References containing eitherpoint never link groups, so a rule joins an existing
              // group only through an end, start or variable reference.
              if (str.IndexOf("eitherpoint") < 0)
              {
                if (str == (string)pointNameList2[0])
                {
                  flag = true;
                  if (!autoframePointNames.Contains(pointNameList2[1]))
                  {
                    autoframePointNames.Add(pointNameList2[1]);
                    autoframePointNames.Rules.Add(rule);
                    // Breaking right after Add is required, because enumerating an ArrayList
                    // further after changing it throws InvalidOperationException. The outer loop
                    // still goes on, so one rule may extend several groups.
                    break;
                  }
                }
                if (str == (string)pointNameList2[1])
                {
                  flag = true;
                  if (!autoframePointNames.Contains(pointNameList2[0]))
                  {
                    autoframePointNames.Add(pointNameList2[0]);
                    autoframePointNames.Rules.Add(rule);
                    break;
                  }
                }
              }
            }
          }
          if (!flag)
          {
            AutoframePointNames autoframePointNames = new AutoframePointNames();
            autoframePointNames.Rules.Add(rule);
            autoframePointNames.Add(pointNameList2[0]);
            autoframePointNames.Add(pointNameList2[1]);
            pointNameList1.Add((object)autoframePointNames);
          }
        }
      }
      return pointNameList1;
    }

    /// <summary>
    /// Succeeds when, for each distinct line type in the template point, the job point has at least
    /// as many lines of that type as the template has names of it. Each type's job lines and names
    /// go into one output list. Example: names a and b of type T and c of type U, against three T
    /// lines and one U line, give [T: 3 lines for a, b] and [U: 1 line for c]. On failure the
    /// output is cleared. A template with no lines succeeds with an empty list.
    /// </summary>
    private bool LineTypesAreSubset(
      PointContainer pcToMatch,
      PointContainer pcToCheck,
      out List<AutoframeJobPointTypeLineList> linesMatchingTypes)
    {
      TrussSetGeometricLineCollection setGeometricLineCollection = new TrussSetGeometricLineCollection();
      foreach (TrussSetGeometricLine line in (CollectionBase)pcToCheck.Lines)
        setGeometricLineCollection.Add(line);
      linesMatchingTypes = new List<AutoframeJobPointTypeLineList>();
      if (((CollectionBase)pcToMatch.Lines).Count > 0)
      {
        List<RoofLineType> roofLineTypeList = new List<RoofLineType>();
        foreach (TrussSetGeometricLine jobPoint in (CollectionBase)pcToMatch.Lines)
        {
          RoofLineType lineType = jobPoint.LineType;
          if (!roofLineTypeList.Contains(lineType))
          {
            roofLineTypeList.Add(lineType);
            List<string> lineNames = new List<string>();
            foreach (TrussSetGeometricLine trussSetGeometricLine in (CollectionBase)pcToMatch.Lines)
            {
              if (trussSetGeometricLine.LineType == lineType)
                lineNames.Add(((TrussSetGeometricEntity)trussSetGeometricLine).Name);
            }
            AutoframeJobPointTypeLineList other = new AutoframeJobPointTypeLineList(lineType, lineNames);
            foreach (TrussSetGeometricLine trussSetGeometricLine in (CollectionBase)setGeometricLineCollection)
            {
              if (lineType == trussSetGeometricLine.LineType)
                other.Add(trussSetGeometricLine);
            }
            if (((CollectionBase)other).Count == 0 || ((CollectionBase)other).Count < lineNames.Count)
            {
              linesMatchingTypes.Clear();
              return false;
            }
            linesMatchingTypes.Add(other);
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Clearing first keeps a repeated GetLineCombos from mixing in containers or permutations from
    /// an earlier call.
    /// </summary>
    private void FindAutoframePoints()
    {
      autoframePointContainerList.Clear();
      linePermutations.Clear();
      GetPointContainers();
    }

    private bool FindJobPoints(PointContainerCollection jobPoints)
    {
      if (roofscapeRecognizer == null)
        return false;
      foreach (AutoframePointContainer autoframePointContainer in autoframePointContainerList)
      {
        PointContainer autoframePoint = autoframePointContainer.AutoframePoint;
        autoframePointContainer.AutoframeJobPoints.Clear();
        foreach (PointContainer jobPoints1 in (CollectionBase)jobPoints)
        {
          List<AutoframeJobPointTypeLineList> linesMatchingTypes;
          // The line-count test is a quick prefilter before the per-type check.
          if (((CollectionBase)autoframePoint.Lines).Count <= ((CollectionBase)jobPoints1.Lines).Count && LineTypesAreSubset(autoframePoint, jobPoints1, out linesMatchingTypes))
          {
            AutoframeJobPoint jPoint = new AutoframeJobPoint(jobPoints1, linesMatchingTypes);
            autoframePointContainer.AutoframeJobPoints.Add(jPoint);
            jPoint.GenerateLinePermutations();
          }
        }
        // Returns at the first container with no matching job point, leaving every later container
        // without job points.
        if (autoframePointContainer.AutoframeJobPoints.Count == 0)
          return false;
      }
      return true;
    }
  }
}
