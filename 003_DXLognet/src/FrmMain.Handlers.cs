using System;
using System.Windows.Forms;

namespace DXLog.net
{
    public partial class FrmMain : Form
    {
        // Menu and toolbar handlers the designer wires whose jobs other groups of the program own
        // (see the menu's groups); they do nothing until those jobs are written.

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

        private void synchronizeCWMessagesToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void dontLogQSOOnThisPCToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void useNumberServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void dontAllowQSOLoggingIfNumberIsntReservedToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void blockFkeysIfBandChangeViolationToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void showDifferentActiveQSOLineColorDuringWaitStatusToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void blockFkeysIfOperatorIsntLoggedToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void showQSYNotificationInQSYWizardToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void configureInterlockToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void showQSOStatusWhenBlockedToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void useOptimisticsInterlockBlockingMethodToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void allowOtherStationsToAbortSendingToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void radioInformationToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void reportSO2VAsTwoRadiosToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void qSOsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void useN1MMQSOFormatToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void QSOTimeInMinutesOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void antennaDirectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void receiveBroadcastsTooStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void spotWSJTXDecodesToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void addFirstExchangeFieldToSpotToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void sendSpotsToSmartSDRToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void dontSendIneligibleSpotsToSmartSDRToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void showTalkMessagesFromDXCInGABWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void getExchangefromCommentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void dontCreateLocalSpotWhenLoggingInRunToolStripMenuItem_Click(object sender, EventArgs e)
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

        private void tsbCheckMultipliers_Click(object sender, EventArgs e)
        {
        }

        private void tsbSummary_Click(object sender, EventArgs e)
        {
        }

        private void tsbPartials_Click(object sender, EventArgs e)
        {
        }

        private void tsbStatus_Click(object sender, EventArgs e)
        {
        }

        private void tsbSkeds_Click(object sender, EventArgs e)
        {
        }

        private void tsbWorldMap_Click(object sender, EventArgs e)
        {
        }
    }
}
