/*
 * Lets the user edit an RTTYConfig in place: the constructor keeps the caller's object,
 * FillScreenData copies it into the controls, and GetDataFromScreen writes the controls back into
 * that same object when OK is clicked. Radio-button and checkbox handlers keep the settings group
 * boxes enabled only when a matching decoder or option is chosen. The browse buttons fill path
 * text boxes from file dialogs. For EXTFSK, only the folder is kept, and only after a test file
 * can be written there. OK closes the form with DialogResult.OK only when every enabled GRITTY
 * port is in 1..65535.
 */
using System;
using System.IO;
using System.Security;
using System.Windows.Forms;

namespace DXLog.net
{
    public partial class FrmRTTYConfig : Form
    {
        /// <summary>
        /// The caller's object itself; no copy is made, so every write in GetDataFromScreen is
        /// visible to the caller at once, even if the dialog is later cancelled.
        /// </summary>
        private RTTYConfig _rttyConfig;

        /// <summary>
        /// InitializeComponent must run first, because the controls are created there and
        /// FillScreenData writes to them. The handler is called directly because it ignores sender
        /// and e. CheckedChanged only fires when a value changes, so a config whose types match no
        /// button would otherwise leave the group boxes in their designer state.
        /// </summary>
        public FrmRTTYConfig(RTTYConfig config)
        {
            _rttyConfig = config;
            InitializeComponent();
            FillScreenData();
            rbDecoder_CheckedChanged(null, null);
        }

        private void FillScreenData()
        {
            // Each group's three buttons share a container, so checking one clears the others. If
            // a type matches none of the three, the whole group stays unchecked.
            rbR1PrimaryMMVARI.Checked = (_rttyConfig.R1PrimaryType == RTTYConfig.DecoderType.MMVARI);
            rbR1PrimaryMMTTY.Checked = (_rttyConfig.R1PrimaryType == RTTYConfig.DecoderType.MMTTY);
            rbR1Primary2Tone.Checked = (_rttyConfig.R1PrimaryType == RTTYConfig.DecoderType.TwoTone);
            rbR2PrimaryMMVARI.Checked = (_rttyConfig.R2PrimaryType == RTTYConfig.DecoderType.MMVARI);
            rbR2PrimaryMMTTY.Checked = (_rttyConfig.R2PrimaryType == RTTYConfig.DecoderType.MMTTY);
            rbR2Primary2Tone.Checked = (_rttyConfig.R2PrimaryType == RTTYConfig.DecoderType.TwoTone);
            rbR1SecondaryMMVARI.Checked = (_rttyConfig.R1SecondaryType == RTTYConfig.DecoderType.MMVARI);
            rbR1SecondaryMMTTY.Checked = (_rttyConfig.R1SecondaryType == RTTYConfig.DecoderType.MMTTY);
            rbR1Secondary2Tone.Checked = (_rttyConfig.R1SecondaryType == RTTYConfig.DecoderType.TwoTone);
            rbR2SecondaryMMVARI.Checked = (_rttyConfig.R2SecondaryType == RTTYConfig.DecoderType.MMVARI);
            rbR2SecondaryMMTTY.Checked = (_rttyConfig.R2SecondaryType == RTTYConfig.DecoderType.MMTTY);
            rbR2Secondary2Tone.Checked = (_rttyConfig.R2SecondaryType == RTTYConfig.DecoderType.TwoTone);

            txtMMTTYRadio1Path.Text = _rttyConfig.R1MMTTYPath;                                   
            txtMMTTYRadio2Path.Text = _rttyConfig.R2MMTTYPath;                                   
            chkMMTTYOnTop.Checked = _rttyConfig.MMTTYOnTop;                                      
            chkMMTTYOnlyFFT.Checked = _rttyConfig.MMTTYOnlyFFT;                                  
            txt2ToneRadio1Path.Text = _rttyConfig.R1TwoTonePath;                                 
            txt2ToneRadio2Path.Text = _rttyConfig.R2TwoTonePath;                                 
            chk2ToneOnTop.Checked = _rttyConfig.TwoToneOnTop;                                    
            txtMMVARIEXTFSKRadio1Path.Text = _rttyConfig.R1MMVARIEXTFSKdir;
            txtMMVARIEXTFSKRadio2Path.Text = _rttyConfig.R2MMVARIEXTFSKdir;

            chkGRITTYR1.Checked = _rttyConfig.GRITTY_R1;
            chkGRITTYR2.Checked = _rttyConfig.GRITTY_R2;
            // The ports are stored as ints and shown as text; GetDataFromScreen parses them back.
            txtGRITTY1Port.Text = _rttyConfig.GRITTY1Port.ToString();
            txtGRITTY2Port.Text = _rttyConfig.GRITTY2Port.ToString();
            // Needed because an unchecked checkbox raises no CheckedChanged here, so the port box
            // would keep its default enabled state.
            txtGRITTY1Port.Enabled = chkGRITTYR1.Checked;
            txtGRITTY2Port.Enabled = chkGRITTYR2.Checked;
        }

