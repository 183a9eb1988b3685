/*
 * Turns a '+'-separated list of construct type names into a combined ConnectedConstructType value.
 * Matching ignores case and surrounding spaces. Only All, OneSolePlate, TwoSolePlate and
 * ThreeSolePlate are recognised.
 */
using LormeNix.ConnectionDesign.Objects;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// HangerCondition utilities
    /// </summary>
    public static class HangerConditionUtilities
    {
        /// <summary>
        /// Returns the ConnectedConstructType from the specified string.
        /// </summary>
        /// <param name="connectedConstructTypeString">The string to extract the information from.</param>
        /// <returns></returns>
        public static ConnectedConstructType GetConnectedConstructType(string connectedConstructTypeString)
        {
            // A null or empty string, or one made only of '+' characters, yields All.
            ConnectedConstructType connectedConstructType = ConnectedConstructType.All;
            if (!string.IsNullOrEmpty(connectedConstructTypeString))
            {
                string[] allTypes = connectedConstructTypeString.Split(new char[] { '+' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (allTypes != null && allTypes.Length > 0)
                {
                    // Once at least one part exists, the result starts from Undefined and each
                    // recognised part is ORed in. An unrecognised name such as "foo" contributes
                    // nothing, so the result stays Undefined.
                    connectedConstructType = ConnectedConstructType.Undefined;

                    foreach (string type in allTypes)
                    {
                        // Each part is trimmed and upper-cased and compared with the upper-cased
                        // enum names. " oneSolePlate + TwoSolePlate" therefore combines Undefined
                        // with OneSolePlate and TwoSolePlate.
                        string connectedConstructTypeSingleString = type.Trim().ToUpper();
                        if (!string.IsNullOrEmpty(connectedConstructTypeSingleString))
                        {
                            if (connectedConstructTypeSingleString == ConnectedConstructType.All.ToString().ToUpper())
                            {
                                connectedConstructType |= ConnectedConstructType.All;
                            }
                            else if (connectedConstructTypeSingleString == ConnectedConstructType.OneSolePlate.ToString().ToUpper())
                            {
                                connectedConstructType |= ConnectedConstructType.OneSolePlate;
                            }
                            else if (connectedConstructTypeSingleString == ConnectedConstructType.TwoSolePlate.ToString().ToUpper())
                            {
                                connectedConstructType |= ConnectedConstructType.TwoSolePlate;
                            }
                            else if (connectedConstructTypeSingleString == ConnectedConstructType.ThreeSolePlate.ToString().ToUpper())
                            {
                                connectedConstructType |= ConnectedConstructType.ThreeSolePlate;
                            }
                        }
                    }
                }
            }
            return connectedConstructType;
        }
    }
}
