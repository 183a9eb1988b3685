using System;
using LormeNix.ModeledTruss;

namespace LormeNix.Information
{
    /// <summary>
    /// Holds one design result text with its status. Serializable so it travels with the rest of
    /// the design data.
    /// </summary>
    [Serializable]
    public class DesignResultMessage : ICloneable
    {
        #region _Privates_

        private string message;
        private DesignResultItemStatus type;
        #endregion

        #region _Public_Properties_

        /// <summary>
        /// Gets or sets message associated with the class.
        /// </summary>
        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        /// <summary>
        /// Gets or sets type associated with the class.
        /// </summary>
        public DesignResultItemStatus Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        #endregion

        #region _Constructor_

        /// <summary>
        /// Constructor (default)
        /// </summary>
        public DesignResultMessage()
        {
            // Defaults to an empty message with Ignore status, so a new instance never holds a
            // null message.
            this.message = string.Empty;
            this.type = DesignResultItemStatus.Ignore;
        }

        /// <summary>
        /// Constructor (alt)
        /// </summary>
        /// <param name="strIn">Alternate string.</param>
        /// <param name="typeIn">Message type.</param>
        public DesignResultMessage(string strIn, DesignResultItemStatus typeIn)
        {
            this.message = strIn;
            this.type = typeIn;
        }


        /// <summary>
        /// Make a copy of a DesignResultMessage object.
        /// </summary>
        /// <param name="from">Specified DesignResultMessage.</param>
        public void Copy(DesignResultMessage from)
        {
            // A null or self source is a no-op, which leaves this instance unchanged.
            if (null == from || ReferenceEquals(this, from))
            {
                return;
            }

            this.Message = from.Message;
            this.type = from.Type;
        }

        public virtual object Clone()
        {
            // A shallow copy is enough here because both fields are a string and an enum value.
            return this.MemberwiseClone() as DesignResultMessage;
        }
        #endregion
    }
}
