using System;
using System.Runtime.Serialization;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    /// <summary>
    /// A more specific kind of ObdelixAddInOutlookException that can be caught on its own, apart from
    /// other add-in errors.
    /// </summary>
    [Serializable]
    public class ObdelixAddInOutlookErrorException : ObdelixAddInOutlookException
    {
        public ObdelixAddInOutlookErrorException()
        {
        }

        public ObdelixAddInOutlookErrorException(string message)
            : base(message)
        {
        }

        public ObdelixAddInOutlookErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ObdelixAddInOutlookErrorException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
