/*
 * Holds a serializable name and count. ProcessCommand recognizes it as the ApplicationData of a
 * selection's first part and shows its Name, while Count is not read there.
 */
using System;

namespace LormeNix.Reporting.MaterialsDataProvider
{
    [Serializable]
    public class TestApplicationData
    {
        private String _name;
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private Int32 _count;
        public Int32 Count
        {
            get { return _count; }
            set { _count = value; }
        }

        public TestApplicationData(String name, Int32 count)
        {
            _name = name;
            _count = count;
        }
    }
}
