/*
 * Forwards CW keying calls to an object whose type is only known at run time, using reflection.
 * The constructor stores the object and its runtime Type once. Each method or property setter then
 * invokes the member of the same name on that object and passes its arguments through unchanged.
 */
using System;

namespace DXLog.net
{
    public class CwSideToneSimulator
    {
        object cw;
        Type cwType;
        public CwSideToneSimulator(Object o)
        {
            cw = o;
            // A null argument makes GetType throw NullReferenceException, so construction fails
            // before any forwarding call.
            cwType = cw.GetType();
        }
        public void QueueToTransmitText(string CwMessage)
        {
            // Binding by name happens on every call, so a missing or mismatched member on the
            // wrapped type shows up only when this method runs.
            cwType.InvokeMember("QueueToTransmitText",
                                System.Reflection.BindingFlags.InvokeMethod,
                                null,
                                cw,
                                new object[] {CwMessage});
        }
        public void QueueWpmChange(short wpm)
        {
            cwType.InvokeMember("QueueWpmChange",
                                System.Reflection.BindingFlags.InvokeMethod,
                                null,
                                cw,
                                new object[] { wpm });
        }
        public short WPM
        {
            set
            {
                // The property is write-only: SetProperty passes the value straight to the wrapped
                // object's WPM.
                cwType.InvokeMember("WPM",
                                    System.Reflection.BindingFlags.SetProperty,
                                    null,
                                    cw,
                                    new object[] { value});
            }
        }

        public void AbortTransmission()
        {
            // Passing null as the argument array invokes the target member with no arguments.
            cwType.InvokeMember("AbortTransmission",
                                System.Reflection.BindingFlags.InvokeMethod,
                                null,
                                cw,
                                null);
        }
        public short HeadphoneMask
        {
            set
            {
                cwType.InvokeMember("HeadphoneMask",
                                    System.Reflection.BindingFlags.SetProperty,
                                    null,
                                    cw,
                                    new object[] { value});
            }
        }
    }
}
