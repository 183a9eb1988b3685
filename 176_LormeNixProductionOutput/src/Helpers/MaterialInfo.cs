/*
 * Mutable pair of a material name and an integer index; the [Serializable] attribute lets
 * formatters that honour it persist instances.
 */
using System;

namespace LormeNix.Production.Output.Helpers
{
    [Serializable]
    public class MaterialInfo
    {

        #region Instance Properties

        private string _name;
        private int _index;

        public string Name {
            get { 
                return _name; 
            }
            set { 
                _name = value; 
            }
        }

        public int Index {
            get { 
                return _index; 
            }
            set { 
                _index = value; 
            }
        }

        #endregion
    }
}
