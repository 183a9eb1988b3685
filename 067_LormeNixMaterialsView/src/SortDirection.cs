/*
 * Defines three shared sort-direction values, Ascend, Descend and Custom. Each has a fixed Name
 * used as a text key and a DisplayName taken from resources. Other code tests directions with ==,
 * and with no operator defined here that compares references. This works because each direction
 * exists only once. AllList holds all three directions and SimpleList leaves out Custom.
 */
using LormeNix.MaterialManagement.Resources;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.View
{
    public abstract class SortDirection
    {
        private class AscendDirection : SortDirection
        {
            public override string Name
            {
                get { return "Ascend"; }
            }

            public AscendDirection()
                : base(Resource.SortDirection_Ascend)
            {
            }
        }

        private class DescendDirection : SortDirection
        {
            public override string Name
            {
                get { return "Descend"; }
            }

            public DescendDirection()
                : base(Resource.SortDirection_Descend)
            {
            }
        }

        private class CustomDirection : SortDirection
        {
            public override string Name
            {
                get { return "Custom"; }
            }

            public CustomDirection()
                : base(Resource.SortDirection_Custom)
            {
            }
        }

        private static readonly AscendDirection _ascend = new AscendDirection();
        private static readonly DescendDirection _descend = new DescendDirection();
        private static readonly CustomDirection _custom = new CustomDirection();

        /// <summary>
        /// Fixed per subclass and independent of the resource text, which makes it the value that
        /// Parse matches.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Static field initializers run in textual order, so the three instances above must stay
        /// declared before these arrays, or the arrays would hold nulls.
        /// </summary>
        private static readonly SortDirection[] _allList = new SortDirection[]
        {
            _ascend, _descend, _custom
        };

        private static readonly SortDirection[] _simpleList = new SortDirection[]
        {
            _ascend, _descend
        };

        public static SortDirection Ascend
        {
            get
            {
                return _ascend;
            }
        }

        public static SortDirection Descend
        {
            get
            {
                return _descend;
            }
        }

        public static SortDirection Custom
        {
            get
            {
                return _custom;
            }
        }

        public static IEnumerable<SortDirection> AllList
        {
            get
            {
                return _allList;
            }
        }

        public static IEnumerable<SortDirection> SimpleList
        {
            get
            {
                return _simpleList;
            }
        }

        /// <summary>
        /// Matches Name exactly, so "Descend" returns Descend. Text that matches no Name makes
        /// First throw InvalidOperationException.
        /// </summary>
        public static SortDirection Parse(string text)
        {
            return _allList.First(s => s.Name == text);
        }

        private string _displayName;
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            // Changes the display text of the shared instance, so every user of that direction
            // sees the new value.
            set
            {
                _displayName = value;
            }
        }

        public SortDirection(string displayName)
        {
            _displayName = displayName;
        }
    }
}
