/*
 * An immutable record of one order transaction. The constructor copies reference, transaction
 * name, company name, price, status text and an exception flag into readonly fields, and each
 * property returns its field unchanged. The Serializable attribute lets serializers that honour
 * it, such as BinaryFormatter, write these private fields.
 */
namespace LormeNix.Projects.UI.Projects
{
    [System.Serializable]
    internal class DummyOrderTransaction
    {
        readonly string _reference;
        readonly string _transactionName;
        readonly string _companyName;
        readonly decimal _price;
        readonly string _transactionStatus;
        /// <summary>
        /// Kept apart from the status text and never derived from it, so callers must pass a flag
        /// that agrees with the status they give.
        /// </summary>
        readonly bool _transactionStatusIsException;

        /// <summary>
        /// Nothing is validated: null or empty strings and any decimal, including zero or a
        /// negative price, are stored exactly as passed.
        /// </summary>
        public DummyOrderTransaction(string reference, string transactionName, string companyName, decimal price, string transactionStatus, bool transactionStatusIsException)
        {
            _reference = reference;
            _transactionName = transactionName;
            _companyName = companyName;
            _price = price;
            _transactionStatus = transactionStatus;
            _transactionStatusIsException = transactionStatusIsException;
        }

        public string Reference
        {
            get
            {
                return _reference;
            }
        }

        public string TransactionName
        {
            get
            {
                return _transactionName;
            }
        }

        public string CompanyName
        {
            get
            {
                return _companyName;
            }
        }

        public decimal Price
        {
            get
            {
                return _price;
            }
        }

        public string TransactionStatus
        {
            get
            {
                return _transactionStatus;
            }
        }

        public bool TransactionStatusIsException
        {
            get
            {
                return _transactionStatusIsException;
            }
        }
    }
}
