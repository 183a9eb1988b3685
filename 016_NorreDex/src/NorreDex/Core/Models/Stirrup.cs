/*
 * Describes a stirrup grade in two ways. An instance holds an id, gage, thickness, fes and notes
 * given to its constructor and read back through get methods. Three static lookups map a Stirrup_E
 * member to its thickness, fes and gage. Nothing here derives the instance values from the static
 * tables, so consistent data depends on the caller filling the constructor from getThk, getFes and
 * Gage. Every static table names each member from 1 to 43, so its default branch is reached only
 * for MODEL_STIRRUP_NONE or an integer outside the enum.
 */
using System.Collections.Generic;

namespace NorreDex.Core.Models
{
    public class Stirrup
    {
        /// <summary>
        /// Values are explicit and must match the integer ids passed to the constructor, because
        /// getStirrup_E casts that id straight to this enum. Renumbering members would change which
        /// grade an existing id maps to.
        /// </summary>
        public enum Stirrup_E
        {
            /// <summary>
            /// All three static lookups fall to their default branch for this member and return 0.
            /// </summary>
            MODEL_STIRRUP_NONE = 0,

            MODEL_STIRRUP_7GA52 = 1,
            MODEL_STIRRUP_10GA52 = 2,
            MODEL_STIRRUP_11GA52 = 3,
            MODEL_STIRRUP_12GA38 = 4,
            MODEL_STIRRUP_12GA45 = 5,
            MODEL_STIRRUP_12GA52 = 6,
            MODEL_STIRRUP_14GA38 = 7,
            MODEL_STIRRUP_16GA38 = 8,
            MODEL_STIRRUP_16GA52 = 9,
            MODEL_STIRRUP_18GA38 = 10,
            MODEL_STIRRUP_18GA45 = 11,
            MODEL_STIRRUP_20GA38 = 12,
            MODEL_STIRRUP_14GA45 = 13,
            MODEL_STIRRUP_16GA45 = 14,
            MODEL_STIRRUP_12GA55 = 15,
            MODEL_STIRRUP_11GA38 = 16,
            MODEL_STIRRUP_20GA45 = 17,
            MODEL_STIRRUP_3GA52 = 18,
            MODEL_STIRRUP_14GA52 = 19,
            MODEL_STIRRUP_18GA52 = 20,
            MODEL_STIRRUP_20GA33 = 21,
            MODEL_STIRRUP_22GA33 = 22,
            MODEL_STIRRUP_22GA45 = 23,
            MODEL_STIRRUP_16GA55 = 24,
            MODEL_STIRRUP_10GA45 = 25,
            MODEL_STIRRUP_7GA45 = 26,
            MODEL_STIRRUP_3GA45 = 27,
            MODEL_STIRRUP_18GA75 = 28,
            MODEL_STIRRUP_3GA58 = 29,
            /// <summary>
            /// Members with a four-digit suffix carry a thickness of their own: getThk returns the
            /// suffix divided by 10000. For example, 1795 gives 0.1795 for
            /// MODEL_STIRRUP_07GA52_1795, against 0.1805 for MODEL_STIRRUP_7GA52.
            /// </summary>
            MODEL_STIRRUP_03GA52_2405 = 30,
            MODEL_STIRRUP_07GA45_1805 = 31,
            MODEL_STIRRUP_07GA52_1795 = 32,
            MODEL_STIRRUP_10GA52_1321 = 33,
            MODEL_STIRRUP_10GA52_1342 = 34,
            MODEL_STIRRUP_12GA45_1026 = 35,
            MODEL_STIRRUP_12GA52_1005 = 36,
            MODEL_STIRRUP_12GA55_1026 = 37,
            MODEL_STIRRUP_14GA45_0721 = 38,
            MODEL_STIRRUP_16GA45_0584 = 39,
            MODEL_STIRRUP_16GA55_0584 = 40,
            MODEL_STIRRUP_18GA45_0468 = 41,
            MODEL_STIRRUP_20GA45_0353 = 42,
            MODEL_STIRRUP_10GA45_1342 = 43
        };

