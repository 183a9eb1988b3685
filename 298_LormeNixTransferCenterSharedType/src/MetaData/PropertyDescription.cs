/*
 * Defines several grid and property model types: the typed cell GridCell<T>, a sorting attribute,
 * and hyperlink, job-list and button properties. GridCell<T> keeps one backing field behind two
 * views: an untyped Value that converts its input to T, and a TypedValue that does not. Each
 * change is announced under both names. JobsProperty keeps a list of job candidates and a
 * selection. Copying either updates the candidates in place or rebuilds them from clones, then
 * finds the selection again in its own list by CandidateId.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    [Serializable]
    public sealed class GridCell<T> : GridCell
    {
        private T _value;

        public override object Value
        {
            get { return _value; }
            set
            {
                // Input goes through Convert.ChangeType, so it must be IConvertible or already a
                // T. Setting an int 5 on a GridCell<double> stores 5.0. Null throws for value
                // types and stays null for reference types.
                if (Set(ref _value, (T)Convert.ChangeType(value, typeof(T))))
                    OnPropertyChanged("TypedValue");
            }
        }

        public T TypedValue
        {
            get { return _value; }
            set
            {
                if (Set(ref _value, value))
                    OnPropertyChanged("Value");
            }
        }

        public override GridCell Clone(bool copy)
        {
            var cell = new GridCell<T>();
            // With copy false the result is a fresh cell that takes nothing from this one.
            if (copy)
                cell.DoCopyFrom(this);

            return cell;
        }

        protected override void DoCopyFrom(GridCell copy)
        {
            base.DoCopyFrom(copy);

            // An ICloneable value is cloned and still passes through the converting Value setter.
            // A same-typed cell copies TypedValue directly. Anything else is converted, for
            // example an int 5 from a GridCell<int> becomes 5.0 in a GridCell<double>. Because the
            // ICloneable test comes first, a string value takes the first branch even between
            // GridCell<string> cells.
            if (copy.Value is ICloneable)
                Value = ((ICloneable) copy.Value).Clone();
            else if (copy is GridCell<T>)
                TypedValue = ((GridCell<T>) copy).TypedValue;
            else
                Value = copy.Value;
        }
    }

    /// <summary>
    /// Only carries the name of a property to sort by and an alphanumeric flag; it contains no
    /// sorting logic itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SortAttribute : Attribute
    {
        private string _sortByPropertyName;
        private bool _isAlphaNumeric;

        public string SortByPropertyName
        {
            get { return _sortByPropertyName; }
            set { _sortByPropertyName = value; }
        }

        public bool IsAlphaNumeric
        {
            get { return _isAlphaNumeric; }
            set { _isAlphaNumeric = value; }
        }
    }

    [Serializable]
    public sealed class HyperLinkProperty : Property
    {
        public HyperLinkProperty(int? id = null)
            : base(id)
        {
        }

        /// <summary>
        /// An auto-property: setting it raises no change notification, and this class adds no copy
        /// logic for it.
        /// </summary>
        public string Url { get; set; }
    }

    [Serializable]
    public sealed class JobsProperty : ModifiableProperty
    {
        #region Fields

        private string _searchTrackingId;
        private ObservableCollection<JobCandidate> _jobCandidates;
        private JobCandidate _selectedJobCandidate;

        #endregion

        #region Constructors

        public JobsProperty(int? id)
            : base(id)
        {
        }

        #endregion

        #region Properties

        public string SearchTrackingId
        {
            get { return _searchTrackingId; }
            // Null is stored as empty, which Init relies on to reset the id.
            set { Set(ref _searchTrackingId, value ?? string.Empty); }
        }

        public ObservableCollection<JobCandidate> JobCandidates
        {
            get { return _jobCandidates; }
            private set { SetObject(ref _jobCandidates, value ?? new ObservableCollection<JobCandidate>()); }
        }

        public JobCandidate SelectedJobCandidate
        {
            get { return _selectedJobCandidate; }
            set { SetObject(ref _selectedJobCandidate, value); }
        }
        #endregion

        #region Inherited methods

        protected override void DoCopyFrom(IProperty p)
        {
            var copy = (JobsProperty) p;

            base.DoCopyFrom(copy);

            SearchTrackingId = copy.SearchTrackingId;

            // The in-place branch keeps the existing candidate objects and copies into them by
            // position.
            if (PropertyCollection.AreCompatible(JobCandidates, copy.JobCandidates))
            {
                for (int i = 0; i < JobCandidates.Count; i++)
                    JobCandidates[i].CopyFrom(copy.JobCandidates[i]);
            }
            else
            {
                // Unlike ContainerProperty, a new collection is assigned here instead of clearing
                // the old one, so code holding the old list keeps the old items.
                JobCandidates = new ObservableCollection<JobCandidate>();
                foreach (JobCandidate property in copy.JobCandidates)
                {
                    var item = (JobCandidate) property.Clone();
                    JobCandidates.Add(item);
                }
            }

            var job = copy.SelectedJobCandidate;
            // The selection is matched by CandidateId within this instance's list, so it refers to
            // a local object, not the source's. If no candidate has that id, the selection becomes
            // null.
            SelectedJobCandidate = job == null ? null : JobCandidates.FirstOrDefault(item => item.CandidateId == job.CandidateId);
        }

        protected override void Init()
        {
            base.Init();

            SearchTrackingId = null;
            JobCandidates = null;
            SelectedJobCandidate = null;
        }

        #endregion

        [Serializable]
        public sealed class JobCandidate : Observable, ICopyFrom<JobCandidate>, ICloneable
        {
            #region Fields

            private Guid _candidateId;
            private HashSet<string> _searchIds;
            private string _trackingId;
            private string _jobName;
            private string _jobDescription;
            private bool _isLocalJob;
            private bool _isSealInfoRequired;
            private string _xmlProductData;

            #endregion

            #region Properties

            /// <summary>
            /// Copies and clones take over the source's id, so a candidate and its copies share one
            /// identity; this lets JobsProperty find its selection again after copying.
            /// </summary>
            public Guid CandidateId
            {
                get { return _candidateId; }
                private set { Set(ref _candidateId, value); }
            }

            public HashSet<string> SearchIds
            {
                get { return _searchIds; }
                // Null is replaced by an empty set; this setter raises no change notification.
                set { _searchIds = value ?? new HashSet<string>(); }
            }

            public string TrackingId
            {
                get { return _trackingId; }
                set { Set(ref _trackingId, value ?? string.Empty); }
            }

            public string JobName
            {
                get { return _jobName; }
                set { Set(ref _jobName, value ?? string.Empty); }
            }

            public string JobDescription
            {
                get { return _jobDescription; }
                set { Set(ref _jobDescription, value ?? string.Empty); }
            }

            public bool IsLocalJob
            {
                get { return _isLocalJob; }
                set { Set(ref _isLocalJob, value); }
            }

            public bool IsSealInfoRequired
            {
                get { return _isSealInfoRequired; }
                set { Set(ref _isSealInfoRequired, value); }
            }
            public string XmlProductData
            {
                get { return _xmlProductData; }
                set { Set(ref _xmlProductData, value); }
            }

            #endregion

            #region Inherited methods

            protected override void Init()
            {
                base.Init();

                // Each newly initialized candidate gets a fresh random id until CopyFrom
                // overwrites it.
                CandidateId = Guid.NewGuid();
                SearchIds = null;
                TrackingId = null;
                JobName = null;
                JobDescription = null;
                XmlProductData = null;
            }

            #endregion

            #region ICopyFrom<JobCandidate> Members

            public bool CopyFrom(JobCandidate copy)
            {
                if (copy == null)
                    throw new ArgumentNullException("copy");

                CandidateId = copy.CandidateId;
                // The existing set instance is emptied and refilled rather than replaced; this
                // works because the setter never stores null.
                SearchIds.Clear();
                SearchIds.UnionWith(copy.SearchIds);
                TrackingId = copy.TrackingId;
                JobName = copy.JobName;
                JobDescription = copy.JobDescription;
                IsLocalJob = copy.IsLocalJob;
                IsSealInfoRequired = copy.IsSealInfoRequired;
                XmlProductData = copy.XmlProductData;
                return true;
            }

            #endregion

            #region ICloneable Members

            public object Clone()
            {
                var clone = new JobCandidate();
                // Builds a blank candidate and copies every field, including CandidateId, so the
                // clone matches this candidate by id.
                clone.CopyFrom(this);
                return clone;
            }

            #endregion

        }

    }

    [Serializable]
    public sealed class ButtonProperty : ModifiableProperty
    {
        private bool _clicked;
        private HorizontalAlignment _horizontalAlignment;
        /// <summary>
        /// Buttons start enabled; Clicked starts false and the alignment starts at Left, the enum's
        /// zero value.
        /// </summary>
        private bool _isEnabled = true;

        public ButtonProperty(int? id = null)
            : base(id)
        {
        }

        public bool Clicked
        {
            get { return _clicked; }
            set { Set(ref _clicked, value); }
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get { return _horizontalAlignment; }
            set { Set(ref _horizontalAlignment, value); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { Set(ref _isEnabled, value); }
        }

        protected override void DoCopyFrom(IProperty p)
        {
            var copy = (ButtonProperty) p;

            base.DoCopyFrom(copy);

            Clicked = copy.Clicked;
            HorizontalAlignment = copy.HorizontalAlignment;
            IsEnabled = copy.IsEnabled;
        }
    }
}
