using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AxMMVARILib;
using DXLog.net;
using Xunit;

namespace Tests.DXLognet
{
    /// <summary>
    /// Digital modes as the main window offers them: Windows ▸ digital modes ▸ MMVARI R1 with its
    /// decoded-text pane and message buttons, and Options ▸ RTTY configuration. The settings go to
    /// a temporary folder (XDG_CONFIG_HOME).
    /// </summary>
    [Collection("Config")]
    public class DigitalTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private string Log => Path.Combine(_dir, "contest.dxn");
        private FrmMain _main;

        public DigitalTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
            _main = FrmMainTests.Start(Log);
            FrmMainTests.CreateLog(_main, Log);
            Restart();
        }

        public void Dispose()
        {
            _main.Close();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
            Directory.Delete(_dir, true);
        }

        private void Restart()
        {
            _main.Close();
            _main = FrmMainTests.Start(Log);
        }

        private static ToolStripMenuItem Item(ToolStrip strip, string name)
        {
            return Items(strip.Items).Single(i => i.Name == name);
        }

        private static System.Collections.Generic.IEnumerable<ToolStripMenuItem> Items(ToolStripItemCollection items)
        {
            return items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(Items(i.DropDownItems)));
        }

        private FrmMMVARI OpenDigitalWindow()
        {
            Item(_main.MainMenuStrip, "winFrmMMVARI1").PerformClick();
            Application.DoEvents();
            return _main.MdiChildren.OfType<FrmMMVARI>().Single(w => !w.IsDisposed);
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        // Answers the next modal dialog of type T once it shows.
        private static void Answer<T>(Action<T> answer) where T : Form
        {
            Timer t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (f == null || !f.Visible)
                    return;
                t.Stop();
                answer(f);
            };
            t.Start();
        }

        private static void Mouse(Control c, string method, MouseButtons button, Point p)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new MouseEventArgs(button, 1, p.X, p.Y, 0) });
        }

        [Fact]
        public void DecodedTextShowsAndAClickedCallsignGoesToTheEntryLine()
        {
            FrmMMVARI f = OpenDigitalWindow();
            Find<AxMMVARI>(f, "axMMVARI1").ReceiveText("CQ TEST DE EA3XX EA3XX K\n");
            RichTextBox text = Find<RichTextBox>(f, "_textBox");
            Assert.Contains("CQ TEST DE EA3XX EA3XX K", text.Text);

            Point p = text.GetPositionFromCharIndex(text.Text.IndexOf("EA3XX") + 2);
            Mouse(text, "OnMouseDown", MouseButtons.Left, p);
            Mouse(text, "OnMouseUp", MouseButtons.Left, p);
            Assert.Equal("EA3XX", _main.CurrentEntryLine.ActualQSO.Callsign);
        }

        // With Options > right click in the decoder window does ESM, a right click logs the entry line's QSO.
        [Fact]
        public void ARightClickInTheDecodedPaneLogsTheQSOWhenItsOptionIsOn()
        {
            FrmMMVARI f = OpenDigitalWindow();
            Find<AxMMVARI>(f, "axMMVARI1").ReceiveText("CQ TEST DE EA3XX EA3XX K\n");
            RichTextBox text = Find<RichTextBox>(f, "_textBox");
            Point p = text.GetPositionFromCharIndex(text.Text.IndexOf("EA3XX") + 2);
            Mouse(text, "OnMouseDown", MouseButtons.Left, p);
            Mouse(text, "OnMouseUp", MouseButtons.Left, p);
            Item(_main.MainMenuStrip, "rightClickInDigitalDecoderWindowDoesESMToolStripMenuItem").PerformClick();
            // the entry line's field that had the keyboard before the click
            _main.CurrentEntryLine.ActiveControl = _main.CurrentEntryLine.Controls[0];
            Mouse(text, "OnMouseDown", MouseButtons.Right, p);
            Mouse(text, "OnMouseUp", MouseButtons.Right, p);
            Assert.Contains(_main.ContestDataProvider.QSOList, q => q.Callsign == "EA3XX");
        }

        // In RTTY the function keys and the window's message buttons send through the modem.
        [Fact]
        public void AFunctionKeyMessageGoesThroughTheModemWithItsMacrosExpanded()
        {
            _main.ContestDataProvider.ActiveR1Mode = "RTTY";
            _main.ContestDataProvider.dalHeader.CWMessage1 = "CQ $MYCALL TEST";
            _main.ContestDataProvider.dalHeader.CWMessage2 = "$LOGGEDCALL $RST $EXCHANGE DE $MYCALL";
            _main.ContestDataProvider.dalHeader.Exchange = "14";
            _main.CurrentEntryLine.ActualQSO.Callsign = "EA3XX";
            FrmMMVARI f = OpenDigitalWindow();
            AxMMVARI modem = Find<AxMMVARI>(f, "axMMVARI1");

            _main.SendMessage("F2", false, null);
            Assert.Equal("EA3XX 599 14 DE DL1AAA", modem.Transmitted);
            Find<Button>(f, "btnMsgF1").PerformClick();
            Assert.Equal("EA3XX 599 14 DE DL1AAACQ DL1AAA TEST", modem.Transmitted);
            Assert.Contains("EA3XX 599 14 DE DL1AAACQ DL1AAA TEST", Find<RichTextBox>(f, "_textBox").Text);
        }

        // The additional messages dialog sends its messages through the digital window too.
        [Fact]
        public void AnAdditionalMessageIsSentThroughTheModem()
        {
            _main.ContestDataProvider.ActiveR1Mode = "RTTY";
            AxMMVARI modem = Find<AxMMVARI>(OpenDigitalWindow(), "axMMVARI1");
            Answer<FrmOtherCWMsg>(d =>
            {
                Find<TextBox>(d, "txtMsg1").Text = "TU $MYCALL";
                Find<Button>(d, "btnF1").PerformClick();
                Find<Button>(d, "btnCancel").PerformClick();
            });
            Item(_main.MainMenuStrip, "modifyAdditionalMessagesToolStripMenuItem").PerformClick();
            Assert.Equal("TU DL1AAA", modem.Transmitted);
        }

        [Fact]
        public void AnEditedButtonKeepsItsLabelAndColourAfterARestart()
        {
            FrmMMVARI f = OpenDigitalWindow();
            Answer<FrmBtnEditor>(e =>
            {
                Find<TextBox>(e, "txtLabel").Text = "RUN";
                e.mmb.BackColor = Color.Red;
                Find<Button>(e, "btnOK").PerformClick();
            });
            Mouse(Find<Button>(f, "btnMsgF3"), "OnMouseDown", MouseButtons.Right, new Point(2, 2));
            Assert.Equal("RUN", Find<Button>(f, "btnMsgF3").Text);

            Restart();
            Button b = Find<Button>(OpenDigitalWindow(), "btnMsgF3");
            Assert.Equal("RUN", b.Text);
            Assert.Equal(Color.Red.ToArgb(), b.BackColor.ToArgb());
            Assert.Equal("F4", Find<Button>(_main.MdiChildren.OfType<FrmMMVARI>().Single(w => !w.IsDisposed), "btnMsgF4").Text);
        }

        [Fact]
        public void TheRTTYConfigurationIsSavedAndReadBack()
        {
            Answer<FrmRTTYConfig>(d =>
            {
                Find<RadioButton>(d, "rbR1PrimaryMMTTY").Checked = true;
                Find<CheckBox>(d, "chkGRITTYR2").Checked = true;
                Find<TextBox>(d, "txtGRITTY2Port").Text = "7000";
                Find<Button>(d, "btnOK").PerformClick();
            });
            Item(_main.MainMenuStrip, "rttyConfigurationToolStripMenuItem").PerformClick();

            Restart();
            RTTYConfig c = _main.ReadRTTYConfig();
            Assert.Equal(RTTYConfig.DecoderType.MMTTY, c.R1PrimaryType);
            Assert.Equal(RTTYConfig.DecoderType.MMVARI, c.R2PrimaryType);
            Assert.True(c.GRITTY_R2);
            Assert.Equal(7000, c.GRITTY2Port);
        }

        // A received word is checked when it ends: a callsign of a known country becomes the last
        // known callsign; the station's own call and other words do not.
        [Fact]
        public void DecodedCallsignsAreRecognisedAsTheirWordsEnd()
        {
            FrmMMVARI f = OpenDigitalWindow();
            AxMMVARI modem = Find<AxMMVARI>(f, "axMMVARI1");
            modem.ReceiveText("K1ZZ DL1AAA TEST ");
            Assert.Equal("K1ZZ", f.LastKnownCallsign);
            modem.ReceiveText("5NN EA3XX");
            Assert.Equal("K1ZZ", f.LastKnownCallsign);
            modem.ReceiveText("\n");
            Assert.Equal("EA3XX", f.LastKnownCallsign);
        }

        // Docked, the two rows of twelve buttons fill the window's button panel; floating they
        // fill their own window, and a window taller than wide turns them into two columns; none
        // hides them, which the window remembers.
        [Fact]
        public void TheButtonGridIsLaidOutPerMode()
        {
            FrmMMVARI f = OpenDigitalWindow();
            Panel grid = Find<DigiButtonGrid>(f, "digiButtonGrid1");
            Assert.Equal("panelButtons", grid.Parent.Name);
            Button alt1 = Find<Button>(grid, "btnMsgAlt1"), f2 = Find<Button>(grid, "btnMsgF2");
            Assert.Equal(new Point(0, grid.Height / 2), alt1.Location);
            Assert.Equal(new Point(grid.Width / 12, 0), f2.Location);

            Item(f.CMenu, "buttonsGridFloatingToolStripMenuItem").PerformClick();
            FrmDigiButtons floating = Application.OpenForms.OfType<FrmDigiButtons>().Single();
            Assert.Same(floating, grid.Parent);
            Assert.False(Find<Panel>(f, "panelButtons").Visible);
            floating.ClientSize = new Size(100, 480);
            Application.DoEvents();
            Assert.Equal(new Point(grid.Width / 2, 0), alt1.Location);
            Assert.Equal(new Point(0, grid.Height / 12), f2.Location);

            Item(f.CMenu, "buttonsGridNoneToolStripMenuItem").PerformClick();
            Assert.False(grid.Visible);
            Assert.Empty(Application.OpenForms.OfType<FrmDigiButtons>());
            f.Close();
            f = OpenDigitalWindow();
            Assert.True(Item(f.CMenu, "buttonsGridNoneToolStripMenuItem").Checked);
            Assert.False(Find<Panel>(f, "panelButtons").Visible);
        }
    }
}
