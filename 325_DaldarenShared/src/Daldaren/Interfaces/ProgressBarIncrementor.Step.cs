using System;

// A step of the progress with its message alone (part 020's download of a cloud job calls it;
// no part declares it).
namespace Daldaren.Interfaces
{
    public partial class ProgressBarIncrementor
    {
        /// <summary>
        /// Steps the progress on by Step (at most to Maximum), showing the message.
        /// </summary>
        public void Increment(string message)
        {
            Increment(Math.Min(Maximum, Value + Step), message);
        }
    }
}