        /// <summary>
        /// Stores the arguments unchanged, with no range check; the notes list is stored by
        /// reference. The id should be one of the Stirrup_E values for getStirrup_E to name a
        /// grade.
        /// </summary>
        public Stirrup(int id, int gage, double thk, double fes, List<Note> notes)
        {
            this.id = id;
            this.gage = gage;
            this.thk = thk;
            this.fes = fes;
            this.notes = notes;
        }

        /// <summary>
        /// Integer form of the Stirrup_E member, kept as int and converted only when getStirrup_E
        /// is called.
        /// </summary>
        private int id;
        private int gage;
        private double thk;
        private double fes;

        private List<Note> notes;

        /// <summary>
        /// A cast from int to an enum never fails in C#. An id outside 0 to 43 comes back as an
        /// unnamed Stirrup_E value, which the static lookups treat as default and answer with 0.
        /// </summary>
        public Stirrup_E getStirrup_E()
        {
            return (Stirrup_E)id;
        }
        /// <summary>
        /// Returns the stored int, while the static Gage returns a byte from its table. The two
        /// agree only if the constructor was given Gage's result.
        /// </summary>
        public int getGage()
        {
            return gage;
        }
        /// <summary>
        /// Returns the thickness given to the constructor, not the static getThk value for this
        /// stirrup's id.
        /// </summary>
        public double getThk()
        {
            return thk;
        }
        /// <summary>
        /// Returns the fes given to the constructor. Comparing it with getFes(getStirrup_E())
        /// checks the stored value against the table.
        /// </summary>
        public double getFes()
        {
            return fes;
        }

