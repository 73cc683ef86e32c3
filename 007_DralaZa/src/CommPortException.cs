/*
 * Comm port exception built from a message, or wrapping an inner exception under a fixed message.
 */
using System;

namespace DralaZa
{
    public class CommPortException : ApplicationException
    {
        public CommPortException(string desc) : base(desc) {}

        public CommPortException(Exception e) : base("Receive Thread Exception", e) {}
    }
}
