/*
 * Keeps one shared instance, created on first access to Instance, whose string-keyed dictionary is
 * itself created on first access to Data.
 */
using System.Collections.Generic;

namespace RallaVia
{
    class ExtraTestDataContainer
    {
        //Instance
        private static ExtraTestDataContainer _instance;
        public static ExtraTestDataContainer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ExtraTestDataContainer();
                }
                return _instance;
            }
        }

        private ExtraTestDataContainer()
        {
        }

        //Info
        private Dictionary<string, object> data;
        /// <summary>
        /// Every caller gets the same dictionary, so values written by one are visible to all, and
        /// nothing here clears them.
        /// </summary>
        public Dictionary<string, object> Data
        {
            get
            {
                if (data == null)
                {
                    data = new Dictionary<string, object>();
                }
                return data;
            }
        }
    }
}
