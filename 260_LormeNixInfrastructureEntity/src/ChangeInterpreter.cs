/*
 * Reduces a set of change flags to one outcome: Deleted together with New cancels to NoChange,
 * otherwise Deleted outranks New, New outranks Updated, and a value without Updated is NoChange.
 */
namespace LormeNix.Infrastructure.Entity
{
  public static class ChangeInterpreter
  {
    static bool IsChangeType(Change testChangeType, Change hasChangeType)
    {
      // True only when every bit of hasChangeType is also set in testChangeType.
      return (testChangeType & hasChangeType) == hasChangeType;
    }

    public static Change Perform(Change changeType)
    {
      if (IsChangeType(changeType, Change.Deleted) && IsChangeType(changeType, Change.New))
      {
        return Change.NoChange;
      }

      if (IsChangeType(changeType, Change.Deleted))
      {
        return Change.Deleted;
      }

      if (IsChangeType(changeType, Change.New))
      {
        return Change.New;
      }

      if (!IsChangeType(changeType, Change.Updated))
      {
        return Change.NoChange;
      }

      return Change.Updated;
    }
  }
}
