/*
 * Dialog that waits for incoming MIDI messages and shows the device, channel, message type and
 * data values of the latest one. It keeps that event in MidiEvent and DeviceName so the caller can
 * read them after OK. Only the string constructor subscribes to the MIDI manager's message event.
 * Each message overwrites the stored event, and the handler re-enters itself on the UI thread when
 * called from another thread. OK and Cancel set DialogResult and close the form, which detaches
 * the handler.
 */
using System;
using System.Windows.Forms;
using DXLog.net.Infrastructure;
using DralaZa.Midi;
using NAudio.Midi;
using MidiInMessageEventArgs = DralaZa.Midi.MidiInMessageEventArgs;

namespace DXLog.net
{
    public partial class FrmGetMidiCode : Form
    {
        private readonly IMidiManager _midiManager;
        /// <summary>
        /// Has the same signature as the handler, so the handler can pass itself to Invoke.
        /// </summary>
        private delegate void MidiEventReceived(object sender, MidiInMessageEventArgs midiInMessageEventArgs);
        public string DeviceName { get; set; }
        /// <summary>
        /// Null until a message arrives; holds only the most recent event.
        /// </summary>
        public MidiEvent MidiEvent { get; set; }

        /// <summary>
        /// Resolves the concrete MidiManager but subscribes to no event, so MidiEvent and
        /// DeviceName stay null unless assigned from outside.
        /// </summary>
        public FrmGetMidiCode()
        {
            InitializeComponent();
            _midiManager = ContainerManager.Instance.GetInstance<MidiManager>();
        }

        /// <summary>
        /// msgTxt is not used.
        /// </summary>
        public FrmGetMidiCode(string msgTxt)
        {
            InitializeComponent();
            _midiManager = ContainerManager.Instance.GetInstance<IMidiManager>();
            _midiManager.MidiInMessageReceivedEvent += MidiManager_MidiInMessageReceivedEvent;
            // Detaching on close stops the manager from calling into this form after it has
            // closed.
            FormClosed += (s, ev) => _midiManager.MidiInMessageReceivedEvent -= MidiManager_MidiInMessageReceivedEvent;
            // Removing before adding leaves exactly one subscription, so showing the form never
            // doubles the handler even though the constructor already attached it.
            Shown += (s, ev) => { _midiManager.MidiInMessageReceivedEvent -= MidiManager_MidiInMessageReceivedEvent; _midiManager.MidiInMessageReceivedEvent += MidiManager_MidiInMessageReceivedEvent; };
        }

        /// <summary>
        /// Raised by the MIDI manager, possibly off the UI thread, so control updates are
        /// marshalled through Invoke. The cast assumes the DralaZa args derive from NAudio's; any
        /// other type throws InvalidCastException.
        /// </summary>
        private void MidiManager_MidiInMessageReceivedEvent(object sender, MidiInMessageEventArgs e)
        {
            if (this.InvokeRequired)
            {
                var d = new MidiEventReceived(MidiManager_MidiInMessageReceivedEvent);
                Invoke(d, new object[] {sender, e});
            }
            else
            {
                var midiEvent = (NAudio.Midi.MidiInMessageEventArgs)e;
                // Stored before the switch, so an event type that no case matches still replaces
                // MidiEvent and DeviceName while the labels keep the previous message's values.
                MidiEvent = midiEvent.MidiEvent;
                DeviceName = e.DeviceName;
                lblDeviceNameValue.Text = e.DeviceName;

                // NoteOnEvent must come before NoteEvent because in NAudio it derives from
                // NoteEvent; in the reverse order the NoteOn case could never match. The NoteEvent
                // case takes the remaining note events, such as note-off.
                switch (midiEvent.MidiEvent)
                {
                    case NoteOnEvent noteOn:
                        lblChannelValue.Text = noteOn.Channel.ToString();
                        lblMidiMessageTypeValue.Text = noteOn.CommandCode.ToString();
                        lblNoteValue.Text = noteOn.NoteNumber.ToString();
                        lblVelocityValue.Text = noteOn.Velocity.ToString();
                        lblControllerValue.Text = "-";
                        break;
                    case NoteEvent note:
                        lblChannelValue.Text = note.Channel.ToString();
                        lblMidiMessageTypeValue.Text = note.CommandCode.ToString();
                        lblNoteValue.Text = note.NoteNumber.ToString();
                        lblVelocityValue.Text = note.Velocity.ToString();
                        lblControllerValue.Text = "-";
                        break;
                    case PatchChangeEvent pc:
                        lblChannelValue.Text = pc.Channel.ToString();
                        lblMidiMessageTypeValue.Text = pc.CommandCode.ToString();
                        // The note label carries the second data value: the patch number here, and
                        // the controller value and pitch in the cases below.
                        lblNoteValue.Text = pc.Patch.ToString();
                        lblVelocityValue.Text = "-";
                        lblControllerValue.Text = "-";
                        break;
                    case ControlChangeEvent cc:
                        lblControllerValue.Text = cc.Controller.ToString();
                        lblChannelValue.Text = cc.Channel.ToString();
                        lblMidiMessageTypeValue.Text = cc.CommandCode.ToString();
                        lblNoteValue.Text = cc.ControllerValue.ToString();
                        lblVelocityValue.Text = "-";
                        break;
                    case SysexEvent sysex:
                        lblChannelValue.Text = sysex.Channel.ToString();
                        lblMidiMessageTypeValue.Text = sysex.CommandCode.ToString();
                        lblNoteValue.Text = "-";
                        lblControllerValue.Text = "-";
                        lblVelocityValue.Text = "-";
                        break;
                    case ChannelAfterTouchEvent afterTouch:
                        lblChannelValue.Text = afterTouch.Channel.ToString();
                        lblMidiMessageTypeValue.Text = afterTouch.CommandCode.ToString();
                        lblNoteValue.Text = "-";
                        lblVelocityValue.Text = "-";
                        // For aftertouch the controller label shows the pressure value.
                        lblControllerValue.Text = afterTouch.AfterTouchPressure.ToString();
                        break;
                    case PitchWheelChangeEvent pWC:
                        lblChannelValue.Text = pWC.Channel.ToString();
                        lblMidiMessageTypeValue.Text = pWC.CommandCode.ToString();
                        lblNoteValue.Text = pWC.Pitch.ToString();
                        lblControllerValue.Text = "-";
                        lblVelocityValue.Text = "-";
                        break;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosed, which detaches the handler, so MidiEvent no longer
            // changes once the caller reads it.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
