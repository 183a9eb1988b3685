/*
 * Settings for one sub load case. It holds wet and dry elastic moduli for compression, tension and
 * bending, and a flag to recompute the stiffness matrix. It also holds lists of combination rules,
 * load types and load type factors, joint slip values and a check type. Initialize zeros the
 * scalars and empties the three lists in place. Copy resets this instance, then appends from
 * another instance into its own lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Analogs.Analysis
{
    [Serializable]
    public sealed class SubLoadCaseInfo
    {
        #region Properties
        /// <summary>
        /// Fixed at 1 and exposed only through a getter; nothing in this class changes it.
        /// </summary>
        private static int _serialisationVersion = 1;
        public static int SerialisationVersion
        {
            get
            {
                return _serialisationVersion;
            }
        }

        private float _wetCompEmod;
        public float fWetCompEmod { get { return _wetCompEmod; } set { _wetCompEmod = value; } }
        private float _dryCompEmod;
        public float fDryCompEmod { get { return _dryCompEmod; } set { _dryCompEmod = value; } }
        private float _wetTensEmod;
        public float fWetTensEmod { get { return _wetTensEmod; } set { _wetTensEmod = value; } }
        private float _dryTensEmod;
        public float fDryTensEmod { get { return _dryTensEmod; } set { _dryTensEmod = value; } }
        private float _wetBendCompEmod;
        public float fWetBendCompEmod { get { return _wetBendCompEmod; } set { _wetBendCompEmod = value; } }
        private float _DryBendCompEmod;
        public float fDryBendCompEmod { get { return _DryBendCompEmod; } set { _DryBendCompEmod = value; } }
        private float _wetBendTensEmod;
        public float fWetBendTensEmod { get { return _wetBendTensEmod; } set { _wetBendTensEmod = value; } }
        private float _dryBendTensEmod;
        public float fDryBendTensEmod { get { return _dryBendTensEmod; } set { _dryBendTensEmod = value; } }
        private bool _recompStiffMat;
        public bool bRecompStiffMat { get { return _recompStiffMat; } set { _recompStiffMat = value; } }
        private List<int> _combRules;
        public List<int> pCombrules { get { return _combRules; } set { _combRules = value; } }
        private List<int> _loadTypes;
        public List<int> pLoadTypes { get { return _loadTypes; } set { _loadTypes = value; } }
        private List<float> _loadTypesFactors;
        public List<float> pLoadTypesFactors { get { return _loadTypesFactors; } set { _loadTypesFactors = value; } }
        private float _jointSlip;
        public float fJointSlip { get { return _jointSlip; } set { _jointSlip = value; } }
        private float _slipLoadFactor;
        public float fSlipLoadFactor { get { return _slipLoadFactor; } set { _slipLoadFactor = value; } }
        private int _checkType;
        public int checkType { get { return _checkType; } set { _checkType = value; } }
        #endregion

        #region Methods

        /// <summary>
        /// Zero when the list is null, which can only happen after pCombrules has been set to null.
        /// </summary>
        public int nCombrules
        {
            get
            {
                if (_combRules != null)
                {
                    return _combRules.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Counts the entries present in both parallel lists. With three load types and two factors
        /// it returns 2, and it is 0 if either list is null.
        /// </summary>
        public int nLoadTypes
        {
            get
            {
                if (_loadTypesFactors != null && _loadTypes != null)
                {
                    return Math.Min(_loadTypes.Count, _loadTypesFactors.Count);
                }
                return 0;
            }
        }

        /// <summary>
        /// The lists are cleared rather than replaced, so any code holding a reference obtained
        /// from pLoadTypes or the others sees them emptied.
        /// </summary>
        public void Initialize()
        {
            _wetCompEmod = 0.0f;
            _dryCompEmod = 0.0f;
            _wetTensEmod = 0.0f;
            _dryTensEmod = 0.0f;
            _wetBendCompEmod = 0.0f;
            _DryBendCompEmod = 0.0f;
            _wetBendTensEmod = 0.0f;
            _dryBendTensEmod = 0.0f;
            _recompStiffMat = false;
            // A null list, possible after a setter assigned null, is replaced with a new empty
            // one.
            if (_combRules == null)
            {
                _combRules = new List<int>();
            }
            else
            {
                _combRules.Clear();
            }

            if (_loadTypes == null)
            {
                _loadTypes = new List<int>();
            }
            else
            {
                _loadTypes.Clear();
            }

            if (_loadTypesFactors == null)
            {
                _loadTypesFactors = new List<float>();
            }
            else
            {
                _loadTypesFactors.Clear();
            }

            _jointSlip = 0.0f;
            _slipLoadFactor = 0.0f;
            checkType = 0;
        }

        /// <summary>
        /// Calls Initialize first so the AddRange calls append onto empty lists. Without it, the
        /// copied rules, types and factors would follow any entries already present.
        /// </summary>
        public void Copy(SubLoadCaseInfo from)
        {
            if (from == null) { return; }

            this.Initialize();
            _wetCompEmod = from.fWetCompEmod;
            _dryCompEmod = from.fDryCompEmod;
            _wetTensEmod = from.fWetTensEmod;
            _dryTensEmod = from.fDryTensEmod;
            _wetBendCompEmod = from.fWetBendCompEmod;
            _DryBendCompEmod = from.fDryBendCompEmod;
            _wetBendTensEmod = from.fWetBendTensEmod;
            _dryBendTensEmod = from.fDryBendTensEmod;
            _recompStiffMat = from.bRecompStiffMat;
            // Appends in order, so index i of each copied list matches index i in from.
            _combRules.AddRange(from.pCombrules);
            _loadTypes.AddRange(from.pLoadTypes);
            _loadTypesFactors.AddRange(from.pLoadTypesFactors);
            _jointSlip = from.fJointSlip;
            _slipLoadFactor = from.fSlipLoadFactor;
            checkType = from.checkType;
        }

        /// <summary>
        /// Runs Initialize so every list exists and both counts start at 0.
        /// </summary>
        public SubLoadCaseInfo()
        {
            this.Initialize();
        }
        #endregion
    }
}
