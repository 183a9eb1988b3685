/*
 * Carries the settings for turning an imported IFC element into a CAD element: the constructor
 * fixes ObjectType to CADElement, and the selected scheme and reference line are stored as given
 * with no checks, the scheme string starting as null.
 */
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces.Importing.IFCConversionParameters
{
    [System.Serializable]
    public class IFCCADElementConversionArgs : IFCConversionArgsBase
    {
        private string _selectedScheme;
        private LineSeg3D _refLine;

        public IFCCADElementConversionArgs() : base()
        {
            ObjectType = ImportObjectType.CADElement;
        }

        public string SelectedScheme
        {
            get
            {
                return _selectedScheme;
            }

            set
            {
                _selectedScheme = value;
            }
        }

        public LineSeg3D RefLine
        {
            get
            {
                return _refLine;
            }

            set
            {
                _refLine = value;
            }
        }
    }
}
