/*
 * Carries one message's text, numeric id, type and display setting.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    public sealed class ReviewMessage
    {
        public ReviewMessage()
        { }

        public ReviewMessage(string text, uint id, ReviewMessageType type, ReviewMessageDisplay display)
        {
            Text = text;
            Id = id;
            Type = type;
            Display = display;
        }

        public string Text { get; set; }
        /// <summary>
        /// Unlike most classes here, Id, Type and Display are not nullable, so the empty
        /// constructor leaves them at zero and at each enum's zero value.
        /// </summary>
        public uint Id { get; set; }
        public ReviewMessageType Type { get; set; }
        public ReviewMessageDisplay Display { get; set; }
    }
}