        /// <summary>
        /// Thickness lookup by grade, with one case per member from 1 to 43. Among plain members
        /// thickness follows the gage alone, so MODEL_STIRRUP_12GA38, 12GA45, 12GA52 and 12GA55 all
        /// return 0.1026.
        /// </summary>
        public static double getThk(Stirrup_E type)
        {
            switch (type)
            {
                // MODEL_STIRRUP_3GA45, 3GA52 and 3GA58 all return 0.2405 here, even though getFes
                // gives them 45000.0, 52000.0 and 58000.0.
                case Stirrup_E.MODEL_STIRRUP_3GA45:
                    return 0.2405;
                case Stirrup_E.MODEL_STIRRUP_3GA52:
                    return 0.2405;
                case Stirrup_E.MODEL_STIRRUP_3GA58:
                    return 0.2405;
                case Stirrup_E.MODEL_STIRRUP_7GA45:
                    return 0.1805;
                case Stirrup_E.MODEL_STIRRUP_7GA52:
                    return 0.1805;
                case Stirrup_E.MODEL_STIRRUP_10GA45:
                    return 0.1342;
                case Stirrup_E.MODEL_STIRRUP_10GA52:
                    return 0.1342;
                case Stirrup_E.MODEL_STIRRUP_11GA38:
                    return 0.1163;
                case Stirrup_E.MODEL_STIRRUP_11GA52:
                    return 0.1163;
                case Stirrup_E.MODEL_STIRRUP_12GA38:
                    return 0.1026;
                case Stirrup_E.MODEL_STIRRUP_12GA45:
                    return 0.1026;
                case Stirrup_E.MODEL_STIRRUP_12GA52:
                    return 0.1026;
                case Stirrup_E.MODEL_STIRRUP_12GA55:
                    return 0.1026;
                case Stirrup_E.MODEL_STIRRUP_14GA38:
                    return 0.0721;
                case Stirrup_E.MODEL_STIRRUP_14GA45:
                    return 0.0721;
                case Stirrup_E.MODEL_STIRRUP_14GA52:
                    return 0.0721;
                case Stirrup_E.MODEL_STIRRUP_16GA38:
                    return 0.0584;
                case Stirrup_E.MODEL_STIRRUP_16GA45:
                    return 0.0584;
                case Stirrup_E.MODEL_STIRRUP_16GA52:
                    return 0.0584;
                case Stirrup_E.MODEL_STIRRUP_16GA55:
                    return 0.0584;
                case Stirrup_E.MODEL_STIRRUP_18GA38:
                    return 0.0468;
                case Stirrup_E.MODEL_STIRRUP_18GA45:
                    return 0.0468;
                case Stirrup_E.MODEL_STIRRUP_18GA52:
                    return 0.0468;
                case Stirrup_E.MODEL_STIRRUP_18GA75:
                    return 0.0468;
                // The plain 20 gage members return 0.0352, while MODEL_STIRRUP_20GA45_0353 returns
                // 0.0353.
                case Stirrup_E.MODEL_STIRRUP_20GA38:
                    return 0.0352;
                case Stirrup_E.MODEL_STIRRUP_20GA33:
                    return 0.0352;
                case Stirrup_E.MODEL_STIRRUP_20GA45:
                    return 0.0352;
                case Stirrup_E.MODEL_STIRRUP_22GA33:
                    return 0.0290;
                case Stirrup_E.MODEL_STIRRUP_22GA45:
                    return 0.0290;
                case Stirrup_E.MODEL_STIRRUP_03GA52_2405:
                    return 0.2405;
                case Stirrup_E.MODEL_STIRRUP_07GA45_1805:
                    return 0.1805;
                case Stirrup_E.MODEL_STIRRUP_07GA52_1795:
                    return 0.1795;
                case Stirrup_E.MODEL_STIRRUP_10GA52_1321:
                    return 0.1321;
                case Stirrup_E.MODEL_STIRRUP_10GA52_1342:
                    return 0.1342;
                case Stirrup_E.MODEL_STIRRUP_12GA45_1026:
                    return 0.1026;
                case Stirrup_E.MODEL_STIRRUP_12GA52_1005:
                    return 0.1005;
                case Stirrup_E.MODEL_STIRRUP_12GA55_1026:
                    return 0.1026;
                case Stirrup_E.MODEL_STIRRUP_14GA45_0721:
                    return 0.0721;
                case Stirrup_E.MODEL_STIRRUP_16GA45_0584:
                    return 0.0584;
                case Stirrup_E.MODEL_STIRRUP_16GA55_0584:
                    return 0.0584;
                case Stirrup_E.MODEL_STIRRUP_18GA45_0468:
                    return 0.0468;
                case Stirrup_E.MODEL_STIRRUP_20GA45_0353:
                    return 0.0353;
                case Stirrup_E.MODEL_STIRRUP_10GA45_1342:
                    return 0.1342;
                // Only NONE and values outside the enum reach this branch, so callers get 0.0
                // rather than an exception.
                default:
                    return 0.0000;
            }
        }

