/*
 * Holds one set of database connection settings and turns them into a connection string: profile
 * name, server, database, login, and whether to use integrated security or a SQL login. Server and
 * DBName get their defaults on first read, while the other settings start from field initializers.
 * A copy constructor duplicates all six settings, and serialization passes both directions to
 * SerializeHelper.
 */
using LocStr = Daldaren.LocalizedStrings.Strings;
using LormeNix.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System;
using System.Runtime.Serialization;
using System.Text;

namespace Daldaren.Configuration
{
    [Serializable()]
    public class SqlProfile : ISerializable, IPersist
    {
        /// <summary>
        /// UserID and password are used only when ConnectionType is not Trusted, because
        /// ConnectionString leaves them out in that case.
        /// </summary>
        string userID = "OFS_User";
        string password = "<password>";
        /// <summary>
        /// These stay null until the Server and DBName getters fill in defaults, so the first read
        /// of those properties changes the stored field.
        /// </summary>
        string server;
        string dbName;
        string name = "New Profile";
        DatabaseConnectionSecurity connectionType = DatabaseConnectionSecurity.SQL;

        public string UserID
        {
            get
            {
                return userID;
            }
            set
            {
                userID = value;
            }
        }

        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
            }
        }


        public string Server
        {
            get
            {
                if ( server == null )
                {
                    server = "(local)\\OFS";
                }
                return server;
            }
            set
            {
                server = value;
            }
        }

        public string DBName
        {
            get
            {
                if ( dbName == null )
                {
                    dbName = "OFS";
                }
                return dbName;
            }
            set
            {
                dbName = value;
            }
        }


        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }


        [LocDisplayName(LocStr.ID.ConfigurationProps_Daldaren_ConnectionType)]
        public DatabaseConnectionSecurity ConnectionType
        {
            get
            {
                return connectionType;
            }
            set
            {
                connectionType = value;
            }
        }


        public SqlProfile() { }

        /// <summary>
        /// Copies through the public getters, so a source whose server or database was never set
        /// gives the copy the default values instead of null.
        /// </summary>
        public SqlProfile( SqlProfile sp )
        {

            this.ConnectionType = sp.ConnectionType;
            this.Password = sp.Password;
            this.Server = sp.Server;
            this.UserID = sp.UserID;
            this.DBName = sp.DBName;
            this.Name = sp.Name;
        }

        #region shared properties and methods

        /// <summary>
        /// Built fresh on each read, with a fixed timeout of 5. With Server "srv", DBName "db", SQL
        /// security, user "u" and password "p", the result is "Data Source = srv; Initial Catalog =
        /// db; Connect Timeout = 5; User Id= u; Password= p; ".
        /// </summary>
        public string ConnectionString
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                builder.Append( "Data Source = " );
                builder.Append( this.Server );
                builder.Append( "; " );
                builder.Append( "Initial Catalog = ");
				builder.Append( this.DBName ); 
				builder.Append( "; " );
				builder.Append( "Connect Timeout = " ); 
                builder.Append( "5" );
				builder.Append( "; " );
                // Trusted ends the string with Integrated Security=SSPI and no user ID or
                // password, and every other enum value takes the login branch.
                if( this.ConnectionType == DatabaseConnectionSecurity.Trusted )
                {
                    builder.Append( "Integrated Security=SSPI;" );
                }
                else
                {
                    builder.Append( "User Id= " );
                    builder.Append( this.UserID );
                    builder.Append( "; " );
					builder.Append( "Password= "); 
					builder.Append( this.Password ); 
					builder.Append( "; " );
				}
                return builder.ToString();
            }
        }

        /// <summary>
        /// Returns Name, so anything that shows the object as text shows the profile name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    
        #endregion

        #region Serialization

        /// <summary>
        /// Deserialization constructor that ISerializable expects, and the formatter is the only
        /// caller of this private constructor.
        /// </summary>
        private SqlProfile( SerializationInfo info, StreamingContext context )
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
