using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DralaZa;
using DralaZa.CATTRX;
using DXLog.net;
using DXLogDAL;
using Xunit;

namespace Tests.DXLognet
{
    /// <summary>
    /// Options, Tools > reset interfaces and Commands > live score, run through the main window's
    /// menu items; the dialogs are answered from the test. Settings go to a temporary folder.
    /// </summary>
    [Collection("Config")]
    public class OptionsTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private string Log => Path.Combine(_dir, "contest.dxn");

        public OptionsTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
            Directory.Delete(_dir, true);
        }

        private static void Click(FrmMain main, string itemName)
        {
            Item(main, itemName).PerformClick();
        }

        // The menu item of that name, at any depth of the menu.
        private static ToolStripMenuItem Item(FrmMain main, string itemName)
        {
            System.Collections.Generic.IEnumerable<ToolStripMenuItem> All(ToolStripItemCollection items) =>
                items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(All(i.DropDownItems)));
            return All(main.MainMenuStrip.Items).First(i => i.Name == itemName);
        }

        // Answers the next dialog of type T as the user would: fill runs once it is shown.
        private static void Answer<T>(Action<T> fill) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                timer.Stop();
                timer.Dispose();
                fill(form);
            };
            timer.Start();
        }

        private FrmMain StartWithLog()
        {
            FrmMain main = FrmMainTests.Start(Log);
            FrmMainTests.CreateLog(main, Log);
            Assert.True(main.OpenContestFile(Log));
            return main;
        }

        [Fact]
        public void ConfigureInterfacesSavesThePortsAndOpensTheRadioAgainAfterARestart()
        {
            TcpListener radio = new TcpListener(IPAddress.Loopback, 0);
            radio.Start();
            int port = ((IPEndPoint)radio.LocalEndpoint).Port;
            FrmMain main = FrmMainTests.Start();
            try
            {
                Assert.Null(main.COMMainProvider.RadioObject(1));
                Answer<FrmInterfaces>(f =>
                {
                    DataGridViewRow row = f.gridPorts.Rows[0];
                    row.Cells["Name"].Value = "TCP";
                    row.Cells["Device"].Value = "Radio 1";
                    row.Cells["Enable"].Value = true;
                    row.Cells["RadioType"].Value = "Elecraft K3/K3S";
                    row.Cells["Port"].Value = port.ToString();
                    row.Cells["PTT"].Value = "CAT";
                    f.btnOK.PerformClick();
                });
                Click(main, "configureInterfacesToolStripMenuItem");
                Assert.IsType<CAT_ELECRAFT_K3>(main.COMMainProvider.RadioObject(1));
                Assert.True(radio.Pending() || SpinWait.SpinUntil(radio.Pending, 2000));
                radio.AcceptTcpClient().Close();
            }
            finally
            {
                main.Close();
            }

            PortConfiguration saved = new PortConfiguration();
            Assert.Equal(new[] { "TCP", "Radio 1" }, new[] { saved.COMPortName[0], saved.COMPortDevice[0] });
            Assert.True(saved.COMPortEnable[0]);
            Assert.Equal("CAT", saved.COMPortAdd[0]["PTT"]);
            main = FrmMainTests.Start();
            try
            {
                Assert.IsType<CAT_ELECRAFT_K3>(main.COMMainProvider.RadioObject(1));
                Assert.True(SpinWait.SpinUntil(radio.Pending, 2000));
            }
            finally
            {
                main.Close();
                radio.Stop();
            }
        }

        [Fact]
        public void ConfigureInterfacesChoosesTheRadiosSpectrumSourceWhoseSetupKeepsItsSettings()
        {
            using (Tests.DralaZa.FakeRadio radio = Tests.DralaZa.FakeRadio.Serial())
            {
                radio.Reply = new OperatingTests.Kenwood().Reply;
                FrmMain main = FrmMainTests.Start();
                try
                {
                    Answer<FrmInterfaces>(f =>
                    {
                        DataGridViewRow row = f.gridPorts.Rows[0];
                        row.Cells["Name"].Value = radio.PortName;
                        row.Cells["Device"].Value = "Radio 1";
                        row.Cells["Enable"].Value = true;
                        row.Cells["RadioType"].Value = "Kenwood";
                        row.Cells["SpectrumType"].Value = "SpyServer";
                        // The row's Setup... opens the SpyServer's own window: started by hand.
                        Answer<global::DralaZa.SpectrumSource.FrmSpectrumSourceSpyServerConfig>(c =>
                        {
                            ((RadioButton)c.Controls.Find("rbManualStartSS", true).Single()).Checked = true;
                            ((Button)c.Controls.Find("btnOK", true).Single()).PerformClick();
                        });
                        typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                            .Invoke(f.gridPorts, new object[] { new DataGridViewCellEventArgs(f.gridPorts.Columns["SpectrumSetup"].Index, 0) });
                        f.btnOK.PerformClick();
                    });
                    Click(main, "configureInterfacesToolStripMenuItem");
                    Assert.IsType<global::DralaZa.SpectrumSource.SpectrumSourceSpyServer>(main.COMMainProvider._spectrum1Object);
                }
                finally
                {
                    main.Close();
                }
                PortConfiguration saved = new PortConfiguration();
                Assert.Equal("SpyServer", saved.COMPortAdd[0]["SpectrumType"]);
                Assert.Equal("false", saved.COMPortAdd[0]["Spectrum_SpyServer_StartSS1"]);
            }
        }

        [Fact]
        public void ResetInterfacesReopensThePortsWithTheSavedSettings()
        {
            TcpListener radio = new TcpListener(IPAddress.Loopback, 0);
            radio.Start();
            FrmMain main = FrmMainTests.Start();
            try
            {
                PortConfiguration config = new PortConfiguration();
                config.COMPortName[1] = "TCP";
                config.COMPortDevice[1] = "Radio 2";
                config.COMPortEnable[1] = true;
                config.COMPortAdd[1] = new System.Collections.Hashtable { { "RadioType", "Elecraft K3/K3S" }, { "IPAddr", "127.0.0.1" }, { "Port", ((IPEndPoint)radio.LocalEndpoint).Port.ToString() } };
                config.SaveConfiguration();
                Assert.Null(main.COMMainProvider.RadioObject(2));

                Click(main, "resetInterfacesToolStripMenuItem");
                Assert.NotNull(main.COMMainProvider.RadioObject(2));
                Assert.True(SpinWait.SpinUntil(radio.Pending, 2000));
            }
            finally
            {
                main.Close();
                radio.Stop();
            }
        }

        [Fact]
        public void TheChosenLanguageIsUsedAtTheNextStartAndUntranslatedTextsStayEnglish()
        {
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            FrmMain main = FrmMainTests.Start();
            try
            {
                Click(main, "languageCroatian");
                Assert.True(Item(main, "languageCroatian").Checked);
                Assert.False(Item(main, "languageEnglish").Checked);
                main.Close();

                main = FrmMainTests.Start();
                Assert.Equal("hr", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.True(Item(main, "languageCroatian").Checked);
                Assert.Equal("Options", Item(main, "optionsToolStripMenuItem").Text);
            }
            finally
            {
                main.Close();
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Theory]
        [InlineData(false, "contest_backup.dxn")]
        [InlineData(true, "contest_20261213_101500_backup.dxn")]
        public void AutomaticBackupIsSavedAndCopiesTheLog(bool addTimestamp, string expectedName)
        {
            string backupFolder = Path.Combine(_dir, "backup");
            FrmMain main = StartWithLog();
            try
            {
                Answer<FrmSettings>(f =>
                {
                    ((CheckBox)f.Editor("IsEnabled")).Checked = true;
                    ((CheckBox)f.Editor("addTimestamp")).Checked = addTimestamp;
                    f.Editor("backupLocation").Text = backupFolder;
                    f.btnOK.PerformClick();
                });
                Click(main, "automaticBackupToolStripMenuItem");
                main.CurrentEntryLine.ActualQSO.Callsign = "OK1AA";
                main.handleKeyCommand("SAVE_QSO", main.CurrentEntryLine.Name, "txtCallSign");
                main.Close();

                main = StartWithLog();
                DateTime utc = new DateTime(2026, 12, 13, 10, 15, 0);
                Assert.Equal(Path.Combine(backupFolder, expectedName), main.AutoBackupFileName(utc));
                Assert.True(main.CreateAutoBackup(utc));
                DALSQLMain backup = new DALSQLMain(Path.Combine(backupFolder, expectedName));
                Assert.Equal("OK1AA", backup.ReadAllQSO().Single().Callsign);
                backup.Close();
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void TransmitOnlyWithinTheChosenAllocation()
        {
            FrmMain main = StartWithLog();
            try
            {
                Assert.True(main.TransmitAllowed(1));
                Item(main, "frequencyAllocationToolStripMenuItem").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "IARU Region 1").PerformClick();
                Click(main, "transmitOnlyWithinAllocationToolStripMenuItem");
                main.ContestDataProvider.ActiveR1Mode = "CW";
                main.ContestDataProvider.Radio1_FreqA = 7010;
                Assert.True(main.TransmitAllowed(1));
                main.ContestDataProvider.Radio1_FreqA = 7250;
                Assert.False(main.TransmitAllowed(1));
                main.Close();

                main = StartWithLog();
                Assert.True(Item(main, "transmitOnlyWithinAllocationToolStripMenuItem").Checked);
                main.ContestDataProvider.ActiveR1Mode = "CW";
                main.ContestDataProvider.Radio1_FreqA = 7250;
                Assert.False(main.TransmitAllowed(1));
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void PostNowSendsTheScoreToTheLiveScoreAddress()
        {
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            string request = null;
            Thread serve = new Thread(() =>
            {
                using (TcpClient client = server.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    StringBuilder text = new StringBuilder();
                    byte[] buffer = new byte[4096];
                    while (!text.ToString().Contains("</dynamicresults>"))
                        text.Append(Encoding.UTF8.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length)));
                    request = text.ToString();
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nOK");
                    stream.Write(answer, 0, answer.Length);
                }
            }) { IsBackground = true };
            serve.Start();
            FrmMain main = StartWithLog();
            try
            {
                Answer<FrmSettings>(f =>
                {
                    f.Editor("Value").Text = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/post";
                    f.btnOK.PerformClick();
                });
                Click(main, "postAddressToolStripMenuItem");
                main.CurrentEntryLine.ActualQSO.Callsign = "OK1AA";
                main.handleKeyCommand("SAVE_QSO", main.CurrentEntryLine.Name, "txtCallSign");

                Click(main, "postNowToolStripMenuItem");
                Assert.True(serve.Join(5000));
                Assert.StartsWith("POST /post", request);
                Assert.Contains("<call>DL1AAA</call>", request);
                Assert.Contains("<qso>1</qso>", request);
                Assert.Contains("<score>" + main.ContestDataProvider.Score + "</score>", request);
            }
            finally
            {
                main.Close();
                server.Stop();
            }
        }

        [Fact]
        public void TheChosenCountryFileIsKeptForTheNextStart()
        {
            FrmMain main = FrmMainTests.Start();
            try
            {
                Answer<FrmSettings>(f =>
                {
                    ((ComboBox)f.Editor("Value")).SelectedItem = "CTY_WT.DAT";
                    f.btnOK.PerformClick();
                });
                Click(main, "countryFilesToolStripMenuItem");
                main.Close();

                main = FrmMainTests.Start();
                Assert.Equal(2, main.DefaultCTYFileType);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void PSTRotatorAntennasAreSavedAndTurnedAfterARestart()
        {
            UdpClient rotator = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            FrmMain main = FrmMainTests.Start();
            try
            {
                Answer<FrmSettings>(f =>
                {
                    ((CheckBox)f.Editor("IsEnabled")).Checked = true;
                    ((DataGridView)f.Editor("AntData")).Rows.Add("20,40", 0, null, "127.0.0.1", ((IPEndPoint)rotator.Client.LocalEndPoint).Port, false, null);
                    f.btnOK.PerformClick();
                });
                Click(main, "pSTRotatorConfigurationToolStripMenuItem");
                main.Close();

                main = FrmMainTests.Start();
                Assert.True(main.PSTRotator.IsEnabled);
                main.RotatorSetAzimuth("40", 2, null, "", 90, false);
                rotator.Client.ReceiveTimeout = 2000;
                IPEndPoint from = null;
                Assert.Equal("<PST><AZIMUTH>90</AZIMUTH></PST>", Encoding.ASCII.GetString(rotator.Receive(ref from)));
            }
            finally
            {
                main.Close();
                rotator.Close();
            }
        }

        [Fact]
        public void MicroHAMPinsAreKeptAndItsVoiceKeyerStopsBeforeCW()
        {
            TcpListener box = new TcpListener(IPAddress.Loopback, 0);
            box.Start();
            PortConfiguration config = new PortConfiguration();
            config.COMPortName[0] = "TCP";
            config.COMPortDevice[0] = "microHAM";
            config.COMPortEnable[0] = true;
            config.COMPortAdd[0] = new System.Collections.Hashtable { { "IPAddr", "127.0.0.1" }, { "Port", ((IPEndPoint)box.LocalEndpoint).Port.ToString() } };
            FrmMain main = FrmMainTests.Start();
            try
            {
                config.SaveConfiguration();
                Answer<FrmSettings>(f =>
                {
                    ((CheckBox)f.Editor("UseInternalDVK")).Checked = true;
                    f.btnOK.PerformClick();
                });
                Click(main, "configureMicrohamPins");
                main.Close();

                main = StartWithLog();
                Assert.True(SpinWait.SpinUntil(box.Pending, 2000));
                using (TcpClient port = box.AcceptTcpClient())
                {
                    main.SendCW("F1", "TEST", 1, false);
                    port.ReceiveTimeout = 2000;
                    byte[] buffer = new byte[3];
                    Assert.Equal(3, port.GetStream().Read(buffer, 0, 3));
                    Assert.Equal("VS\r", Encoding.ASCII.GetString(buffer));
                }
            }
            finally
            {
                main.Close();
                box.Stop();
            }
        }

        [Fact]
        public void PrefillDatabasesOfTheContestAreKeptAndLoaded()
        {
            FrmMain main = StartWithLog();
            try
            {
                Answer<FrmSettings>(f =>
                {
                    DataGridViewRow row = ((DataGridView)f.Editor("Prefill databases")).Rows[0];
                    row.Cells["DBFileName"].Value = "master.scp";
                    row.Cells["DBColRcvd"].Value = 1;
                    f.btnOK.PerformClick();
                });
                Click(main, "prefillDatabaseSettingsToolStripMenuItem");
                main.Close();

                main = StartWithLog();
                ContestDefinition cdef = main.ContestDataProvider.activeContest;
                Assert.Equal(new object[] { "master.scp", "TXT", 1 }, new object[] { cdef.cdata.dbFileDef[0].DBFileName, cdef.cdata.dbFileDef[0].DBFileType, cdef.cdata.dbFileDef[0].DBColRcvd });
                Assert.True(SpinWait.SpinUntil(() => cdef.dbFile[0] != null, 5000));
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void MultiplierStatisticsOfTheSpotsGoToAFileAndComeBack()
        {
            string[] files = new[] { "a.db", "b.db", "c.db" }.Select(f => Path.Combine(_dir, f)).ToArray();
            FrmMain main = StartWithLog();
            try
            {
                System.Reflection.MethodInfo spot = typeof(FrmMain).GetMethod("ProcessClusterLine", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                spot.Invoke(main, new object[] { "DX de K1ABC:     14025.0  DL1XYZ       CW 599                      1200Z" });
                spot.Invoke(main, new object[] { "DX de K1ABC:     14030.0  DL1ABC       CW 599                      1210Z" });
                string file = null;
                main.ShowFileDialog = d => { d.FileName = file; return DialogResult.OK; };
                Click(main, "createMultiplierStatisticsToolStripMenuItem");
                file = files[0];
                Click(main, "saveMultiplierStatisticsInFileToolStripMenuItem");
                Click(main, "clearExpectedMultListToolStripMenuItem");
                file = files[1];
                Click(main, "saveMultiplierStatisticsInFileToolStripMenuItem");
                file = files[0];
                Click(main, "importExpectedMultFromLogFileToolStripMenuItem");
                file = files[2];
                Click(main, "saveMultiplierStatisticsInFileToolStripMenuItem");

                string[] rows(string name)
                {
                    DALSQLOther db = new DALSQLOther(name);
                    string[] all = db.ReadAllMultStat().Select(m => $"{m.MultNumber} {m.MultID} {m.Band} {m.Mode} {m.SpotCount} {m.LastSpotTime:HHmm}").OrderBy(r => r).ToArray();
                    db.Close();
                    return all;
                }
                Assert.Contains(rows(files[0]), r => r == "1 DL1 20 CW 2 1210");
                Assert.Empty(rows(files[1]));
                Assert.Equal(rows(files[0]), rows(files[2]));
            }
            finally
            {
                main.Close();
            }
        }

        [Theory]
        [InlineData("SCP_DATABASE_DISABLE=MAYBE", 1)]
        [InlineData("SCP_DATABASE_DISABLE=NO", 0)]
        public void ContestDefinitionSyntaxCheckShowsEachFaultyLine(string line, int errors)
        {
            string cfg = Path.Combine(_dir, "test.cfg");
            File.WriteAllText(cfg, line + "\r\n");
            FrmMain main = FrmMainTests.Start();
            int shown = 0;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.OfType<Form>().Where(f => f.Visible && f.Text == "Error").ToArray())
                {
                    shown++;
                    box.Close();
                }
            };
            try
            {
                main.ShowFileDialog = d => { d.FileName = cfg; return DialogResult.OK; };
                timer.Start();
                Click(main, "checkContestDefinitionSyntaxToolStripMenuItem");
                Assert.Equal(errors, shown);
            }
            finally
            {
                timer.Dispose();
                main.Close();
            }
        }
    }
}
