/*
 * Exception for an unsupported device model: the resource format string fills in the message with
 * the model, which callers can also read from ModelCode.
 */
using System;
using NorroRio.ProjectARC.Properties;

namespace NorroRio.ProjectARC
{
    public class InvalidDeviceException : Exception
    {
        public string ModelCode { get; private set; }

        public InvalidDeviceException(string model) : this(model, null) { }

        public InvalidDeviceException(string model, Exception innerException) : base(string.Format(Resources.InvalidDeviceException_Message, model), innerException)
        {
            this.ModelCode = model;
        }
    }
}
