using System;

namespace Daldaren.Shared
{
    /// <summary>
    /// What a view shows: its type and the entity viewed (the job itself or one of its entities);
    /// no view shows nothing (an empty object id).
    /// </summary>
    public partial class ViewDetails
    {
        public ViewType ViewType { get; set; }

        public Guid ObjectID { get; set; }

        /// <summary>
        /// Whether the viewed entity is the job itself.
        /// </summary>
        public bool IsJob { get; set; }

        public bool IsEmpty()
        {
            return ObjectID == Guid.Empty;
        }
    }

    /// <summary>
    /// A change of the active view (part 020's main frame hands it to the managers and views): what
    /// was shown before and what is shown now.
    /// </summary>
    public partial class ViewChangedEventArgs : EventArgs
    {
        public ViewChangedEventArgs(ViewDetails prevDetails, ViewDetails currDetails)
        {
            PrevDetails = prevDetails;
            CurrDetails = currDetails;
        }

        public ViewDetails PrevDetails { get; }

        public ViewDetails CurrDetails { get; }

        /// <summary>
        /// A view shows something where none was shown.
        /// </summary>
        public bool IsOpening
        {
            get { return PrevDetails.IsEmpty() && !CurrDetails.IsEmpty(); }
        }

        /// <summary>
        /// No view shows anything any more.
        /// </summary>
        public bool IsClosing
        {
            get { return !PrevDetails.IsEmpty() && CurrDetails.IsEmpty(); }
        }
    }
}
