using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DXLog.net;
using DXLogDAL;
using Xunit;

namespace Tests.DXLognet
{
    /// <summary>
    /// The Windows menu on an open log with QSOs: each tool window opens from its item, and the
    /// open windows come back at their place when the log is opened again.
    /// </summary>
    public class WindowsTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private string Log => Path.Combine(_dir, "contest.dxn");

        public WindowsTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
            DALSQLMain dal = new DALSQLMain(Log);
            dal.WriteHeader(new DALHeader { ContestName = "CQ-WW-CW", Callsign = "DL1AAA" });
            dal.Close();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
            Directory.Delete(_dir, true);
        }

        private FrmMain Start()
        {
            FrmMain main = new FrmMain(new[] { Log });
            main.Show();
            Application.DoEvents();
            return main;
        }

        private static ToolStripMenuItem Item(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
            {
                if (item.Name == name)
                    return item;
                ToolStripMenuItem inner = Item(item.DropDownItems, name);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        private static void Click(FrmMain main, string item)
        {
            Item(main.MainMenuStrip.Items, item).PerformClick();
            Application.DoEvents();
        }

        private static Form Window(FrmMain main, string name) => main.MdiChildren.FirstOrDefault(f => f.Name == name && f.Visible);

        [Fact]
        public void EachToolWindowOpensFromItsMenuItemOnTheOpenLog()
        {
            FrmMain main = Start();
            try
            {
                foreach (string call in new[] { "K1ZZ", "DL2ABC" })
                {
                    UCQSO line = main.CurrentEntryLine;
                    line.ActualQSO.Callsign = call;
                    main.handleKeyCommand("SAVE_QSO", line.Name, "txtCallSign");
                }
                string[] windows = { "FrmRate", "FrmBandMap1", "FrmBandMap2", "FrmSpectrumParams1", "FrmSpectrumParams2", "FrmCheckNPlusOne1", "FrmCheckNPlusOne2",
                    "FrmWkdGridsquares", "FrmSP1", "FrmPartner", "FrmOpInfo", "FrmQTCEditor", "FrmAntSelector1", "FrmAntSelector2",
                    "FrmAntController1", "FrmAntController2", "FrmAntRotor1", "FrmAntRotor2" };
                foreach (string w in windows)
                {
                    Click(main, "win" + w);
                    Assert.True(Window(main, w) != null, w);
                    Assert.True(Item(main.MainMenuStrip.Items, "win" + w).Checked, w);
                }
                // A second click brings the open window forward instead of opening another.
                Click(main, "winFrmRate");
                Assert.Single(main.MdiChildren, f => f.Name == "FrmRate");
                // The band-change window belongs to multi-operator logs: on this single-operator
                // log it closes itself and the program goes on.
                Click(main, "winFrmBandChangeInfo");
                Assert.Null(Window(main, "FrmBandChangeInfo"));
                // The map shades the grid squares of the log's QSOs on the map bitmap.
                Assert.NotNull(((PictureBox)Window(main, "FrmWkdGridsquares").Controls.Find("wkdgridPictureBox", true).Single()).Image);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void OpenWindowsComeBackAtTheirPlaceWhenTheLogReopens()
        {
            FrmMain main = Start();
            try
            {
                Click(main, "winFrmRate");
                Click(main, "winFrmOpInfo");
                Window(main, "FrmRate").Location = new Point(123, 45);
                // Closed by the user: stays closed.
                Window(main, "FrmOpInfo").Close();
                main.CloseContestFile();
                Assert.Empty(main.MdiChildren);

                Assert.True(main.OpenContestFile(Log));
                Application.DoEvents();
                Assert.Equal(new Point(123, 45), Window(main, "FrmRate").Location);
                Assert.Null(Window(main, "FrmOpInfo"));
            }
            finally
            {
                main.Close();
            }
        }
    }
}
