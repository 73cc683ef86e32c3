/*
 * Builds part of the main window's menu tree, giving each item its name, its localized resources
 * from the FrmMain resource file, its Click handler and its child items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Text;
using System.IO.Ports;
using System.Windows.Forms;
using System.Xml.Serialization;
using Flee.PublicTypes;
using DXLog.net.Controls;
using DXLog.net.DX_Ceed;
using DXLog.net.Properties;
using DXLogCalculators;
using log4net;
using log4net.Core;
using Newtonsoft.Json;
using CWKeyerWrapper = DXLog.net.DX_Ceed.CWKeyerWrapper;
using System.Net.Http;
using System.Data.SqlClient;
using System.Security.Policy;

namespace DXLog.net
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Makes contextMenuStrip1 the drop-down of the Log menu item, and wires all five hamcap
        /// tab items to one shared Click handler.
        /// </summary>
        private void InitializeComponentPart4()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            resources.ApplyResources(this.QSOTimeInMinutesOnlyToolStripMenuItem, "QSOTimeInMinutesOnlyToolStripMenuItem");
            this.QSOTimeInMinutesOnlyToolStripMenuItem.Click += new System.EventHandler(this.QSOTimeInMinutesOnlyToolStripMenuItem_Click);
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // antennaDirectionToolStripMenuItem
            // 
            this.antennaDirectionToolStripMenuItem.Name = "antennaDirectionToolStripMenuItem";
            resources.ApplyResources(this.antennaDirectionToolStripMenuItem, "antennaDirectionToolStripMenuItem");
            this.antennaDirectionToolStripMenuItem.Click += new System.EventHandler(this.antennaDirectionToolStripMenuItem_Click);
            // 
            // callsignOnSpaceOrTabToolStripMenuItem
            // 
            this.callsignOnSpaceOrTabToolStripMenuItem.Name = "callsignOnSpaceOrTabToolStripMenuItem";
            resources.ApplyResources(this.callsignOnSpaceOrTabToolStripMenuItem, "callsignOnSpaceOrTabToolStripMenuItem");
            this.callsignOnSpaceOrTabToolStripMenuItem.Click += new System.EventHandler(this.callsignOnSpaceOrTabToolStripMenuItem_Click);
            // 
            // callsignWhenChangedToolStripMenuItem
            // 
            this.callsignWhenChangedToolStripMenuItem.Name = "callsignWhenChangedToolStripMenuItem";
            resources.ApplyResources(this.callsignWhenChangedToolStripMenuItem, "callsignWhenChangedToolStripMenuItem");
            this.callsignWhenChangedToolStripMenuItem.Click += new System.EventHandler(this.callsignWhenChangedToolStripMenuItem_Click);
            // 
            // receiveBroadcastsToolStripMenuItem
            // 
            this.receiveBroadcastsToolStripMenuItem.Name = "receiveBroadcastsToolStripMenuItem";
            resources.ApplyResources(this.receiveBroadcastsToolStripMenuItem, "receiveBroadcastsToolStripMenuItem");
            this.receiveBroadcastsToolStripMenuItem.Click += new System.EventHandler(this.receiveBroadcastsTooStripMenuItem_Click);
            // 
            // spotWSJTXDecodesToolStripMenuItem
            // 
            this.spotWSJTXDecodesToolStripMenuItem.Name = "spotWSJTXDecodesToolStripMenuItem";
            resources.ApplyResources(this.spotWSJTXDecodesToolStripMenuItem, "spotWSJTXDecodesToolStripMenuItem");
            this.spotWSJTXDecodesToolStripMenuItem.Click += new System.EventHandler(this.spotWSJTXDecodesToolStripMenuItem_Click);
            // 
            // toolStripMenuItem19
            // 
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            resources.ApplyResources(this.toolStripMenuItem19, "toolStripMenuItem19");
            // 
            // dXClusterToolStripMenuItem1
            // 
            this.dXClusterToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.spotProcessingPolicyToolStripMenuItem,
            this.editConnectionListToolStripMenuItem,
            this.resetConnectionListToolStripMenuItem,
            this.clusterReconnectAtStartToolStripMenuItem,
            this.toolStripSeparator15,
            this.defaultCommentToolStripMenuItem,
            this.addFirstExchangeFieldToSpotToolStripMenuItem,
            this.defaultOwnSpotCommentToolStripMenuItem,
            this.toolStripSeparator13,
            this.sendSpotsToSmartSDRToolStripMenuItem1,
            this.dontSendIneligibleSpotsToSmartSDRToolStripMenuItem,
            this.toolStripSeparator14,
            this.showDXCTalkMsgInGabToolStripMenuItem,
            this.getExchangefromCommentsToolStripMenuItem,
            this.dontCreateLocalSpotWhenLoggingInRunToolStripMenuItem});
            this.dXClusterToolStripMenuItem1.Name = "dXClusterToolStripMenuItem1";
            resources.ApplyResources(this.dXClusterToolStripMenuItem1, "dXClusterToolStripMenuItem1");
            // 
            // spotProcessingPolicyToolStripMenuItem
            // 
            this.spotProcessingPolicyToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dxcPolicyStandardToolStripMenuItem,
            this.dxcPolicyCurrentToolStripMenuItem,
            this.dxcPolicyCompleteToolStripMenuItem});
            this.spotProcessingPolicyToolStripMenuItem.Name = "spotProcessingPolicyToolStripMenuItem";
            resources.ApplyResources(this.spotProcessingPolicyToolStripMenuItem, "spotProcessingPolicyToolStripMenuItem");
            // 
            // dxcPolicyStandardToolStripMenuItem
            // 
            this.dxcPolicyStandardToolStripMenuItem.Name = "dxcPolicyStandardToolStripMenuItem";
            resources.ApplyResources(this.dxcPolicyStandardToolStripMenuItem, "dxcPolicyStandardToolStripMenuItem");
            this.dxcPolicyStandardToolStripMenuItem.Click += new System.EventHandler(this.dxcPolicyStandardToolStripMenuItem_Click);
            // 
            // dxcPolicyCurrentToolStripMenuItem
            // 
            this.dxcPolicyCurrentToolStripMenuItem.Name = "dxcPolicyCurrentToolStripMenuItem";
            resources.ApplyResources(this.dxcPolicyCurrentToolStripMenuItem, "dxcPolicyCurrentToolStripMenuItem");
            this.dxcPolicyCurrentToolStripMenuItem.Click += new System.EventHandler(this.dxcPolicyCompleteToolStripMenuItem_Click);
            // 
            // dxcPolicyCompleteToolStripMenuItem
            // 
            this.dxcPolicyCompleteToolStripMenuItem.Name = "dxcPolicyCompleteToolStripMenuItem";
            resources.ApplyResources(this.dxcPolicyCompleteToolStripMenuItem, "dxcPolicyCompleteToolStripMenuItem");
            this.dxcPolicyCompleteToolStripMenuItem.Click += new System.EventHandler(this.dxcPolicyNoneToolStripMenuItem_Click);
            // 
            // editConnectionListToolStripMenuItem
            // 
            this.editConnectionListToolStripMenuItem.Name = "editConnectionListToolStripMenuItem";
            resources.ApplyResources(this.editConnectionListToolStripMenuItem, "editConnectionListToolStripMenuItem");
            this.editConnectionListToolStripMenuItem.Click += new System.EventHandler(this.editConnectionListToolStripMenuItem_Click);
            // 
            // resetConnectionListToolStripMenuItem
            // 
            this.resetConnectionListToolStripMenuItem.Name = "resetConnectionListToolStripMenuItem";
            resources.ApplyResources(this.resetConnectionListToolStripMenuItem, "resetConnectionListToolStripMenuItem");
            this.resetConnectionListToolStripMenuItem.Click += new System.EventHandler(this.resetConnectionListToolStripMenuItem_Click);
            // 
            // clusterReconnectAtStartToolStripMenuItem
            // 
            this.clusterReconnectAtStartToolStripMenuItem.Name = "clusterReconnectAtStartToolStripMenuItem";
            resources.ApplyResources(this.clusterReconnectAtStartToolStripMenuItem, "clusterReconnectAtStartToolStripMenuItem");
            this.clusterReconnectAtStartToolStripMenuItem.Click += new System.EventHandler(this.clusterReconnectAtStartToolStripMenuItem_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            resources.ApplyResources(this.toolStripSeparator15, "toolStripSeparator15");
            // 
            // defaultCommentToolStripMenuItem
            // 
            this.defaultCommentToolStripMenuItem.Name = "defaultCommentToolStripMenuItem";
            resources.ApplyResources(this.defaultCommentToolStripMenuItem, "defaultCommentToolStripMenuItem");
            this.defaultCommentToolStripMenuItem.Click += new System.EventHandler(this.dxcDefaultCommentToolStripMenuItem_Click);
            // 
            // addFirstExchangeFieldToSpotToolStripMenuItem
            // 
            this.addFirstExchangeFieldToSpotToolStripMenuItem.Name = "addFirstExchangeFieldToSpotToolStripMenuItem";
            resources.ApplyResources(this.addFirstExchangeFieldToSpotToolStripMenuItem, "addFirstExchangeFieldToSpotToolStripMenuItem");
            this.addFirstExchangeFieldToSpotToolStripMenuItem.Click += new System.EventHandler(this.addFirstExchangeFieldToSpotToolStripMenuItem_Click);
            // 
            // defaultOwnSpotCommentToolStripMenuItem
            // 
            this.defaultOwnSpotCommentToolStripMenuItem.Name = "defaultOwnSpotCommentToolStripMenuItem";
            resources.ApplyResources(this.defaultOwnSpotCommentToolStripMenuItem, "defaultOwnSpotCommentToolStripMenuItem");
            this.defaultOwnSpotCommentToolStripMenuItem.Click += new System.EventHandler(this.defaultOwnSpotCommentToolStripMenuItem_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
            // 
            // sendSpotsToSmartSDRToolStripMenuItem1
            // 
            this.sendSpotsToSmartSDRToolStripMenuItem1.Name = "sendSpotsToSmartSDRToolStripMenuItem1";
            resources.ApplyResources(this.sendSpotsToSmartSDRToolStripMenuItem1, "sendSpotsToSmartSDRToolStripMenuItem1");
            this.sendSpotsToSmartSDRToolStripMenuItem1.Click += new System.EventHandler(this.sendSpotsToSmartSDRToolStripMenuItem_Click);
            // 
            // dontSendIneligibleSpotsToSmartSDRToolStripMenuItem
            // 
            this.dontSendIneligibleSpotsToSmartSDRToolStripMenuItem.Name = "dontSendIneligibleSpotsToSmartSDRToolStripMenuItem";
            resources.ApplyResources(this.dontSendIneligibleSpotsToSmartSDRToolStripMenuItem, "dontSendIneligibleSpotsToSmartSDRToolStripMenuItem");
            this.dontSendIneligibleSpotsToSmartSDRToolStripMenuItem.Click += new System.EventHandler(this.dontSendIneligibleSpotsToSmartSDRToolStripMenuItem_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            resources.ApplyResources(this.toolStripSeparator14, "toolStripSeparator14");
            // 
            // showDXCTalkMsgInGabToolStripMenuItem
            // 
            this.showDXCTalkMsgInGabToolStripMenuItem.Name = "showDXCTalkMsgInGabToolStripMenuItem";
            resources.ApplyResources(this.showDXCTalkMsgInGabToolStripMenuItem, "showDXCTalkMsgInGabToolStripMenuItem");
            this.showDXCTalkMsgInGabToolStripMenuItem.Click += new System.EventHandler(this.showTalkMessagesFromDXCInGABWindowToolStripMenuItem_Click);
            // 
            // getExchangefromCommentsToolStripMenuItem
            // 
            this.getExchangefromCommentsToolStripMenuItem.Name = "getExchangefromCommentsToolStripMenuItem";
            resources.ApplyResources(this.getExchangefromCommentsToolStripMenuItem, "getExchangefromCommentsToolStripMenuItem");
            this.getExchangefromCommentsToolStripMenuItem.Click += new System.EventHandler(this.getExchangefromCommentsToolStripMenuItem_Click);
            // 
            // dontCreateLocalSpotWhenLoggingInRunToolStripMenuItem
            // 
            this.dontCreateLocalSpotWhenLoggingInRunToolStripMenuItem.Name = "dontCreateLocalSpotWhenLoggingInRunToolStripMenuItem";
            resources.ApplyResources(this.dontCreateLocalSpotWhenLoggingInRunToolStripMenuItem, "dontCreateLocalSpotWhenLoggingInRunToolStripMenuItem");
            this.dontCreateLocalSpotWhenLoggingInRunToolStripMenuItem.Click += new System.EventHandler(this.dontCreateLocalSpotWhenLoggingInRunToolStripMenuItem_Click);
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            resources.ApplyResources(this.toolStripMenuItem15, "toolStripMenuItem15");
            // 
            // hamCAPToolStripMenuItem
            // 
            this.hamCAPToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hamcapInBackground,
            this.hamcapAlwaysOnTop,
            this.tabToolStripMenuItem});
            this.hamCAPToolStripMenuItem.Name = "hamCAPToolStripMenuItem";
            resources.ApplyResources(this.hamCAPToolStripMenuItem, "hamCAPToolStripMenuItem");
            // 
            // hamcapInBackground
            // 
            this.hamcapInBackground.Name = "hamcapInBackground";
            resources.ApplyResources(this.hamcapInBackground, "hamcapInBackground");
            this.hamcapInBackground.Click += new System.EventHandler(this.hamcapInBackground_Click);
            // 
            // hamcapAlwaysOnTop
            // 
            this.hamcapAlwaysOnTop.Name = "hamcapAlwaysOnTop";
            resources.ApplyResources(this.hamcapAlwaysOnTop, "hamcapAlwaysOnTop");
            this.hamcapAlwaysOnTop.Click += new System.EventHandler(this.hamcapAlwaysOnTop_Click);
            // 
            // tabToolStripMenuItem
            // 
            this.tabToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hamcapTabParameters,
            this.hamcapTabChart,
            this.hamcapTabMap,
            this.hamcapTabSettings,
            this.hamcapTabAntennas});
            this.tabToolStripMenuItem.Name = "tabToolStripMenuItem";
            resources.ApplyResources(this.tabToolStripMenuItem, "tabToolStripMenuItem");
            // 
            // hamcapTabParameters
            // 
            this.hamcapTabParameters.Name = "hamcapTabParameters";
            resources.ApplyResources(this.hamcapTabParameters, "hamcapTabParameters");
            this.hamcapTabParameters.Click += new System.EventHandler(this.hamcapTabPage_Click);
            // 
            // hamcapTabChart
            // 
            this.hamcapTabChart.Name = "hamcapTabChart";
            resources.ApplyResources(this.hamcapTabChart, "hamcapTabChart");
            this.hamcapTabChart.Click += new System.EventHandler(this.hamcapTabPage_Click);
            // 
            // hamcapTabMap
            // 
            this.hamcapTabMap.Name = "hamcapTabMap";
            resources.ApplyResources(this.hamcapTabMap, "hamcapTabMap");
            this.hamcapTabMap.Click += new System.EventHandler(this.hamcapTabPage_Click);
            // 
            // hamcapTabSettings
            // 
            this.hamcapTabSettings.Name = "hamcapTabSettings";
            resources.ApplyResources(this.hamcapTabSettings, "hamcapTabSettings");
            this.hamcapTabSettings.Click += new System.EventHandler(this.hamcapTabPage_Click);
            // 
            // hamcapTabAntennas
            // 
            this.hamcapTabAntennas.Name = "hamcapTabAntennas";
            resources.ApplyResources(this.hamcapTabAntennas, "hamcapTabAntennas");
            this.hamcapTabAntennas.Click += new System.EventHandler(this.hamcapTabPage_Click);
            // 
            // dataFilesToolStripMenuItem
            // 
            this.dataFilesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.countryFilesToolStripMenuItem,
            this.superCheckPartialsToolStripMenuItem,
            this.updateDatabaseToolStripMenuItem,
            this.extraInfoPluginsToolStripMenuItem,
            this.prefillDatabaseSettingsToolStripMenuItem});
            this.dataFilesToolStripMenuItem.Name = "dataFilesToolStripMenuItem";
            resources.ApplyResources(this.dataFilesToolStripMenuItem, "dataFilesToolStripMenuItem");
            // 
            // countryFilesToolStripMenuItem
            // 
            this.countryFilesToolStripMenuItem.Name = "countryFilesToolStripMenuItem";
            resources.ApplyResources(this.countryFilesToolStripMenuItem, "countryFilesToolStripMenuItem");
            this.countryFilesToolStripMenuItem.Click += new System.EventHandler(this.countryFilesToolStripMenuItem_Click);
            // 
            // superCheckPartialsToolStripMenuItem
            // 
            this.superCheckPartialsToolStripMenuItem.Name = "superCheckPartialsToolStripMenuItem";
            resources.ApplyResources(this.superCheckPartialsToolStripMenuItem, "superCheckPartialsToolStripMenuItem");
            this.superCheckPartialsToolStripMenuItem.Click += new System.EventHandler(this.updateSCPToolStripMenuItem_Click);
            // 
            // updateDatabaseToolStripMenuItem
            // 
            this.updateDatabaseToolStripMenuItem.Name = "updateDatabaseToolStripMenuItem";
            resources.ApplyResources(this.updateDatabaseToolStripMenuItem, "updateDatabaseToolStripMenuItem");
            this.updateDatabaseToolStripMenuItem.Click += new System.EventHandler(this.updateDatabaseToolStripMenuItem_Click);
            // 
            // extraInfoPluginsToolStripMenuItem
            // 
            this.extraInfoPluginsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hamQTHToolStripMenuItem,
            this.QRZToolStripMenuItem});
            this.extraInfoPluginsToolStripMenuItem.Name = "extraInfoPluginsToolStripMenuItem";
            resources.ApplyResources(this.extraInfoPluginsToolStripMenuItem, "extraInfoPluginsToolStripMenuItem");
            // 
            // hamQTHToolStripMenuItem
            // 
            this.hamQTHToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hamQTHEnableToolStripMenuItem,
            this.hamQTHConfigurationToolStripMenuItem});
            this.hamQTHToolStripMenuItem.Name = "hamQTHToolStripMenuItem";
            resources.ApplyResources(this.hamQTHToolStripMenuItem, "hamQTHToolStripMenuItem");
            // 
            // hamQTHEnableToolStripMenuItem
            // 
            this.hamQTHEnableToolStripMenuItem.Name = "hamQTHEnableToolStripMenuItem";
            resources.ApplyResources(this.hamQTHEnableToolStripMenuItem, "hamQTHEnableToolStripMenuItem");
            this.hamQTHEnableToolStripMenuItem.Click += new System.EventHandler(this.hamQTHEnableToolStripMenuItem_Click);
            // 
            // hamQTHConfigurationToolStripMenuItem
            // 
            this.hamQTHConfigurationToolStripMenuItem.Name = "hamQTHConfigurationToolStripMenuItem";
            resources.ApplyResources(this.hamQTHConfigurationToolStripMenuItem, "hamQTHConfigurationToolStripMenuItem");
            this.hamQTHConfigurationToolStripMenuItem.Click += new System.EventHandler(this.hamQTHConfigurationToolStripMenuItem_Click);
            // 
            // QRZToolStripMenuItem
            // 
            this.QRZToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.QRZEnableToolStripMenuItem,
            this.QRZConfigurationToolStripMenuItem});
            this.QRZToolStripMenuItem.Name = "QRZToolStripMenuItem";
            resources.ApplyResources(this.QRZToolStripMenuItem, "QRZToolStripMenuItem");
            // 
            // QRZEnableToolStripMenuItem
            // 
            this.QRZEnableToolStripMenuItem.Name = "QRZEnableToolStripMenuItem";
            resources.ApplyResources(this.QRZEnableToolStripMenuItem, "QRZEnableToolStripMenuItem");
            this.QRZEnableToolStripMenuItem.Click += new System.EventHandler(this.QRZEnableToolStripMenuItem_Click);
            // 
            // QRZConfigurationToolStripMenuItem
            // 
            this.QRZConfigurationToolStripMenuItem.Name = "QRZConfigurationToolStripMenuItem";
            resources.ApplyResources(this.QRZConfigurationToolStripMenuItem, "QRZConfigurationToolStripMenuItem");
            this.QRZConfigurationToolStripMenuItem.Click += new System.EventHandler(this.QRZConfigurationToolStripMenuItem_Click);
            // 
            // prefillDatabaseSettingsToolStripMenuItem
            // 
            this.prefillDatabaseSettingsToolStripMenuItem.Name = "prefillDatabaseSettingsToolStripMenuItem";
            resources.ApplyResources(this.prefillDatabaseSettingsToolStripMenuItem, "prefillDatabaseSettingsToolStripMenuItem");
            this.prefillDatabaseSettingsToolStripMenuItem.Click += new System.EventHandler(this.prefillDatabaseSettingsToolStripMenuItem_Click);
            // 
            // statisticsFilesToolStripMenuItem
            // 
            this.statisticsFilesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dXCCToolStripMenuItem});
            this.statisticsFilesToolStripMenuItem.Name = "statisticsFilesToolStripMenuItem";
            resources.ApplyResources(this.statisticsFilesToolStripMenuItem, "statisticsFilesToolStripMenuItem");
            // 
            // dXCCToolStripMenuItem
            // 
            this.dXCCToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createMultiplierStatisticsToolStripMenuItem,
            this.saveMultiplierStatisticsInFileToolStripMenuItem,
            this.importExpectedMultFromLogFileToolStripMenuItem,
            this.clearExpectedMultListToolStripMenuItem});
            this.dXCCToolStripMenuItem.Name = "dXCCToolStripMenuItem";
            resources.ApplyResources(this.dXCCToolStripMenuItem, "dXCCToolStripMenuItem");
            // 
            // createMultiplierStatisticsToolStripMenuItem
            // 
            this.createMultiplierStatisticsToolStripMenuItem.Name = "createMultiplierStatisticsToolStripMenuItem";
            resources.ApplyResources(this.createMultiplierStatisticsToolStripMenuItem, "createMultiplierStatisticsToolStripMenuItem");
            this.createMultiplierStatisticsToolStripMenuItem.Click += new System.EventHandler(this.createMultiplierStatisticsToolStripMenuItem_Click);
            // 
            // saveMultiplierStatisticsInFileToolStripMenuItem
            // 
            this.saveMultiplierStatisticsInFileToolStripMenuItem.Name = "saveMultiplierStatisticsInFileToolStripMenuItem";
            resources.ApplyResources(this.saveMultiplierStatisticsInFileToolStripMenuItem, "saveMultiplierStatisticsInFileToolStripMenuItem");
            this.saveMultiplierStatisticsInFileToolStripMenuItem.Click += new System.EventHandler(this.saveMultiplierStatisticsInFileToolStripMenuItem_Click);
            // 
            // importExpectedMultFromLogFileToolStripMenuItem
            // 
            this.importExpectedMultFromLogFileToolStripMenuItem.Name = "importExpectedMultFromLogFileToolStripMenuItem";
            resources.ApplyResources(this.importExpectedMultFromLogFileToolStripMenuItem, "importExpectedMultFromLogFileToolStripMenuItem");
            this.importExpectedMultFromLogFileToolStripMenuItem.Click += new System.EventHandler(this.importExpectedMultFromLogFileToolStripMenuItem_Click);
            // 
            // clearExpectedMultListToolStripMenuItem
            // 
            this.clearExpectedMultListToolStripMenuItem.Name = "clearExpectedMultListToolStripMenuItem";
            resources.ApplyResources(this.clearExpectedMultListToolStripMenuItem, "clearExpectedMultListToolStripMenuItem");
            this.clearExpectedMultListToolStripMenuItem.Click += new System.EventHandler(this.clearExpectedMultListToolStripMenuItem_Click);
            // 
            // toolStripMenuItem17
            // 
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            resources.ApplyResources(this.toolStripMenuItem17, "toolStripMenuItem17");
            // 
            // logToolStripMenuItem
            // 
            this.logToolStripMenuItem.DropDown = this.contextMenuStrip1;
            this.logToolStripMenuItem.Name = "logToolStripMenuItem";
            resources.ApplyResources(this.logToolStripMenuItem, "logToolStripMenuItem");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fontsToolStripMenuItem,
            this.headersToolStripMenuItem,
            this.showQSOsAllBandsToolStripMenuItem,
            this.hideClusterMultiplierWarnings,
            this.hideBeingSpottedOtherBandAlertsToolStripMenuItem,
            this.hideNetworkAbortWarning,
            this.toolStripSeparator3,
            this.loghideQSONumbersToolStripMenuItem,
            this.qSONumberDigitsToolStripMenuItem,
            this.showModeInQSOLinesToolStripMenuItem,
            this.showDateInQSOLinesToolStripMenuItem,
            this.showFrequencyInQSOLinesToolStripMenuItem,
            this.showOperatorNameInQSOLinesToolStripMenuItem,
            this.logColorsToolStripMenuItem,
            this.positionToolStripMenuItem,
            this.sO2RVViewTypeToolStripMenuItem,
            this.toolStripMenuItem28,
            this.stayInFieldWhileMovingToolStripMenuItem,
            this.restrictUpArrowMovementToolStripMenuItem,
            this.inSO2RVUseDifferentBackgroundColorToolStripMenuItem,
            this.showPrevCurrentMessagesToolStripMenuItem,
            this.showRXColorStatus,
            this.showBorderOnTXToolStripMenuItem,
            this.showRXWaitBorderToolStripMenuItem,
            this.showCursorInEntryLineWithoutFocusToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // fontsToolStripMenuItem
            // 
            this.fontsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.logFontSmallToolStripMenuItem,
            this.logFontMediumToolStripMenuItem,
            this.logFontLargeToolStripMenuItem,
            this.logFontExtraLargeToolStripMenuItem,
            this.logFontExtraExtraLargeToolStripMenuItem});
            this.fontsToolStripMenuItem.Name = "fontsToolStripMenuItem";
            resources.ApplyResources(this.fontsToolStripMenuItem, "fontsToolStripMenuItem");
            // 
            // logFontSmallToolStripMenuItem
            // 
            this.logFontSmallToolStripMenuItem.Name = "logFontSmallToolStripMenuItem";
            resources.ApplyResources(this.logFontSmallToolStripMenuItem, "logFontSmallToolStripMenuItem");
            this.logFontSmallToolStripMenuItem.Click += new System.EventHandler(this.logFontSmallToolStripMenuItem_Click);
            // 
            // logFontMediumToolStripMenuItem
            // 
            this.logFontMediumToolStripMenuItem.Name = "logFontMediumToolStripMenuItem";
            resources.ApplyResources(this.logFontMediumToolStripMenuItem, "logFontMediumToolStripMenuItem");
            this.logFontMediumToolStripMenuItem.Click += new System.EventHandler(this.logFontMediumToolStripMenuItem_Click);
            // 
            // logFontLargeToolStripMenuItem
            // 
            this.logFontLargeToolStripMenuItem.Name = "logFontLargeToolStripMenuItem";
            resources.ApplyResources(this.logFontLargeToolStripMenuItem, "logFontLargeToolStripMenuItem");
            this.logFontLargeToolStripMenuItem.Click += new System.EventHandler(this.logFontLargeToolStripMenuItem_Click);
            // 
            // logFontExtraLargeToolStripMenuItem
            // 
            this.logFontExtraLargeToolStripMenuItem.Name = "logFontExtraLargeToolStripMenuItem";
            resources.ApplyResources(this.logFontExtraLargeToolStripMenuItem, "logFontExtraLargeToolStripMenuItem");
            this.logFontExtraLargeToolStripMenuItem.Click += new System.EventHandler(this.logFontExtraLargeToolStripMenuItem_Click);
            // 
            // logFontExtraExtraLargeToolStripMenuItem
            // 
            this.logFontExtraExtraLargeToolStripMenuItem.Name = "logFontExtraExtraLargeToolStripMenuItem";
            resources.ApplyResources(this.logFontExtraExtraLargeToolStripMenuItem, "logFontExtraExtraLargeToolStripMenuItem");
            this.logFontExtraExtraLargeToolStripMenuItem.Click += new System.EventHandler(this.logFontExtraExtraLargeToolStripMenuItem_Click);
            // 
            // headersToolStripMenuItem
            // 
            this.headersToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.logheadersshowToolStripMenuItem,
            this.logheadersshowEntryHeadersToolStripMenuItem});
            this.headersToolStripMenuItem.Name = "headersToolStripMenuItem";
            resources.ApplyResources(this.headersToolStripMenuItem, "headersToolStripMenuItem");
            // 
            // logheadersshowToolStripMenuItem
            // 
            this.logheadersshowToolStripMenuItem.Name = "logheadersshowToolStripMenuItem";
            resources.ApplyResources(this.logheadersshowToolStripMenuItem, "logheadersshowToolStripMenuItem");
            this.logheadersshowToolStripMenuItem.Click += new System.EventHandler(this.logheadersshowToolStripMenuItem_Click);
            // 
            // logheadersshowEntryHeadersToolStripMenuItem
            // 
            this.logheadersshowEntryHeadersToolStripMenuItem.Name = "logheadersshowEntryHeadersToolStripMenuItem";
            resources.ApplyResources(this.logheadersshowEntryHeadersToolStripMenuItem, "logheadersshowEntryHeadersToolStripMenuItem");
            this.logheadersshowEntryHeadersToolStripMenuItem.Click += new System.EventHandler(this.logheadersshowEntryHeadersToolStripMenuItem_Click);
            // 
            // hideClusterMultiplierWarnings
            // 
            this.hideClusterMultiplierWarnings.Name = "hideClusterMultiplierWarnings";
            resources.ApplyResources(this.hideClusterMultiplierWarnings, "hideClusterMultiplierWarnings");
            this.hideClusterMultiplierWarnings.Click += new System.EventHandler(this.hideClusterMultiplierWarnings_Click);
            // 
            // hideBeingSpottedOtherBandAlertsToolStripMenuItem
            // 
            this.hideBeingSpottedOtherBandAlertsToolStripMenuItem.Name = "hideBeingSpottedOtherBandAlertsToolStripMenuItem";
            resources.ApplyResources(this.hideBeingSpottedOtherBandAlertsToolStripMenuItem, "hideBeingSpottedOtherBandAlertsToolStripMenuItem");
            this.hideBeingSpottedOtherBandAlertsToolStripMenuItem.Click += new System.EventHandler(this.hideBeingSpottedOtherBandAlerts_Click);
            // 
            // hideNetworkAbortWarning
            // 
            this.hideNetworkAbortWarning.Name = "hideNetworkAbortWarning";
            resources.ApplyResources(this.hideNetworkAbortWarning, "hideNetworkAbortWarning");
            this.hideNetworkAbortWarning.Click += new System.EventHandler(this.hideNetworkAbortWarning_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // loghideQSONumbersToolStripMenuItem
            // 
            this.loghideQSONumbersToolStripMenuItem.Name = "loghideQSONumbersToolStripMenuItem";
            resources.ApplyResources(this.loghideQSONumbersToolStripMenuItem, "loghideQSONumbersToolStripMenuItem");
            this.loghideQSONumbersToolStripMenuItem.Click += new System.EventHandler(this.loghideQSONumbersToolStripMenuItem_Click);
            // 
            // qSONumberDigitsToolStripMenuItem
            // 
            this.qSONumberDigitsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.qSONumberDigits4ToolStripMenuItem,
            this.qSONumberDigits5ToolStripMenuItem,
            this.qSONumberDigits6ToolStripMenuItem});
            this.qSONumberDigitsToolStripMenuItem.Name = "qSONumberDigitsToolStripMenuItem";
            resources.ApplyResources(this.qSONumberDigitsToolStripMenuItem, "qSONumberDigitsToolStripMenuItem");
            // 
            // qSONumberDigits4ToolStripMenuItem
            // 
            this.qSONumberDigits4ToolStripMenuItem.Name = "qSONumberDigits4ToolStripMenuItem";
            resources.ApplyResources(this.qSONumberDigits4ToolStripMenuItem, "qSONumberDigits4ToolStripMenuItem");
            this.qSONumberDigits4ToolStripMenuItem.Click += new System.EventHandler(this.qSONumberDigits4ToolStripMenuItem_Click);
            // 
            // qSONumberDigits5ToolStripMenuItem
            // 
            this.qSONumberDigits5ToolStripMenuItem.Name = "qSONumberDigits5ToolStripMenuItem";
            resources.ApplyResources(this.qSONumberDigits5ToolStripMenuItem, "qSONumberDigits5ToolStripMenuItem");
            this.qSONumberDigits5ToolStripMenuItem.Click += new System.EventHandler(this.qSONumberDigits5ToolStripMenuItem_Click);
            // 
            // qSONumberDigits6ToolStripMenuItem
            // 
            this.qSONumberDigits6ToolStripMenuItem.Name = "qSONumberDigits6ToolStripMenuItem";
            resources.ApplyResources(this.qSONumberDigits6ToolStripMenuItem, "qSONumberDigits6ToolStripMenuItem");
            this.qSONumberDigits6ToolStripMenuItem.Click += new System.EventHandler(this.qSONumberDigits6ToolStripMenuItem_Click);
            // 
            // showModeInQSOLinesToolStripMenuItem
            // 
            this.showModeInQSOLinesToolStripMenuItem.Name = "showModeInQSOLinesToolStripMenuItem";
            resources.ApplyResources(this.showModeInQSOLinesToolStripMenuItem, "showModeInQSOLinesToolStripMenuItem");
            this.showModeInQSOLinesToolStripMenuItem.Click += new System.EventHandler(this.showModeInQSOLinesToolStripMenuItem_Click);
            // 
            // showDateInQSOLinesToolStripMenuItem
            // 
            this.showDateInQSOLinesToolStripMenuItem.Name = "showDateInQSOLinesToolStripMenuItem";
            resources.ApplyResources(this.showDateInQSOLinesToolStripMenuItem, "showDateInQSOLinesToolStripMenuItem");
            this.showDateInQSOLinesToolStripMenuItem.Click += new System.EventHandler(this.showDateInQSOLinesToolStripMenuItem_Click);
            // 
            // showFrequencyInQSOLinesToolStripMenuItem
            // 
            this.showFrequencyInQSOLinesToolStripMenuItem.Name = "showFrequencyInQSOLinesToolStripMenuItem";
            resources.ApplyResources(this.showFrequencyInQSOLinesToolStripMenuItem, "showFrequencyInQSOLinesToolStripMenuItem");
            this.showFrequencyInQSOLinesToolStripMenuItem.Click += new System.EventHandler(this.showFrequencyInQSOLinesToolStripMenuItem_Click);
            // 
            // showOperatorNameInQSOLinesToolStripMenuItem
            // 
            this.showOperatorNameInQSOLinesToolStripMenuItem.Name = "showOperatorNameInQSOLinesToolStripMenuItem";
            resources.ApplyResources(this.showOperatorNameInQSOLinesToolStripMenuItem, "showOperatorNameInQSOLinesToolStripMenuItem");
            this.showOperatorNameInQSOLinesToolStripMenuItem.Click += new System.EventHandler(this.showOperatorNameInQSOLinesToolStripMenuItem_Click);
            // 
            // logColorsToolStripMenuItem
            // 
            this.logColorsToolStripMenuItem.Name = "logColorsToolStripMenuItem";
            resources.ApplyResources(this.logColorsToolStripMenuItem, "logColorsToolStripMenuItem");
            this.logColorsToolStripMenuItem.Click += new System.EventHandler(this.logColorsToolStripMenuItem_Click);
            // 
            // positionToolStripMenuItem
            // 
            this.positionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.horizontalToolStripMenuItem,
            this.verticalToolStripMenuItem,
            this.sideBySideToolStripMenuItem});
            this.positionToolStripMenuItem.Name = "positionToolStripMenuItem";
            resources.ApplyResources(this.positionToolStripMenuItem, "positionToolStripMenuItem");
            // 
            // horizontalToolStripMenuItem
            // 
            this.horizontalToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.horizontalLeftToolStripMenuItem,
            this.horizontalCenterToolStripMenuItem,
            this.horizontalRightToolStripMenuItem});
            this.horizontalToolStripMenuItem.Name = "horizontalToolStripMenuItem";
            resources.ApplyResources(this.horizontalToolStripMenuItem, "horizontalToolStripMenuItem");
            // 
            // horizontalLeftToolStripMenuItem
            // 
            this.horizontalLeftToolStripMenuItem.Name = "horizontalLeftToolStripMenuItem";
            resources.ApplyResources(this.horizontalLeftToolStripMenuItem, "horizontalLeftToolStripMenuItem");
            this.horizontalLeftToolStripMenuItem.Click += new System.EventHandler(this.horizontalLeftToolStripMenuItem_Click);
            // 
            // horizontalCenterToolStripMenuItem
            // 
            this.horizontalCenterToolStripMenuItem.Name = "horizontalCenterToolStripMenuItem";
            resources.ApplyResources(this.horizontalCenterToolStripMenuItem, "horizontalCenterToolStripMenuItem");
            this.horizontalCenterToolStripMenuItem.Click += new System.EventHandler(this.horizontalCenterToolStripMenuItem_Click);
            // 
            // horizontalRightToolStripMenuItem
            // 
            this.horizontalRightToolStripMenuItem.Name = "horizontalRightToolStripMenuItem";
            resources.ApplyResources(this.horizontalRightToolStripMenuItem, "horizontalRightToolStripMenuItem");
            this.horizontalRightToolStripMenuItem.Click += new System.EventHandler(this.horizontalRightToolStripMenuItem_Click);
            // 
            // verticalToolStripMenuItem
            // 
            this.verticalToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.verticalTopToolStripMenuItem,
            this.verticalCenterToolStripMenuItem,
            this.verticalBottomToolStripMenuItem});
            this.verticalToolStripMenuItem.Name = "verticalToolStripMenuItem";
            resources.ApplyResources(this.verticalToolStripMenuItem, "verticalToolStripMenuItem");
            // 
            // verticalTopToolStripMenuItem
            // 
            this.verticalTopToolStripMenuItem.Name = "verticalTopToolStripMenuItem";
            resources.ApplyResources(this.verticalTopToolStripMenuItem, "verticalTopToolStripMenuItem");
            this.verticalTopToolStripMenuItem.Click += new System.EventHandler(this.verticalTopToolStripMenuItem_Click);
            // 
            // verticalCenterToolStripMenuItem
            // 
            this.verticalCenterToolStripMenuItem.Name = "verticalCenterToolStripMenuItem";
            resources.ApplyResources(this.verticalCenterToolStripMenuItem, "verticalCenterToolStripMenuItem");
            this.verticalCenterToolStripMenuItem.Click += new System.EventHandler(this.verticalCenterToolStripMenuItem_Click);
            // 
            // verticalBottomToolStripMenuItem
            // 
            this.verticalBottomToolStripMenuItem.Name = "verticalBottomToolStripMenuItem";
            resources.ApplyResources(this.verticalBottomToolStripMenuItem, "verticalBottomToolStripMenuItem");
            this.verticalBottomToolStripMenuItem.Click += new System.EventHandler(this.verticalBottomToolStripMenuItem_Click);
            // 
            // sideBySideToolStripMenuItem
            // 
            this.sideBySideToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sideLeftToolStripMenuItem,
            this.sideCenterToolStripMenuItem,
            this.sideRightToolStripMenuItem});
            this.sideBySideToolStripMenuItem.Name = "sideBySideToolStripMenuItem";
            resources.ApplyResources(this.sideBySideToolStripMenuItem, "sideBySideToolStripMenuItem");
            // 
            // sideLeftToolStripMenuItem
            // 
            this.sideLeftToolStripMenuItem.Name = "sideLeftToolStripMenuItem";
            resources.ApplyResources(this.sideLeftToolStripMenuItem, "sideLeftToolStripMenuItem");
            this.sideLeftToolStripMenuItem.Click += new System.EventHandler(this.sideLeftToolStripMenuItem_Click);
            // 
            // sideCenterToolStripMenuItem
            // 
            this.sideCenterToolStripMenuItem.Name = "sideCenterToolStripMenuItem";
            resources.ApplyResources(this.sideCenterToolStripMenuItem, "sideCenterToolStripMenuItem");
            this.sideCenterToolStripMenuItem.Click += new System.EventHandler(this.sideCenterToolStripMenuItem_Click);
            // 
            // sideRightToolStripMenuItem
            // 
            this.sideRightToolStripMenuItem.Name = "sideRightToolStripMenuItem";
            resources.ApplyResources(this.sideRightToolStripMenuItem, "sideRightToolStripMenuItem");
            this.sideRightToolStripMenuItem.Click += new System.EventHandler(this.sideRightToolStripMenuItem_Click);
            // 
            // sO2RVViewTypeToolStripMenuItem
            // 
            this.sO2RVViewTypeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.logViewClassic,
            this.logViewSideBySide,
            this.logViewSeparateWindow});
            this.sO2RVViewTypeToolStripMenuItem.Name = "sO2RVViewTypeToolStripMenuItem";
            resources.ApplyResources(this.sO2RVViewTypeToolStripMenuItem, "sO2RVViewTypeToolStripMenuItem");
            // 
            // logViewClassic
            // 
            this.logViewClassic.Name = "logViewClassic";
            resources.ApplyResources(this.logViewClassic, "logViewClassic");
            this.logViewClassic.Click += new System.EventHandler(this.logViewClassic_Click);
            // 
            // logViewSideBySide
            // 
            this.logViewSideBySide.Name = "logViewSideBySide";
            resources.ApplyResources(this.logViewSideBySide, "logViewSideBySide");
            this.logViewSideBySide.Click += new System.EventHandler(this.logViewSideBySide_Click);
            // 
            // logViewSeparateWindow
            // 
            this.logViewSeparateWindow.Name = "logViewSeparateWindow";
            resources.ApplyResources(this.logViewSeparateWindow, "logViewSeparateWindow");
            this.logViewSeparateWindow.Click += new System.EventHandler(this.logViewSeparateWindow_Click);
            // 
            // toolStripMenuItem28
            // 
            this.toolStripMenuItem28.Name = "toolStripMenuItem28";
            resources.ApplyResources(this.toolStripMenuItem28, "toolStripMenuItem28");
            // 
            // stayInFieldWhileMovingToolStripMenuItem
            // 
            this.stayInFieldWhileMovingToolStripMenuItem.Name = "stayInFieldWhileMovingToolStripMenuItem";
            resources.ApplyResources(this.stayInFieldWhileMovingToolStripMenuItem, "stayInFieldWhileMovingToolStripMenuItem");
            this.stayInFieldWhileMovingToolStripMenuItem.Click += new System.EventHandler(this.stayInFieldWhileMovingToolStripMenuItem_Click);
            // 
            // restrictUpArrowMovementToolStripMenuItem
            // 
            this.restrictUpArrowMovementToolStripMenuItem.Name = "restrictUpArrowMovementToolStripMenuItem";
            resources.ApplyResources(this.restrictUpArrowMovementToolStripMenuItem, "restrictUpArrowMovementToolStripMenuItem");
            this.restrictUpArrowMovementToolStripMenuItem.Click += new System.EventHandler(this.restrictUpArrowMovementToolStripMenuItem_Click);
            // 
            // inSO2RVUseDifferentBackgroundColorToolStripMenuItem
            // 
            this.inSO2RVUseDifferentBackgroundColorToolStripMenuItem.Name = "inSO2RVUseDifferentBackgroundColorToolStripMenuItem";
            resources.ApplyResources(this.inSO2RVUseDifferentBackgroundColorToolStripMenuItem, "inSO2RVUseDifferentBackgroundColorToolStripMenuItem");
            this.inSO2RVUseDifferentBackgroundColorToolStripMenuItem.Click += new System.EventHandler(this.inSO2RVUseDifferentBackgroundColorToolStripMenuItem_Click);
            // 
            // showPrevCurrentMessagesToolStripMenuItem
            // 
            this.showPrevCurrentMessagesToolStripMenuItem.Name = "showPrevCurrentMessagesToolStripMenuItem";
            resources.ApplyResources(this.showPrevCurrentMessagesToolStripMenuItem, "showPrevCurrentMessagesToolStripMenuItem");
            this.showPrevCurrentMessagesToolStripMenuItem.Click += new System.EventHandler(this.showPrevCurrentMessagesToolStripMenuItem_Click);
            // 
            // showRXColorStatus
            // 
            this.showRXColorStatus.Name = "showRXColorStatus";
            resources.ApplyResources(this.showRXColorStatus, "showRXColorStatus");
            this.showRXColorStatus.Click += new System.EventHandler(this.showRXColorStatus_Click);
            // 
            // showBorderOnTXToolStripMenuItem
            // 
            this.showBorderOnTXToolStripMenuItem.Name = "showBorderOnTXToolStripMenuItem";
            resources.ApplyResources(this.showBorderOnTXToolStripMenuItem, "showBorderOnTXToolStripMenuItem");
            this.showBorderOnTXToolStripMenuItem.Click += new System.EventHandler(this.showBorderOnTXToolStripMenuItem_Click);
            // 
            // showRXWaitBorderToolStripMenuItem
            // 
            this.showRXWaitBorderToolStripMenuItem.Name = "showRXWaitBorderToolStripMenuItem";
            resources.ApplyResources(this.showRXWaitBorderToolStripMenuItem, "showRXWaitBorderToolStripMenuItem");
            this.showRXWaitBorderToolStripMenuItem.Click += new System.EventHandler(this.showRXWaitBorderToolStripMenuItem_Click);
            // 
            // showCursorInEntryLineWithoutFocusToolStripMenuItem
            // 
            this.showCursorInEntryLineWithoutFocusToolStripMenuItem.Name = "showCursorInEntryLineWithoutFocusToolStripMenuItem";
            resources.ApplyResources(this.showCursorInEntryLineWithoutFocusToolStripMenuItem, "showCursorInEntryLineWithoutFocusToolStripMenuItem");
            this.showCursorInEntryLineWithoutFocusToolStripMenuItem.Click += new System.EventHandler(this.showCursorInEntryLineWithoutFocusToolStripMenuItem_Click);
            // 
            // toolStripMenuItem18
            // 
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            resources.ApplyResources(this.toolStripMenuItem18, "toolStripMenuItem18");
            // 
            // frequencyAllocationToolStripMenuItem
            // 
            this.frequencyAllocationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.transmitOnlyWithinAllocationToolStripMenuItem,
            this.toolStripMenuItem45,
            this.noneToolStripMenuItem});
            this.frequencyAllocationToolStripMenuItem.Name = "frequencyAllocationToolStripMenuItem";
            resources.ApplyResources(this.frequencyAllocationToolStripMenuItem, "frequencyAllocationToolStripMenuItem");
            // 
            // transmitOnlyWithinAllocationToolStripMenuItem
            // 
            this.transmitOnlyWithinAllocationToolStripMenuItem.Name = "transmitOnlyWithinAllocationToolStripMenuItem";
            resources.ApplyResources(this.transmitOnlyWithinAllocationToolStripMenuItem, "transmitOnlyWithinAllocationToolStripMenuItem");
            this.transmitOnlyWithinAllocationToolStripMenuItem.Click += new System.EventHandler(this.transmitOnlyWithinAllocationToolStripMenuItem_Click);
            // 
            // toolStripMenuItem45
            // 
            this.toolStripMenuItem45.Name = "toolStripMenuItem45";
            resources.ApplyResources(this.toolStripMenuItem45, "toolStripMenuItem45");
            // 
            // noneToolStripMenuItem
            // 
            this.noneToolStripMenuItem.Name = "noneToolStripMenuItem";
            resources.ApplyResources(this.noneToolStripMenuItem, "noneToolStripMenuItem");
            this.noneToolStripMenuItem.Click += new System.EventHandler(this.frequencyAllocationToolStripMenuItem_Click);
            // 
            // toolStripMenuItem42
            // 
            this.toolStripMenuItem42.Name = "toolStripMenuItem42";
            resources.ApplyResources(this.toolStripMenuItem42, "toolStripMenuItem42");
            // 
            // windowsToolStripMenuItem1
            // 
            this.windowsToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.windowMDIToolStripMenuItem,
            this.windowFloatingToolStripMenuItem});
            this.windowsToolStripMenuItem1.Name = "windowsToolStripMenuItem1";
            resources.ApplyResources(this.windowsToolStripMenuItem1, "windowsToolStripMenuItem1");
            // 
            // windowMDIToolStripMenuItem
            //
            this.windowMDIToolStripMenuItem.Checked = true;
            this.windowMDIToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.windowMDIToolStripMenuItem.Name = "windowMDIToolStripMenuItem";
            resources.ApplyResources(this.windowMDIToolStripMenuItem, "windowMDIToolStripMenuItem");
            this.windowMDIToolStripMenuItem.Click += new System.EventHandler(this.windowMDIToolStripMenuItem_Click);
            // 
            // windowFloatingToolStripMenuItem
            // 
            this.windowFloatingToolStripMenuItem.Name = "windowFloatingToolStripMenuItem";
            resources.ApplyResources(this.windowFloatingToolStripMenuItem, "windowFloatingToolStripMenuItem");
            this.windowFloatingToolStripMenuItem.Click += new System.EventHandler(this.windowFloatingToolStripMenuItem_Click);
            // 
            // toolbarToolStripMenuItem
            // 
            this.toolbarToolStripMenuItem.Checked = true;
            this.toolbarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolbarToolStripMenuItem.Name = "toolbarToolStripMenuItem";
            resources.ApplyResources(this.toolbarToolStripMenuItem, "toolbarToolStripMenuItem");
            this.toolbarToolStripMenuItem.Click += new System.EventHandler(this.toolbarToolStripMenuItem_Click);
            // 
            // restoreWindowsPositionsToolStripMenuItem
            // 
            this.restoreWindowsPositionsToolStripMenuItem.Name = "restoreWindowsPositionsToolStripMenuItem";
            resources.ApplyResources(this.restoreWindowsPositionsToolStripMenuItem, "restoreWindowsPositionsToolStripMenuItem");
            this.restoreWindowsPositionsToolStripMenuItem.Click += new System.EventHandler(this.restoreWindowsPositionsToolStripMenuItem_Click);
            // 
            // windowsToolStripMenuItem
            // 
            this.windowsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.winFrmWkdGridsquares,
            this.winFrmCustomMultList1,
            this.winFrmCustomMultList2,
            this.winFrmCustomMultList3,
            this.winFrmWkdDXCC,
            this.winFrmWkdPrefixList,
            this.toolStripMenuItem6,
            this.toolStripMenuItem38,
            this.winFrmSP1,
            this.toolStripMenuItem14,
            this.winFrmSummary,
            this.winFrmRate,
            this.winFrmOpInfo,
            this.winFrmBandChangeInfo,
            this.winFrmBandLimitQSY,
            this.toolStripMenuItem39,
            this.winFrmGAB,
            this.winFrmStatus,
            this.winFrmSkeds,
            this.winFrmQSYWizard,
            this.winFrmQTCEditor,
            this.winFrmExtraInfo,
            this.winFrmPartner,
            this.winFrmRadioAntStatus,
            this.toolStripMenuItem40,
            this.winFrmWorldMap,
            this.winFrmExchangeInfo,
            this.winFrmBandNotes,
            this.toolStripMenuItem7,
            this.winFrmBandMap1,
            this.winFrmSpectrumParams1,
            this.winFrmBandMap2,
            this.winFrmSpectrumParams2,
            this.digitalModesSubmenu,
            this.toolStripMenuItem16,
            this.winFrmDXCluster,
            this.winFrmDXCAnn,
            this.winFrmDXCOwn,
            this.winFrmON4KST,
            this.toolStripMenuItem8,
            this.winFrmClock,
            this.winFrmContestRecorder,
            this.winFrmSSBBargraph});
            this.windowsToolStripMenuItem.Name = "windowsToolStripMenuItem";
            resources.ApplyResources(this.windowsToolStripMenuItem, "windowsToolStripMenuItem");
            // 
            // winFrmWkdGridsquares
            // 
            this.winFrmWkdGridsquares.Name = "winFrmWkdGridsquares";
            resources.ApplyResources(this.winFrmWkdGridsquares, "winFrmWkdGridsquares");
            // 
            // winFrmCustomMultList1
            // 
            this.winFrmCustomMultList1.Name = "winFrmCustomMultList1";
            resources.ApplyResources(this.winFrmCustomMultList1, "winFrmCustomMultList1");
            // 
            // winFrmCustomMultList2
            // 
            this.winFrmCustomMultList2.Name = "winFrmCustomMultList2";
            resources.ApplyResources(this.winFrmCustomMultList2, "winFrmCustomMultList2");
            // 
            // winFrmCustomMultList3
            // 
            this.winFrmCustomMultList3.Name = "winFrmCustomMultList3";
            resources.ApplyResources(this.winFrmCustomMultList3, "winFrmCustomMultList3");
            // 
            // winFrmWkdDXCC
            // 
            this.winFrmWkdDXCC.Name = "winFrmWkdDXCC";
            resources.ApplyResources(this.winFrmWkdDXCC, "winFrmWkdDXCC");
            // 
            // winFrmWkdPrefixList
            // 
            this.winFrmWkdPrefixList.Name = "winFrmWkdPrefixList";
            resources.ApplyResources(this.winFrmWkdPrefixList, "winFrmWkdPrefixList");
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            // 
            // toolStripMenuItem38
            // 
            this.toolStripMenuItem38.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.winFrmCheckCall,
            this.winFrmCheckMultipliers,
            this.winFrmCheckPartials1,
            this.winFrmCheckPartials2,
            this.winFrmCheckNPlusOne1,
            this.winFrmCheckNPlusOne2});
            this.toolStripMenuItem38.Name = "toolStripMenuItem38";
            resources.ApplyResources(this.toolStripMenuItem38, "toolStripMenuItem38");
            // 
            // winFrmCheckCall
            // 
            this.winFrmCheckCall.Name = "winFrmCheckCall";
            resources.ApplyResources(this.winFrmCheckCall, "winFrmCheckCall");
            // 
            // winFrmCheckMultipliers
            // 
            this.winFrmCheckMultipliers.Name = "winFrmCheckMultipliers";
            resources.ApplyResources(this.winFrmCheckMultipliers, "winFrmCheckMultipliers");
            // 
            // winFrmCheckPartials1
            // 
            this.winFrmCheckPartials1.Name = "winFrmCheckPartials1";
            resources.ApplyResources(this.winFrmCheckPartials1, "winFrmCheckPartials1");
            // 
            // winFrmCheckPartials2
            // 
            this.winFrmCheckPartials2.Name = "winFrmCheckPartials2";
            resources.ApplyResources(this.winFrmCheckPartials2, "winFrmCheckPartials2");
            // 
            // winFrmCheckNPlusOne1
            // 
            this.winFrmCheckNPlusOne1.Name = "winFrmCheckNPlusOne1";
            resources.ApplyResources(this.winFrmCheckNPlusOne1, "winFrmCheckNPlusOne1");
            // 
            // winFrmCheckNPlusOne2
            // 
            this.winFrmCheckNPlusOne2.Name = "winFrmCheckNPlusOne2";
            resources.ApplyResources(this.winFrmCheckNPlusOne2, "winFrmCheckNPlusOne2");
            // 
            // winFrmSP1
            // 
            this.winFrmSP1.Name = "winFrmSP1";
            resources.ApplyResources(this.winFrmSP1, "winFrmSP1");
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            resources.ApplyResources(this.toolStripMenuItem14, "toolStripMenuItem14");
            // 
            // winFrmSummary
            // 
            this.winFrmSummary.Name = "winFrmSummary";
            resources.ApplyResources(this.winFrmSummary, "winFrmSummary");
            // 
            // winFrmRate
            // 
            this.winFrmRate.Name = "winFrmRate";
            resources.ApplyResources(this.winFrmRate, "winFrmRate");
            // 
            // winFrmOpInfo
            // 
            this.winFrmOpInfo.Name = "winFrmOpInfo";
            resources.ApplyResources(this.winFrmOpInfo, "winFrmOpInfo");
            // 
            // winFrmBandChangeInfo
            // 
            this.winFrmBandChangeInfo.Name = "winFrmBandChangeInfo";
            resources.ApplyResources(this.winFrmBandChangeInfo, "winFrmBandChangeInfo");
            // 
            // winFrmBandLimitQSY
            // 
            this.winFrmBandLimitQSY.Name = "winFrmBandLimitQSY";
            resources.ApplyResources(this.winFrmBandLimitQSY, "winFrmBandLimitQSY");
            // 
            // toolStripMenuItem39
            // 
            this.toolStripMenuItem39.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.winFrmStatistics,
            this.winFrmOperatorStatistics,
            this.winFrmAzimuthStatistics});
            this.toolStripMenuItem39.Name = "toolStripMenuItem39";
            resources.ApplyResources(this.toolStripMenuItem39, "toolStripMenuItem39");
            // 
            // winFrmStatistics
            // 
            this.winFrmStatistics.Name = "winFrmStatistics";
            resources.ApplyResources(this.winFrmStatistics, "winFrmStatistics");
            // 
            // winFrmOperatorStatistics
            // 
            this.winFrmOperatorStatistics.Name = "winFrmOperatorStatistics";
            resources.ApplyResources(this.winFrmOperatorStatistics, "winFrmOperatorStatistics");
            // 
            // winFrmAzimuthStatistics
            // 
            this.winFrmAzimuthStatistics.Name = "winFrmAzimuthStatistics";
            resources.ApplyResources(this.winFrmAzimuthStatistics, "winFrmAzimuthStatistics");
            // 
            // winFrmGAB
            // 
            this.winFrmGAB.Name = "winFrmGAB";
            resources.ApplyResources(this.winFrmGAB, "winFrmGAB");
            // 
            // winFrmStatus
            // 
            this.winFrmStatus.Name = "winFrmStatus";
            resources.ApplyResources(this.winFrmStatus, "winFrmStatus");
            // 
            // winFrmSkeds
            // 
            this.winFrmSkeds.Name = "winFrmSkeds";
            resources.ApplyResources(this.winFrmSkeds, "winFrmSkeds");
            // 
            // winFrmQSYWizard
            // 
            this.winFrmQSYWizard.Name = "winFrmQSYWizard";
            resources.ApplyResources(this.winFrmQSYWizard, "winFrmQSYWizard");
            // 
            // winFrmQTCEditor
            // 
            this.winFrmQTCEditor.Name = "winFrmQTCEditor";
            resources.ApplyResources(this.winFrmQTCEditor, "winFrmQTCEditor");
            // 
            // winFrmExtraInfo
            // 
            this.winFrmExtraInfo.Name = "winFrmExtraInfo";
            resources.ApplyResources(this.winFrmExtraInfo, "winFrmExtraInfo");
            // 
            // winFrmPartner
            // 
            this.winFrmPartner.Name = "winFrmPartner";
            resources.ApplyResources(this.winFrmPartner, "winFrmPartner");
            // 
            // winFrmRadioAntStatus
            // 
            this.winFrmRadioAntStatus.Name = "winFrmRadioAntStatus";
            resources.ApplyResources(this.winFrmRadioAntStatus, "winFrmRadioAntStatus");
            // 
            // toolStripMenuItem40
            // 
            this.toolStripMenuItem40.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.winFrmAntSelector1,
            this.winFrmAntController1,
            this.winFrmAntRotor1,
            this.winFrmAntSelector2,
            this.winFrmAntController2,
            this.winFrmAntRotor2});
            this.toolStripMenuItem40.Name = "toolStripMenuItem40";
            resources.ApplyResources(this.toolStripMenuItem40, "toolStripMenuItem40");
            // 
            // winFrmAntSelector1
            // 
            this.winFrmAntSelector1.Name = "winFrmAntSelector1";
            resources.ApplyResources(this.winFrmAntSelector1, "winFrmAntSelector1");
            // 
            // winFrmAntController1
            // 
            this.winFrmAntController1.Name = "winFrmAntController1";
            resources.ApplyResources(this.winFrmAntController1, "winFrmAntController1");
            // 
            // winFrmAntRotor1
            // 
            this.winFrmAntRotor1.Name = "winFrmAntRotor1";
            resources.ApplyResources(this.winFrmAntRotor1, "winFrmAntRotor1");
            // 
            // winFrmAntSelector2
            // 
            this.winFrmAntSelector2.Name = "winFrmAntSelector2";
            resources.ApplyResources(this.winFrmAntSelector2, "winFrmAntSelector2");
            // 
            // winFrmAntController2
            // 
            this.winFrmAntController2.Name = "winFrmAntController2";
            resources.ApplyResources(this.winFrmAntController2, "winFrmAntController2");
            // 
            // winFrmAntRotor2
            // 
            this.winFrmAntRotor2.Name = "winFrmAntRotor2";
            resources.ApplyResources(this.winFrmAntRotor2, "winFrmAntRotor2");
            // 
            // winFrmWorldMap
            // 
            this.winFrmWorldMap.Name = "winFrmWorldMap";
            resources.ApplyResources(this.winFrmWorldMap, "winFrmWorldMap");
            // 
            // winFrmExchangeInfo
            // 
            this.winFrmExchangeInfo.Name = "winFrmExchangeInfo";
            resources.ApplyResources(this.winFrmExchangeInfo, "winFrmExchangeInfo");
            // 
            // winFrmBandNotes
            // 
            this.winFrmBandNotes.Name = "winFrmBandNotes";
            resources.ApplyResources(this.winFrmBandNotes, "winFrmBandNotes");
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            resources.ApplyResources(this.toolStripMenuItem7, "toolStripMenuItem7");
            // 
            // winFrmBandMap1
            // 
            this.winFrmBandMap1.Name = "winFrmBandMap1";
            resources.ApplyResources(this.winFrmBandMap1, "winFrmBandMap1");
            // 
            // winFrmSpectrumParams1
            // 
            this.winFrmSpectrumParams1.Name = "winFrmSpectrumParams1";
            resources.ApplyResources(this.winFrmSpectrumParams1, "winFrmSpectrumParams1");
            // 
            // winFrmBandMap2
            // 
            this.winFrmBandMap2.Name = "winFrmBandMap2";
            resources.ApplyResources(this.winFrmBandMap2, "winFrmBandMap2");
            // 
            // winFrmSpectrumParams2
            // 
            this.winFrmSpectrumParams2.Name = "winFrmSpectrumParams2";
            resources.ApplyResources(this.winFrmSpectrumParams2, "winFrmSpectrumParams2");
            // 
            // digitalModesSubmenu
            // 
            this.digitalModesSubmenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.winFrmMMVARI1,
            this.winFrmMMVARISec1,
            this.winFrmMMVARI2,
            this.winFrmMMVARISec2});
            this.digitalModesSubmenu.Name = "digitalModesSubmenu";
            resources.ApplyResources(this.digitalModesSubmenu, "digitalModesSubmenu");
            // 
            // winFrmMMVARI1
            // 
            this.winFrmMMVARI1.Name = "winFrmMMVARI1";
            resources.ApplyResources(this.winFrmMMVARI1, "winFrmMMVARI1");
            // 
            // winFrmMMVARISec1
            // 
            this.winFrmMMVARISec1.Name = "winFrmMMVARISec1";
            resources.ApplyResources(this.winFrmMMVARISec1, "winFrmMMVARISec1");
            // 
            // winFrmMMVARI2
            // 
            this.winFrmMMVARI2.Name = "winFrmMMVARI2";
            resources.ApplyResources(this.winFrmMMVARI2, "winFrmMMVARI2");
            // 
            // winFrmMMVARISec2
            // 
            this.winFrmMMVARISec2.Name = "winFrmMMVARISec2";
            resources.ApplyResources(this.winFrmMMVARISec2, "winFrmMMVARISec2");
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            resources.ApplyResources(this.toolStripMenuItem16, "toolStripMenuItem16");
            // 
            // winFrmDXCluster
            // 
            this.winFrmDXCluster.Name = "winFrmDXCluster";
            resources.ApplyResources(this.winFrmDXCluster, "winFrmDXCluster");
            // 
            // winFrmDXCAnn
            // 
            this.winFrmDXCAnn.Name = "winFrmDXCAnn";
            resources.ApplyResources(this.winFrmDXCAnn, "winFrmDXCAnn");
            // 
            // winFrmDXCOwn
            // 
            this.winFrmDXCOwn.Name = "winFrmDXCOwn";
            resources.ApplyResources(this.winFrmDXCOwn, "winFrmDXCOwn");
            // 
            // winFrmON4KST
            // 
            this.winFrmON4KST.Name = "winFrmON4KST";
            resources.ApplyResources(this.winFrmON4KST, "winFrmON4KST");
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            resources.ApplyResources(this.toolStripMenuItem8, "toolStripMenuItem8");
            // 
            // winFrmClock
            // 
            this.winFrmClock.Name = "winFrmClock";
            resources.ApplyResources(this.winFrmClock, "winFrmClock");
            // 
            // winFrmContestRecorder
            // 
            this.winFrmContestRecorder.Name = "winFrmContestRecorder";
            resources.ApplyResources(this.winFrmContestRecorder, "winFrmContestRecorder");
            // 
            // winFrmSSBBargraph
            // 
            this.winFrmSSBBargraph.Name = "winFrmSSBBargraph";
            resources.ApplyResources(this.winFrmSSBBargraph, "winFrmSSBBargraph");
            // 
            // cusWinToolStripMenuItem
            // 
            this.cusWinToolStripMenuItem.Name = "cusWinToolStripMenuItem";
            resources.ApplyResources(this.cusWinToolStripMenuItem, "cusWinToolStripMenuItem");
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.releaseNotesToolStripMenuItem,
            this.onlineHelpToolStripMenuItem,
            this.useGoogleToSearchForSupportToolStripMenuItem,
            this.usePerplexityAIToSearchForSupportToolStripMenuItem,
            this.scorescomToolStripMenuItem,
            this.sepHelpContestToolStrip,
            this.helpCommandsToolStripMenuItem,
            this.toolStripMenuItem41,
            this.contestInformationToolStripMenuItem,
            this.contestRulesToolStripMenuItem,
            this.contestWebToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // releaseNotesToolStripMenuItem
            // 
            this.releaseNotesToolStripMenuItem.Name = "releaseNotesToolStripMenuItem";
            resources.ApplyResources(this.releaseNotesToolStripMenuItem, "releaseNotesToolStripMenuItem");
            this.releaseNotesToolStripMenuItem.Click += new System.EventHandler(this.releaseNotesToolStripMenuItem_Click);
            // 
            // onlineHelpToolStripMenuItem
            // 
            this.onlineHelpToolStripMenuItem.Name = "onlineHelpToolStripMenuItem";
            resources.ApplyResources(this.onlineHelpToolStripMenuItem, "onlineHelpToolStripMenuItem");
            this.onlineHelpToolStripMenuItem.Click += new System.EventHandler(this.onlineHelpToolStripMenuItem_Click);
            // 
            // useGoogleToSearchForSupportToolStripMenuItem
            // 
            this.useGoogleToSearchForSupportToolStripMenuItem.Name = "useGoogleToSearchForSupportToolStripMenuItem";
            resources.ApplyResources(this.useGoogleToSearchForSupportToolStripMenuItem, "useGoogleToSearchForSupportToolStripMenuItem");
        }
    }
}
