namespace Daldaren.Shared
{
    public partial class ViewChangedEventArgs
    {
        /// <summary>
        /// Whether the view now shows another entity than before (a repeated notice of the same
        /// entity is none; part 020's thumbnail view resyncs only on a real change).
        /// </summary>
        public bool IsDifferent
        {
            get
            {
                if (PrevDetails == null || CurrDetails == null)
                    return PrevDetails != CurrDetails;
                return PrevDetails.ObjectID != CurrDetails.ObjectID;
            }
        }
    }
}
