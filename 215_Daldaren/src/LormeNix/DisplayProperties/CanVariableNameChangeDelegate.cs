/*
 * Delegate deciding whether a line parameter variable may be renamed from oldName to newName.
 */
using LormeNix.ModeledTruss;

namespace LormeNix.DisplayProperties
{
  public delegate bool CanVariableNameChangeDelegate(ILineParameterVariable variable, string oldName, string newName);
}
