/*
 * Sealed dependency record adding a scheme name and a list of scheme group names to the base area,
 * type and id. Both are plain fields; the array is kept by reference and may be null.
 */
#region Using Directives

using System;

#endregion Using Directives

namespace LormeNix.Infrastructure.Entity
{
    #region Public Classes

    [Serializable]
    public sealed class SchemeDependencyData : DependencyData
    {
        #region Private Fields

        private String[] _schemeGroups;
        private String _schemeName;
        #endregion Private Fields

        #region Public Properties

        public String[] SchemeGroups
        {
            get { return _schemeGroups; }
            set { _schemeGroups = value; }
        }

        public String SchemeName
        {
            get { return _schemeName; }
            set { _schemeName = value; }
        }
        #endregion Public Properties
    }

    #endregion Public Classes
}
