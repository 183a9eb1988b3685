/*
 * Groups wall panel records from one bundle row into a multi-wall whose top and bottom plates run
 * across all of them. AddWall is the only thing that changes the group. The first wall fixes the
 * plate materials, the stud height and the starting plate length. Each later wall adds its span
 * plus the scheme's spacing and saw kerf. GetPossiblePlateLength previews the length a candidate
 * wall would give without storing anything, so it can be checked before AddWall is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.Production.Output.Helpers
{
    public class CDTMultiWallGroup
    {

        #region Instance Properties

        private string _bundleName;
        private int _bundleRow;
        /// <summary>
        /// Kept in insertion order; the last entry is treated as the neighbour of the next wall
        /// when spacing is measured.
        /// </summary>
        private List<IOutputWallPanelBundleDataRecord> _walls = new List<IOutputWallPanelBundleDataRecord>() { };

        /// <summary>
        /// Running plate length, starting at zero: the sum of all panel spans plus one
        /// spacing-and-kerf allowance for each wall after the first.
        /// </summary>
        private double _plateLength;
        private double _wallStudHeight;
        private Guid? _topPlateMaterialId;
        private Guid? _bottomPlateMaterialId;

        public CDTMultiWallGroup(string bundleName, int bundleRow) {
            _bundleName = bundleName;
            _bundleRow = bundleRow;
        }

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

        public double PlateLength { 
            get {
                return _plateLength;
            }
        }

        public List<IOutputWallPanelBundleDataRecord> WallPanels { 
            get {
                return _walls;
            } 
        }

        public double WallStudHeight { 
            get {
                return _wallStudHeight;
            }
        }

        public Guid? TopPlateMaterialId { 
            get {
                return _topPlateMaterialId;
            }
        }

        public Guid? BottomPlateMaterialId { 
            get {
                return _bottomPlateMaterialId;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// On the first call, the sample plates of this wall supply the top and bottom material
        /// ids, and its stud height becomes the group's. Later walls do not re-read these values.
        /// Example: spans of 100 and 80, spacing 2 and kerf 0.125 give 100, then 100 + 80 + 2 +
        /// 0.125 = 182.125.
        /// </summary>
        public void AddWall(IOutputWallPanelBundleDataRecord wall, CDTScheme scheme) {
            if (!_walls.Any())
            {
                var topMembers = CDTHelper.GetWallSamplePlate(wall, true);
                _topPlateMaterialId = topMembers.MaterialId;
                var bottomMembers = CDTHelper.GetWallSamplePlate(wall, false);
                _bottomPlateMaterialId = bottomMembers.MaterialId;
                _wallStudHeight = wall.StudHeight;
                _plateLength += CDTHelper.GetPanelSpan(wall.GetAssemblyAllMemberList());
            }
            else
            {
                _plateLength += CDTHelper.GetPanelSpan(wall.GetAssemblyAllMemberList()) + scheme.MultiWallSpacing + scheme.MultiWallSawKerf;
            }
            _walls.Add(wall);
        }
        
        /// <summary>
        /// Returns the current length plus the candidate's span and the false-panel spacing between
        /// the last stored wall and the candidate in this bundle row. Unlike AddWall, it does not
        /// add the scheme spacing or kerf. Last() throws on an empty list, so at least one wall
        /// must have been added first.
        /// </summary>
        public double GetPossiblePlateLength(IOutputWallPanelBundleDataRecord wall, CDTScheme scheme) {
            return _plateLength + CDTHelper.GetPanelSpan(wall.GetAssemblyAllMemberList()) + CDTHelper.GetFalsePanelSpacing(scheme.FalsePanelList, _bundleRow, _walls.Last().BundlePosition, wall.BundlePosition);
        }

        #endregion

    }
}
