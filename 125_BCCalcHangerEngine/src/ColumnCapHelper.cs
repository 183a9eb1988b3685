/*
 * Exposes Simpson column cap lookups as static methods that pass their arguments unchanged to
 * SimpsonCapWrapper: one returns a list of caps for an input model, the other one cap by name,
 * style and inversion.
 */
using ColumnCapAPI;

namespace BCCalcHangerEngine
{
    public class ColumnCapHelper
    {
        public static System.Collections.Generic.List<ColumnCapAPI.ColumnCapModel> GetSimpsonColumnCaps(ColumnCapAPI.ColumnCapInputModel inputs)
        {
            return SimpsonCapWrapper.GetSimpsonColumnCaps(inputs);
        }

        public static ColumnCapAPI.ColumnCapModel GetSimpsonColumnCap(string name, ColumnCapAPI.ColumnCapModel.CapTypeEnum style, bool inverted)
        {
            return SimpsonCapWrapper.GetSimpsonColumnCap(name, style, inverted);
        }
    }
}
