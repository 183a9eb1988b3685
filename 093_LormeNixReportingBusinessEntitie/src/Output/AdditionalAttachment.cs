/*
 * Describes one extra attachment as a path, an action for when the attachment is missing, and a
 * prompt flag. Each setter raises a change notification through BaseObservable only when the value
 * actually changes. Ordering compares path, then action, then prompt flag, and Equals and
 * GetHashCode use those same three values, so separate instances holding equal values count as
 * equal.
 */
using LormeNix.Reporting.SystemHelper;
using System;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    public class AdditionalAttachment : BaseObservable, IComparable<AdditionalAttachment>
    {
        private string _path;
        private MissingAttachmentAction _missingAttachmentAction;
        private bool _promptForAttachments;

        /// <summary>
        /// Chains to the internal constructor with an empty path, the Continue action and no
        /// prompting.
        /// </summary>
        public AdditionalAttachment() : this(String.Empty, MissingAttachmentAction.Continue, false /* promptForAttachments */)
        {
        }

        /// <summary>
        /// Assigns the fields directly, so construction raises no property-change notifications.
        /// </summary>
        internal AdditionalAttachment(string path, MissingAttachmentAction missingAttachmentAction, bool promptForAttachments)
        {
            _path = path;
            _missingAttachmentAction = missingAttachmentAction;
            _promptForAttachments = promptForAttachments;
        }

        #region Public Properties

        public string Path
        {
            get { return _path; }
            set
            {
                // Assigning the same string again raises nothing; only a different path is
                // announced.
                if (_path != value)
                {
                    _path = value;
                    OnPropertyChanged("Path");
                }
            }
        }


        public MissingAttachmentAction MissingAttachmentAction
        {
            get { return _missingAttachmentAction; }
            set
            {
                if (_missingAttachmentAction != value)
                {
                    _missingAttachmentAction = value;
                    OnPropertyChanged("MissingAttachmentAction");
                }
            }
        }

        public bool PromptForAttachments
        {
            get { return _promptForAttachments; }
            set
            {
                if (_promptForAttachments != value)
                {
                    _promptForAttachments = value;
                    OnPropertyChanged("PromptForAttachments");
                }
            }
        }

        #endregion

        #region Object overrides

        public int CompareTo(AdditionalAttachment other)
        {
            // Path decides first: for paths "a" and "b" the result is negative, and the action and
            // prompt flag are not compared.
            int iOrder = Path.CompareTo(other.Path);
            if (iOrder == 0)
            {
                iOrder = MissingAttachmentAction.CompareTo(other.MissingAttachmentAction);
                // A tie on the action falls to the prompt flag, where false sorts before true.
                iOrder = iOrder == 0 ? PromptForAttachments.CompareTo(other.PromptForAttachments) : iOrder;
            }

            return iOrder;
        }

        public override bool Equals(object obj)
        {
            var other = obj as AdditionalAttachment;
            if (other is null)
                return false;

            // Two attachments are equal exactly when all three values compare as equal.
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// XOR of the three hashes, where a null path contributes 0.
        /// </summary>
        public override int GetHashCode() 
            => (_path is null ? 0 : StringComparer.CurrentCulture.GetHashCode(_path)) ^ _missingAttachmentAction.GetHashCode() ^ _promptForAttachments.GetHashCode();

        #endregion
    }
}
