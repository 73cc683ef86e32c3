using System;
using System.Windows.Forms;

namespace DXLog.net
{
    public partial class FrmMain : Form
    {
        // Menu and toolbar handlers the designer wires; nothing in the tree defines what they do.

        private void redefineKeyboardKeysToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void configureGrabFocusToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void scriptsManagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void serialCommunicationsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void networkToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void dumpNowToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void dumpOnErrorToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void dumpWhenUnresponsiveToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void keyboardSelectorToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void configureWinKeyPins_Click(object sender, EventArgs e)
        {
        }

        private void configureInterlockToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void hamQTHConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void QRZConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void helpCommandsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void tsbStatus_Click(object sender, EventArgs e)
        {
        }
    }
}
