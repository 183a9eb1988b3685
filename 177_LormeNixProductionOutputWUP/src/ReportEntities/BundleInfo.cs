/*
 * Groups a named bundle's wall panels into report layers, one LayerInfo per panel, ordered by
 * bundle row and then by position within the row. The parameterless constructor leaves the name
 * null and the layer list empty, and either property can be replaced after construction.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.WUP.Panels;

namespace LormeNix.Production.Output.WUP.ReportEntities
{
    public class BundleInfo
    {
        #region Fields

        private string _bundleName;
        private List<LayerInfo> _layers;

        #endregion

        #region Constructors

        public BundleInfo()
        {
            _layers = new List<LayerInfo>();
        }

        public BundleInfo(string bundleName, List<WUPWallPanel> panels)
        {
            _bundleName = bundleName;
            _layers = new List<LayerInfo>();
            // Sorting happens only here, so layers added later through Layers keep whatever order
            // they are added in.
            foreach (WUPWallPanel panel in panels.OrderBy(p => p.BundleData.BundleRow).ThenBy(p => p.BundleData.BundlePosition).ToList())
            {
                _layers.Add(new LayerInfo(panel));
            }
        }

        #endregion

        #region Public Properties

        public string BundleName {
            get { return _bundleName; }
            set { _bundleName = value; }
        }

        public List<LayerInfo> Layers {
            get { return _layers; }
            set { _layers = value; }
        }

        #endregion

    }
}
