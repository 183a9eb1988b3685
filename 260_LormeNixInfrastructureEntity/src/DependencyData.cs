/*
 * Serializable record naming a dependency by area, type and Guid. Each property reads or writes
 * its field directly, with no notification or checks, and Id stays Guid.Empty until set. It is
 * also marked PersistentlySerializable, and scheme dependencies extend it.
 */
#region Using Declairations

using System;

using LormeNix.Foundation.Utilities.Serialization;

#endregion Using Declairations

namespace LormeNix.Infrastructure.Entity
{
    #region Public Classes

    [Serializable]
    [PersistentlySerializable]
    public class DependencyData
    {
        #region Private Fields

        private DependencyArea _depArea;
        private DependencyType _depType;
        private Guid _id;
        #endregion Private Fields

        #region Public Properties

        public DependencyArea DepArea
        {
            get { return _depArea; }
            set { _depArea = value; }
        }

        public DependencyType DepType
        {
            get { return _depType; }
            set { _depType = value; }
        }

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }
        #endregion Public Properties
    }

    #endregion Public Classes
}