        private void GetDataFromScreen()
        {
            // At most one button per group is checked, so at most one assignment per type runs. If
            // a group has none checked, that type keeps its earlier value.
            if (rbR1PrimaryMMVARI.Checked) _rttyConfig.R1PrimaryType = RTTYConfig.DecoderType.MMVARI;
            if (rbR1PrimaryMMTTY.Checked) _rttyConfig.R1PrimaryType = RTTYConfig.DecoderType.MMTTY;
            if (rbR1Primary2Tone.Checked) _rttyConfig.R1PrimaryType = RTTYConfig.DecoderType.TwoTone;
            if (rbR1SecondaryMMVARI.Checked) _rttyConfig.R1SecondaryType = RTTYConfig.DecoderType.MMVARI;
            if (rbR1SecondaryMMTTY.Checked) _rttyConfig.R1SecondaryType = RTTYConfig.DecoderType.MMTTY;
            if (rbR1Secondary2Tone.Checked) _rttyConfig.R1SecondaryType = RTTYConfig.DecoderType.TwoTone;
            if (rbR2PrimaryMMVARI.Checked) _rttyConfig.R2PrimaryType = RTTYConfig.DecoderType.MMVARI;
            if (rbR2PrimaryMMTTY.Checked) _rttyConfig.R2PrimaryType = RTTYConfig.DecoderType.MMTTY;
            if (rbR2Primary2Tone.Checked) _rttyConfig.R2PrimaryType = RTTYConfig.DecoderType.TwoTone;
            if (rbR2SecondaryMMVARI.Checked) _rttyConfig.R2SecondaryType = RTTYConfig.DecoderType.MMVARI;
            if (rbR2SecondaryMMTTY.Checked) _rttyConfig.R2SecondaryType = RTTYConfig.DecoderType.MMTTY;
            if (rbR2Secondary2Tone.Checked) _rttyConfig.R2SecondaryType = RTTYConfig.DecoderType.TwoTone;
            _rttyConfig.R1MMTTYPath = txtMMTTYRadio1Path.Text;
            _rttyConfig.R2MMTTYPath = txtMMTTYRadio2Path.Text;
            _rttyConfig.MMTTYOnTop = chkMMTTYOnTop.Checked;
            _rttyConfig.MMTTYOnlyFFT = chkMMTTYOnlyFFT.Checked;
            _rttyConfig.R1TwoTonePath = txt2ToneRadio1Path.Text;
            _rttyConfig.R2TwoTonePath = txt2ToneRadio2Path.Text;
            _rttyConfig.TwoToneOnTop = chk2ToneOnTop.Checked;
            _rttyConfig.R1MMVARIEXTFSKdir = txtMMVARIEXTFSKRadio1Path.Text;
            _rttyConfig.R2MMVARIEXTFSKdir = txtMMVARIEXTFSKRadio2Path.Text;

            _rttyConfig.GRITTY_R1 = chkGRITTYR1.Checked;
            _rttyConfig.GRITTY_R2 = chkGRITTYR2.Checked;
            // Passing these with out means they are fields, not properties. On a parse failure
            // TryParse stores 0, so text such as "abc" becomes port 0. btnOK_Click then rejects
            // that value if the matching checkbox is on.
            int.TryParse(txtGRITTY1Port.Text, out _rttyConfig.GRITTY1Port);
            int.TryParse(txtGRITTY2Port.Text, out _rttyConfig.GRITTY2Port);            
        }

