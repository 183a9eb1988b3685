/*
 * Holds a folder to search and a DLL file-name pattern as two plain settable strings; nothing here
 * checks or defaults either value.
 */
namespace LormeNix.Infrastructure.InfrastructureAPI
{
    public class DataUpgraderSearchOptions
    {
        private string _searchFolder;
        private string _dllPattern;

        public string SearchFolder
        {
            get { return _searchFolder; }
            set { _searchFolder = value; }
        }

        public string DllPattern
        {
            get { return _dllPattern; }
            set { _dllPattern = value; }
        }
    }
}
