namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Defines a LormeNix Connection panel class
    /// </summary>
    public sealed class ConnectionPanel
    {
        #region Constructor
        /// <summary>
        /// Defult Connection Panel class constructor
        /// </summary>
        public ConnectionPanel()
        {
        }
        /// <summary>
        /// Overloaded Connection Panel class constructor
        /// </summary>
        public ConnectionPanel(ConnectionJoint[] joints, System.Collections.Generic.List<Member> members, ConnectionPanel nextConnectionPanel)
        {
            // The joints array and members list are stored by reference, so the panel shares them
            // with the caller, and neither is checked for null or empty.
            this.Joints = joints;
            this.Members = members;
            // Panels form a singly linked chain through NextConnectionPanel, where null marks the
            // last panel, so code that walks the chain must stop at null and must not assume the
            // chain is free of loops.
            this.NextConnectionPanel = nextConnectionPanel;
        }
        #endregion Constructor



        #region Properties
        /// <summary>
        /// Contains ConnectionJoints for this Panel
        /// </summary>
        public ConnectionJoint[] Joints { get; set; }

        /// <summary>
        /// Contains Members for this Panel
        /// </summary>
        public System.Collections.Generic.List<Member> Members { get; set; }

        /// <summary>
        /// Contains Truss Panels in order
        /// </summary>
        public ConnectionPanel NextConnectionPanel { get; set; }
        #endregion
    }
}
