using System;
using System.Collections.Generic;

namespace LormeNix.Truss.CuttingVars
{
    /// <summary>
    /// Info about a bearing exterior to to truss.
    /// </summary>
    public class ProfileBearing
    {
        /// <summary>
        /// Bearing position and size as given; the class does no unit conversion or range checking.
        /// </summary>
        private float _xLoc;
        private float _yLoc;
        private float _size;
        /// <summary>
        /// Top or bottom chord indicator, stored as passed in.
        /// </summary>
        private int _iTorB;
        private Support_TypeFlag _supportType;
        private Support_CrossFlag _supportCross;
        private StructureBearing _structureBearing;
        private List<Guid> _connectingEntityIDs;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ProfileBearing(float fXLoc, float fYLoc, float fSize, int iTorB, Support_TypeFlag st, Support_CrossFlag sc, StructureBearing structureBearing, List<Guid> connectingEntityIDs)
        {
            _xLoc = fXLoc;
            _yLoc = fYLoc;
            _size = fSize;
            _iTorB = iTorB;
            _structureBearing = structureBearing;
            // The list is kept by reference, so later changes by the caller show through
            // ConnectingEntityIDs.
            _connectingEntityIDs = connectingEntityIDs;
            _supportCross = sc;
            _supportType = st;
        }

        /// <summary>
        /// Gets the X location.
        /// </summary>
        public float XLoc { get { return _xLoc; } }

        /// <summary>
        /// Gets the Y location.
        /// </summary>
        public float YLoc { get { return _yLoc; } }

        /// <summary>
        /// Gets the guid of the connecting ends.
        /// </summary>
        public List<Guid> ConnectingEntityIDs { get { return _connectingEntityIDs; } }

        /// <summary>
        /// Gets the size.
        /// </summary>
        public float Size { get { return _size; } }

        /// <summary>
        /// Gets the top or bottom chord indicator.
        /// </summary>
        public int ITorB { get { return _iTorB; } }

        /// <summary>
        /// Gets the StructureBearing.
        /// </summary>
        public StructureBearing StructureBearing
        {
            get { return _structureBearing; }
        }

        /// <summary>
        /// Gets the Support type.
        /// </summary>
        public Support_TypeFlag SupportType { get { return _supportType; } }

        /// <summary>
        /// Gets the support cross flag
        /// </summary>
        public Support_CrossFlag SupportCross { get { return _supportCross; } }
    }
}
