/*
 * Exception type for light-backup failures, offering the three standard constructor forms that
 * pass message and inner exception to Exception.
 */
using System;

namespace LormeNix.DataManager.LiteBackup
{
    public class LiteBackupFailedException : Exception
    {
        public LiteBackupFailedException()
        {
        }

        public LiteBackupFailedException(string message) : base(message)
        {
        }

        public LiteBackupFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
