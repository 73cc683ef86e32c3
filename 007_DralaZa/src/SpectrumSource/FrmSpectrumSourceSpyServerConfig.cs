/*
 * Loads the SpyServer spectrum-source settings into the dialog, keeps the enabled state of
 * dependent controls in step with the two radio-button choices, lets the user browse for the
 * SpyServer executable and config file, and writes every setting back when OK is pressed. The
 * constructor assigns RadioConfig and Vfo before any GetValue call, and the OK handler stores the
 * same keys with SetValue. The IF choice is never saved by itself: it is always restored as the
 * negation of the saved RF flag.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace DralaZa.SpectrumSource
{
    public partial class FrmSpectrumSourceSpyServerConfig : FrmSpectrumSourceConfig
    {
        public FrmSpectrumSourceSpyServerConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the saved values, or the defaults given here, under keys prefixed
        /// "Spectrum_SpyServer_". A null radio, or one without IF output, forces RF listening and
        /// disables the IF option whatever was saved.
        /// </summary>
        public FrmSpectrumSourceSpyServerConfig(Hashtable radioConfig, CATCommon radio, int vfo)
        {
            InitializeComponent();

            // save for later OK
            RadioConfig = radioConfig;
            Vfo = vfo;

            // get saved data
            rbDxLogStartSS.Checked = GetValue("Spectrum_SpyServer_StartSS", true);
            rbManualStartSS.Checked = !rbDxLogStartSS.Checked;
            tbSSexeFilename.Text = GetValue("Spectrum_SpyServer_ExeFilename", @"");
            tbSSconfigFilename.Text = GetValue("Spectrum_SpyServer_ConfigFilename", @"");
            tbSSIPaddr.Text = GetValue("Spectrum_SpyServer_IPaddr", "127.0.0.1");
            tbSSport.Text = GetValue("Spectrum_SpyServer_port", "5555");

            if (radio != null && radio.HasIFOut())
            {
                rbListenRF.Checked = GetValue("Spectrum_SpyServer_ListenRF", true);
                rbListenIF.Checked = !rbListenRF.Checked;
            }
            else
            {
                rbListenRF.Checked = true;
                rbListenIF.Checked = false;
                rbListenIF.Enabled = false;
            }

            // Called explicitly because CheckedChanged fires only when a value changes. If the
            // saved values match the designer defaults (both true), no handler runs and the
            // enabled states would otherwise stay unset.
            UpdateDefaults();
        }

        /// <summary>
        /// Executable and config-file controls are enabled only when the program starts SpyServer.
        /// The offset controls are enabled only when IF listening is chosen.
        /// </summary>
        private void UpdateDefaults()
        {
            // exe filename
            lbSSexeFilename.Enabled = rbDxLogStartSS.Checked;
            tbSSexeFilename.Enabled = rbDxLogStartSS.Checked;
            bnChooseSSexeFile.Enabled = rbDxLogStartSS.Checked;
            // config file name
            lbSSconfigFilename.Enabled = rbDxLogStartSS.Checked;
            tbSSconfigFilename.Enabled = rbDxLogStartSS.Checked;
            bnChooseSSconfigFile.Enabled = rbDxLogStartSS.Checked;
            // IF offs
            lbIFoffsetHz.Enabled = rbListenIF.Checked;
            lbIFoffsetHz2.Enabled = rbListenIF.Checked;
            tbIFoffsetHz.Enabled = rbListenIF.Checked;
        }

        /// <summary>
        /// One handler per pair is enough. Switching a pair fires CheckedChanged on both buttons,
        /// so this runs on either transition and the manual-start handler can stay empty.
        /// </summary>
        private void rbDxLogStartSS_CheckedChanged(object sender, EventArgs e)
        {
            UpdateDefaults();
        }

        private void rbManualStartSS_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void bnChooseSSexeFile_Click(object sender, EventArgs e)
        {
            using (var openFileDialog1 = new OpenFileDialog())
            {
                openFileDialog1.InitialDirectory = @"c:\Program Files (x86)\SDR#";
                openFileDialog1.Filter = "EXE files (*.exe)|*.exe|All files (*.*)|*.*";
                openFileDialog1.FilterIndex = 1;
                openFileDialog1.RestoreDirectory = true;

                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    tbSSexeFilename.Text = openFileDialog1.FileName;
                    // Puts the caret on the last character so the end of a long path shows in the
                    // right-aligned box.
                    tbSSexeFilename.SelectionStart = tbSSexeFilename.Text.Length - 1;
                }
            }
        }

        private void bnChooseSSconfigFile_Click(object sender, EventArgs e)
        {
            using (var openFileDialog1 = new OpenFileDialog())
            {
                openFileDialog1.InitialDirectory = @"c:\Program Files (x86)\SDR#";
                openFileDialog1.Filter = ".config files (*.config)|*.config|All files (*.*)|*.*";
                openFileDialog1.FilterIndex = 1;
                openFileDialog1.RestoreDirectory = true;

                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    tbSSconfigFilename.Text = openFileDialog1.FileName;
                    tbSSconfigFilename.SelectionStart = tbSSconfigFilename.Text.Length - 1;
                }
            }
        }

        private void rbListenIF_CheckedChanged(object sender, EventArgs e)
        {
            UpdateDefaults();
        }

        private void rbListenRF_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The button's DialogResult closes the dialog after this handler, even when saving fails.
        /// On failure the error is shown, and any existing SpectrumSource is disposed and cleared.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // save initialization data
                SetValue("Spectrum_SpyServer_StartSS", rbDxLogStartSS.Checked);
                SetValue("Spectrum_SpyServer_ExeFilename", tbSSexeFilename.Text);
                SetValue("Spectrum_SpyServer_ConfigFilename", tbSSconfigFilename.Text);
                SetValue("Spectrum_SpyServer_IPaddr", tbSSIPaddr.Text);
                SetValue("Spectrum_SpyServer_port", tbSSport.Text);
                // Only the RF flag is stored. The constructor derives the IF choice as its
                // opposite.
                SetValue("Spectrum_SpyServer_ListenRF", rbListenRF.Checked);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error configuring SpectrumSourceSpyServer:\n" + ex, "Configuration error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                SpectrumSource?.Dispose();
                SpectrumSource = null;
            }
        }
        private void btnCANCEL_Click(object sender, EventArgs e)
        {
        }

    }
}
