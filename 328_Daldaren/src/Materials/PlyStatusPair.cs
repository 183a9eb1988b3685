using System;

using Daldaren.Interfaces;

namespace Daldaren.Materials
{
    /// <summary>
    /// The design status of a material at one number of plies (1 to 5).
    /// </summary>
    [Serializable]
    public struct PlyStatusPair : IPersist
    {
        private byte _ply;
        private Lormenix.Design.MaterialDesignStatus _status;

        public PlyStatusPair(byte ply, Lormenix.Design.MaterialDesignStatus status)
        {
            _ply = ply;
            _status = status;
        }

        public byte Ply { get { return _ply; } }

        public Lormenix.Design.MaterialDesignStatus Status { get { return _status; } }
    }
}
