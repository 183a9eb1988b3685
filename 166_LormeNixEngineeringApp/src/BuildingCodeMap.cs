/*
 * Stores a building-code string per instance and exposes two static, read-only values shared by
 * every instance.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.EngineeringApp
{
    [Serializable]
    public class BuildingCodeMap
    {
        /// <summary>
        /// Static fields belong to the type, not to an instance, so serializing a BuildingCodeMap
        /// does not write them.
        /// </summary>
        private static Dictionary<int, int> _dict = new Dictionary<int, int>();
        private static int _pltGripApplication = 0;
        
        private static float _concLoadBiteTol = 0f;
        
        private string _code;

        public string Code
        {
            get { return _code; }
            set { _code = (string)value; }
        }

        /// <summary>
        /// There is no setter, and the private field is assigned nowhere in this class, so it stays
        /// 0.
        /// </summary>
        public static int PltGripApplication
        {
            get { return _pltGripApplication; }
        }

        /// <summary>
        /// Read-only like PltGripApplication, and its field keeps its initial value of 0.
        /// </summary>
        public static float ConcLoadBiteTol
        {
            get { return _concLoadBiteTol; }
        }

        public BuildingCodeMap()
        {
            Initialize();
        }

        /// <summary>
        /// Resets Code to an empty string, never null; the static values are left untouched.
        /// </summary>
        public virtual void Initialize()
        {
            Code = "";
            
        }

    }
}