        /// <summary>
        /// Fes lookup by grade: every member returns the two digits after GA times 1000. For
        /// example, MODEL_STIRRUP_18GA75 gives 75000.0 and MODEL_STIRRUP_12GA55_1026 gives 55000.0;
        /// the four-digit suffix has no effect on this value.
        /// </summary>
        public static double getFes(Stirrup_E type)
        {
            switch (type)
            {
                // Cases are grouped by the digits after GA and then by the suffixed members; the
                // order of cases has no effect on the result.
                case Stirrup_E.MODEL_STIRRUP_20GA33:
                    return 33000.0;
                case Stirrup_E.MODEL_STIRRUP_22GA33:
                    return 33000.0;
                case Stirrup_E.MODEL_STIRRUP_11GA38:
                    return 38000.0;
                case Stirrup_E.MODEL_STIRRUP_12GA38:
                    return 38000.0;
                case Stirrup_E.MODEL_STIRRUP_14GA38:
                    return 38000.0;
                case Stirrup_E.MODEL_STIRRUP_16GA38:
                    return 38000.0;
                case Stirrup_E.MODEL_STIRRUP_18GA38:
                    return 38000.0;
                case Stirrup_E.MODEL_STIRRUP_20GA38:
                    return 38000.0;
                case Stirrup_E.MODEL_STIRRUP_3GA45:
                    return 45000.0;
                case Stirrup_E.MODEL_STIRRUP_7GA45:
                    return 45000.0;
                case Stirrup_E.MODEL_STIRRUP_10GA45:
                    return 45000.0;
                case Stirrup_E.MODEL_STIRRUP_12GA45:
                    return 45000.0;
                case Stirrup_E.MODEL_STIRRUP_14GA45:
                    return 45000.0;
                case Stirrup_E.MODEL_STIRRUP_16GA45:
                    return 45000.0;
                case Stirrup_E.MODEL_STIRRUP_18GA45:
                    return 45000.0;
                case Stirrup_E.MODEL_STIRRUP_20GA45:
                    return 45000.0;
                case Stirrup_E.MODEL_STIRRUP_22GA45:
                    return 45000.0;
                case Stirrup_E.MODEL_STIRRUP_3GA52:
                    return 52000.0;
                case Stirrup_E.MODEL_STIRRUP_3GA58:
                    return 58000.0;
                case Stirrup_E.MODEL_STIRRUP_7GA52:
                    return 52000.0;
                case Stirrup_E.MODEL_STIRRUP_10GA52:
                    return 52000.0;
                case Stirrup_E.MODEL_STIRRUP_11GA52:
                    return 52000.0;
                case Stirrup_E.MODEL_STIRRUP_12GA52:
                    return 52000.0;
                case Stirrup_E.MODEL_STIRRUP_14GA52:
                    return 52000.0;
                case Stirrup_E.MODEL_STIRRUP_16GA52:
                    return 52000.0;
                case Stirrup_E.MODEL_STIRRUP_18GA52:
                    return 52000.0;
                case Stirrup_E.MODEL_STIRRUP_18GA75:
                    return 75000.0;
                case Stirrup_E.MODEL_STIRRUP_12GA55:
                    return 55000.0;
                case Stirrup_E.MODEL_STIRRUP_16GA55:
                    return 55000.0;
                // Suffixed members follow the same rule as plain ones, so
                // MODEL_STIRRUP_12GA52_1005 and MODEL_STIRRUP_12GA52 both return 52000.0.
                case Stirrup_E.MODEL_STIRRUP_03GA52_2405:
                    return 52000.0;
                case Stirrup_E.MODEL_STIRRUP_07GA45_1805:
                    return 45000.0;
                case Stirrup_E.MODEL_STIRRUP_07GA52_1795:
                    return 52000.0;
                case Stirrup_E.MODEL_STIRRUP_10GA52_1321:
                    return 52000.0;
                case Stirrup_E.MODEL_STIRRUP_10GA52_1342:
                    return 52000.0;
                case Stirrup_E.MODEL_STIRRUP_12GA45_1026:
                    return 45000.0;
                case Stirrup_E.MODEL_STIRRUP_12GA52_1005:
                    return 52000.0;
                case Stirrup_E.MODEL_STIRRUP_12GA55_1026:
                    return 55000.0;
                case Stirrup_E.MODEL_STIRRUP_14GA45_0721:
                    return 45000.0;
                case Stirrup_E.MODEL_STIRRUP_16GA45_0584:
                    return 45000.0;
                case Stirrup_E.MODEL_STIRRUP_16GA55_0584:
                    return 55000.0;
                case Stirrup_E.MODEL_STIRRUP_18GA45_0468:
                    return 45000.0;
                case Stirrup_E.MODEL_STIRRUP_20GA45_0353:
                    return 45000.0;
                case Stirrup_E.MODEL_STIRRUP_10GA45_1342:
                    return 45000.0;
                // Reached only for MODEL_STIRRUP_NONE or an undefined value, returning 0.0.
                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// Gage lookup by grade: returns the number before GA with any leading zero dropped. So
        /// MODEL_STIRRUP_03GA52_2405 gives 3 and MODEL_STIRRUP_18GA75 gives 18. Every result fits a
        /// byte, since the largest gage listed is 22.
        /// </summary>
        public static byte Gage(Stirrup_E type)
        {
            switch (type)
            {
                case Stirrup_E.MODEL_STIRRUP_20GA33:
                    return 20;
                case Stirrup_E.MODEL_STIRRUP_22GA33:
                    return 22;
                case Stirrup_E.MODEL_STIRRUP_11GA38:
                    return 11;
                case Stirrup_E.MODEL_STIRRUP_12GA38:
                    return 12;
                case Stirrup_E.MODEL_STIRRUP_14GA38:
                    return 14;
                case Stirrup_E.MODEL_STIRRUP_16GA38:
                    return 16;
                case Stirrup_E.MODEL_STIRRUP_18GA38:
                    return 18;
                case Stirrup_E.MODEL_STIRRUP_20GA38:
                    return 20;
                case Stirrup_E.MODEL_STIRRUP_3GA45:
                    return 3;
                case Stirrup_E.MODEL_STIRRUP_7GA45:
                    return 7;
                case Stirrup_E.MODEL_STIRRUP_10GA45:
                    return 10;
                case Stirrup_E.MODEL_STIRRUP_12GA45:
                    return 12;
                case Stirrup_E.MODEL_STIRRUP_14GA45:
                    return 14;
                case Stirrup_E.MODEL_STIRRUP_16GA45:
                    return 16;
                case Stirrup_E.MODEL_STIRRUP_18GA45:
                    return 18;
                case Stirrup_E.MODEL_STIRRUP_20GA45:
                    return 20;
                case Stirrup_E.MODEL_STIRRUP_22GA45:
                    return 22;
                case Stirrup_E.MODEL_STIRRUP_3GA52:
                    return 3;
                case Stirrup_E.MODEL_STIRRUP_3GA58:
                    return 3;
                case Stirrup_E.MODEL_STIRRUP_7GA52:
                    return 7;
                case Stirrup_E.MODEL_STIRRUP_10GA52:
                    return 10;
                case Stirrup_E.MODEL_STIRRUP_11GA52:
                    return 11;
                case Stirrup_E.MODEL_STIRRUP_12GA52:
                    return 12;
                case Stirrup_E.MODEL_STIRRUP_14GA52:
                    return 14;
                case Stirrup_E.MODEL_STIRRUP_16GA52:
                    return 16;
                case Stirrup_E.MODEL_STIRRUP_18GA52:
                    return 18;
                case Stirrup_E.MODEL_STIRRUP_18GA75:
                    return 18;
                case Stirrup_E.MODEL_STIRRUP_12GA55:
                    return 12;
                case Stirrup_E.MODEL_STIRRUP_16GA55:
                    return 16;
                // Suffixed members take the same gage as their plain counterparts. Only getThk
                // tells MODEL_STIRRUP_10GA52_1321 apart from MODEL_STIRRUP_10GA52_1342, which both
                // return 10 here and 52000.0 from getFes.
                case Stirrup_E.MODEL_STIRRUP_03GA52_2405:
                    return 3;
                case Stirrup_E.MODEL_STIRRUP_07GA45_1805:
                    return 7;
                case Stirrup_E.MODEL_STIRRUP_07GA52_1795:
                    return 7;
                case Stirrup_E.MODEL_STIRRUP_10GA52_1321:
                    return 10;
                case Stirrup_E.MODEL_STIRRUP_10GA52_1342:
                    return 10;
                case Stirrup_E.MODEL_STIRRUP_12GA45_1026:
                    return 12;
                case Stirrup_E.MODEL_STIRRUP_12GA52_1005:
                    return 12;
                case Stirrup_E.MODEL_STIRRUP_12GA55_1026:
                    return 12;
                case Stirrup_E.MODEL_STIRRUP_14GA45_0721:
                    return 14;
                case Stirrup_E.MODEL_STIRRUP_16GA45_0584:
                    return 16;
                case Stirrup_E.MODEL_STIRRUP_16GA55_0584:
                    return 16;
                case Stirrup_E.MODEL_STIRRUP_18GA45_0468:
                    return 18;
                case Stirrup_E.MODEL_STIRRUP_20GA45_0353:
                    return 20;
                case Stirrup_E.MODEL_STIRRUP_10GA45_1342:
                    return 10;
                // Returns 0, a gage no listed member has, for MODEL_STIRRUP_NONE and undefined
                // values.
                default:
                    return 0;
            }
        }
    }
}
