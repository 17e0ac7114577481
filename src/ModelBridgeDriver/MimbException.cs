/*
 * Exception for bridge failures that can carry the bridge's log alongside the message.
 */
namespace ModelBridgeDriver
{
    using System;
    using System.Runtime.Serialization;

    [Serializable()]
    public class MimbException : Exception
    {
        public LogType Log
        {
            get;
            set;
        }

        public MimbException() : base()
        {
        }

        public MimbException(string message) : base(message)
        {
        }

        public MimbException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Restores only the base Exception data; Log is not read back, so it is null after
        /// deserialization.
        /// </summary>
        protected MimbException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
