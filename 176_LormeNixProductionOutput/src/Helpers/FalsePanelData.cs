/*
 * Places a false panel in a bundle by name, row and position, with a width.
 * ParseConfigurationValues deserializes a list of these from the FalsePanels configuration entry
 * into scheme.FalsePanelList. CDTMultiWallGroup passes that list to CDTHelper.GetFalsePanelSpacing
 * together with a row and two bundle positions.
 */
namespace LormeNix.Production.Output.Helpers
{
    public class FalsePanelData
    {
        #region Instance Properties

       
        private string _bundleName;
        private int _bundleRow;
        private int _bundlePosition;
        private float _width;

        public string BundleName { 
            get { 
                return _bundleName; 
            }
            set { 
                _bundleName = value; 
            }
        }

        public int BundleRow { 
            get { 
                return _bundleRow; 
            }
            set { 
                _bundleRow = value; 
            }
        }

        public int BundlePosition { 
            get { 
                return _bundlePosition; 
            }
            set { 
                _bundlePosition = value; 
            }
        }

        public float Width { 
            get { 
                return _width; 
            }
            set { 
                _width = value; 
            }
        }

        #endregion
    }
}
