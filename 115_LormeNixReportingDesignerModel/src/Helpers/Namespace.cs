using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    /// <summary>
    /// Represents a list of unique names (keys) and corresponding values.
    /// </summary>
    /// <typeparam name="NamedTypeT">The type of named elements.</typeparam>
    public class Namespace<NamedTypeT> : IBaseNamespace
    {
        /// <summary>
        /// When false, names are stored lower-cased with the invariant culture, so "Data" and
        /// "data" clash.
        /// </summary>
        private readonly bool _isCaseSensitive;

        /// <summary>
        /// Collection of names and corresponding values
        /// </summary>
        private readonly Dictionary<string, NamedTypeT> _names = new Dictionary<string, NamedTypeT>();

        /// <summary>
        /// List of linked namespaces in which to look for parent names.
        /// </summary>
        private readonly List<IBaseNamespace> _linkedNameSpaces;

        /// <summary>
        /// Flags whether namespace check should be bypassed.
        /// </summary>
        private bool _areNameRestrictionsSuspended;

        /// <summary>
        /// Initializes a new instance of the <see cref="Namespace{NamedTypeT}"/> class.
        /// Namespace is considered case sensitive.
        /// </summary>
        public Namespace()
        {
            _isCaseSensitive = true;
            _linkedNameSpaces = new List<IBaseNamespace>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Namespace{NamedTypeT}"/> class
        /// with the specified case sensitivity.
        /// </summary>
        public Namespace( bool isCaseSensitive )
        {
            _isCaseSensitive = isCaseSensitive;
            _linkedNameSpaces = new List<IBaseNamespace>();
        }

        /// <summary>
        /// Enumerates the names in the Namespace
        /// </summary>
        public IEnumerable<string> Names
        {
            get
            {
                return this._names.Keys;
            }
        }

        /// <summary>
        /// Checks whether specified name exists in the Namespace.
        /// </summary>
        /// <param name="name">The name.</param>
        public bool Contains( string name )
        {
            // While restrictions are suspended every name counts as free, so duplicates can be
            // added elsewhere. Add, Remove and TryRename do nothing here, though.
            if (this.AreNameRestrictionsSuspended)
            {
                return false;
            }

            // Check whether the namespace contains the name
            bool containsName = _names.ContainsKey( _isCaseSensitive ? name : name.ToLowerInvariant() );

            if (!containsName)
            {
                containsName = this.ContainedInLinkedNamespaces( name );
            }

            return containsName;
        }

        /// <summary>
        /// Checks whether specified name exists in the Namespace.
        /// </summary>
        /// <param name="name">The name.</param>
        public bool Contains( string name, NamedTypeT cloneWithName )
        {
            if (this.AreNameRestrictionsSuspended)
            {
                return false;
            }

            // Check whether the namespace contains the name
            string key = _isCaseSensitive ? name : name.ToLowerInvariant();

            // A name held by the object itself, checked with Equals, is not counted as taken.
            // Linked namespaces are not checked in that case.
            if (_names.TryGetValue( key, out NamedTypeT originalObj))
            {
                return !originalObj.Equals( cloneWithName );
            }

            return this.ContainedInLinkedNamespaces( name );
        }

        public bool Add( string name, NamedTypeT namedValue )
        {
            if (this.AreNameRestrictionsSuspended)
            {
                return false;
            }

            string key = _isCaseSensitive ? name : name.ToLowerInvariant();

            // An existing key whose value is null is a reserved slot, and this call fills it. A
            // name found only in a linked namespace is rejected.
            if (this.Contains( name ))
            {
                if (_names.ContainsKey( key ) && (_names[ key ] == null))
                {
                    _names[ key ] = namedValue;
                    return true;
                }

                return false;
            }

            _names.Add( key, namedValue );
            return true;
        }

        public bool Remove( string name )
        {
            if (this.AreNameRestrictionsSuspended)
            {
                return false;
            }

            return _names.Remove( _isCaseSensitive ? name : name.ToLowerInvariant() );
        }

        public void Clear()
        {
            if (this.AreNameRestrictionsSuspended)
            {
                throw new InvalidOperationException( "Clear() should not be called when name restrictions are suspended." );
            }

            _names.Clear();
        }

        public bool TryRename( string oldName, string newName )
        {
            if (this.AreNameRestrictionsSuspended)
            {
                return false;
            }

            // Try to rename a name in the namespace
            string key = _isCaseSensitive ? oldName : oldName.ToLowerInvariant();
            string key2 = _isCaseSensitive ? newName : newName.ToLowerInvariant();

            // Compared after case folding, so renaming "Table1" to "TABLE1" in a namespace that
            // ignores case always succeeds and leaves the stored key as it is.
            if (key == key2)
            {
                return true;
            }

            if (_names.TryGetValue( key, out NamedTypeT value ))
            {
                // Only this namespace is checked for the new name. Linked namespaces are ignored
                // here, unlike in CanRename.
                if (_names.ContainsKey( key2 ))
                {
                    return false;
                }

                _names.Remove( key );
                _names.Add( key2, value );

                return true;
            }
            
            return false;
        }
        
        public bool CanRename( string oldName, string newName )
        {
            if (this.AreNameRestrictionsSuspended)
            {
                return true;
            }

            // Try to rename a name in the namespace
            string key = _isCaseSensitive ? oldName : oldName.ToLowerInvariant();
            string key2 = _isCaseSensitive ? newName : newName.ToLowerInvariant();

            if (key == key2)
            {
                return true;
            }

            // The new name is passed to Contains as given, because Contains folds it for this
            // namespace and linked namespaces apply their own case rules.
            if (_names.TryGetValue( key, out NamedTypeT _) && !this.Contains( newName ))
            {
                return true;
            }

            return false;
        }

        public bool CanRenameClone( string oldName, NamedTypeT oldObj, string newName, NamedTypeT clone )
        {
            if (this.AreNameRestrictionsSuspended)
            {
                return true;
            }

            // Try to rename a name in the namespace
            string key = _isCaseSensitive ? oldName : oldName.ToLowerInvariant();
            string key2 = _isCaseSensitive ? newName : newName.ToLowerInvariant();

            if (key == key2)
            {
                return true;
            }

            // A clash on the new name is allowed when it belongs to the clone, provided no linked
            // namespace uses the name.
            if (_names.TryGetValue( key, out NamedTypeT _))
            {
                if (!_names.TryGetValue( key2, out NamedTypeT namedObj))
                {
                    return true;
                }

                if (namedObj.Equals( clone ) && !this.ContainedInLinkedNamespaces( newName ))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Generates a unique name using specified suffix.
        /// The resulting name will be in form 'SuffixX' where X is non-zero unsigned integer.
        /// </summary>
        /// <param name="suffix">The suffix.</param>
        public string GenerateName( string suffix )
        {
            if (this.AreNameRestrictionsSuspended)
            {
                throw new InvalidOperationException( "GenerateName() should not be called when name restrictions are suspended." );
            }

            // Counting starts at 1, so the suffix "Table" gives "Table1", then "Table2", and so
            // on, until an unused name is found in this namespace or any linked one.
            int i = 1;
            string name;

            do // Find a unique name
            {
                name = string.Format( "{0}{1}", suffix, i++ );
            }
            while (this.Contains( name ));

            return name;
        }

        /// <summary>
        /// Generates a unique name using specified suffix.
        /// The resulting name will be in form 'SuffixX' where X is non-zero unsigned integer.
        /// </summary>
        /// <param name="suffix">The suffix.</param>
        public string GenerateVirtualName( string suffix, HashSet<string> usedNames )
        {
            if (this.AreNameRestrictionsSuspended)
            {
                throw new InvalidOperationException( "GenerateVirtualName() should not be called when name restrictions are suspended." );
            }

            int i = 1;
            string name;

            do // Find a unique name
            {
                name = string.Format( "{0}{1}", suffix, i++ );
            }
            while (this.Contains( name ) || usedNames.Contains( name ));

            return name;
        }

        /// <summary>
        /// Checks whether the name is contained in the linked namespaces.
        /// </summary>
        /// <param name="name">The name to check.</param>
        private bool ContainedInLinkedNamespaces( string name )
        {
            if (this.AreNameRestrictionsSuspended)
            {
                return false;
            }

            foreach (IBaseNamespace linkedNamespace in _linkedNameSpaces)
            {
                // Linked namespaces are checked only in their own names, never in their links, so
                // the check goes one level deep.
                if (linkedNamespace.ContainsInternal( name ))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Property used to temporarily disable the namespace check.
        /// </summary>
        public bool AreNameRestrictionsSuspended
        {
            get
            {
                return _areNameRestrictionsSuspended;
            }
            set
            {
                _areNameRestrictionsSuspended = value;
            }
        }

        /// <REMARKS>
        /// This does a check while considering case sensitivity:
        /// DataSource01 - != - DataSource1
        /// just an example 
        /// </REMARKS>
        public bool ContainsInternal( string name )
        {
            return _names.ContainsKey(this._isCaseSensitive ? name : name.ToLowerInvariant());
        }

        /// <summary>
        /// Adds a linked namespace.
        /// </summary>
        public void AddLinkedNamespace( IBaseNamespace linkedNamespace )
        {
            _linkedNameSpaces.Add( linkedNamespace );
        }

        public IDisposable SuspendNamespaceRestrictions()
        {
            // Returns null when restrictions are already suspended, so only the outermost
            // suppressor clears the flag. Callers must cope with null, for example with using.
            if (!AreNameRestrictionsSuspended)
            {
                return new NameRestrictionSuppressor( this );
            }

            return null;
        }

        /// <summary>
        /// Used to automatically reset the namespace name restriction flag.
        /// </summary>
        private class NameRestrictionSuppressor : LormeNix.Reporting.SystemHelper.BaseDisposable
        {
            private readonly Namespace<NamedTypeT> _parentNamespace;

            public NameRestrictionSuppressor( Namespace<NamedTypeT> parentNamespace )
            {
                _parentNamespace = parentNamespace;
                _parentNamespace.AreNameRestrictionsSuspended = true;
            }

            protected override void DisposeOfManagedResources()
            {
                _parentNamespace.AreNameRestrictionsSuspended = false;
            }
        }
    }
}
