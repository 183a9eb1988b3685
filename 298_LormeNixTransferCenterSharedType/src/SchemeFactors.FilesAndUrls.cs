/*
 * Holds the per-request factors that go with a scheme: file names, URLs, a job path, account and
 * upgrade settings, and coordinates, all as observable data-contract members. Init runs on
 * construction and before deserialization, and gives both string collections and Coordinates fresh
 * instances so the Set overloads, Equals and GetHashCode can use them directly. Each SetFileNames
 * and SetUrls overload clears the existing collection and refills it, keeping the same instance.
 * Equals and GetHashCode cover file names, URLs, job path, account, the upgrade flag and option,
 * and coordinates.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using SharedTypes;

namespace LormeNix.TransferCenter.SharedTypes
{
    public sealed partial class SchemeFactors : Observable, IEquatable<SchemeFactors>
    {
        #region Private Fields

        private ObservableCollection<string> _fileNames;
        private ObservableCollection<string> _urls;
        private string _jobPath;
        private string _sendingCompanyAccount;
        private bool _upgradeOptionSpecified;
        private AppUpgradeOption _upgradeOption;
        private Coordinates _coordinates;
        private string _businessUnitId;
        private bool _isHomeOwnerShipCertification;

        #endregion

        #region Public Properties
        [DataMember]
        public ObservableCollection<string> FileNames
        {
            get => _fileNames;
            // Null becomes a new empty collection; the setter is private, so callers change the
            // contents through the SetFileNames overloads.
            private set => SetObject(ref _fileNames, value ?? new ObservableCollection<string>());
        }

        [DataMember]
        public ObservableCollection<string> Urls
        {
            get => _urls;
            private set => SetObject(ref _urls, value ?? new ObservableCollection<string>());
        }

        [DataMember]
        public string JobPath
        {
            get => _jobPath;
            set => Set(ref _jobPath, value == null ? string.Empty : value);
        }

        [DataMember]
        public string SendingCompanyAccount
        {
            get => _sendingCompanyAccount;
            // Unlike the other strings here, null is stored as given, so this property can read
            // null, and two nulls compare equal in Equals.
            set => Set(ref _sendingCompanyAccount, value);
        }

        [DataMember]
        public bool UpgradeOptionSpecified
        {
            get => _upgradeOptionSpecified;
            set => Set(ref _upgradeOptionSpecified, value);
        }

        [DataMember]
        public AppUpgradeOption UpgradeOption
        {
            get => _upgradeOption;
            set => Set(ref _upgradeOption, value);
        }

        [DataMember]
        public Coordinates Coordinates
        {
            get => _coordinates;
            // Null becomes a new Coordinates, which Equals and GetHashCode rely on.
            set => SetObject(ref _coordinates, value ?? new Coordinates());
        }
        [DataMember]
        public string BusinessUnitId
        {
            get => _businessUnitId;
            set => Set(ref _businessUnitId, value == null ? string.Empty : value);
        }

        [DataMember]
        public bool IsHomeOwnerShipCertification
        {
            get => _isHomeOwnerShipCertification;
            set => Set(ref _isHomeOwnerShipCertification, value);
        }

        #endregion

        /// <summary>
        /// A null name leaves the list empty, and any other string, empty included, becomes the
        /// single entry. A call with one string argument binds to this overload rather than the
        /// params one.
        /// </summary>
        public void SetFileNames(string fileName)
        {
            _fileNames.Clear();

            if (fileName != null)
            {
                _fileNames.Add(fileName);
            }
        }

        /// <summary>
        /// Entries are added as given, nulls included; a null array leaves the list empty.
        /// </summary>
        public void SetFileNames(params string[] filenames)
        {
            _fileNames.Clear();

            if (filenames != null)
            {
                foreach (var filename in filenames)
                {
                    _fileNames.Add(filename);
                }
            }
        }

        /// <summary>
        /// Accepts any sequence, such as another instance's FileNames, and enumerates it once after
        /// clearing.
        /// </summary>
        public void SetFileNames(System.Collections.Generic.IEnumerable<string> filenames)
        {
            _fileNames.Clear();

            if (filenames != null)
            {
                foreach (var filename in filenames)
                {
                    _fileNames.Add(filename);
                }
            }
        }

        public void SetUrls(string url)
        {
            _urls.Clear();

            if (url != null)
            {
                _urls.Add(url);
            }
        }

        /// <summary>
        /// The URL overloads mirror the file-name ones: clear first, then add each entry as given,
        /// with a null argument leaving the list empty.
        /// </summary>
        public void SetUrls(params string[] urls)
        {
            _urls.Clear();

            if (urls != null)
            {
                foreach (var url in urls)
                {
                    _urls.Add(url);
                }
            }
        }

        public void SetUrls(System.Collections.Generic.IEnumerable<string> urls)
        {
            _urls.Clear();

            if (urls != null)
            {
                foreach (var url in urls)
                {
                    _urls.Add(url);
                }
            }
        }

        #region Overrides of Observable
        protected override void Init()
        {
            base.Init();

            // Null through the private setters creates the empty collections that every Set
            // overload clears.
            FileNames = null;
            Urls = null;
            JobPath = null;
            SendingCompanyAccount = null;
            UpgradeOptionSpecified = false;
            Coordinates = null;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// File names and URLs compare in order, so the same names in a different order make the
        /// factors unequal.
        /// </summary>
        public bool Equals(SchemeFactors other)
            => other != null
               && FileNames.SequenceEqual(other.FileNames)
               && Urls.SequenceEqual(other.Urls)
               && JobPath == other.JobPath
               && SendingCompanyAccount == other.SendingCompanyAccount
               && UpgradeOptionSpecified == other.UpgradeOptionSpecified
               && UpgradeOption == other.UpgradeOption
               && Coordinates.Equals(other.Coordinates)
            ;

        public override bool Equals(object obj) => Equals(obj as SchemeFactors);

        #endregion
        #region Overrides of Observable

        public override int GetHashCode()
        {
            // Seeds the hash with the file count, so for example one file name starts from 1
            // before that name, the URLs and the scalars are folded in.
            int hash = FileNames.Count;
            foreach (string filename in FileNames)
            {
                SharedUtilities.BuildHashCodePart(ref hash, filename);
            }
            foreach (string url in Urls)
            {
                SharedUtilities.BuildHashCodePart(ref hash, url);
            }
            SharedUtilities.BuildHashCodePart(ref hash, JobPath);
            SharedUtilities.BuildHashCodePart(ref hash, SendingCompanyAccount);
            SharedUtilities.BuildHashCodePart(ref hash, UpgradeOptionSpecified);
            SharedUtilities.BuildHashCodePart(ref hash, UpgradeOption);
            SharedUtilities.BuildHashCodePart(ref hash, Coordinates);
            return hash;
        }

        #endregion
    }
}
