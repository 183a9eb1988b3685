/*
 * Gathers the settings for one data transfer run: action, file name, import mode, data filter,
 * target users, encryption password, and a source and a target database context. The constructor
 * requires a Primary configured database, takes the source from Secondary when present and from
 * Primary otherwise, and always targets Primary. IsValid checks that action and import mode are
 * set and that file-based actions have a file name. DataContextInfo keeps an organization name and
 * object in step and allows a context to be set explicitly.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Utilities.Configuration;

namespace LormeNix.Common.DataTransferLib
{

    public sealed class DataTransferOptions
    {

        private Action _doAction;
        private string _fileName;
        private ImportMode _importMode;
        private readonly DataFilter _dataFilter;
        private IEnumerable<User> _toUsers;
        private string _encryptionPassword;

        private readonly DataContextInfo _sourceContextInfo = new DataContextInfo();
        private readonly DataContextInfo _targetContextInfo = new DataContextInfo();



        /// <summary>
        /// Uses a fresh, empty DataFilter; the filter cannot be swapped later because the field is
        /// readonly.
        /// </summary>
        public DataTransferOptions()
            : this(new DataFilter())
        {
        }

        public DataTransferOptions(DataFilter filter)
        {
            if (filter == null)
            { throw new ArgumentNullException(nameof(filter)); }
            _dataFilter = filter;

            // With only Primary configured, source and target both end up using the Primary
            // context.
            var dbSecondary = ConfiguredDatabases.Secondary?.DataContext;
            var dbPrimary = ConfiguredDatabases.Primary?.DataContext;
            if (dbPrimary == null)
            {
                throw new InvalidOperationException("The 'Primary' database is unavailable");
            }
            _sourceContextInfo.DataContext = (dbSecondary ?? dbPrimary);
            _targetContextInfo.DataContext = dbPrimary;
        }
        
        public Action DoAction
        {
            get { return _doAction; }
            set { _doAction = value; }
        }
        
        public string EncryptionPassword
        {
            get { return _encryptionPassword; }
            set { _encryptionPassword = value;}
        }
        
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }
        
        public DataContextInfo SourceContextInfo
        {
            get { return _sourceContextInfo; }
        }
        
        public DataContextInfo TargetContextInfo
        {
            get { return _targetContextInfo; }
        }
        
        public ImportMode ImportMode
        {
            get { return _importMode; }
            set { _importMode = value; }
        }
        
        public DataFilter DataFilter
        {
            get { return _dataFilter; }
        }
        
        public IEnumerable<User> ToUsers
        {
            get { return _toUsers; }
            set { _toUsers = value; }
        }

        /// <summary>Indicates whether the specified options are acceptable.</summary>
        public bool IsValid
        {
            get
            {
                var valid = true;
                // Example: Transfer with ImportMode NotSet is invalid; ExportToFile with a set
                // mode but a null or empty FileName is also invalid, while Transfer needs no file
                // name.
                if (DoAction == Action.None || ImportMode == ImportMode.NotSet) { valid = false; }
                if (DoAction == Action.ExportToFile || DoAction == Action.ImportFromFile)
                { if (string.IsNullOrEmpty(_fileName)) valid = false; }
                return valid;
            }
        }



        public enum Action
        {
            None,
            Transfer,
            ExportToFile,
            ImportFromFile
        }


        /// <summary>
        /// AllUsers is 0x0C, which includes the DefaultUser bit 0x04 plus 0x08, so a bitwise AND
        /// test for DefaultUser is also true for AllUsers.
        /// </summary>
        [Flags]
        public enum UserTargetType
        {
            NotSpecified    = 0x00,
            None            = 0x01,
            OneSpecific     = 0x02,
            DefaultUser     = 0x04,
            AllUsers        = 0x0C
        }


        public sealed class UserTarget
        {

            private UserTargetType _type;

            private string _specificUser;


            public UserTargetType Type
            {
                get { return _type; }
                set { _type = value; }
            }
            
            public string SpecificUser
            {
                get { return _specificUser; }
                set { _specificUser = value; }
            }
        }


        /// <summary>
        /// Describes one side of a transfer: its context, organization, user target, and whether
        /// this side applies at all.
        /// </summary>
        public sealed class DataContextInfo
        {

            private readonly UserTarget _userTarget = new UserTarget();
            private IDataContext _dataContext;
            private bool _useExplicitContext = default;
            private string _orgName;
            private IOrganization _organization;
            private bool _isApplicable = true;



            public bool IsApplicable
            {
                get { return _isApplicable; }
                set { _isApplicable = value;}
            }
            
            public IDataContext DataContext
            {
                get { return _dataContext; }
                set {
                    // Null is rejected here, whereas SetContext treats null as marking this side
                    // not applicable.
                    _dataContext = value ?? throw new ArgumentNullException(
                        nameof(DataContext));
                }
            }
            
            public string OrgName
            {
                get { return _orgName; }
                set
                {
                    _orgName = value;
                    // Dropping the organization object keeps it from disagreeing with the new
                    // name.
                    _organization = null;
                }
            }
            
            public IOrganization Organization
            {
                get { return _organization; }
                set
                {
                    // The name follows the object and becomes null when a null organization is
                    // assigned.
                    _organization = value;
                    _orgName = _organization?.Name;
                }
            }
            
            public UserTarget UserTarget
            {
                get { return _userTarget; }
            }
            
            public bool UseExplicitContext
            {
                get { return _useExplicitContext; }
                set { _useExplicitContext = value; }
            }

            /// <summary>
            /// A null context marks this side not applicable and leaves the current context and
            /// explicit flag unchanged; a non-null one is stored directly and flags the context as
            /// explicit.
            /// </summary>
            public void SetContext(IDataContext context)
            {
                this.IsApplicable = context != null;
                if (!this.IsApplicable) return;
                _dataContext = context;
                _useExplicitContext = true;
            }
        }
    }
}
