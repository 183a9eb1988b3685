/*
 * Keeps an ordered list of SqlProfile entries and an index that marks the current one. The
 * Current* properties read and write that selected entry in place. A new collection starts with
 * one default profile, and copying a collection makes independent SqlProfile copies. Find and
 * Remove match profiles by connection settings, ignoring Name, and Remove pulls the current index
 * back within range. Serialization in both directions goes to SerializeHelper.
 */
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace Daldaren.Configuration
{
    [Serializable()]
    public class SqlProfileCollection : CollectionBase, ISerializable, IPersist
    {
        /// <summary>
        /// Brought back within Count after Remove, but not checked when set, so Current* members
        /// can index past the end.
        /// </summary>
        int currentIndex;

        public int CurrentIndex
        {
            get
            {
                return currentIndex;
            }
            set
            {
                currentIndex = value;
            }
        }

        /// <summary>
        /// Count is always 0 here, so every default-constructed collection holds exactly one new
        /// SqlProfile, and index 0 points at it.
        /// </summary>
        public SqlProfileCollection()
        {
            if ( this.Count == 0 )
            {
                this.Add( new SqlProfile() );
            }
        }

        /// <summary>
        /// Does not chain to the parameterless constructor, so no default profile is added. The
        /// result holds only copies of the source's profiles, so editing one collection leaves the
        /// other unchanged.
        /// </summary>
        public SqlProfileCollection( SqlProfileCollection collection )
        {
            this.CurrentIndex = collection.CurrentIndex;
            foreach ( SqlProfile profile in collection )
            {
                this.Add( new SqlProfile( profile ) );
            }
        }

        /// <summary>
        /// Only this getter guards against an empty list, by returning "Default Profile". The
        /// setter and the other Current* members go through the indexer, which yields null when the
        /// list is empty, so member access on that null throws.
        /// </summary>
        public string CurrentProfileName
        {
            get
            {
                if ( Count > 0 )
                {
                    return this[currentIndex].Name;
                }
                return "Default Profile";
            }
            set
            {
                this[currentIndex].Name = value;
            }
        }

        public string CurrentUserID
        {
            get
            {
                return this[currentIndex].UserID;
            }
            set
            {
                this[currentIndex].UserID = value;
            }
        }

        public string CurrentPassword
        {
            get
            {
                return this[currentIndex].Password;
            }
            set
            {
                this[currentIndex].Password = value;
            }
        }


        public string CurrentServer
        {
            get
            {
                return this[currentIndex].Server;
            }
            set
            {
                this[currentIndex].Server = value;
            }
        }


        public string CurrentDBName
        {
            get
            {
                return this[currentIndex].DBName;
            }
            set
            {
                this[currentIndex].DBName = value;
            }
        }


        public DatabaseConnectionSecurity CurrentConnectionType
        {
            get
            {
                return this[currentIndex].ConnectionType;
            }
            set
            {
                this[currentIndex].ConnectionType = value;
            }
        }



        /// <summary>
        /// Returns the position the underlying list reports for the new entry, which is the
        /// previous Count.
        /// </summary>
        public int Add( SqlProfile profile )
        {
            return List.Add( profile );
        }

        /// <summary>
        /// Returns null only when the list is empty. When entries are present, an index outside 0
        /// to Count-1 is passed to the underlying list, which throws.
        /// </summary>
        public SqlProfile GetItem( int index )
        {
            if ( List.Count > 0 )
            {
                return ( SqlProfile ) List[index];
            }
            return null;
        }

        public SqlProfile this[int index]
        {
            get
            {
                return GetItem( index );
            }
        }


        /// <summary>
        /// Returns the first profile whose connection type, password, server, user ID and database
        /// all equal the argument's by string equality. Name is not compared, so differently named
        /// profiles with the same settings match. Returns null when nothing matches.
        /// </summary>
        public SqlProfile Find( SqlProfile profile )
        {
            foreach ( SqlProfile sp in this )
            {
                if ( sp.ConnectionType == profile.ConnectionType
					&& sp.Password == profile.Password
					&& sp.Server == profile.Server
					&& sp.UserID == profile.UserID
					&& sp.DBName == profile.DBName )
                {
                    return sp;
                }
            }
            return null;
        }

        public bool Remove( SqlProfile profile )
        {
            int index = 0;
            foreach ( SqlProfile sp in this )
            {
                // Compares the same settings as Find. Returning right after RemoveAt keeps the
                // enumerator from running over the changed list.
                if ( sp.ConnectionType == profile.ConnectionType
					&& sp.Password == profile.Password
					&& sp.Server == profile.Server
					&& sp.UserID == profile.UserID
					&& sp.DBName == profile.DBName )
                {
                    // currentIndex is clamped, not shifted. With three profiles and currentIndex
                    // 2, removing any entry leaves Count 2 and currentIndex 1. Removing the only
                    // entry gives Count 0 and currentIndex 0. Removing an entry before the current
                    // one makes the following profile current.
                    this.RemoveAt( index );
                    if ( currentIndex >= Count )
                    {
                        currentIndex = Math.Max( 0, Count - 1 );
                    }
                    return true;
                }
                index++;
            }
            return false;
        }

        #region Serialization

        /// <summary>
        /// Deserialization constructor that ISerializable expects. It skips the parameterless
        /// constructor, so no default profile is added before SerializeHelper fills the instance.
        /// </summary>
        private SqlProfileCollection( SerializationInfo info, StreamingContext context )
        {
            SerializeHelper.DataIn( this, info, context );
        }

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            SerializeHelper.DataOut( this, info, context );
        }

        #endregion
    }
}
