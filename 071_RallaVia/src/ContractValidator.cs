/*
 * Turns an exception into an error Note. Only a NotImplementedException, as BCContract.Requires
 * throws, contributes its message, prefixed "Design restriction: ". Any other exception yields a
 * note with empty text.
 */
using System;
using Lormenix.Design;
using RallaVia.Properties;

namespace RallaVia
{
    /// <summary>
    /// Wraps local data to class library (Lormenix.Design) contract validation errors
    /// </summary>
    internal class ContractValidator
    {
        public static Note GetContractFailureNote(Exception e)
        {
            var userErrorMessageToDisplay = "";
            if (e is NotImplementedException)
            {
                userErrorMessageToDisplay += "Design restriction: ";
                userErrorMessageToDisplay += e.Message;
            }

            return Note.NewInstance(userErrorMessageToDisplay, true, true, DesignNoteMessageType.Error);
        }

    }
}