        /// <summary>
        /// Values are written to the config before the port check, so a rejected click still
        /// changes the caller's object. For example, with R1 enabled and "70000" typed, an error is
        /// shown, the form stays open, and GRITTY1Port already holds 70000.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetDataFromScreen();
            if (chkGRITTYR1.Checked)
            {
                if (_rttyConfig.GRITTY1Port < 1 || _rttyConfig.GRITTY1Port > 65535)
                {
                    MessageBox.Show("Invalid GRITTY port for R1!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            if (chkGRITTYR2.Checked)
            {
                if (_rttyConfig.GRITTY2Port < 1 || _rttyConfig.GRITTY2Port > 65535)
                {
                    MessageBox.Show("Invalid GRITTY port for R2!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The Cancel button is also the form's CancelButton, so Escape ends up here too.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The filter only lists files named MMTTY.exe, starting at the system drive root. A
        /// cancelled dialog or a vanished file leaves the text box unchanged.
        /// </summary>
        private void btnBrowseRadio1_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog()
            {
                Title = "Open",
                CheckFileExists = true,
                Filter = "MMTTY (MMTTY.exe)|MMTTY.exe",
                InitialDirectory = Path.GetPathRoot(Environment.SystemDirectory),
            };
            if (dlg.ShowDialog() == DialogResult.Cancel) return;
            if (!File.Exists(dlg.FileName)) return;
            txtMMTTYRadio1Path.Text = dlg.FileName;
        }

        private void btnBrowseRadio2_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg  = new OpenFileDialog()
            {
                Title = "Open",
                CheckFileExists = true,
                Filter = "MMTTY (MMTTY.exe)|MMTTY.exe",
                InitialDirectory = Path.GetPathRoot(Environment.SystemDirectory),
            };
            if (dlg.ShowDialog() == DialogResult.Cancel) return;
            if (!File.Exists(dlg.FileName)) return;
            txtMMTTYRadio2Path.Text = dlg.FileName;
        }

        /// <summary>
        /// The wildcard accepts any executable whose name starts with 2Tone.
        /// </summary>
        private void btn2ToneBrowseRadio1_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog()
            {
                Title = "Open",
                CheckFileExists = true,
                Filter = "2Tone (2Tone*.exe)|2Tone*.exe",
                InitialDirectory = Path.GetPathRoot(Environment.SystemDirectory),
            };
            if (dlg.ShowDialog() == DialogResult.Cancel) return;
            if (!File.Exists(dlg.FileName)) return;
            txt2ToneRadio1Path.Text = dlg.FileName;
        }

        private void btn2ToneBrowseRadio2_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog()
            {
                Title = "Open",
                CheckFileExists = true,
                Filter = "2Tone (2Tone*.exe)|2Tone*.exe",
                InitialDirectory = Path.GetPathRoot(Environment.SystemDirectory),
            };
            if (dlg.ShowDialog() == DialogResult.Cancel) return;
            if (!File.Exists(dlg.FileName)) return;
            txt2ToneRadio2Path.Text = dlg.FileName;
        }

        /// <summary>
        /// A null result means the dialog was cancelled or the folder was rejected; either way the
        /// old text is kept.
        /// </summary>
        private void btnMMVARIEXTFSKBrowseRadio1_Click(object sender, EventArgs e)
        {
            string path = getMMVARIEXTFSKdirectoryPath(txtMMVARIEXTFSKRadio1Path.Text);
            if (null != path)
                txtMMVARIEXTFSKRadio1Path.Text = path;
        }

        private void btnMMVARIEXTFSKBrowseRadio2_Click(object sender, EventArgs e)
        {
            string path = getMMVARIEXTFSKdirectoryPath(txtMMVARIEXTFSKRadio2Path.Text);
            if (null != path)
                txtMMVARIEXTFSKRadio2Path.Text = path;
        }

        /// <summary>
        /// Starts in the current text box path, or at the system drive root when that path is null
        /// or empty. The user picks one of the listed .fsk files, but only that file's folder is
        /// returned.
        /// </summary>
        private string getMMVARIEXTFSKdirectoryPath(string initpath) {
            OpenFileDialog dlg = new OpenFileDialog()
            {
                Title = "Open",
                CheckFileExists = true,
                Filter = "EXTFSK files|EXTFSK.fsk;EXTFSK64.fsk;TinyFSK.fsk",
                InitialDirectory = (null == initpath || initpath.Equals(string.Empty)) ? Path.GetPathRoot(Environment.SystemDirectory) : initpath,
            };
            if (dlg.ShowDialog() == DialogResult.Cancel) return null;
            string directory = Path.GetDirectoryName(dlg.FileName);
            try
            {
                // A file named "test" plus a random number from 1000 to 9999 is created and
                // deleted again to prove the folder is writable, for example "test4821".
                Random random = new Random();
                string dummyPath = Path.Combine(directory, "test" + random.Next(1000, 10000).ToString());
                using(File.Create(dummyPath)){};
                if (File.Exists(dummyPath)) File.Delete(dummyPath);
            }
            catch (Exception ex) when (ex is SecurityException || ex is UnauthorizedAccessException)
            {
                // Only security and access-denied errors are caught here; other I/O errors from
                // the test write pass up to the caller.
                MessageBox.Show(directory + " not writable!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            return directory;
        }

        /// <summary>
        /// Shared by all twelve decoder buttons, so sender is not used. MMTTY and 2Tone settings
        /// are enabled when any radio uses that decoder. The EXTFSK folder settings are enabled
        /// only by a primary MMVARI choice, not a secondary one.
        /// </summary>
        private void rbDecoder_CheckedChanged(object sender, EventArgs e)
        {
            gbMMTTY.Enabled = rbR1PrimaryMMTTY.Checked || rbR1SecondaryMMTTY.Checked || rbR2PrimaryMMTTY.Checked || rbR2SecondaryMMTTY.Checked;
            gb2Tone.Enabled = rbR1Primary2Tone.Checked || rbR1Secondary2Tone.Checked || rbR2Primary2Tone.Checked || rbR2Secondary2Tone.Checked;
            gbMMVARIEXTFSK.Enabled = rbR1PrimaryMMVARI.Checked || rbR2PrimaryMMVARI.Checked;
        }

        /// <summary>
        /// The R1 port can only be edited while GRITTY is enabled for R1; btnOK_Click checks the
        /// port only in that case.
        /// </summary>
        private void chkGRITTYR1_CheckedChanged(object sender, EventArgs e)
        {
            txtGRITTY1Port.Enabled = chkGRITTYR1.Checked;
        }

        /// <summary>
        /// Same rule for R2.
        /// </summary>
        private void chkGRITTYR2_CheckedChanged(object sender, EventArgs e)
        {
            txtGRITTY2Port.Enabled = chkGRITTYR2.Checked;
        }
    }
}
