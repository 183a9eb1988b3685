/*
 * Keeps one lazily created shared instance that owns a DesInfo, an EngrInfo and an
 * ApplicationSettings object.
 */
using LormeNix.Objects.Truss;
using LormeNix.Objects.Truss.MemberStructure;

namespace LormeNix.EngineeringApp
{
    public class EngineeringApplicationSettings
    {
        private static EngineeringApplicationSettings _instance = null;
        private DesInfo _desInfo         = null;
        private EngrInfo _engrInfo       = null;
        private ApplicationSettings _appSettings   = null;

        public DesInfo DesInfo
        {
            get { return _desInfo; }
            set { _desInfo = value; }
        }

        public EngrInfo EngrInfo
        {
            get { return _engrInfo;}
            set { _engrInfo = value; }
        }

        public ApplicationSettings AppSettings
        {
          get { return _appSettings; }
          set { _appSettings = value; }
        }

        /// <summary>
        /// Swaps all three objects for new ones, so calling it again resets the settings, while
        /// callers still holding the old objects keep working on those.
        /// </summary>
        public void Initialize()
        {
            DesInfo = new DesInfo();
            EngrInfo = new EngrInfo();
            AppSettings = new ApplicationSettings();    
        }

        /// <summary>
        /// Being private, this constructor leaves the Instance property as the only way to obtain
        /// an object.
        /// </summary>
        private EngineeringApplicationSettings() 
        {
            Initialize();
        }


        /// <summary>
        /// pattern singleton
        /// </summary>
        public static EngineeringApplicationSettings Instance
        {
            get
            {
                // The first read builds the instance, and later reads return that same object.
                if (_instance == null)
                {
                    _instance = new EngineeringApplicationSettings();
                }
                return _instance;
            }
        }


    }
}
