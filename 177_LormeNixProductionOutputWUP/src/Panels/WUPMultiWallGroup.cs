/*
 * Collects wall panels that share one bundle row into a group and tracks the combined plate length
 * they span. The first wall sets the plate materials, the stud height and the starting length.
 * Each later wall extends the length through GetPossiblePlateLength plus the scheme's multi-wall
 * spacing. PlateLength then adds back the last wall's right overhang.
 */
using LormeNix.Production.Output.WUP.Layers.Components;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.WUP.Panels
{
    public class WUPMultiWallGroup
    {
        private string _bundleName;
        private int _bundleRow;
        private double _wallStudHeight;
        private Guid? _topPlateMaterialId;
        private Guid? _bottomPlateMaterialId;
        private double _plateLength;
        /// <summary>
        /// Right overhang of the most recently added non-first wall, kept apart from _plateLength
        /// and added only in PlateLength and in the next length calculation.
        /// </summary>
        private double _lastWallRightHoldback;
        private WUPScheme _scheme;

        private List<IOutputWallPanelBundleDataRecord> _walls = new List<IOutputWallPanelBundleDataRecord>();

        public WUPMultiWallGroup(string bundleName, int bundleRow, WUPScheme scheme)
        {
            _bundleName = bundleName;
            _bundleRow = bundleRow;
            _scheme = scheme;
        }

        public string BundleName
        {
            get { return _bundleName; }
            set { _bundleName = value; }
        }

        public int BundleRow
        {
            get { return _bundleRow; }
            set { _bundleRow = value; }
        }

        public List<IOutputWallPanelBundleDataRecord> WallPanels
        {
            get { return _walls; }
        }

        public double WallStudHeight
        {
            get { return _wallStudHeight; }
        }

        public Guid? TopPlateMaterialId
        {
            get { return _topPlateMaterialId; }
        }

        public Guid? BottomPlateMaterialId
        {
            get { return _bottomPlateMaterialId; }
        }

        public double PlateLength
        {
            get { return _plateLength + _lastWallRightHoldback; }
        }

        public void AddWall(IOutputWallPanelBundleDataRecord wall, WUPScheme scheme)
        {
            if (!_walls.Any())
            {
                // The material ids stay null when the first wall has no sample plate.
                _topPlateMaterialId = wall.GetWallSamplePlate(true)?.MaterialId;
                _bottomPlateMaterialId = wall.GetWallSamplePlate(false)?.MaterialId;
                _wallStudHeight = wall.StudHeight;
                _plateLength = wall.Span + wall.GetRightOverhang();
            }
            else
            {
                // Example: a first wall of span 3000 with right overhang 50 gives 3050. A second
                // wall of span 2000, left overhang 40 and right overhang 60, with zero false-panel
                // spacing and spacing 100, gives 3050 + 0 + 2000 + 40 + 0 + 100 = 5190, and
                // PlateLength reports 5250.
                _plateLength = GetPossiblePlateLength(wall) + scheme.MultiWallSpacing;
                _lastWallRightHoldback = wall.GetRightOverhang();
            }
            _walls.Add(wall);
        }

        /// <summary>
        /// Previews the length with this wall appended, excluding the multi-wall spacing. It must
        /// be called before the wall is added, because Last() reads the previous wall's bundle
        /// position, and it throws on an empty group.
        /// </summary>
        public double GetPossiblePlateLength(IOutputWallPanelBundleDataRecord wall)
        {
            return _plateLength +
                _lastWallRightHoldback +
                wall.Span +
                wall.GetLeftOverhang() +
                WUPCommonHelper.GetFalsePanelSpacing(_scheme, _bundleRow, wall.BundlePosition, _walls.Last().BundlePosition);
        }
    }
}
