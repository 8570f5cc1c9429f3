using System.Collections.Generic;

namespace MagicArrow.Domain
{
    public enum enResult
    {
        ServerError
    }

    /// <summary>
    /// Outcome of an operation and the messages shown to the player; it stays successful until a
    /// message is added.
    /// </summary>
    public class OperationResult
    {
        public enum EnumReturn
        {
            successful,
            validation,
            error
        }

        public EnumReturn Result = EnumReturn.successful;
        public List<string> Messages = new List<string>();

        /// <summary>
        /// A validation message: the operation is not sent to the service.
        /// </summary>
        public void AddMessage(string message)
        {
            Messages.Add(message);
            Result = EnumReturn.validation;
        }

        public void AddErrorMessage(enResult error, string message)
        {
            Messages.Add(message);
            Result = EnumReturn.error;
        }
    }
}
