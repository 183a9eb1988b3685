using System;
using System.Collections.Generic;

namespace Daldaren.Utilities
{
    /// <summary>
    /// The enumerations whose members are read at run time (from the materials' categories):
    /// each registers how it drops its members, and Reset makes all of them read their members
    /// again on next use.
    /// </summary>
    public static class BitFieldEnum
    {
        private static readonly List<Action> resetActions = new List<Action>();

        public static void RegisterReset(Action reset)
        {
            lock (resetActions)
                resetActions.Add(reset);
        }

        public static void Reset()
        {
            Action[] actions;
            lock (resetActions)
                actions = resetActions.ToArray();
            foreach (Action reset in actions)
                reset();
        }
    }
}
