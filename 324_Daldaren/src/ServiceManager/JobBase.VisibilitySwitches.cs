using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Shared;

namespace Daldaren.ServiceManager
{
    public partial class JobBase
    {
        // The visibility switches saved with the job, by view type: the view type's own under the
        // empty name, its schemes under theirs (a job saved before them reads back with none).
        [OptionalField]
        private Dictionary<ViewType, Dictionary<string, SwitchInfoCollection>> visibilitySwitches;

        /// <summary>
        /// The switches the job keeps for the view type under the scheme's name (null: the view
        /// type's own); null when it keeps none.
        /// </summary>
        public SwitchInfoCollection GetVisibilitySwitches(ViewType viewType, string schemeName)
        {
            SwitchInfoCollection switches = null;
            if (visibilitySwitches != null && visibilitySwitches.TryGetValue(viewType, out Dictionary<string, SwitchInfoCollection> byName))
                byName.TryGetValue(schemeName ?? string.Empty, out switches);
            return switches;
        }

        /// <summary>
        /// Keeps the switches for the view type under the scheme's name (null: as the view type's own).
        /// </summary>
        public void SaveVisibilitySwitches(ViewType viewType, SwitchInfoCollection switches, string schemeName)
        {
            if (visibilitySwitches == null)
                visibilitySwitches = new Dictionary<ViewType, Dictionary<string, SwitchInfoCollection>>();
            if (!visibilitySwitches.TryGetValue(viewType, out Dictionary<string, SwitchInfoCollection> byName))
                visibilitySwitches[viewType] = byName = new Dictionary<string, SwitchInfoCollection>();
            byName[schemeName ?? string.Empty] = switches;
            SetJobChanged();
        }

        /// <summary>
        /// The names of the view type's schemes (empty when the job keeps none).
        /// </summary>
        public List<string> GetVisibilitySwitchSchemeNames(ViewType viewType)
        {
            if (visibilitySwitches == null || !visibilitySwitches.TryGetValue(viewType, out Dictionary<string, SwitchInfoCollection> byName))
                return new List<string>();
            return byName.Keys.Where(name => name.Length > 0).ToList();
        }
    }
}
