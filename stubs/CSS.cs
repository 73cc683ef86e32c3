// Stand-in for the contest simulator's COM server ("CSS": a host program that simulates a pile-up
// and plays the stations' CW), with only the members SuperSimulator and Notifier use. No pile-up is
// simulated: each queued CW message is reported back to the notifier as sent, at once.
// Compiled into part 003 (DXLog.net.csproj), since it hands out 003's CwSideToneSimulator.
using System;
using System.Reflection;

namespace DXLog.net.CWKeyers
{
	public class CSS
	{
		private readonly Radio[] _radios = { new Radio(), new Radio() };
		private SideTone _sideTone;

		public string Contest { get; private set; }

		public string Callsign { get; private set; }

		public Radio GetSimulatorForRadio(short radio)
		{
			return _radios[Math.Max(0, Math.Min(1, (int)radio))];
		}

		public DXLog.net.CwSideToneSimulator GetCwSidetoneGenerator(object notifier)
		{
			if (_sideTone == null) _sideTone = new SideTone(notifier);
			return new DXLog.net.CwSideToneSimulator(_sideTone);
		}

		public void SetContestAndCall(string contest, string callsign)
		{
			Contest = contest;
			Callsign = callsign;
		}

		/// <summary>
		/// The side-tone generator the wrapper calls by member name; it reports each message to
		/// the notifier's CwQueued/CwFinished (dispatch ids 1 and 2).
		/// </summary>
		public class SideTone
		{
			private readonly object _notifier;
			private int _id;

			public SideTone(object notifier) { _notifier = notifier; }

			public short WPM { get; set; }

			public short HeadphoneMask { get; set; }

			public void QueueWpmChange(short wpm) { WPM = wpm; }

			public void QueueToTransmitText(string text)
			{
				int id = ++_id;
				Call("CwQueued", id);
				Call("CwFinished", id, text);
			}

			public void AbortTransmission()
			{
				Call("CwFinished", _id, string.Empty);
			}

			private void Call(string name, params object[] args)
			{
				_notifier?.GetType().InvokeMember(name, BindingFlags.InvokeMethod, null, _notifier, args);
			}
		}
	}

	/// <summary>The simulator's radio: the listening frequency and the messages being sent.</summary>
	public class Radio
	{
		public double ListenFrequency { get; private set; }

		public string ListenMode { get; private set; }

		public short HeadphoneMask { get; set; } = 3;

		public bool Sending { get; private set; }

		public void SetListenFrequency(double frequency, string mode)
		{
			ListenFrequency = frequency;
			ListenMode = mode;
		}

		public void MessageStartedNow() { Sending = true; }

		public void MessageCompletedNow(string mode, string message) { Sending = false; }
	}
}
