/*
 * Root exception type for add-in errors. Its four constructors pass a message, an inner exception
 * or serialization data to Exception, and [Serializable] together with the protected constructor
 * lets instances be serialized.
 */
using System;
using System.Runtime.Serialization;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    [Serializable]
    public class ObdelixAddInOutlookException : Exception
    {
        public ObdelixAddInOutlookException()
        {
        }

        public ObdelixAddInOutlookException(string message)
            : base(message)
        {
        }

        public ObdelixAddInOutlookException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ObdelixAddInOutlookException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
