/*
 * Keeps an ordered list of review messages together with a program name and a batch-mode flag.
 * Messages enter through AddGeneral, which builds them with the abstract CreateReviewMessage
 * factory, so each subclass decides the concrete message type. AddGeneral can also update or
 * remove an earlier message with the same type and id. Find, GetMessages and DeleteMessageIDs
 * search or filter the list in order, and Copy and Clone give the target its own message objects.
 */
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities;
using System;
using System.Collections.Generic;

namespace LormeNix.TrussBase
{
    /// <summary>
    /// Describes a collection of AlmedexReviewMessage used to specify information about the review messages.
    /// </summary>
    [Serializable]
    public abstract class AlmedexReviewMessageCollection : ICloneable
    {
        private List<AlmedexReviewMessage> _generalList;
        private string _programName;
        private bool _isInBatchMode;

        // Protected Members

        protected abstract AlmedexReviewMessage CreateReviewMessage(ReviewMessageType type, uint id, ReviewMessageDisplay display, string text);

        // Constructors and Finalizers

        public AlmedexReviewMessageCollection()
        {
            Initialize();
        }

        // Public Members

        public virtual void Initialize()
        {
            _generalList = new List<AlmedexReviewMessage>();
            ProgramName = string.Empty;
            IsInBatchMode = false;
        }

        public List<AlmedexReviewMessage> GeneralList
        {
            get
            {
                // Reading creates an empty list when the field is null, so members that go through
                // GeneralList need no null check of their own.
                if (_generalList == null)
                {
                    _generalList = new List<AlmedexReviewMessage>();
                }

                return _generalList;
            }
            set
            {
                _generalList = value;
            }
        }

        /// <summary>
        /// Gets or sets the program.
        /// </summary>
        public string ProgramName
        {
            get { return _programName; }
            set { _programName = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not re-messages are being designed.
        /// </summary>
        public bool IsInBatchMode
        {
            get { return _isInBatchMode; }
            set { _isInBatchMode = value; }
        }

        public void AddGeneral(ReviewMessageType type, uint id, ReviewMessageDisplay display, bool isUnique, string text)
        {
            AlmedexReviewMessage generalMessage = null;
            // Only a unique add looks for an earlier message; a non-unique add with non-empty text
            // always appends, so several messages with the same type and id can accumulate.
            if (isUnique)
            {
                generalMessage = Find(type, id);
            }

            if (generalMessage != null)
            {
                // Empty text on a match deletes the message; otherwise the new text replaces the
                // old one while the message keeps its display setting. Example: with a message of
                // type T, id 12 reading "old", a unique add of "new" changes its text and a unique
                // add of "" removes it. The text must be non-null because its Length is read.
                if (text.Length > 0)
                {
                    generalMessage.Text = text;
                }
                else
                {
                    GeneralList.Remove(generalMessage);
                }
            }
            else
            {
                // With no match, empty text does nothing instead of adding a blank message.
                if (text.Length > 0)
                {
                    generalMessage = CreateReviewMessage(type, id, display, text);
                    GeneralList.Add(generalMessage);
                }
            }
        }

        public void AddGeneral(ReviewMessageType type, uint id, bool isUnique, string text)
        {
            AddGeneral(type, id, ReviewMessageDisplay.User, isUnique, text);
        }

        public AlmedexReviewMessage Find(ReviewMessageType type, uint id, string text)
        {
            // Returns the first message in list order whose type, id and text all match exactly;
            // the two shorter overloads match on type and id, or on type alone.
            foreach (AlmedexReviewMessage generalMessage in GeneralList)
            {
                if (generalMessage.Type == type
                    && generalMessage.Id == id && generalMessage.Text == text)
                {
                    return generalMessage;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds a matching AlmedexReviewMessage.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="id">The id.</param>
        public AlmedexReviewMessage Find(ReviewMessageType type, uint id)
        {
            foreach (AlmedexReviewMessage generalMessage in GeneralList)
            {
                if (generalMessage.Type == type && generalMessage.Id == id)
                {
                    return generalMessage;
                }
            }

            return null;
        }

        public AlmedexReviewMessage Find(ReviewMessageType type)
        {
            foreach (AlmedexReviewMessage generalMessage in GeneralList)
            {
                if (generalMessage.Type == type)
                {
                    return generalMessage;
                }
            }

            return null;
        }

        public void DeleteMessageIDs(uint id)
        {
            if (_generalList == null)
            {
                _generalList = new List<AlmedexReviewMessage>();
            }

            // Walking from the end keeps RemoveAt from shifting entries that have not been checked
            // yet; every message with this id is removed, whatever its type.
            for (int i = _generalList.Count - 1; i >= 0; i--)
            {
                if (_generalList[i].Id == id)
                {
                    _generalList.RemoveAt(i);
                }
            }
        }

        public List<AlmedexReviewMessage> GetMessages(ReviewMessageType type)
        {
            List<AlmedexReviewMessage> messages = new List<AlmedexReviewMessage>();
            foreach (AlmedexReviewMessage reviewMessage in GeneralList)
            {
                if (reviewMessage.Type == type)
                {
                    messages.Add(reviewMessage);
                }
            }

            return messages;
        }

        public List<AlmedexReviewMessage> GetMessages()
        {
            List<AlmedexReviewMessage> messages = new List<AlmedexReviewMessage>();
            if (_generalList == null)
            {
                _generalList = new List<AlmedexReviewMessage>();
            }
            // The returned list is new, so adding or removing items in it leaves the collection
            // unchanged, though the message objects themselves are shared.
            messages.AddRange(_generalList);

            return messages;
        }

        public virtual void ClearAllMessages()
        {
            GeneralList.Clear();
        }

        /// <summary>
        /// Copies the specified source.
        /// </summary>
        /// <param name="from">The from.</param>
        public virtual void Copy(AlmedexReviewMessageCollection from)
        {
            if (from == null || ReferenceEquals(this, from))
            {
                return;
            }

            ProgramName = from.ProgramName;
            IsInBatchMode = from.IsInBatchMode;

            // Existing messages are discarded and each source message is cloned, so later edits to
            // either collection's messages do not reach the other.
            _generalList.Clear();
            if (from._generalList != null)
            {
                from._generalList.ForEach(item => _generalList.Add((AlmedexReviewMessage)item.Clone()));
            }
        }

        public virtual object Clone()
        {
            AlmedexReviewMessageCollection clone = (AlmedexReviewMessageCollection)MemberwiseClone();
            // MemberwiseClone would leave both collections pointing at one list, so the list is
            // replaced with a deep clone from CloneHelper.
            clone._generalList = CloneHelper.DeepClone(_generalList);

            return clone;
        }
    }
}
