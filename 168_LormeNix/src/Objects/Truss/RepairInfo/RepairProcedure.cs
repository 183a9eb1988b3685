/*
 * Holds the list of repair steps for a procedure; each new procedure starts with an empty list.
 */
using System.Collections.Generic;

namespace LormeNix.Objects.Truss.RepairInfo
{
    public class RepairProcedure
    {
        List<RepairStep> _steps;

        public RepairProcedure()
        {
            _steps = new List<RepairStep>();
        }

        List<RepairStep> Steps
        {
            get { return _steps; }
        }
    }
}
