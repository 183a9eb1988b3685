using System;

namespace LormeNix.DesignData
{
    /// <summary>
    /// One deflection test of a load case: its title and the load group it is edited in. The truss
    /// design data keeps a list of them per load case and copies them with the copy constructor.
    /// </summary>
    [Serializable]
    public class DeflectionInfo
    {
        public string TestTitle { get; set; }

        public EditGroupLoadType EditGroup { get; set; }

        public DeflectionInfo()
        {
        }

        public DeflectionInfo(DeflectionInfo from)
        {
            TestTitle = from.TestTitle;
            EditGroup = from.EditGroup;
        }
    }
}
