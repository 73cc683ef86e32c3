using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DralaZa;

namespace DXLog.net
{
    /// <summary>
    /// The contest recorder (SoundRecorder with Options ▸ Configure MP3's settings): records the
    /// station's audio to an MP3 file in the log folder, one file per recording named after the
    /// log's callsign, contest and start time, and plays the recordings from the time of the log's
    /// selected QSO (the QSO the log was moved to, else the last one); closing the window stops
    /// both.
    /// </summary>
    public class FrmContestRecorder : KForm
    {
        private ContestData _cdata;
        private SoundRecorder _recorder;
        private string _fileName;
        private DateTime _recordingStart;
        private string _message = string.Empty;
        private Font _windowFont = new Font("Courier New", 9, FontStyle.Regular);
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip2;
        private Timer timerRefresh;
        private Label lbStatus;
        private Button btnRecord;
        private Button btnPlay;
        private Button btnPause;
        private Button btnStop;

        public FrmContestRecorder()
        {
            InitializeComponent();
        }

        public FrmContestRecorder(ContestData cdata)
        {
            _cdata = cdata;
            ColorSetTypes = new string[] { "Background", "Text" };
            DefaultColors = new Color[] { SystemColors.Control, Color.Black };
            InitializeComponent();
            this.FormLayoutChangeEvent += InitializeLayout;
            AdjustContextMenuSizeOption();
            while (contextMenuStrip1.Items.Count > 0)
                contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);
            this.FormClosed += (s, e) =>
            {
                _recorder?.StopPlaying();
                if (_recorder != null && _recorder.IsRecording)
                    _recorder.StopRecording();
            };
        }

        private FrmMain MainForm => (FrmMain)(ParentForm ?? Owner);

        public override void InitializeLayout()
        {
            InitializeLayout(_windowFont);
            this.BackColor = getColorByType("Background");
            lbStatus.ForeColor = getColorByType("Text");
            RefreshStatus();
        }

