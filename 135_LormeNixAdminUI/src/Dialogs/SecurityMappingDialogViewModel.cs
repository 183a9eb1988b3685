using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Linq;
using System.Text;
using System.Windows.Data;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Pairs each application user with a domain account, working on cloned users so that Cancel
    /// leaves the originals unchanged.
    /// </summary>
    public class SecurityMappingDialogViewModel : EmptyViewModel, ICleanupable
    {
        /// <summary>
        /// This class is just a tuple class - no need for encapsulation.
        /// </summary>
        public class UserEmployeeTuple
        {
            private readonly UserEmployee _userEmployee;
            private readonly LormeNix.Infrastructure.SecurityFramework.Entity.User _modifiedUser;
            private bool _isVisible = true;
            public UserEmployeeTuple(UserEmployee userEmployee)
            {
                _userEmployee = userEmployee;

                // it's best to clone the user - we don't want to change the original user if the user clicks on cancel!
                _modifiedUser = (LormeNix.Infrastructure.SecurityFramework.Entity.User)_userEmployee.User.Clone();
            }

            public LormeNix.Infrastructure.SecurityFramework.Entity.User OriginalUser
            {
                get { return _userEmployee.User; }
            }

            public Employee Employee
            {
                get { return _userEmployee.Employee; }
            }

            public LormeNix.Infrastructure.SecurityFramework.Entity.User ModifiedUser
            {
                get { return _modifiedUser; }
            }

            public bool IsVisible
            {
                get { return _isVisible;  }
                set { _isVisible = value; }
            }
        }

        #region Data

        private Prism.Commands.DelegateCommand<object> _cancelCommand;
        private Prism.Commands.DelegateCommand<object> _okCommand;

        private List<UserEmployeeTuple> _tupleList;
        private ICollectionView _collectionView;
        private LormeNix.Infrastructure.SecurityFramework.Entity.SecurityMode _convertingToSecurityMode;

        /// <summary>
        /// This is the worker used to perform a user mapping.
        /// </summary>
        private BackgroundWorker _worker;
        private CustomToActiveDirectoryMappingMethod _mappingMode;
        private double _userMappingProgress = 100.0;
        private bool _isPerformingUserMapping;
        private bool _containsInvalidTuple; // a user with an empty user name was supplied
        private bool _containsDuplicateTuple; // a user is attempting to map two users to the same domain/user account

        private bool _requirePasswordChange;

        #endregion Data

        public SecurityMappingDialogViewModel()
        {
        }

        #region Public Interface

        /// <summary>
        /// Used only when there are no users that require mapped.
        /// </summary>
        public IList<UserEmployeeTuple> TupleList
        {
            get { return _tupleList; }
        }

        /// <summary>
        /// Used WhenSecurityModeChangingDialog to show UI.
        /// </summary>
        public ICollectionView TupleListView
        {
            get { return _collectionView; }
        }

        /// <summary>
        /// Used to determine the form of the UI.
        /// </summary>
        public LormeNix.Infrastructure.SecurityFramework.Entity.SecurityMode ConvertingToSecurityMode
        {
            get { return _convertingToSecurityMode; }
            set
            {
                if (_convertingToSecurityMode != value)
                {
                    _convertingToSecurityMode = value;
                    OnPropertyChanged("ConvertingToSecurityMode");
                }
            }
        }

        public CustomToActiveDirectoryMappingMethod MappingMode
        {
            get { return _mappingMode; }
            set
            {
                // While a mapping is running, a new mode is ignored and the property keeps its old
                // value, so only one worker ever touches the tuples.
                if (_worker != null)
                {
                    if (_worker.IsBusy)
                    {
                        return;
                    }

                    // This should not happen, but clean it up anyway!
                    _worker.Dispose();
                    _worker = null;
                }

                // Setting the same mode again starts no run, so re-mapping with the current mode
                // needs a change to another mode and back.
                if (_mappingMode != value)
                {
                    _mappingMode = value;
                    OnPropertyChanged("MappingMode");

                    // create a worker and pass it to the right thread.
                    _worker = new BackgroundWorker();

                    _worker.WorkerReportsProgress = true;
                    _worker.ProgressChanged += UpdateProgress;
                    _worker.RunWorkerCompleted += UserMappingCompleted;
                    
                    // An unsupported value has already been stored and announced before the throw,
                    // so the property holds it even though no worker runs.
                    switch (_mappingMode)
                    {
                        case CustomToActiveDirectoryMappingMethod.None:
                            _worker.DoWork += ResetUserMapping;
                            break;
                        case CustomToActiveDirectoryMappingMethod.LastName:
                            _worker.DoWork += MapUsersByLastName;
                            break;
                        case CustomToActiveDirectoryMappingMethod.UserID:
                            _worker.DoWork += MapUsersByUserId;
                            break;
                        default:
                            _worker.Dispose();
                            _worker = null;
                            throw new InvalidOperationException("Security Mapping Mode has been set to an unsupported method."); 
                    }

                    // Raised before the start so the progress bar is shown while the worker runs;
                    // UserMappingCompleted clears it.
                    IsPerformingUserMapping = true;
                    _worker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Used to drive the progress bar.
        /// </summary>
        public double UserMappingProgress
        {
            get { return _userMappingProgress; }
            private set
            {
                if(_userMappingProgress != value)
                {
                    _userMappingProgress = value;
                    OnPropertyChanged("UserMappingProgress");
                }
            }
        }

        /// <summary>
        /// Used to determine when the progress is visible.
        /// </summary>
        public bool IsPerformingUserMapping
        {
            get { return _isPerformingUserMapping; }
            set
            {
                if (_isPerformingUserMapping != value)
                {
                    _isPerformingUserMapping = value;
                    OnPropertyChanged("IsPerformingUserMapping");
                }
            }
        }

        public bool RequirePasswordChange
        {
            get { return _requirePasswordChange; }
            set { _requirePasswordChange = value; }
        }

        /// <summary>
        /// This only contains what was modified.
        /// </summary>
        public LormeNix.Infrastructure.SecurityFramework.Entity.User[] ModifiedUsers
        {
            get 
            { 
                // Every tuple is returned, changed or not, so callers get one entry per user
                // passed to Initialize.
                return TupleList.Select(item => item.ModifiedUser).ToArray();
            }
        }

        public DelegateCommand<object> CancelCommand
        {
            get { return _cancelCommand; }
        }

        public DelegateCommand<object> OkCommand
        {
            get { return _okCommand; }
        }
        #endregion Public Interface

        #region Public Methods

        /// <summary>
        /// Sets ConvertingToSecurityMode before calling this, because both the per-user reset and
        /// the automatic mapping below read it.
        /// </summary>
        public virtual void Initialize(IEnumerable<UserEmployee> userList)
        {
            _tupleList = new List<UserEmployeeTuple>();
            _collectionView = null;

            // This will be non-null only if we're converting to Active Directory.
            if (userList != null)
            {
                // Enumerates userList once here and again in the loop, so the sequence must give
                // the same items both times.
                _tupleList.Capacity = userList.Count();
                foreach (UserEmployee userEmployee in userList)
                {
                    UserEmployeeTuple tuple = new UserEmployeeTuple(userEmployee);

                    // Going to Active Directory only, users start unlinked from a domain and get
                    // the chosen password-change flag.
                    if(_convertingToSecurityMode == LormeNix.Infrastructure.SecurityFramework.Entity.SecurityMode.Windows)
                    {
                        tuple.ModifiedUser.IsAssociatedWithDomain = false;
                        tuple.ModifiedUser.RequiresPasswordChange = _requirePasswordChange;
                    }

                    _tupleList.Add(tuple);
                }

                // set mapping mode
                if(_convertingToSecurityMode == LormeNix.Infrastructure.SecurityFramework.Entity.SecurityMode.Mixed ||
                   _convertingToSecurityMode == LormeNix.Infrastructure.SecurityFramework.Entity.SecurityMode.Classic)
                {
                    // Mixed and LormenixOnly start a background reset to empty domain names; this
                    // works only if the previous mode was not None, since an unchanged mode starts
                    // nothing.
                    MappingMode = CustomToActiveDirectoryMappingMethod.None;
                }

                // The view is created after the reset has started, and the tuples are filled in
                // while it runs.
                _collectionView = CollectionViewSource.GetDefaultView(_tupleList);
                _collectionView.Filter = FilterInvisibleRows;
            }

            // The commands exist whether or not userList was null, so OK and Cancel always bind.
            _cancelCommand = new DelegateCommand<object>(OnCancel);
            _okCommand = new DelegateCommand<object>(OnOk);
        }

        /// <summary>
        /// This method is performed whenever the window used for this object is closed!
        /// </summary>
        public void Cleanup()
        {
            if (_worker != null)
            {
                _worker.Dispose();
                _worker = null;
            }
        }
        #endregion Public Methods

        #region Command Callbacks

        private void OnCancel(object parameter)
        {
            OnRequestClose(false);
        }

        private void OnOk(object parameter)
        {
            // Validation also hides every row that is not a duplicate, leaving only the rows in
            // conflict on screen.
            ValidateTuples();

            // Duplicates always block the OK, even in Mixed mode.
            if (_containsDuplicateTuple)
            {
                MessageBoxEx.ShowErrorMessage(Resource.SecurityMappingDialog_ContainsDuplicateUserNames);
                return;
            }

            if (_containsInvalidTuple)
            {
                // Active Directory only has no fallback sign-in, so an empty user name cannot be
                // accepted.
                if (ConvertingToSecurityMode == LormeNix.Infrastructure.SecurityFramework.Entity.SecurityMode.Windows)
                {
                    // just re-show the message - there's no way this can continue!
                    MessageBoxEx.ShowErrorMessage(Resource.SecurityMappingDialog_UsersLackUserNamesError);
                    return;
                }

                // the only way this can be done, since there are users lacking user names, is if we're converting from
                // Lormenix to Mixed.
                if (MessageBoxEx.ShowWarningMessage(Resource.SecurityMappingDialog_UsersLackUserNamesWarning) != MessageBoxEx.ResultValue.Yes)
                {
                    return;
                }

                // convert the offending users to LormeNix authenticated users.
                foreach (UserEmployeeTuple tuple in TupleList)
                {
                    // A null, empty or blank name qualifies, matching what validation counts as
                    // invalid.
                    if (string.IsNullOrWhiteSpace(tuple.ModifiedUser.UserName))
                    {
                        tuple.ModifiedUser.IsAssociatedWithDomain = false;
                        // Keeps the user's own application name so the account can still sign in
                        // without a domain.
                        tuple.ModifiedUser.UserName = tuple.OriginalUser.UserName;
                    }
                }
            }

            OnRequestClose(true);
        }

        #endregion Command Methods

        #region Mapping Methods

        private void MapUsersByLastName(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            // A user without an Employee gets an empty search value and is skipped.
            MapUsersByProperty(worker, "sn", (tuple) => tuple.Employee != null ? tuple.Employee.LastName : string.Empty);
        }

        private void MapUsersByUserId(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            // The application user name is matched against the domain logon name.
            MapUsersByProperty(worker, "sAMAccountName", (tuple) => tuple.OriginalUser.UserName);
        }

        private delegate string GetTupleString(UserEmployeeTuple tuple);

        /// <summary>
        /// This method populates the users based on some property.
        /// </summary>
        /// <param name="propertyName">The Active Directory property name.</param>
        /// <param name="getTupleString">A delegate method returning a String for a UserEmployeeTuple.</param>
        private void MapUsersByProperty(BackgroundWorker worker, string propertyName, GetTupleString getTupleString)
        {
            // This attempts to locate each user and return their sAMAccountName.

            string domain = System.Environment.UserDomainName;
            // Searches the domain of the account running the dialog, and that domain is written
            // into every match.
            using (DirectoryEntry dentry = new DirectoryEntry("LDAP://" + domain))
            using (DirectorySearcher search = new DirectorySearcher(dentry))
            {
                search.ReferralChasing = ReferralChasingOption.All;
                search.PropertiesToLoad.Add("sAMAccountName");

                if(worker != null)
                {
                    worker.ReportProgress(0);
                }

                int processCount = 0;
                foreach (UserEmployeeTuple tuple in TupleList)
                {
                    List<string> userNameList = new List<string>();

                    // if the last name is null, we won't attempt to map this guy.
                    string lastName = getTupleString(tuple);
                    // A null or blank value runs no query, so that user keeps the name and domain
                    // it had.
                    lastName = lastName != null ? lastName.Trim() : string.Empty;
                    if (lastName != string.Empty)
                    {
                        // The value is escaped so that characters such as '*' or '(' in a name
                        // cannot widen or break the filter.
                        search.Filter = "(&(objectClass=user)(" + propertyName + "=" + EscapeLdapFilterValue(lastName) + "))";
                        try
                        {
                            // A failed search counts as no match for that user and does not stop
                            // the loop.
                            using (SearchResultCollection results = search.FindAll())
                            foreach (SearchResult result in results)
                            {
                                if (result.Properties.Contains("sAMAccountName"))
                                {
                                    string sAMAccountName = result.Properties["sAMAccountName"][0].ToString();
                                    if (sAMAccountName != string.Empty)
                                    {
                                        userNameList.Add(sAMAccountName);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // if there is zero or more than one result, this is no good!

                    if (userNameList.Count == 1)
                    {
                        // Only a single hit is applied; with none or several hits the existing
                        // name is kept for manual entry.
                        tuple.ModifiedUser.UserName = userNameList[0];
                        tuple.ModifiedUser.DomainName = domain;
                    }

                    tuple.IsVisible = true;

                    if (worker != null)
                    {
                        // Integer percentage: with 3 users it reports 33, 66 and 100, and a
                        // division by zero cannot happen because the loop runs only with at least
                        // one tuple.
                        worker.ReportProgress((++processCount) * 100 / TupleList.Count);
                    }
                }
            }
        }
        
        private void ResetUserMapping(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            int processCount = 0;
            // Set straight from the worker thread, unlike later values, which come through
            // ReportProgress.
            UserMappingProgress = 0.0;
            foreach (UserEmployeeTuple tuple in TupleList)
            {
                // Empty names are then found by ValidateTuples as invalid, so each user must be
                // filled in or confirmed as a fallback.
                tuple.ModifiedUser.DomainName = string.Empty;
                tuple.ModifiedUser.UserName = string.Empty;
                // Reset users start as domain-linked, and OK unlinks any left without a name.
                tuple.ModifiedUser.IsAssociatedWithDomain = true;
                tuple.IsVisible = true;

                if (worker != null)
                {
                    worker.ReportProgress((++processCount) * 100 / TupleList.Count);
                }
            }
        }

        private void UpdateProgress(object sender, ProgressChangedEventArgs e)
        {
            UserMappingProgress = e.ProgressPercentage;
        }

        private void UserMappingCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Setting the filter again refreshes the view, so the IsVisible values changed on the
            // worker take effect.
            _collectionView.Filter = FilterInvisibleRows;
            OnPropertyChanged("TupleListView");

            IsPerformingUserMapping = false;
        }

        #endregion Mapping Methods

        #region Helper Methods

        private static bool FilterInvisibleRows(object obj)
        {
            return ((UserEmployeeTuple)obj).IsVisible;
        }

        private static string EscapeLdapFilterValue(string value)
        {
            // Each of \ * ( ) and NUL becomes a backslash plus two hex digits, as LDAP filter
            // syntax requires; for example "O(x)" becomes "O\28x\29".
            StringBuilder builder = new StringBuilder(value.Length);

            foreach (char character in value)
            {
                switch (character)
                {
                    case '\\':
                        builder.Append(@"\5c");
                        break;
                    case '*':
                        builder.Append(@"\2a");
                        break;
                    case '(':
                        builder.Append(@"\28");
                        break;
                    case ')':
                        builder.Append(@"\29");
                        break;
                    case '\0':
                        builder.Append(@"\00");
                        break;
                    default:
                        builder.Append(character);
                        break;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Sets the two error flags and hides every row whose key appears only once, so only
        /// conflicting rows stay shown.
        /// </summary>
        private void ValidateTuples()
        {
            // map to determine which tuples should be filtered out.
            Dictionary<string, bool> userNameHash = new Dictionary<string, bool>();

            foreach (UserEmployeeTuple tuple in TupleList)
            {
                // get the key, which is the combination of the two.
                string key = GetTupleKey(tuple);
                if (key != null)
                {
                    // this is done to determine whether a duplicate key exists - it doesn't make sense to not use the
                    // key here, so use a dictionary...
                    userNameHash[key] = userNameHash.ContainsKey(key);
                }
            }

            _containsInvalidTuple = false;
            _containsDuplicateTuple = false;
            foreach (UserEmployeeTuple tuple in TupleList)
            {
                string key = GetTupleKey(tuple);

                if (key != null)
                {
                    tuple.IsVisible = userNameHash[key];
                    // A visible row with a key is a duplicate, so any such row sets the flag.
                    _containsDuplicateTuple |= tuple.IsVisible;
                }
                else
                {
                    // if we can't get the key - this is an invalid tuple!  These tuples are not filtered out, as they are a 
                    // separate issue and should be allowed to exist in Mixed Mode.
                    tuple.IsVisible = true;
                    // Rows without a name always stay visible, so they can still be edited next to
                    // the duplicates.
                    _containsInvalidTuple = true;
                }
            }

            _collectionView.Filter = FilterInvisibleRows;
            OnPropertyChanged("TupleListView");
        }

        /// <summary>
        /// Returns null when there is no usable user name; otherwise the lowercase key, e.g.
        /// "Corp/JSmith" becomes "corp/jsmith".
        /// </summary>
        private string GetTupleKey(UserEmployeeTuple tuple)
        {
            // get the key, which is the combination of the two.
            string key = null;

            if (tuple != null)
            {
                LormeNix.Infrastructure.SecurityFramework.Entity.User user = tuple.ModifiedUser;

                // This really should not happen, but just in case it somehow does, we want to remove them all
                if (user != null)
                {
                    string userName = user.UserName;

                    // If we have a user name that has anything but " ", try to add it to the mapping!
                    if (userName != null)
                    {
                        userName = userName.Trim();

                        if (userName != string.Empty)
                        {
                            key = userName;

                            // only when domain filtering is relevant!
                            if (ConvertingToSecurityMode != LormeNix.Infrastructure.SecurityFramework.Entity.SecurityMode.Windows)
                            {
                                string domainName = user.DomainName;
                                domainName = domainName != null ? domainName.Trim() : string.Empty;
                                key = domainName + '/' + key;
                            }

                            key = key.ToLower();
                        }
                    }
                }
            }

            return key;
        }
        #endregion Helper Methods
    }
}
