using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DXLog.net
{
    public partial class FrmMain : Form
    {
        private void InitializeComponentPart2()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            resources.ApplyResources(exportADIFToolStripMenuItem, "exportADIFToolStripMenuItem");
            this.exportADIFToolStripMenuItem.Click += new System.EventHandler(exportADIFToolStripMenuItem_Click);
            // 
            // contestListToFileToolStripMenuItem
            // 
            this.contestListToFileToolStripMenuItem.Name = "contestListToFileToolStripMenuItem";
            resources.ApplyResources(contestListToFileToolStripMenuItem, "contestListToFileToolStripMenuItem");
            this.contestListToFileToolStripMenuItem.Click += new System.EventHandler(contestListToFileToolStripMenuItem_Click);
            // 
			// morseRunnerDatabaseToolStripMenuItem
            // 
            this.morseRunnerDatabaseToolStripMenuItem.Name = "morseRunnerDatabaseToolStripMenuItem";
            resources.ApplyResources(morseRunnerDatabaseToolStripMenuItem, "morseRunnerDatabaseToolStripMenuItem");
            this.morseRunnerDatabaseToolStripMenuItem.Click += new System.EventHandler(morseRunnerDatabaseToolStripMenuItem_Click);
            // 
            // exportTextFileToolStripMenuItem
            // 
            this.exportTextFileToolStripMenuItem.Name = "exportTextFileToolStripMenuItem";
            resources.ApplyResources(exportTextFileToolStripMenuItem, "exportTextFileToolStripMenuItem");
            this.exportTextFileToolStripMenuItem.Click += new System.EventHandler(exportTextFileToolStripMenuItem_Click);
            // 
            // exportExcelCSVToolStripMenuItem
            // 
            this.exportExcelCSVToolStripMenuItem.Name = "exportExcelCSVToolStripMenuItem";
            resources.ApplyResources(exportExcelCSVToolStripMenuItem, "exportExcelCSVToolStripMenuItem");
            this.exportExcelCSVToolStripMenuItem.Click += new System.EventHandler(exportExcelCSVToolStripMenuItem_Click);
            // 
            // exportPlainCSVToolStripMenuItem
            // 
            this.exportPlainCSVToolStripMenuItem.Name = "exportPlainCSVToolStripMenuItem";
            resources.ApplyResources(exportPlainCSVToolStripMenuItem, "exportPlainCSVToolStripMenuItem");
            this.exportPlainCSVToolStripMenuItem.Click += new System.EventHandler(exportPlainCSVToolStripMenuItem_Click);
            // 
            // exportLogSearchFormatToolStripMenuItem
            // 
            this.exportLogSearchFormatToolStripMenuItem.Name = "exportLogSearchFormatToolStripMenuItem";
            resources.ApplyResources(exportLogSearchFormatToolStripMenuItem, "exportLogSearchFormatToolStripMenuItem");
            this.exportLogSearchFormatToolStripMenuItem.Click += new System.EventHandler(exportLogSearchFormatToolStripMenuItem_Click);
            // 
            // exportSummaryToolStripMenuItem
            // 
            this.exportSummaryToolStripMenuItem.Name = "exportSummaryToolStripMenuItem";
            resources.ApplyResources(exportSummaryToolStripMenuItem, "exportSummaryToolStripMenuItem");
            this.exportSummaryToolStripMenuItem.Click += new System.EventHandler(exportSummaryToolStripMenuItem_Click);
            // 
            // zoneCheckToolStripMenuItem
            // 
            this.zoneCheckToolStripMenuItem.Name = "zoneCheckToolStripMenuItem";
            resources.ApplyResources(zoneCheckToolStripMenuItem, "zoneCheckToolStripMenuItem");
            this.zoneCheckToolStripMenuItem.Click += new System.EventHandler(checkZonesToolStripMenuItem_Click);
            // 
            // callsignCheckToolStripMenuItem
            // 
            this.callsignCheckToolStripMenuItem.Name = "callsignCheckToolStripMenuItem";
            resources.ApplyResources(callsignCheckToolStripMenuItem, "callsignCheckToolStripMenuItem");
            this.callsignCheckToolStripMenuItem.Click += new System.EventHandler(callsignCheckToolStripMenuItem_Click);
            // 
            // exportErrorsAndWarningsToolStripMenuItem
            // 
            this.exportErrorsAndWarningsToolStripMenuItem.Name = "exportErrorsAndWarningsToolStripMenuItem";
            resources.ApplyResources(exportErrorsAndWarningsToolStripMenuItem, "exportErrorsAndWarningsToolStripMenuItem");
            this.exportErrorsAndWarningsToolStripMenuItem.Click += new System.EventHandler(exportErrorsAndWarningsToolStripMenuItem_Click);
            // 
            // windowLayoutSeparator
            // 
            this.windowLayoutSeparator.Name = "windowLayoutSeparator";
            resources.ApplyResources(windowLayoutSeparator, "windowLayoutSeparator");
            // 
            // loadWindowLayoutToolStripMenuItem
            // 
            this.loadWindowLayoutToolStripMenuItem.Name = "loadWindowLayoutToolStripMenuItem";
            resources.ApplyResources(loadWindowLayoutToolStripMenuItem, "loadWindowLayoutToolStripMenuItem");
            this.loadWindowLayoutToolStripMenuItem.Click += new System.EventHandler(loadWindowLayoutToolStripMenuItem_Click);
            // 
            // saveWindowLayoutToolStripMenuItem
            // 
            this.saveWindowLayoutToolStripMenuItem.Name = "saveWindowLayoutToolStripMenuItem";
            resources.ApplyResources(saveWindowLayoutToolStripMenuItem, "saveWindowLayoutToolStripMenuItem");
            this.saveWindowLayoutToolStripMenuItem.Click += new System.EventHandler(saveWindowLayoutToolStripMenuItem_Click);
            // 
            // cleanLogSeparator
            // 
            this.cleanLogSeparator.Name = "cleanLogSeparator";
            resources.ApplyResources(this.cleanLogSeparator, "cleanLogSeparator");
            // 
            // cleanLogToolStripMenuItem
            // 
            this.cleanLogToolStripMenuItem.Name = "cleanLogToolStripMenuItem";
            resources.ApplyResources(this.cleanLogToolStripMenuItem, "cleanLogToolStripMenuItem");
            this.cleanLogToolStripMenuItem.Click += new System.EventHandler(this.cleanLogToolStripMenuItem_Click);
            // 
            // mergeLogsToolStripMenuItem
            // 
            this.mergeLogsToolStripMenuItem.Name = "mergeLogsToolStripMenuItem";
            resources.ApplyResources(this.mergeLogsToolStripMenuItem, "mergeLogsToolStripMenuItem");
            this.mergeLogsToolStripMenuItem.Click += new System.EventHandler(this.mergeLogsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // updateContestToolStripMenuItem
            // 
            this.updateContestToolStripMenuItem.Name = "updateContestToolStripMenuItem";
            resources.ApplyResources(this.updateContestToolStripMenuItem, "updateContestToolStripMenuItem");
            this.updateContestToolStripMenuItem.Click += new System.EventHandler(this.updateContestToolStripMenuItem_Click);
            // 
            // openConfigurationDirectoryToolStripMenuItem
            // 
            this.openConfigurationDirectoryToolStripMenuItem.Name = "openConfigurationDirectoryToolStripMenuItem";
            resources.ApplyResources(openConfigurationDirectoryToolStripMenuItem, "openConfigurationDirectoryToolStripMenuItem");
            this.openConfigurationDirectoryToolStripMenuItem.Click += new System.EventHandler(this.openConfigurationDirectoryToolStripMenuItem_Click);
            // 
            // recentFileSeparator1
            // 
            this.recentFileSeparator1.Name = "recentFileSeparator1";
            resources.ApplyResources(this.recentFileSeparator1, "recentFileSeparator1");
            // 
            // recentFile1ToolStripMenuItem
            // 
            this.recentFile1ToolStripMenuItem.Name = "recentFile1ToolStripMenuItem";
            resources.ApplyResources(this.recentFile1ToolStripMenuItem, "recentFile1ToolStripMenuItem");
            this.recentFile1ToolStripMenuItem.Click += new System.EventHandler(this.recentFile1ToolStripMenuItem_Click);
            // 
            // recentFile2ToolStripMenuItem
            // 
            this.recentFile2ToolStripMenuItem.Name = "recentFile2ToolStripMenuItem";
            resources.ApplyResources(this.recentFile2ToolStripMenuItem, "recentFile2ToolStripMenuItem");
            this.recentFile2ToolStripMenuItem.Click += new System.EventHandler(this.recentFile2ToolStripMenuItem_Click);
            // 
            // recentFile3ToolStripMenuItem
            // 
            this.recentFile3ToolStripMenuItem.Name = "recentFile3ToolStripMenuItem";
            resources.ApplyResources(this.recentFile3ToolStripMenuItem, "recentFile3ToolStripMenuItem");
            this.recentFile3ToolStripMenuItem.Click += new System.EventHandler(this.recentFile3ToolStripMenuItem_Click);
            // 
            // recentFile4ToolStripMenuItem
            // 
            this.recentFile4ToolStripMenuItem.Name = "recentFile4ToolStripMenuItem";
            resources.ApplyResources(this.recentFile4ToolStripMenuItem, "recentFile4ToolStripMenuItem");
            this.recentFile4ToolStripMenuItem.Click += new System.EventHandler(this.recentFile4ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem26
            // 
            this.toolStripMenuItem26.Name = "toolStripMenuItem26";
            resources.ApplyResources(this.toolStripMenuItem26, "toolStripMenuItem26");
            // 
            // quitToolStripMenuItem
            // 
            this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
            resources.ApplyResources(this.quitToolStripMenuItem, "quitToolStripMenuItem");
            this.quitToolStripMenuItem.Click += new System.EventHandler(this.quitToolStripMenuItem_Click);

            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.postcontestModeToolStripMenuItem,
            this.toolStripMenuItem4,
            this.restoreQSOToolStripMenuItem,
            this.toolStripMenuItem5,
            this.initializeQSOToolStripMenuItem,
            this.editQSODateTimeToolStripMenuItem,
            this.editSerialNumberToolStripMenuItem,
            this.addQSONoteToolStripMenuItem,
            this.markXQSOToolStripMenuItem,
            this.forceLogQSOToolStripMenuItem,
            this.toolStripMenuItem2,
            this.gotoQSOToolStripMenuItem,
            this.gotoLastQSOToolStripMenuItem,
            this.deleteAllQSOToolStripMenuItem,
            this.toolStripMenuItem35,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            // 
            // postcontestModeToolStripMenuItem
            // 
            this.postcontestModeToolStripMenuItem.Name = "postcontestModeToolStripMenuItem";
            resources.ApplyResources(this.postcontestModeToolStripMenuItem, "postcontestModeToolStripMenuItem");
            this.postcontestModeToolStripMenuItem.Click += new System.EventHandler(this.postcontestModeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // restoreQSOToolStripMenuItem
            // 
            this.restoreQSOToolStripMenuItem.Name = "restoreQSOToolStripMenuItem";
            resources.ApplyResources(this.restoreQSOToolStripMenuItem, "restoreQSOToolStripMenuItem");
            this.restoreQSOToolStripMenuItem.Click += new System.EventHandler(this.restoreQSOToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            // 
            // initializeQSOToolStripMenuItem
            // 
            this.initializeQSOToolStripMenuItem.Name = "initializeQSOToolStripMenuItem";
            resources.ApplyResources(this.initializeQSOToolStripMenuItem, "initializeQSOToolStripMenuItem");
            this.initializeQSOToolStripMenuItem.Click += new System.EventHandler(this.initializeQSOToolStripMenuItem_Click);
            // 
            // editQSODateTimeToolStripMenuItem
            // 
            this.editQSODateTimeToolStripMenuItem.Name = "editQSODateTimeToolStripMenuItem";
            resources.ApplyResources(this.editQSODateTimeToolStripMenuItem, "editQSODateTimeToolStripMenuItem");
            this.editQSODateTimeToolStripMenuItem.Click += new System.EventHandler(this.editQSODateTimeToolStripMenuItem_Click);
            // 
            // editSerialNumberToolStripMenuItem
            // 
            this.editSerialNumberToolStripMenuItem.Name = "editSerialNumberToolStripMenuItem";
            resources.ApplyResources(this.editSerialNumberToolStripMenuItem, "editSerialNumberToolStripMenuItem");
            this.editSerialNumberToolStripMenuItem.Click += new System.EventHandler(this.editSerialNumberToolStripMenuItem_Click);
            // 
            // addQSONoteToolStripMenuItem
            // 
            this.addQSONoteToolStripMenuItem.Name = "addQSONoteToolStripMenuItem";
            resources.ApplyResources(this.addQSONoteToolStripMenuItem, "addQSONoteToolStripMenuItem");
            this.addQSONoteToolStripMenuItem.Click += new System.EventHandler(this.addQSONoteToolStripMenuItem_Click);
            // 
            // markXQSOToolStripMenuItem
            // 
            this.markXQSOToolStripMenuItem.Name = "markXQSOToolStripMenuItem";
            resources.ApplyResources(this.markXQSOToolStripMenuItem, "markXQSOToolStripMenuItem");
            this.markXQSOToolStripMenuItem.Click += new System.EventHandler(this.markXQSOToolStripMenuItem_Click);
            // 
            // forceLogQSOToolStripMenuItem
            // 
            this.forceLogQSOToolStripMenuItem.Name = "forceLogQSOToolStripMenuItem";
            resources.ApplyResources(this.forceLogQSOToolStripMenuItem, "forceLogQSOToolStripMenuItem");
            this.forceLogQSOToolStripMenuItem.Click += new System.EventHandler(this.forceLogQSOToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // gotoQSOToolStripMenuItem
            // 
            this.gotoQSOToolStripMenuItem.Name = "gotoQSOToolStripMenuItem";
            resources.ApplyResources(this.gotoQSOToolStripMenuItem, "gotoQSOToolStripMenuItem");
            this.gotoQSOToolStripMenuItem.Click += new System.EventHandler(this.gotoQSOToolStripMenuItem_Click);
            // 
            // gotoLastQSOToolStripMenuItem
            // 
            this.gotoLastQSOToolStripMenuItem.Name = "gotoLastQSOToolStripMenuItem";
            resources.ApplyResources(this.gotoLastQSOToolStripMenuItem, "gotoLastQSOToolStripMenuItem");
            this.gotoLastQSOToolStripMenuItem.Click += new System.EventHandler(this.gotoLastQSOToolStripMenuItem_Click);
            // 
            // deleteAllQSOToolStripMenuItem
            // 
            this.deleteAllQSOToolStripMenuItem.Name = "deleteAllQSOToolStripMenuItem";
            resources.ApplyResources(this.deleteAllQSOToolStripMenuItem, "deleteAllQSOToolStripMenuItem");
            this.deleteAllQSOToolStripMenuItem.Click += new System.EventHandler(this.deleteAllQSOToolStripMenuItem_Click);
            // 
            // toolStripMenuItem35
            // 
            this.toolStripMenuItem35.Name = "toolStripMenuItem35";
            resources.ApplyResources(this.toolStripMenuItem35, "toolStripMenuItem35");
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            resources.ApplyResources(this.pasteToolStripMenuItem, "pasteToolStripMenuItem");
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);

            this.operatingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.periodAutoswitchToolStripMenuItem,
            this.bandmapToolStripMenuItem,
            this.toolStripMenuItem22,
            this.techniqueToolStripMenuItem,
            this.toolStripMenuItem23,
            this.listenRadio1,
            this.listenRadio2,
            this.listenBothRadio,
            this.ListenFocusedRadio,
            this.SubRxAlwaysOn,
            this.toolStripMenuItem24,
            this.editSO2RScenariosToolStripMenuItem,
            this.sO2RScenarioSelectionToolStripMenuItem,
            this.cAPSLockBindsToSecondaryRadioToolStripMenuItem,
            this.shiftBindsToOppositeRadioToolStripMenuItem});
            this.operatingToolStripMenuItem.Name = "operatingToolStripMenuItem";
            resources.ApplyResources(this.operatingToolStripMenuItem, "operatingToolStripMenuItem");
            // 
            // periodAutoswitchToolStripMenuItem
            // 
            this.periodAutoswitchToolStripMenuItem.Name = "periodAutoswitchToolStripMenuItem";
            resources.ApplyResources(this.periodAutoswitchToolStripMenuItem, "periodAutoswitchToolStripMenuItem");
            this.periodAutoswitchToolStripMenuItem.Click += new System.EventHandler(this.periodAutoswitchToolStripMenuItem_Click);
            // 
            // bandmapToolStripMenuItem
            // 
            this.bandmapToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bandmapAddWithSPACEBARToolStripMenuItem,
            this.qSYOppositeRadioInstead2ndVFOToolStripMenuItem,
            this.getCallsignFromActiveFrequencyToolStripMenuItem,
            this.getFirstValidLowerSpotToolStripMenuItem,
            this.grabFirstValidLowerSpotTo2ndVFOToolStripMenuItem,
            this.getFirstValidUpperSpotToolStripMenuItem,
            this.grabFirstValidUpperSpotTo2ndVFOToolStripMenuItem,
            this.grabFirstLowerSpotToolStripMenuItem,
            this.grabFirstUpperSpotToolStripMenuItem,
            this.toolStripMenuItem37,
            this.goToFirstLowerOccupiedFrequencyToolStripMenuItem,
            this.goToFirstLowerOccupiedFrequencyOn2ndVFOToolStripMenuItem,
            this.goToFirstHigherOccupiedFrequencyToolStripMenuItem,
            this.goToFirstHigherOccupiedFrequencyOn2ndVFOToolStripMenuItem,
            this.goToFirstLowerAvailableFrequencyToolStripMenuItem,
            this.goToFirsHigherAvailableFrequencyToolStripMenuItem});
            this.bandmapToolStripMenuItem.Name = "bandmapToolStripMenuItem";
            resources.ApplyResources(this.bandmapToolStripMenuItem, "bandmapToolStripMenuItem");
            // 
            // bandmapAddWithSPACEBARToolStripMenuItem
            // 
            this.bandmapAddWithSPACEBARToolStripMenuItem.Name = "bandmapAddWithSPACEBARToolStripMenuItem";
            resources.ApplyResources(this.bandmapAddWithSPACEBARToolStripMenuItem, "bandmapAddWithSPACEBARToolStripMenuItem");
            this.bandmapAddWithSPACEBARToolStripMenuItem.Click += new System.EventHandler(this.bandmapAddWithSPACEBARToolStripMenuItem_Click);
            // 
            // qSYOppositeRadioInstead2ndVFOToolStripMenuItem
            // 
            this.qSYOppositeRadioInstead2ndVFOToolStripMenuItem.Name = "qSYOppositeRadioInstead2ndVFOToolStripMenuItem";
            resources.ApplyResources(this.qSYOppositeRadioInstead2ndVFOToolStripMenuItem, "qSYOppositeRadioInstead2ndVFOToolStripMenuItem");
            this.qSYOppositeRadioInstead2ndVFOToolStripMenuItem.Click += new System.EventHandler(this.qSYOppositeRadioInstead2ndVFOToolStripMenuItem_Click);
            // 
            // getCallsignFromActiveFrequencyToolStripMenuItem
            // 
            this.getCallsignFromActiveFrequencyToolStripMenuItem.Name = "getCallsignFromActiveFrequencyToolStripMenuItem";
            resources.ApplyResources(this.getCallsignFromActiveFrequencyToolStripMenuItem, "getCallsignFromActiveFrequencyToolStripMenuItem");
            this.getCallsignFromActiveFrequencyToolStripMenuItem.Click += new System.EventHandler(this.grabCallsignFromActiveFrequencyToolStripMenuItem_Click);
            // 
            // getFirstValidLowerSpotToolStripMenuItem
            // 
            this.getFirstValidLowerSpotToolStripMenuItem.Name = "getFirstValidLowerSpotToolStripMenuItem";
            resources.ApplyResources(this.getFirstValidLowerSpotToolStripMenuItem, "getFirstValidLowerSpotToolStripMenuItem");
            this.getFirstValidLowerSpotToolStripMenuItem.Click += new System.EventHandler(this.grabFirstValidLowerSpotToolStripMenuItem_Click);
            // 
            // grabFirstValidLowerSpotTo2ndVFOToolStripMenuItem
            // 
            this.grabFirstValidLowerSpotTo2ndVFOToolStripMenuItem.Name = "grabFirstValidLowerSpotTo2ndVFOToolStripMenuItem";
            resources.ApplyResources(this.grabFirstValidLowerSpotTo2ndVFOToolStripMenuItem, "grabFirstValidLowerSpotTo2ndVFOToolStripMenuItem");
            this.grabFirstValidLowerSpotTo2ndVFOToolStripMenuItem.Click += new System.EventHandler(this.grabFirstValidLowerSpotTo2ndVFOToolStripMenuItem_Click);
            // 
            // getFirstValidUpperSpotToolStripMenuItem
            // 
            this.getFirstValidUpperSpotToolStripMenuItem.Name = "getFirstValidUpperSpotToolStripMenuItem";
            resources.ApplyResources(this.getFirstValidUpperSpotToolStripMenuItem, "getFirstValidUpperSpotToolStripMenuItem");
            this.getFirstValidUpperSpotToolStripMenuItem.Click += new System.EventHandler(this.grabFirstValidUpperSpotToolStripMenuItem_Click);
            // 
            // grabFirstValidUpperSpotTo2ndVFOToolStripMenuItem
            // 
            this.grabFirstValidUpperSpotTo2ndVFOToolStripMenuItem.Name = "grabFirstValidUpperSpotTo2ndVFOToolStripMenuItem";
            resources.ApplyResources(this.grabFirstValidUpperSpotTo2ndVFOToolStripMenuItem, "grabFirstValidUpperSpotTo2ndVFOToolStripMenuItem");
            this.grabFirstValidUpperSpotTo2ndVFOToolStripMenuItem.Click += new System.EventHandler(this.grabFirstValidUpperSpotTo2ndVFOToolStripMenuItem_Click);
            // 
            // grabFirstLowerSpotToolStripMenuItem
            // 
            this.grabFirstLowerSpotToolStripMenuItem.Name = "grabFirstLowerSpotToolStripMenuItem";
            resources.ApplyResources(this.grabFirstLowerSpotToolStripMenuItem, "grabFirstLowerSpotToolStripMenuItem");
            this.grabFirstLowerSpotToolStripMenuItem.Click += new System.EventHandler(this.grabFirstLowerMultSpotToolStripMenuItem_Click);
            // 
            // grabFirstUpperSpotToolStripMenuItem
            // 
            this.grabFirstUpperSpotToolStripMenuItem.Name = "grabFirstUpperSpotToolStripMenuItem";
            resources.ApplyResources(this.grabFirstUpperSpotToolStripMenuItem, "grabFirstUpperSpotToolStripMenuItem");
            this.grabFirstUpperSpotToolStripMenuItem.Click += new System.EventHandler(this.grabFirstUpperMultSpotToolStripMenuItem_Click);
            // 
            // toolStripMenuItem37
            // 
            this.toolStripMenuItem37.Name = "toolStripMenuItem37";
            resources.ApplyResources(this.toolStripMenuItem37, "toolStripMenuItem37");
            // 
            // goToFirstLowerOccupiedFrequencyToolStripMenuItem
            // 
            this.goToFirstLowerOccupiedFrequencyToolStripMenuItem.Name = "goToFirstLowerOccupiedFrequencyToolStripMenuItem";
            resources.ApplyResources(this.goToFirstLowerOccupiedFrequencyToolStripMenuItem, "goToFirstLowerOccupiedFrequencyToolStripMenuItem");
            this.goToFirstLowerOccupiedFrequencyToolStripMenuItem.Click += new System.EventHandler(this.goToFirstLowerOccupiedFrequencyToolStripMenuItem_Click);
            // 
            // goToFirstLowerOccupiedFrequencyOn2ndVFOToolStripMenuItem
            // 
            this.goToFirstLowerOccupiedFrequencyOn2ndVFOToolStripMenuItem.Name = "goToFirstLowerOccupiedFrequencyOn2ndVFOToolStripMenuItem";
            resources.ApplyResources(this.goToFirstLowerOccupiedFrequencyOn2ndVFOToolStripMenuItem, "goToFirstLowerOccupiedFrequencyOn2ndVFOToolStripMenuItem");
            this.goToFirstLowerOccupiedFrequencyOn2ndVFOToolStripMenuItem.Click += new System.EventHandler(this.goToFirstLowerOccupiedFrequencyOn2ndVFOToolStripMenuItem_Click);
            // 
            // goToFirstHigherOccupiedFrequencyToolStripMenuItem
            // 
            this.goToFirstHigherOccupiedFrequencyToolStripMenuItem.Name = "goToFirstHigherOccupiedFrequencyToolStripMenuItem";
            resources.ApplyResources(this.goToFirstHigherOccupiedFrequencyToolStripMenuItem, "goToFirstHigherOccupiedFrequencyToolStripMenuItem");
            this.goToFirstHigherOccupiedFrequencyToolStripMenuItem.Click += new System.EventHandler(this.goToFirstHigherOccupiedFrequencyToolStripMenuItem_Click);
            // 
            // goToFirstHigherOccupiedFrequencyOn2ndVFOToolStripMenuItem
            // 
            this.goToFirstHigherOccupiedFrequencyOn2ndVFOToolStripMenuItem.Name = "goToFirstHigherOccupiedFrequencyOn2ndVFOToolStripMenuItem";
            resources.ApplyResources(this.goToFirstHigherOccupiedFrequencyOn2ndVFOToolStripMenuItem, "goToFirstHigherOccupiedFrequencyOn2ndVFOToolStripMenuItem");
            this.goToFirstHigherOccupiedFrequencyOn2ndVFOToolStripMenuItem.Click += new System.EventHandler(this.goToFirstHigherOccupiedFrequencyOn2ndVFOToolStripMenuItem_Click);
            // 
            // goToFirstLowerAvailableFrequencyToolStripMenuItem
            // 
            this.goToFirstLowerAvailableFrequencyToolStripMenuItem.Name = "goToFirstLowerAvailableFrequencyToolStripMenuItem";
            resources.ApplyResources(this.goToFirstLowerAvailableFrequencyToolStripMenuItem, "goToFirstLowerAvailableFrequencyToolStripMenuItem");
            this.goToFirstLowerAvailableFrequencyToolStripMenuItem.Click += new System.EventHandler(this.goToFirstLowerAvailableFrequencyToolStripMenuItem_Click);
            // 
            // goToFirsHigherAvailableFrequencyToolStripMenuItem
            // 
            this.goToFirsHigherAvailableFrequencyToolStripMenuItem.Name = "goToFirsHigherAvailableFrequencyToolStripMenuItem";
            resources.ApplyResources(this.goToFirsHigherAvailableFrequencyToolStripMenuItem, "goToFirsHigherAvailableFrequencyToolStripMenuItem");
            this.goToFirsHigherAvailableFrequencyToolStripMenuItem.Click += new System.EventHandler(this.goToFirsHigherAvailableFrequencyToolStripMenuItem_Click);
            // 
            // toolStripMenuItem22
            // 
            this.toolStripMenuItem22.Name = "toolStripMenuItem22";
            resources.ApplyResources(this.toolStripMenuItem22, "toolStripMenuItem22");
            // 
            // techniqueToolStripMenuItem
            // 
            this.techniqueToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.techSO1RToolStripMenuItem,
            this.techSO2RToolStripMenuItem,
            this.techSO2RAToolStripMenuItem,
            this.techSO2VToolStripMenuItem});
            this.techniqueToolStripMenuItem.Name = "techniqueToolStripMenuItem";
            resources.ApplyResources(this.techniqueToolStripMenuItem, "techniqueToolStripMenuItem");
            // 
            // techSO1RToolStripMenuItem
            // 
            this.techSO1RToolStripMenuItem.Name = "techSO1RToolStripMenuItem";
            resources.ApplyResources(this.techSO1RToolStripMenuItem, "techSO1RToolStripMenuItem");
            this.techSO1RToolStripMenuItem.Click += new System.EventHandler(this.techSO1RToolStripMenuItem_Click);
            // 
            // techSO2RToolStripMenuItem
            // 
            this.techSO2RToolStripMenuItem.Name = "techSO2RToolStripMenuItem";
            resources.ApplyResources(this.techSO2RToolStripMenuItem, "techSO2RToolStripMenuItem");
            this.techSO2RToolStripMenuItem.Click += new System.EventHandler(this.techSO2RToolStripMenuItem_Click);
            // 
            // techSO2RAToolStripMenuItem
            // 
            this.techSO2RAToolStripMenuItem.Name = "techSO2RAToolStripMenuItem";
            resources.ApplyResources(this.techSO2RAToolStripMenuItem, "techSO2RAToolStripMenuItem");
            this.techSO2RAToolStripMenuItem.Click += new System.EventHandler(this.techSO2RAToolStripMenuItem_Click);
            // 
            // techSO2VToolStripMenuItem
            // 
            this.techSO2VToolStripMenuItem.Name = "techSO2VToolStripMenuItem";
            resources.ApplyResources(this.techSO2VToolStripMenuItem, "techSO2VToolStripMenuItem");
            this.techSO2VToolStripMenuItem.Click += new System.EventHandler(this.techSO2VToolStripMenuItem_Click);
            // 
            // toolStripMenuItem23
            // 
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            resources.ApplyResources(this.toolStripMenuItem23, "toolStripMenuItem23");
            // 
            // listenRadio1
            // 
            this.listenRadio1.Name = "listenRadio1";
            resources.ApplyResources(this.listenRadio1, "listenRadio1");
            this.listenRadio1.Click += new System.EventHandler(this.listenRadio1_Click);
            // 
            // listenRadio2
            // 
            this.listenRadio2.Name = "listenRadio2";
            resources.ApplyResources(this.listenRadio2, "listenRadio2");
            this.listenRadio2.Click += new System.EventHandler(this.listenRadio2_Click);
            // 
            // listenBothRadio
            // 
            this.listenBothRadio.Name = "listenBothRadio";
            resources.ApplyResources(this.listenBothRadio, "listenBothRadio");
            this.listenBothRadio.Click += new System.EventHandler(this.listenBothRadio_Click);
            // 
            // ListenFocusedRadio
            // 
            this.ListenFocusedRadio.Name = "ListenFocusedRadio";
            resources.ApplyResources(this.ListenFocusedRadio, "ListenFocusedRadio");
            this.ListenFocusedRadio.Click += new System.EventHandler(this.ListenFocusedRadio_Click);
            // 
            // SubRxAlwaysOn
            // 
            this.SubRxAlwaysOn.Name = "SubRxAlwaysOn";
            resources.ApplyResources(this.SubRxAlwaysOn, "SubRxAlwaysOn");
            this.SubRxAlwaysOn.Click += new System.EventHandler(this.subRxAlwaysOn_Click);
            // 
            // toolStripMenuItem24
            // 
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            resources.ApplyResources(this.toolStripMenuItem24, "toolStripMenuItem24");
            // 
            // editSO2RScenariosToolStripMenuItem
            // 
            this.editSO2RScenariosToolStripMenuItem.Name = "editSO2RScenariosToolStripMenuItem";
            resources.ApplyResources(this.editSO2RScenariosToolStripMenuItem, "editSO2RScenariosToolStripMenuItem");
            this.editSO2RScenariosToolStripMenuItem.Click += new System.EventHandler(this.editSO2RScenariosToolStripMenuItem_Click);
            // 
            // sO2RScenarioSelectionToolStripMenuItem
            // 
            this.sO2RScenarioSelectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scenario1ToolStripMenuItem,
            this.scenario2ToolStripMenuItem,
            this.scenario3ToolStripMenuItem,
            this.scenario4ToolStripMenuItem,
            this.scenario5ToolStripMenuItem,
            this.scenario6ToolStripMenuItem,
            this.scenario7ToolStripMenuItem,
            this.scenario8ToolStripMenuItem});
            this.sO2RScenarioSelectionToolStripMenuItem.Name = "sO2RScenarioSelectionToolStripMenuItem";
            resources.ApplyResources(this.sO2RScenarioSelectionToolStripMenuItem, "sO2RScenarioSelectionToolStripMenuItem");
            // 
            // scenario1ToolStripMenuItem
            // 
            this.scenario1ToolStripMenuItem.Checked = true;
            this.scenario1ToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.scenario1ToolStripMenuItem.Name = "scenario1ToolStripMenuItem";
            resources.ApplyResources(this.scenario1ToolStripMenuItem, "scenario1ToolStripMenuItem");
            this.scenario1ToolStripMenuItem.Click += new System.EventHandler(this.scenario1ToolStripMenuItem_Click);
            // 
            // scenario2ToolStripMenuItem
            // 
            this.scenario2ToolStripMenuItem.Name = "scenario2ToolStripMenuItem";
            resources.ApplyResources(this.scenario2ToolStripMenuItem, "scenario2ToolStripMenuItem");
            this.scenario2ToolStripMenuItem.Click += new System.EventHandler(this.scenario2ToolStripMenuItem_Click);
            // 
            // scenario3ToolStripMenuItem
            // 
            this.scenario3ToolStripMenuItem.Name = "scenario3ToolStripMenuItem";
            resources.ApplyResources(this.scenario3ToolStripMenuItem, "scenario3ToolStripMenuItem");
            this.scenario3ToolStripMenuItem.Click += new System.EventHandler(this.scenario3ToolStripMenuItem_Click);
            // 
            // scenario4ToolStripMenuItem
            // 
            this.scenario4ToolStripMenuItem.Name = "scenario4ToolStripMenuItem";
            resources.ApplyResources(this.scenario4ToolStripMenuItem, "scenario4ToolStripMenuItem");
            this.scenario4ToolStripMenuItem.Click += new System.EventHandler(this.scenario4ToolStripMenuItem_Click);
            // 
            // scenario5ToolStripMenuItem
            // 
            this.scenario5ToolStripMenuItem.Name = "scenario5ToolStripMenuItem";
            resources.ApplyResources(this.scenario5ToolStripMenuItem, "scenario5ToolStripMenuItem");
            this.scenario5ToolStripMenuItem.Click += new System.EventHandler(this.scenario5ToolStripMenuItem_Click);
            // 
            // scenario6ToolStripMenuItem
            // 
            this.scenario6ToolStripMenuItem.Name = "scenario6ToolStripMenuItem";
            resources.ApplyResources(this.scenario6ToolStripMenuItem, "scenario6ToolStripMenuItem");
            this.scenario6ToolStripMenuItem.Click += new System.EventHandler(this.scenario6ToolStripMenuItem_Click);
            // 
            // scenario7ToolStripMenuItem
            // 
            this.scenario7ToolStripMenuItem.Name = "scenario7ToolStripMenuItem";
            resources.ApplyResources(this.scenario7ToolStripMenuItem, "scenario7ToolStripMenuItem");
            this.scenario7ToolStripMenuItem.Click += new System.EventHandler(this.scenario7ToolStripMenuItem_Click);
            // 
            // scenario8ToolStripMenuItem
            // 
            this.scenario8ToolStripMenuItem.Name = "scenario8ToolStripMenuItem";
            resources.ApplyResources(this.scenario8ToolStripMenuItem, "scenario8ToolStripMenuItem");
            this.scenario8ToolStripMenuItem.Click += new System.EventHandler(this.scenario8ToolStripMenuItem_Click);
            // 
            // cAPSLockBindsToSecondaryRadioToolStripMenuItem
            // 
            this.cAPSLockBindsToSecondaryRadioToolStripMenuItem.Name = "cAPSLockBindsToSecondaryRadioToolStripMenuItem";
            resources.ApplyResources(this.cAPSLockBindsToSecondaryRadioToolStripMenuItem, "cAPSLockBindsToSecondaryRadioToolStripMenuItem");
            this.cAPSLockBindsToSecondaryRadioToolStripMenuItem.Click += new System.EventHandler(this.cAPSLockBindsToSecondaryRadioToolStripMenuItem_Click);
            // 
            // shiftBindsToOppositeRadioToolStripMenuItem
            // 
            this.shiftBindsToOppositeRadioToolStripMenuItem.Name = "shiftBindsToOppositeRadioToolStripMenuItem";
            resources.ApplyResources(this.shiftBindsToOppositeRadioToolStripMenuItem, "shiftBindsToOppositeRadioToolStripMenuItem");
            this.shiftBindsToOppositeRadioToolStripMenuItem.Click += new System.EventHandler(this.shiftBindsToOppositeRadioToolStripMenuItem_Click);

            this.commandsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.operatingbandToolStripMenuItem,
            this.operatingperiodToolStripMenuItem,
            this.modeToolStripMenuItem,
            this.changeStationTypeToolStripMenuItem,
            this.cwKeyboardModeToolStripMenuItem,
            this.carrierToolStripMenuItem,
            this.passFrequencyForAnyBandToolStripMenuItem,
            this.receiveQTCToolStripMenuItem,
            this.sendQTCToolStripMenuItem,
            this.toolStripMenuItem30,
            this.takeASkedToolStripMenuItem,
            this.passAStationToolStripMenuItem,
            this.toolStripMenuItem9,
            this.turnAntennaToLoggedCallShortPathToolStripMenuItem,
            this.turnAntennaToLoggedCallLongPathToolStripMenuItem,
            this.stopAntennaToolStripMenuItem,
            this.toolStripMenuItem32,
            this.dXClusterToolStripMenuItem,
            this.dxcSpotToolStripMenuItem,
            this.selfspotToolStripMenuItem,
            this.toolStripMenuItem10,
            this.cWMessagesToolStripMenuItem,
            this.toolStripMenuItem20,
            this.operatorLoginToolStripMenuItem,
            this.stationTypeToolStripMenuItem,
            this.remoteCommandsToolStripMenuItem,
            this.setDoubleQSOTimeDifferenceToolStripMenuItem,
            this.toolStripMenuItem21,
            this.liveScoreToolStripMenuItem,
            this.antennaSelectionToolStripMenuItem,
            this.increaseActiveSunspotsToolStripMenuItem,
            this.decreaseKIndexToolStripMenuItem,
            this.toolStripMenuItem36,
            this.setReadOnlyPasswordToolStripMenuItem,
            this.readOnlyModeToolStripMenuItem});
            this.commandsToolStripMenuItem.Name = "commandsToolStripMenuItem";
            resources.ApplyResources(this.commandsToolStripMenuItem, "commandsToolStripMenuItem");
            // 
            // operatingbandToolStripMenuItem
            // 
            this.operatingbandToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.banddownToolStripMenuItem,
            this.bandupToolStripMenuItem,
            this.equalizeVFOToolStripMenuItem});
            this.operatingbandToolStripMenuItem.Name = "operatingbandToolStripMenuItem";
            resources.ApplyResources(this.operatingbandToolStripMenuItem, "operatingbandToolStripMenuItem");
            // 
            // banddownToolStripMenuItem
            // 
            this.banddownToolStripMenuItem.Name = "banddownToolStripMenuItem";
            resources.ApplyResources(this.banddownToolStripMenuItem, "banddownToolStripMenuItem");
            this.banddownToolStripMenuItem.Click += new System.EventHandler(this.banddownToolStripMenuItem_Click);
            // 
            // bandupToolStripMenuItem
            // 
            this.bandupToolStripMenuItem.Name = "bandupToolStripMenuItem";
            resources.ApplyResources(this.bandupToolStripMenuItem, "bandupToolStripMenuItem");
            this.bandupToolStripMenuItem.Click += new System.EventHandler(this.bandupToolStripMenuItem_Click);
            // 
            // equalizeVFOToolStripMenuItem
            // 
            this.equalizeVFOToolStripMenuItem.Name = "equalizeVFOToolStripMenuItem";
            resources.ApplyResources(this.equalizeVFOToolStripMenuItem, "equalizeVFOToolStripMenuItem");
            this.equalizeVFOToolStripMenuItem.Click += new System.EventHandler(this.equalizeVFOToolStripMenuItem_Click);
            // 
            // operatingperiodToolStripMenuItem
            // 
            this.operatingperiodToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.perioddownToolStripMenuItem,
            this.periodupToolStripMenuItem});
            this.operatingperiodToolStripMenuItem.Name = "operatingperiodToolStripMenuItem";
            resources.ApplyResources(this.operatingperiodToolStripMenuItem, "operatingperiodToolStripMenuItem");
            // 
            // perioddownToolStripMenuItem
            // 
            this.perioddownToolStripMenuItem.Name = "perioddownToolStripMenuItem";
            resources.ApplyResources(this.perioddownToolStripMenuItem, "perioddownToolStripMenuItem");
            this.perioddownToolStripMenuItem.Click += new System.EventHandler(this.perioddownToolStripMenuItem_Click);
            // 
            // periodupToolStripMenuItem
            // 
            this.periodupToolStripMenuItem.Name = "periodupToolStripMenuItem";
            resources.ApplyResources(this.periodupToolStripMenuItem, "periodupToolStripMenuItem");
            this.periodupToolStripMenuItem.Click += new System.EventHandler(this.periodupToolStripMenuItem_Click);
            // 
            // modeToolStripMenuItem
            // 
            this.modeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.modedownToolStripMenuItem,
            this.modeupToolStripMenuItem});
            this.modeToolStripMenuItem.Name = "modeToolStripMenuItem";
            resources.ApplyResources(this.modeToolStripMenuItem, "modeToolStripMenuItem");
            // 
            // modedownToolStripMenuItem
            // 
            this.modedownToolStripMenuItem.Name = "modedownToolStripMenuItem";
            resources.ApplyResources(this.modedownToolStripMenuItem, "modedownToolStripMenuItem");
            this.modedownToolStripMenuItem.Click += new System.EventHandler(this.modedownToolStripMenuItem_Click);
            // 
            // modeupToolStripMenuItem
            // 
            this.modeupToolStripMenuItem.Name = "modeupToolStripMenuItem";
            resources.ApplyResources(this.modeupToolStripMenuItem, "modeupToolStripMenuItem");
            this.modeupToolStripMenuItem.Click += new System.EventHandler(this.modeupToolStripMenuItem_Click);
            // 
            // changeStationTypeToolStripMenuItem
            // 
            this.changeStationTypeToolStripMenuItem.Name = "changeStationTypeToolStripMenuItem";
            resources.ApplyResources(this.changeStationTypeToolStripMenuItem, "changeStationTypeToolStripMenuItem");
            this.changeStationTypeToolStripMenuItem.Click += new System.EventHandler(this.changeStationTypeToolStripMenuItem_Click);
            // 
            // cwKeyboardModeToolStripMenuItem
            // 
            this.cwKeyboardModeToolStripMenuItem.Name = "cwKeyboardModeToolStripMenuItem";
            resources.ApplyResources(this.cwKeyboardModeToolStripMenuItem, "cwKeyboardModeToolStripMenuItem");
            this.cwKeyboardModeToolStripMenuItem.Click += new System.EventHandler(this.cwKeyboardModeToolStripMenuItem_Click);
            // 
            // carrierToolStripMenuItem
            // 
            this.carrierToolStripMenuItem.Name = "carrierToolStripMenuItem";
            resources.ApplyResources(this.carrierToolStripMenuItem, "carrierToolStripMenuItem");
            this.carrierToolStripMenuItem.Click += new System.EventHandler(this.carrierToolStripMenuItem_Click);
            // 
            // passFrequencyForAnyBandToolStripMenuItem
            // 
            this.passFrequencyForAnyBandToolStripMenuItem.Name = "passFrequencyForAnyBandToolStripMenuItem";
            resources.ApplyResources(this.passFrequencyForAnyBandToolStripMenuItem, "passFrequencyForAnyBandToolStripMenuItem");
            this.passFrequencyForAnyBandToolStripMenuItem.Click += new System.EventHandler(this.passFrequencyForAnyBandToolStripMenuItem_Click);
            // 
            // receiveQTCToolStripMenuItem
            // 
            this.receiveQTCToolStripMenuItem.Name = "receiveQTCToolStripMenuItem";
            resources.ApplyResources(this.receiveQTCToolStripMenuItem, "receiveQTCToolStripMenuItem");
            this.receiveQTCToolStripMenuItem.Click += new System.EventHandler(this.receiveQTCToolStripMenuItem_Click);
            // 
            // sendQTCToolStripMenuItem
            // 
            this.sendQTCToolStripMenuItem.Name = "sendQTCToolStripMenuItem";
            resources.ApplyResources(this.sendQTCToolStripMenuItem, "sendQTCToolStripMenuItem");
            this.sendQTCToolStripMenuItem.Click += new System.EventHandler(this.sendQTCToolStripMenuItem_Click);
            // 
            // toolStripMenuItem30
            // 
            this.toolStripMenuItem30.Name = "toolStripMenuItem30";
            resources.ApplyResources(this.toolStripMenuItem30, "toolStripMenuItem30");
            // 
            // takeASkedToolStripMenuItem
            // 
            this.takeASkedToolStripMenuItem.Name = "takeASkedToolStripMenuItem";
            resources.ApplyResources(this.takeASkedToolStripMenuItem, "takeASkedToolStripMenuItem");
            this.takeASkedToolStripMenuItem.Click += new System.EventHandler(this.takeASkedToolStripMenuItem_Click);
            // 
            // passAStationToolStripMenuItem
            // 
            this.passAStationToolStripMenuItem.Name = "passAStationToolStripMenuItem";
            resources.ApplyResources(this.passAStationToolStripMenuItem, "passAStationToolStripMenuItem");
            this.passAStationToolStripMenuItem.Click += new System.EventHandler(this.passAStationToolStripMenuItem_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            resources.ApplyResources(this.toolStripMenuItem9, "toolStripMenuItem9");
            // 
            // turnAntennaToLoggedCallShortPathToolStripMenuItem
            // 
            this.turnAntennaToLoggedCallShortPathToolStripMenuItem.Name = "turnAntennaToLoggedCallShortPathToolStripMenuItem";
            resources.ApplyResources(this.turnAntennaToLoggedCallShortPathToolStripMenuItem, "turnAntennaToLoggedCallShortPathToolStripMenuItem");
            this.turnAntennaToLoggedCallShortPathToolStripMenuItem.Click += new System.EventHandler(this.turnAntennaToLoggedCallShortPathToolStripMenuItem_Click);
            // 
            // turnAntennaToLoggedCallLongPathToolStripMenuItem
            // 
            this.turnAntennaToLoggedCallLongPathToolStripMenuItem.Name = "turnAntennaToLoggedCallLongPathToolStripMenuItem";
            resources.ApplyResources(this.turnAntennaToLoggedCallLongPathToolStripMenuItem, "turnAntennaToLoggedCallLongPathToolStripMenuItem");
            this.turnAntennaToLoggedCallLongPathToolStripMenuItem.Click += new System.EventHandler(this.turnAntennaToLoggedCallLongPathToolStripMenuItem_Click);
            // 
			// stopAntennaToolStripMenuItem
            // 
            this.stopAntennaToolStripMenuItem.Name = "stopAntennaToolStripMenuItem";
            resources.ApplyResources(this.stopAntennaToolStripMenuItem, "stopAntennaToolStripMenuItem");
            this.stopAntennaToolStripMenuItem.Click += new System.EventHandler(this.stopAntennaToolStripMenuItem_Click);
            // 
            // toolStripMenuItem32
            // 
            this.toolStripMenuItem32.Name = "toolStripMenuItem32";
            resources.ApplyResources(this.toolStripMenuItem32, "toolStripMenuItem32");
            // 
            // dXClusterToolStripMenuItem
            // 
            this.dXClusterToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dxcConnectDefaultToolStripMenuItem,
            this.dxcConnectOtherToolStripMenuItem,
            this.dxcDisconnectToolStripMenuItem,
            this.dxcTalkToolStripMenuItem});
            this.dXClusterToolStripMenuItem.Name = "dXClusterToolStripMenuItem";
            resources.ApplyResources(this.dXClusterToolStripMenuItem, "dXClusterToolStripMenuItem");
            // 
            // dxcConnectDefaultToolStripMenuItem
            // 
            this.dxcConnectDefaultToolStripMenuItem.Name = "dxcConnectDefaultToolStripMenuItem";
            resources.ApplyResources(this.dxcConnectDefaultToolStripMenuItem, "dxcConnectDefaultToolStripMenuItem");
            this.dxcConnectDefaultToolStripMenuItem.Click += new System.EventHandler(this.dxcConnectToolStripMenuItem_Click);
            // 
            // dxcConnectOtherToolStripMenuItem
            // 
            this.dxcConnectOtherToolStripMenuItem.Name = "dxcConnectOtherToolStripMenuItem";
            resources.ApplyResources(this.dxcConnectOtherToolStripMenuItem, "dxcConnectOtherToolStripMenuItem");
            this.dxcConnectOtherToolStripMenuItem.Click += new System.EventHandler(this.dxcConnectOtherToolStripMenuItem_Click);
            // 
            // dxcDisconnectToolStripMenuItem
            // 
            this.dxcDisconnectToolStripMenuItem.Name = "dxcDisconnectToolStripMenuItem";
            resources.ApplyResources(this.dxcDisconnectToolStripMenuItem, "dxcDisconnectToolStripMenuItem");
            this.dxcDisconnectToolStripMenuItem.Click += new System.EventHandler(this.dxcDisconnectToolStripMenuItem_Click);
            // 
            // dxcTalkToolStripMenuItem
            // 
            this.dxcTalkToolStripMenuItem.Name = "dxcTalkToolStripMenuItem";
            resources.ApplyResources(this.dxcTalkToolStripMenuItem, "dxcTalkToolStripMenuItem");
            this.dxcTalkToolStripMenuItem.Click += new System.EventHandler(this.dxcTalkToolStripMenuItem_Click);
            // 
            // dxcSpotToolStripMenuItem
            // 
            resources.ApplyResources(this.dxcSpotToolStripMenuItem, "dxcSpotToolStripMenuItem");
            this.dxcSpotToolStripMenuItem.Name = "dxcSpotToolStripMenuItem";
            this.dxcSpotToolStripMenuItem.Click += new System.EventHandler(this.dxcSpotToolStripMenuItem_Click);
            // 
            // selfspotToolStripMenuItem
            // 
            resources.ApplyResources(this.selfspotToolStripMenuItem, "selfspotToolStripMenuItem");
            this.selfspotToolStripMenuItem.Name = "selfspotToolStripMenuItem";
            this.selfspotToolStripMenuItem.Click += new System.EventHandler(this.selfspotToolStripMenuItem_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            resources.ApplyResources(this.toolStripMenuItem10, "toolStripMenuItem10");
            // 
            // cWMessagesToolStripMenuItem
            // 
            this.cWMessagesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.msgF1ToolStripMenuItem,
            this.msgF2ToolStripMenuItem,
            this.msgF3ToolStripMenuItem,
            this.msgF4ToolStripMenuItem,
            this.msgF5ToolStripMenuItem,
            this.msgF6ToolStripMenuItem,
            this.msgF7ToolStripMenuItem,
            this.msgINSToolStripMenuItem,
            this.msgPLUSToolStripMenuItem,
            this.altMSG1ToolStripMenuItem,
            this.altMSG2ToolStripMenuItem,
            this.altMSG3ToolStripMenuItem,
            this.altMSG4ToolStripMenuItem,
            this.altMSG5ToolStripMenuItem,
            this.altMSG6ToolStripMenuItem,
            this.altMSG7ToolStripMenuItem,
            this.altMSG8ToolStripMenuItem,
            this.altMSG9ToolStripMenuItem,
            this.altMSG10ToolStripMenuItem,
            this.altMSG11ToolStripMenuItem,
            this.altMSG12ToolStripMenuItem});
            this.cWMessagesToolStripMenuItem.Name = "cWMessagesToolStripMenuItem";
            resources.ApplyResources(this.cWMessagesToolStripMenuItem, "cWMessagesToolStripMenuItem");
            // 
            // msgF1ToolStripMenuItem
            // 
            this.msgF1ToolStripMenuItem.Name = "msgF1ToolStripMenuItem";
            resources.ApplyResources(this.msgF1ToolStripMenuItem, "msgF1ToolStripMenuItem");
            this.msgF1ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // msgF2ToolStripMenuItem
            // 
            this.msgF2ToolStripMenuItem.Name = "msgF2ToolStripMenuItem";
            resources.ApplyResources(this.msgF2ToolStripMenuItem, "msgF2ToolStripMenuItem");
            this.msgF2ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // msgF3ToolStripMenuItem
            // 
            this.msgF3ToolStripMenuItem.Name = "msgF3ToolStripMenuItem";
            resources.ApplyResources(this.msgF3ToolStripMenuItem, "msgF3ToolStripMenuItem");
            this.msgF3ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // msgF4ToolStripMenuItem
            // 
            this.msgF4ToolStripMenuItem.Name = "msgF4ToolStripMenuItem";
            resources.ApplyResources(this.msgF4ToolStripMenuItem, "msgF4ToolStripMenuItem");
            this.msgF4ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // msgF5ToolStripMenuItem
            // 
            this.msgF5ToolStripMenuItem.Name = "msgF5ToolStripMenuItem";
            resources.ApplyResources(this.msgF5ToolStripMenuItem, "msgF5ToolStripMenuItem");
            this.msgF5ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // msgF6ToolStripMenuItem
            // 
            this.msgF6ToolStripMenuItem.Name = "msgF6ToolStripMenuItem";
            resources.ApplyResources(this.msgF6ToolStripMenuItem, "msgF6ToolStripMenuItem");
            this.msgF6ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // msgF7ToolStripMenuItem
            // 
            this.msgF7ToolStripMenuItem.Name = "msgF7ToolStripMenuItem";
            resources.ApplyResources(this.msgF7ToolStripMenuItem, "msgF7ToolStripMenuItem");
            this.msgF7ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // msgINSToolStripMenuItem
            // 
            this.msgINSToolStripMenuItem.Name = "msgINSToolStripMenuItem";
            resources.ApplyResources(this.msgINSToolStripMenuItem, "msgINSToolStripMenuItem");
            this.msgINSToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // msgPLUSToolStripMenuItem
            // 
            this.msgPLUSToolStripMenuItem.Name = "msgPLUSToolStripMenuItem";
            resources.ApplyResources(this.msgPLUSToolStripMenuItem, "msgPLUSToolStripMenuItem");
            this.msgPLUSToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // altMSG1ToolStripMenuItem
            // 
            this.altMSG1ToolStripMenuItem.Name = "altMSG1ToolStripMenuItem";
            resources.ApplyResources(this.altMSG1ToolStripMenuItem, "altMSG1ToolStripMenuItem");
            this.altMSG1ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // altMSG2ToolStripMenuItem
            // 
            this.altMSG2ToolStripMenuItem.Name = "altMSG2ToolStripMenuItem";
            resources.ApplyResources(this.altMSG2ToolStripMenuItem, "altMSG2ToolStripMenuItem");
            this.altMSG2ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // altMSG3ToolStripMenuItem
            // 
            this.altMSG3ToolStripMenuItem.Name = "altMSG3ToolStripMenuItem";
            resources.ApplyResources(this.altMSG3ToolStripMenuItem, "altMSG3ToolStripMenuItem");
            this.altMSG3ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // altMSG4ToolStripMenuItem
            // 
            this.altMSG4ToolStripMenuItem.Name = "altMSG4ToolStripMenuItem";
            resources.ApplyResources(this.altMSG4ToolStripMenuItem, "altMSG4ToolStripMenuItem");
            this.altMSG4ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // altMSG5ToolStripMenuItem
            // 
            this.altMSG5ToolStripMenuItem.Name = "altMSG5ToolStripMenuItem";
            resources.ApplyResources(this.altMSG5ToolStripMenuItem, "altMSG5ToolStripMenuItem");
            this.altMSG5ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // altMSG6ToolStripMenuItem
            // 
            this.altMSG6ToolStripMenuItem.Name = "altMSG6ToolStripMenuItem";
            resources.ApplyResources(this.altMSG6ToolStripMenuItem, "altMSG6ToolStripMenuItem");
            this.altMSG6ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // altMSG7ToolStripMenuItem
            // 
            this.altMSG7ToolStripMenuItem.Name = "altMSG7ToolStripMenuItem";
            resources.ApplyResources(this.altMSG7ToolStripMenuItem, "altMSG7ToolStripMenuItem");
            this.altMSG7ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // altMSG8ToolStripMenuItem
            // 
            this.altMSG8ToolStripMenuItem.Name = "altMSG8ToolStripMenuItem";
            resources.ApplyResources(this.altMSG8ToolStripMenuItem, "altMSG8ToolStripMenuItem");
            this.altMSG8ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // altMSG9ToolStripMenuItem
            // 
            this.altMSG9ToolStripMenuItem.Name = "altMSG9ToolStripMenuItem";
            resources.ApplyResources(this.altMSG9ToolStripMenuItem, "altMSG9ToolStripMenuItem");
            this.altMSG9ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // altMSG10ToolStripMenuItem
            // 
            this.altMSG10ToolStripMenuItem.Name = "altMSG10ToolStripMenuItem";
            resources.ApplyResources(this.altMSG10ToolStripMenuItem, "altMSG10ToolStripMenuItem");
            this.altMSG10ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // altMSG11ToolStripMenuItem
            // 
            this.altMSG11ToolStripMenuItem.Name = "altMSG11ToolStripMenuItem";
            resources.ApplyResources(this.altMSG11ToolStripMenuItem, "altMSG11ToolStripMenuItem");
            this.altMSG11ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // altMSG12ToolStripMenuItem
            // 
            this.altMSG12ToolStripMenuItem.Name = "altMSG12ToolStripMenuItem";
            resources.ApplyResources(this.altMSG12ToolStripMenuItem, "altMSG12ToolStripMenuItem");
            this.altMSG12ToolStripMenuItem.Click += new System.EventHandler(this.SendMessage);
            // 
            // toolStripMenuItem20
            // 
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            resources.ApplyResources(this.toolStripMenuItem20, "toolStripMenuItem20");
            // 
            // operatorLoginToolStripMenuItem
            // 
            this.operatorLoginToolStripMenuItem.Name = "operatorLoginToolStripMenuItem";
            resources.ApplyResources(this.operatorLoginToolStripMenuItem, "operatorLoginToolStripMenuItem");
            this.operatorLoginToolStripMenuItem.Click += new System.EventHandler(this.operatorLoginToolStripMenuItem_Click);
            // 
            // stationTypeToolStripMenuItem
            // 
            this.stationTypeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stationTypeR,
            this.stationTypeM,
            this.stationTypeR1,
            this.stationTypeR2,
            this.stationTypeS,
            this.treatR2AsRunInMultiSingleToolStripMenuItem});
            this.stationTypeToolStripMenuItem.Name = "stationTypeToolStripMenuItem";
            resources.ApplyResources(this.stationTypeToolStripMenuItem, "stationTypeToolStripMenuItem");
            // 
            // stationTypeR
            // 
            this.stationTypeR.Checked = true;
            this.stationTypeR.CheckState = System.Windows.Forms.CheckState.Checked;
            this.stationTypeR.Name = "stationTypeR";
            resources.ApplyResources(this.stationTypeR, "stationTypeR");
            this.stationTypeR.Click += new System.EventHandler(stationType_Click);
            // 
            // stationTypeM
            // 
            this.stationTypeM.Name = "stationTypeM";
            resources.ApplyResources(this.stationTypeM, "stationTypeM");
            this.stationTypeM.Click += new System.EventHandler(stationType_Click);
            // 
            // stationTypeR1
            // 
            resources.ApplyResources(this.stationTypeR1, "stationTypeR1");
            this.stationTypeR1.Name = "stationTypeR1";
            this.stationTypeR1.Click += new System.EventHandler(stationType_Click);
            // 
            // stationTypeR2
            // 
            resources.ApplyResources(this.stationTypeR2, "stationTypeR2");
            this.stationTypeR2.Name = "stationTypeR2";
            this.stationTypeR2.Click += new System.EventHandler(stationType_Click);
            // 
            // stationTypeS
            // 
            this.stationTypeS.Name = "stationTypeS";
            resources.ApplyResources(this.stationTypeS, "stationTypeS");
            this.stationTypeS.Click += new System.EventHandler(stationType_Click);
            // 
            // treatR2AsRunInMultiSingleToolStripMenuItem
            // 
            this.treatR2AsRunInMultiSingleToolStripMenuItem.Name = "treatR2AsRunInMultiSingleToolStripMenuItem";
            resources.ApplyResources(this.treatR2AsRunInMultiSingleToolStripMenuItem, "treatR2AsRunInMultiSingleToolStripMenuItem");
            this.treatR2AsRunInMultiSingleToolStripMenuItem.Click += new System.EventHandler(this.treatR2AsRunInMultiSingleToolStripMenuItem_Click);
            // 
			// remoteCommandsToolStripMenuItem
            // 
            this.remoteCommandsToolStripMenuItem.Name = "remoteCommandsToolStripMenuItem";
            resources.ApplyResources(this.remoteCommandsToolStripMenuItem, "remoteCommandsToolStripMenuItem");
            this.remoteCommandsToolStripMenuItem.Click += new System.EventHandler(this.remoteCommandsToolStripMenuItem_Click);
            // 
            // setDoubleQSOTimeDifferenceToolStripMenuItem
            // 
            this.setDoubleQSOTimeDifferenceToolStripMenuItem.Name = "setDoubleQSOTimeDifferenceToolStripMenuItem";
            resources.ApplyResources(this.setDoubleQSOTimeDifferenceToolStripMenuItem, "setDoubleQSOTimeDifferenceToolStripMenuItem");
            this.setDoubleQSOTimeDifferenceToolStripMenuItem.Click += new System.EventHandler(this.setDoubleQSOTimeDifferenceToolStripMenuItem_Click);
            // 
            // toolStripMenuItem21
            // 
            this.toolStripMenuItem21.Name = "toolStripMenuItem21";
            resources.ApplyResources(this.toolStripMenuItem21, "toolStripMenuItem21");
            // 
            // liveScoreToolStripMenuItem
            // 
            this.liveScoreToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.postAddressToolStripMenuItem,
            this.liveScoreBandCategory,
            this.toolStripSeparator16,
            this.liveScoreEnableAutoPosting,
            this.postNowToolStripMenuItem});
            this.liveScoreToolStripMenuItem.Name = "liveScoreToolStripMenuItem";
            resources.ApplyResources(this.liveScoreToolStripMenuItem, "liveScoreToolStripMenuItem");
            // 
            // postAddressToolStripMenuItem
            // 
            this.postAddressToolStripMenuItem.Name = "postAddressToolStripMenuItem";
            resources.ApplyResources(this.postAddressToolStripMenuItem, "postAddressToolStripMenuItem");
            this.postAddressToolStripMenuItem.Click += new System.EventHandler(postAddressToolStripMenuItem_Click);
            // 
            // liveScoreBandCategory
            // 
            this.liveScoreBandCategory.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.live_score_band_all});
            this.liveScoreBandCategory.Name = "liveScoreBandCategory";
            resources.ApplyResources(this.liveScoreBandCategory, "liveScoreBandCategory");
            // 
            // live_score_band_all
            // 
            this.live_score_band_all.Checked = true;
            this.live_score_band_all.CheckState = System.Windows.Forms.CheckState.Checked;
            this.live_score_band_all.Name = "live_score_band_all";
            resources.ApplyResources(this.live_score_band_all, "live_score_band_all");
            this.live_score_band_all.Click += new System.EventHandler(livescore_band_selection_change);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            resources.ApplyResources(this.toolStripSeparator16, "toolStripSeparator16");
            // 
            // liveScoreEnableAutoPosting
            // 
            this.liveScoreEnableAutoPosting.Name = "liveScoreEnableAutoPosting";
            resources.ApplyResources(this.liveScoreEnableAutoPosting, "liveScoreEnableAutoPosting");
            this.liveScoreEnableAutoPosting.Click += new System.EventHandler(liveScoreEnableAutoPosting_Click);
            // 
            // postNowToolStripMenuItem
            // 
            this.postNowToolStripMenuItem.Name = "postNowToolStripMenuItem";
            resources.ApplyResources(this.postNowToolStripMenuItem, "postNowToolStripMenuItem");
            this.postNowToolStripMenuItem.Click += new System.EventHandler(postNowToolStripMenuItem_Click);
            // 
            // antennaSelectionToolStripMenuItem
            // 
            this.antennaSelectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.antSelectorChangeRXToolStripMenuItem,
            this.antSelectorChangeTXToolStripMenuItem});
            this.antennaSelectionToolStripMenuItem.Name = "antennaSelectionToolStripMenuItem";
            resources.ApplyResources(this.antennaSelectionToolStripMenuItem, "antennaSelectionToolStripMenuItem");
            // 
            // antSelectorChangeRXToolStripMenuItem
			// 
            this.antSelectorChangeRXToolStripMenuItem.Name = "antSelectorChangeRXToolStripMenuItem";
            resources.ApplyResources(this.antSelectorChangeRXToolStripMenuItem, "antSelectorChangeRXToolStripMenuItem");
            this.antSelectorChangeRXToolStripMenuItem.Click += new System.EventHandler(this.antSelectorChangeRXToolStripMenuItem_Click);
            // 
            // antSelectorChangeTXToolStripMenuItem
            // 
            this.antSelectorChangeTXToolStripMenuItem.Name = "antSelectorChangeTXToolStripMenuItem";
            resources.ApplyResources(this.antSelectorChangeTXToolStripMenuItem, "antSelectorChangeTXToolStripMenuItem");
            this.antSelectorChangeTXToolStripMenuItem.Click += new System.EventHandler(this.antSelectorChangeTXToolStripMenuItem_Click);
            // 
            // increaseActiveSunspotsToolStripMenuItem
            // 
            this.increaseActiveSunspotsToolStripMenuItem.Name = "increaseActiveSunspotsToolStripMenuItem";
            resources.ApplyResources(this.increaseActiveSunspotsToolStripMenuItem, "increaseActiveSunspotsToolStripMenuItem");
            this.increaseActiveSunspotsToolStripMenuItem.Click += new System.EventHandler(this.increaseSunspotsToolStripMenuItem_Click);
            // 
            // decreaseKIndexToolStripMenuItem
            // 
            this.decreaseKIndexToolStripMenuItem.Name = "decreaseKIndexToolStripMenuItem";
            resources.ApplyResources(this.decreaseKIndexToolStripMenuItem, "decreaseKIndexToolStripMenuItem");
            this.decreaseKIndexToolStripMenuItem.Click += new System.EventHandler(this.decreaseKIndexToolStripMenuItem_Click);
            // 
            // toolStripMenuItem36
            // 
            this.toolStripMenuItem36.Name = "toolStripMenuItem36";
            resources.ApplyResources(this.toolStripMenuItem36, "toolStripMenuItem36");
            // 
            // setReadOnlyPasswordToolStripMenuItem
            // 
            this.setReadOnlyPasswordToolStripMenuItem.Name = "setReadOnlyPasswordToolStripMenuItem";
            resources.ApplyResources(this.setReadOnlyPasswordToolStripMenuItem, "setReadOnlyPasswordToolStripMenuItem");
            this.setReadOnlyPasswordToolStripMenuItem.Click += new System.EventHandler(this.setReadOnlyPasswordToolStripMenuItem_Click);
            // 
            // readOnlyModeToolStripMenuItem
            // 
            this.readOnlyModeToolStripMenuItem.Name = "readOnlyModeToolStripMenuItem";
            resources.ApplyResources(this.readOnlyModeToolStripMenuItem, "readOnlyModeToolStripMenuItem");
            this.readOnlyModeToolStripMenuItem.Click += new System.EventHandler(this.readOnlyModeToolStripMenuItem_Click);

            this.messagesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sendGABToolStripMenuItem,
            this.sendKSTMessageToolStripMenuItem});
            this.messagesToolStripMenuItem.Name = "messagesToolStripMenuItem";
            resources.ApplyResources(this.messagesToolStripMenuItem, "messagesToolStripMenuItem");
            // 
            // sendGABToolStripMenuItem
            // 
            this.sendGABToolStripMenuItem.Name = "sendGABToolStripMenuItem";
            resources.ApplyResources(this.sendGABToolStripMenuItem, "sendGABToolStripMenuItem");
            this.sendGABToolStripMenuItem.Click += new System.EventHandler(this.sendGABToolStripMenuItem_Click);
            // 
            // sendKSTMessageToolStripMenuItem
            // 
            this.sendKSTMessageToolStripMenuItem.Name = "sendKSTMessageToolStripMenuItem";
            resources.ApplyResources(this.sendKSTMessageToolStripMenuItem, "sendKSTMessageToolStripMenuItem");
            this.sendKSTMessageToolStripMenuItem.Click += new System.EventHandler(this.sendKSTMessageToolStripMenuItem_Click);

            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.repeatLoopToolStripMenuItem,
            this.intelligentQuickQSLToolStripMenuItem,
            this.redefineKeyboardKeysToolStripMenuItem,
            this.dataEntryToolStripMenuItem,
            this.messageEditorsToolStripMenuItem,
            this.scriptsManagerToolStripMenuItem,
            this.toolStripMenuItem29,
            this.loadATargetFileToolStripMenuItem,
            this.exportATargetFileToolStripMenuItem,
            this.toolStripMenuItem34,
            this.debugToolStripMenuItem,
            this.resetInterfacesToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
            // 
            // repeatLoopToolStripMenuItem
            // 
            this.repeatLoopToolStripMenuItem.Name = "repeatLoopToolStripMenuItem";
            resources.ApplyResources(this.repeatLoopToolStripMenuItem, "repeatLoopToolStripMenuItem");
            this.repeatLoopToolStripMenuItem.Click += new System.EventHandler(this.repeatLoopToolStripMenuItem_Click);
            // 
            // intelligentQuickQSLToolStripMenuItem
            // 
            this.intelligentQuickQSLToolStripMenuItem.Name = "intelligentQuickQSLToolStripMenuItem";
            resources.ApplyResources(this.intelligentQuickQSLToolStripMenuItem, "intelligentQuickQSLToolStripMenuItem");
            this.intelligentQuickQSLToolStripMenuItem.Click += new System.EventHandler(this.intelligentQuickQSLToolStripMenuItem_Click);
            // 
            // redefineKeyboardKeysToolStripMenuItem
            // 
            resources.ApplyResources(this.redefineKeyboardKeysToolStripMenuItem, "redefineKeyboardKeysToolStripMenuItem");
            this.redefineKeyboardKeysToolStripMenuItem.Name = "redefineKeyboardKeysToolStripMenuItem";
            this.redefineKeyboardKeysToolStripMenuItem.Click += new System.EventHandler(this.redefineKeyboardKeysToolStripMenuItem_Click);
            // 
            // dataEntryToolStripMenuItem
            // 
            this.dataEntryToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exchangeGuessingToolStripMenuItem,
            this.eSMModeToolStripMenuItem,
            this.ChangeFocusAfterInsertToolStripMenuItem,
            this.eSMModeCheckMinFieldLengthForRecinfoFieldsToolStripMenuItem,
            this.eSMModeNotOnPhoneToolStripMenuItem,
            this.enableRunSPSwitchingToolStripMenuItem,
            this.enableAutomaticRunSPSelectionToolStripMenuItem,
            this.initializeQSORemembersAndRecallsCallsignToolStripMenuItem,
            this.toolStripSeparator12,
            this.enableCWCutNumbersTranslation,
            this.useINSERTModeInRCVDFieldToolStripMenuItem,
            this.clearExchangeFieldWhenTypingToolStripMenuItem,
            this.separateRSTAndReceivedExchangeToolStripMenuItem,
            this.enableGrabCallFromDecoderWindowInDigiModeToolStripMenuItem,
            this.toolStripSeparator6,
            this.spacebarReserveSerialNumberToolStripMenuItem,
            this.insertF2ReservesSerialToolStripMenuItem,
            this.cancelSerialNumberReservationOnlyIfCallsignFieldIsEmptyToolStripMenuItem,
            this.toolStripSeparator7,
            this.f1KeyReturnsToRUNModeAlwaysToolStripMenuItem,
            this.f1KeyDoesNotOverrideMessageToolStripMenuItem,
            this.runF1MessageSelfspotsToolStripMenuItem,
            this.toolStripSeparator8,
            this.altF4KeyTogglesBetweenCQAndSavedFrequenciesToolStripMenuItem,
            this.clearCQFrequencyOnBandChangeToolStripMenuItem,
            this.toolStripSeparator11,
            this.logQSOImmediatelyWhenCRMacroFoundToolStripMenuItem,
            this.refreshMultiplierListOnFocusedRadioChangeToolStripMenuItem,
            this.disableShiftPlusMessageEditToolStripMenuItem,
            this.toolStripMenuItem44,
            this.enableGrabFocusToolStripMenuItem,
            this.configureGrabFocusToolStripMenuItem,
            this.toolStripSeparator2,
            this.enableMorseRunnerSimulationToolStripMenuItem,
            this.enableContestSuperSimulatorToolStripMenuItem});
            this.dataEntryToolStripMenuItem.Name = "dataEntryToolStripMenuItem";
            resources.ApplyResources(this.dataEntryToolStripMenuItem, "dataEntryToolStripMenuItem");
            // 
            // exchangeGuessingToolStripMenuItem
            // 
            this.exchangeGuessingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exchGuessSpaceBarToolStripMenuItem,
            this.exchGuessAutoToolStripMenuItem,
            this.exchGuessTimeoutToolStripMenuItem});
            this.exchangeGuessingToolStripMenuItem.Name = "exchangeGuessingToolStripMenuItem";
            resources.ApplyResources(this.exchangeGuessingToolStripMenuItem, "exchangeGuessingToolStripMenuItem");
            // 
            // exchGuessSpaceBarToolStripMenuItem
            // 
            this.exchGuessSpaceBarToolStripMenuItem.Name = "exchGuessSpaceBarToolStripMenuItem";
            resources.ApplyResources(this.exchGuessSpaceBarToolStripMenuItem, "exchGuessSpaceBarToolStripMenuItem");
            this.exchGuessSpaceBarToolStripMenuItem.Click += new System.EventHandler(this.exchGuessSpaceBarToolStripMenuItem_Click);
            // 
            // exchGuessAutoToolStripMenuItem
            // 
            this.exchGuessAutoToolStripMenuItem.Name = "exchGuessAutoToolStripMenuItem";
            resources.ApplyResources(this.exchGuessAutoToolStripMenuItem, "exchGuessAutoToolStripMenuItem");
            this.exchGuessAutoToolStripMenuItem.Click += new System.EventHandler(this.exchGuessAutoToolStripMenuItem_Click);
            // 
            // exchGuessTimeoutToolStripMenuItem
            // 
            this.exchGuessTimeoutToolStripMenuItem.Name = "exchGuessTimeoutToolStripMenuItem";
            resources.ApplyResources(this.exchGuessTimeoutToolStripMenuItem, "exchGuessTimeoutToolStripMenuItem");
            this.exchGuessTimeoutToolStripMenuItem.Click += new System.EventHandler(this.exchGuessTimeoutToolStripMenuItem_Click);
            // 
            // eSMModeToolStripMenuItem
            // 
            resources.ApplyResources(this.eSMModeToolStripMenuItem, "eSMModeToolStripMenuItem");
            this.eSMModeToolStripMenuItem.Name = "eSMModeToolStripMenuItem";
            this.eSMModeToolStripMenuItem.Click += new System.EventHandler(this.eSMModeToolStripMenuItem_Click);
            // 
            // ChangeFocusAfterInsertToolStripMenuItem
            // 
            resources.ApplyResources(this.ChangeFocusAfterInsertToolStripMenuItem, "ChangeFocusAfterInsertToolStripMenuItem");
            this.ChangeFocusAfterInsertToolStripMenuItem.Name = "ChangeFocusAfterInsertToolStripMenuItem";
            this.ChangeFocusAfterInsertToolStripMenuItem.Click += new System.EventHandler(this.ChangeFocusAfterInsertToolStripMenuItem_Click);
            // 
            // eSMModeCheckMinFieldLengthForRecinfoFieldsToolStripMenuItem
            // 
            resources.ApplyResources(this.eSMModeCheckMinFieldLengthForRecinfoFieldsToolStripMenuItem, "eSMModeCheckMinFieldLengthForRecinfoFieldsToolStripMenuItem");
            this.eSMModeCheckMinFieldLengthForRecinfoFieldsToolStripMenuItem.Name = "eSMModeCheckMinFieldLengthForRecinfoFieldsToolStripMenuItem";
            this.eSMModeCheckMinFieldLengthForRecinfoFieldsToolStripMenuItem.Click += new System.EventHandler(this.eSMModeCheckMinFieldLengthForRecinfoFieldsToolStripMenuItem_Click);
            // 
            // eSMModeNotOnPhoneToolStripMenuItem
            // 
            resources.ApplyResources(this.eSMModeNotOnPhoneToolStripMenuItem, "eSMModeNotOnPhoneToolStripMenuItem");
            this.eSMModeNotOnPhoneToolStripMenuItem.Name = "eSMModeNotOnPhoneToolStripMenuItem";
            this.eSMModeNotOnPhoneToolStripMenuItem.Click += new System.EventHandler(this.eSMModeNotOnPhoneToolStripMenuItem_Click);
            // 
            // enableRunSPSwitchingToolStripMenuItem
            // 
            this.enableRunSPSwitchingToolStripMenuItem.Name = "enableRunSPSwitchingToolStripMenuItem";
            resources.ApplyResources(this.enableRunSPSwitchingToolStripMenuItem, "enableRunSPSwitchingToolStripMenuItem");
            this.enableRunSPSwitchingToolStripMenuItem.Click += new System.EventHandler(this.enableRunSPSwitchingToolStripMenuItem_Click);
            // 
            // enableAutomaticRunSPSelectionToolStripMenuItem
            // 
            resources.ApplyResources(this.enableAutomaticRunSPSelectionToolStripMenuItem, "enableAutomaticRunSPSelectionToolStripMenuItem");
            this.enableAutomaticRunSPSelectionToolStripMenuItem.Name = "enableAutomaticRunSPSelectionToolStripMenuItem";
            this.enableAutomaticRunSPSelectionToolStripMenuItem.Click += new System.EventHandler(this.enableAutomaticRunSPSelectionToolStripMenuItem_Click);
            // 
            // initializeQSORemembersAndRecallsCallsignToolStripMenuItem
            // 
            this.initializeQSORemembersAndRecallsCallsignToolStripMenuItem.Name = "initializeQSORemembersAndRecallsCallsignToolStripMenuItem";
            resources.ApplyResources(this.initializeQSORemembersAndRecallsCallsignToolStripMenuItem, "initializeQSORemembersAndRecallsCallsignToolStripMenuItem");
            this.initializeQSORemembersAndRecallsCallsignToolStripMenuItem.Click += new System.EventHandler(this.initializeQSORemembersAndRecallsCallsignToolStripMenuItem_Click);
        }
    }
}