        // The recordings of this log: callsign_contest_yyyyMMdd_HHmmss.mp3 in the log folder.
        private string RecordingPrefix => string.Concat((_cdata.dalHeader.Callsign + "_" + _cdata.dalHeader.ContestName + "_").Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '-' : c));

        private SoundRecorder Recorder()
        {
            if (_recorder == null || !_recorder.IsRecording && !_recorder.IsPlaying)
            {
                _recorder = MainForm.NewContestRecorder();
                _recorder.PlaybackFinished += () => BeginInvoke(new Action(RefreshStatus));
            }
            return _recorder;
        }

        private void btnRecord_Click(object sender, EventArgs e)
        {
            if (_recorder != null && _recorder.IsRecording)
                _recorder.StopRecording();
            else
            {
                SoundRecorder recorder = Recorder();
                _message = recorder.InitLibMP3Lame() ? string.Empty : "The MP3 encoder (LAME) is not installed";
                if (_message != string.Empty)
                {
                    RefreshStatus();
                    return;
                }
                _fileName = Path.Combine(MainForm.LogFileDirectory, RecordingPrefix + DateTime.UtcNow.ToString("yyyyMMdd_HHmmss") + ".mp3");
                _recordingStart = recorder.StartRecording(_cdata.dalHeader.ContestName, _cdata.dalHeader.Callsign, _fileName);
            }
            RefreshStatus();
        }

        /// <summary>
        /// Plays the recording that holds the selected QSO's time from that time: the one being
        /// recorded, or a finished one by the start time in its tag and its length.
        /// </summary>
        private void btnPlay_Click(object sender, EventArgs e)
        {
            DXQSO qso;
            lock (_cdata.QSOList)
            {
                int shown = MainForm.panelQSO?.ShownQSO ?? 0;
                qso = shown > 0 ? _cdata.QSOList[shown - 1] : _cdata.QSOList.LastOrDefault();
            }
            if (qso == null || _recorder != null && _recorder.IsPlaying)
                return;
            SoundRecorder recorder = Recorder();
            if (recorder.IsRecording && qso.QSOTime >= _recordingStart)
                recorder.PlayAudioFromCurrentFile(qso.QSOTime - _recordingStart);
            else
                foreach (string file in Directory.GetFiles(MainForm.LogFileDirectory, RecordingPrefix + "*.mp3").Where(f => f != _fileName || !recorder.IsRecording))
                {
                    DateTime start;
                    try
                    {
                        start = recorder.GetMP3FileStartTime(file);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (qso.QSOTime >= start && qso.QSOTime <= start + recorder.GetMP3FileLength(file))
                    {
                        recorder.PlayAudio(file, -1, qso.QSOTime - start);
                        break;
                    }
                }
            _message = recorder.IsPlaying ? string.Empty : "No recording of the QSO with " + qso.Callsign;
            RefreshStatus();
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            if (_recorder == null || !_recorder.IsPlaying)
                return;
            if (btnPause.Text == "Pause")
                _recorder.PauseAudio();
            else
                _recorder.ResumeAudio();
            btnPause.Text = btnPause.Text == "Pause" ? "Resume" : "Pause";
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            _recorder?.StopPlaying();
            RefreshStatus();
        }

        /// <summary>
        /// The recording's file, length (at the recorder's 12000 bytes a second) and size, and the
        /// playing position.
        /// </summary>
        public void RefreshStatus()
        {
            TimeSpan position = _recorder != null && _recorder.IsPlaying ? _recorder.GetCurrentPlayPosition() : TimeSpan.Zero;
            bool recording = _recorder != null && _recorder.IsRecording, playing = _recorder != null && _recorder.IsPlaying;
            string text = recording ? string.Format("Recording {0}{1}{2:hh\\:mm\\:ss}  {3:0.00} MB", Path.GetFileName(_fileName), Environment.NewLine,
                TimeSpan.FromSeconds(_recorder.GetMP3RecordedFileBytesLength() / 12000), _recorder.GetMP3RecordedFileSize()) : "Not recording";
            if (playing)
                text += Environment.NewLine + string.Format("Playing {0:hh\\:mm\\:ss}", position);
            lbStatus.Text = text + (_message == string.Empty ? string.Empty : Environment.NewLine + _message);
            btnRecord.Text = recording ? "Stop recording" : "Record";
            if (!playing)
                btnPause.Text = "Pause";
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            RefreshStatus();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.timerRefresh = new Timer(this.components);
            this.lbStatus = new Label();
            this.btnRecord = new Button();
            this.btnPlay = new Button();
            this.btnPause = new Button();
            this.btnStop = new Button();
            this.SuspendLayout();
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.timerRefresh.Enabled = true;
            this.timerRefresh.Interval = 1000;
            this.timerRefresh.Tick += new EventHandler(this.timerRefresh_Tick);
            this.lbStatus.Location = new Point(4, 4);
            this.lbStatus.Size = new Size(332, 64);
            this.lbStatus.Name = "lbStatus";
            this.btnRecord.Location = new Point(4, 72);
            this.btnRecord.Size = new Size(104, 24);
            this.btnRecord.Name = "btnRecord";
            this.btnRecord.Text = "Record";
            this.btnRecord.Click += new EventHandler(this.btnRecord_Click);
            this.btnPlay.Location = new Point(112, 72);
            this.btnPlay.Size = new Size(72, 24);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Text = "Play QSO";
            this.btnPlay.Click += new EventHandler(this.btnPlay_Click);
            this.btnPause.Location = new Point(188, 72);
            this.btnPause.Size = new Size(72, 24);
            this.btnPause.Name = "btnPause";
            this.btnPause.Text = "Pause";
            this.btnPause.Click += new EventHandler(this.btnPause_Click);
            this.btnStop.Location = new Point(264, 72);
            this.btnStop.Size = new Size(72, 24);
            this.btnStop.Name = "btnStop";
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new EventHandler(this.btnStop_Click);
            this.ClientSize = new Size(340, 100);
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.AddRange(new Control[] { this.lbStatus, this.btnRecord, this.btnPlay, this.btnPause, this.btnStop });
            this.Name = "FrmContestRecorder";
            this.Text = "Contest recorder";
            this.ResumeLayout(false);
        }
    }
}
