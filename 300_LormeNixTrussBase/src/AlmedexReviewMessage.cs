/*
 * Abstract base for a review message: free text, a type, a numeric id and a display target.
 * Through Initialize the constructor sets empty text, Information, 0 and User. Type, Id and
 * Display have protected setters, so outside code can change only the text.
 */
using LormeNix.Defaults;
using System;
using System.Xml.Serialization;

namespace LormeNix.TrussBase
{
    /// <summary>
    /// Defines a base review message class used to specify review information.
    /// </summary>
    [Serializable]
    public abstract class AlmedexReviewMessage : ICloneable
    {
        private string _text;
        private ReviewMessageType _type;
        private uint _id;
        private ReviewMessageDisplay _display;

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public ReviewMessageType Type
        {
            get { return _type; }
            protected set { _type = value; }
        }

        public uint Id
        {
            get { return _id; }
            protected set { _id = value; }
        }

        public ReviewMessageDisplay Display
        {
            get { return _display; }
            protected set { _display = value; }
        }

        protected AlmedexReviewMessage()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            Text = string.Empty;
            Type = ReviewMessageType.Information;
            Id = 0;
            Display = ReviewMessageDisplay.User;
        }

        public virtual void Copy(AlmedexReviewMessage from)
        {
            if (from == null || ReferenceEquals(this, from))
                return;

            Text = from.Text;
            Type = from.Type;
            Id = from.Id;
            Display = from.Display;
        }

        public virtual object Clone()
        {
            // MemberwiseClone copies the text, type, id and display fields directly; because
            // strings are immutable, the clone's text cannot change along with the original's.
            return MemberwiseClone();
        }
    }
}
