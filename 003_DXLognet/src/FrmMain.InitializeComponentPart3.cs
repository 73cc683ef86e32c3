namespace DXLog.net
{
public partial class FrmMain : System.Windows.Forms.Form
{
        private void InitializeComponentPart3()
        {  
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            // 
            // enableCWCutNumbersTranslation
            // 
            this.enableCWCutNumbersTranslation.Name = "enableCWCutNumbersTranslation";
            resources.ApplyResources(this.enableCWCutNumbersTranslation, "enableCWCutNumbersTranslation");
            this.enableCWCutNumbersTranslation.Click += new System.EventHandler(this.enableCWCutNumbersTranslation_Click);
            // 
            // useINSERTModeInRCVDFieldToolStripMenuItem
            // 
            this.useINSERTModeInRCVDFieldToolStripMenuItem.Name = "useINSERTModeInRCVDFieldToolStripMenuItem";
            resources.ApplyResources(this.useINSERTModeInRCVDFieldToolStripMenuItem, "useINSERTModeInRCVDFieldToolStripMenuItem");
            this.useINSERTModeInRCVDFieldToolStripMenuItem.Click += new System.EventHandler(this.useINSERTModeInRCVDFieldToolStripMenuItem_Click);
            // 
            // clearExchangeFieldWhenTypingToolStripMenuItem
            // 
            this.clearExchangeFieldWhenTypingToolStripMenuItem.Name = "clearExchangeFieldWhenTypingToolStripMenuItem";
            resources.ApplyResources(this.clearExchangeFieldWhenTypingToolStripMenuItem, "clearExchangeFieldWhenTypingToolStripMenuItem");
            this.clearExchangeFieldWhenTypingToolStripMenuItem.Click += new System.EventHandler(this.clearExchangeFieldWhenTypingToolStripMenuItem_Click);
            // 
            // separateRSTAndReceivedExchangeToolStripMenuItem
            // 
            this.separateRSTAndReceivedExchangeToolStripMenuItem.Name = "separateRSTAndReceivedExchangeToolStripMenuItem";
            resources.ApplyResources(this.separateRSTAndReceivedExchangeToolStripMenuItem, "separateRSTAndReceivedExchangeToolStripMenuItem");
            this.separateRSTAndReceivedExchangeToolStripMenuItem.Click += new System.EventHandler(this.separateRSTAndReceivedExchangeToolStripMenuItem_Click);
            // 
            // enableGrabCallFromDecoderWindowInDigiModeToolStripMenuItem
            // 
            this.enableGrabCallFromDecoderWindowInDigiModeToolStripMenuItem.Name = "enableGrabCallFromDecoderWindowInDigiModeToolStripMenuItem";
            resources.ApplyResources(this.enableGrabCallFromDecoderWindowInDigiModeToolStripMenuItem, "enableGrabCallFromDecoderWindowInDigiModeToolStripMenuItem");
            this.enableGrabCallFromDecoderWindowInDigiModeToolStripMenuItem.Click += new System.EventHandler(this.enableGrabCallFromDecoderWindowInDigiModeToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // spacebarReserveSerialNumberToolStripMenuItem
            // 
            this.spacebarReserveSerialNumberToolStripMenuItem.Name = "spacebarReserveSerialNumberToolStripMenuItem";
            resources.ApplyResources(this.spacebarReserveSerialNumberToolStripMenuItem, "spacebarReserveSerialNumberToolStripMenuItem");
            this.spacebarReserveSerialNumberToolStripMenuItem.Click += new System.EventHandler(this.spacebarReserveSerialNumberToolStripMenuItem_Click);
            // 
            // insertF2ReservesSerialToolStripMenuItem
            // 
            this.insertF2ReservesSerialToolStripMenuItem.Name = "insertF2ReservesSerialToolStripMenuItem";
            resources.ApplyResources(this.insertF2ReservesSerialToolStripMenuItem, "insertF2ReservesSerialToolStripMenuItem");
            this.insertF2ReservesSerialToolStripMenuItem.Click += new System.EventHandler(this.insertF2ReservesSerialToolStripMenuItem_Click);
            // 
            // cancelSerialNumberReservationOnlyIfCallsignFieldIsEmptyToolStripMenuItem
            // 
            this.cancelSerialNumberReservationOnlyIfCallsignFieldIsEmptyToolStripMenuItem.Name = "cancelSerialNumberReservationOnlyIfCallsignFieldIsEmptyToolStripMenuItem";
            resources.ApplyResources(this.cancelSerialNumberReservationOnlyIfCallsignFieldIsEmptyToolStripMenuItem, "cancelSerialNumberReservationOnlyIfCallsignFieldIsEmptyToolStripMenuItem");
            this.cancelSerialNumberReservationOnlyIfCallsignFieldIsEmptyToolStripMenuItem.Click += new System.EventHandler(this.cancelSerialNumberReservationOnlyIfCallsignFieldIsEmptyToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // f1KeyReturnsToRUNModeAlwaysToolStripMenuItem
            // 
            this.f1KeyReturnsToRUNModeAlwaysToolStripMenuItem.Name = "f1KeyReturnsToRUNModeAlwaysToolStripMenuItem";
            resources.ApplyResources(this.f1KeyReturnsToRUNModeAlwaysToolStripMenuItem, "f1KeyReturnsToRUNModeAlwaysToolStripMenuItem");
            this.f1KeyReturnsToRUNModeAlwaysToolStripMenuItem.Click += new System.EventHandler(this.f1KeyReturnsToRUNModeAlwaysToolStripMenuItem_Click);
            // 
            // f1KeyDoesNotOverrideMessageToolStripMenuItem
            // 
            this.f1KeyDoesNotOverrideMessageToolStripMenuItem.Name = "f1KeyDoesNotOverrideMessageToolStripMenuItem";
            resources.ApplyResources(this.f1KeyDoesNotOverrideMessageToolStripMenuItem, "f1KeyDoesNotOverrideMessageToolStripMenuItem");
            this.f1KeyDoesNotOverrideMessageToolStripMenuItem.Click += new System.EventHandler(this.f1KeyDoesNotOverrideMessageToolStripMenuItem_Click);

            // 
            // runF1MessageSelfspotsToolStripMenuItem
            // 
            this.runF1MessageSelfspotsToolStripMenuItem.Name = "runF1MessageSelfspotsToolStripMenuItem";
            resources.ApplyResources(this.runF1MessageSelfspotsToolStripMenuItem, "runF1MessageSelfspotsToolStripMenuItem");
            this.runF1MessageSelfspotsToolStripMenuItem.Click += new System.EventHandler(this.runF1MessageSelfspotsToolStripMenuItem_Click);

            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // altF4KeyTogglesBetweenCQAndSavedFrequenciesToolStripMenuItem
            // 
            this.altF4KeyTogglesBetweenCQAndSavedFrequenciesToolStripMenuItem.Name = "altF4KeyTogglesBetweenCQAndSavedFrequenciesToolStripMenuItem";
            resources.ApplyResources(this.altF4KeyTogglesBetweenCQAndSavedFrequenciesToolStripMenuItem, "altF4KeyTogglesBetweenCQAndSavedFrequenciesToolStripMenuItem");
            this.altF4KeyTogglesBetweenCQAndSavedFrequenciesToolStripMenuItem.Click += new System.EventHandler(this.altF4KeyTogglesBetweenCQAndSavedFrequenciesToolStripMenuItem_Click);
            // 
            // clearCQFrequencyOnBandChangeToolStripMenuItem
            // 
            this.clearCQFrequencyOnBandChangeToolStripMenuItem.Name = "clearCQFrequencyOnBandChangeToolStripMenuItem";
            resources.ApplyResources(this.clearCQFrequencyOnBandChangeToolStripMenuItem, "clearCQFrequencyOnBandChangeToolStripMenuItem");
            this.clearCQFrequencyOnBandChangeToolStripMenuItem.Click += new System.EventHandler(this.clearCQFrequencyOnBandChangeToolStripMenuItem_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            // 
            // logQSOImmediatelyWhenCRMacroFoundToolStripMenuItem
            // 
            this.logQSOImmediatelyWhenCRMacroFoundToolStripMenuItem.Name = "logQSOImmediatelyWhenCRMacroFoundToolStripMenuItem";
            resources.ApplyResources(this.logQSOImmediatelyWhenCRMacroFoundToolStripMenuItem, "logQSOImmediatelyWhenCRMacroFoundToolStripMenuItem");
            this.logQSOImmediatelyWhenCRMacroFoundToolStripMenuItem.Click += new System.EventHandler(this.logQSOImmediatelyWhenCRMacroFoundToolStripMenuItem_Click);
            // 
            // refreshMultiplierListOnFocusedRadioChangeToolStripMenuItem
            // 
            this.refreshMultiplierListOnFocusedRadioChangeToolStripMenuItem.Name = "refreshMultiplierListOnFocusedRadioChangeToolStripMenuItem";
            resources.ApplyResources(this.refreshMultiplierListOnFocusedRadioChangeToolStripMenuItem, "refreshMultiplierListOnFocusedRadioChangeToolStripMenuItem");
            this.refreshMultiplierListOnFocusedRadioChangeToolStripMenuItem.Click += new System.EventHandler(this.refreshMultiplierListOnFocusedRadioChangeToolStripMenuItem_Click);
            // 
            // disableShiftPlusMessageEditToolStripMenuItem
            // 
            this.disableShiftPlusMessageEditToolStripMenuItem.Name = "disableShiftPlusMessageEditToolStripMenuItem";
            resources.ApplyResources(this.disableShiftPlusMessageEditToolStripMenuItem, "disableShiftPlusMessageEditToolStripMenuItem");
            this.disableShiftPlusMessageEditToolStripMenuItem.Click += new System.EventHandler(this.disableShiftPlusMessageEditToolStripMenuItem_Click);
            //
            // toolStripMenuItem44
            //
            this.toolStripMenuItem44.Name = "toolStripMenuItem44";
            resources.ApplyResources(this.toolStripMenuItem44, "toolStripMenuItem44");
            //
            // enableGrabFocusToolStripMenuItem
            //
            this.enableGrabFocusToolStripMenuItem.Name = "enableGrabFocusToolStripMenuItem";
            resources.ApplyResources(this.enableGrabFocusToolStripMenuItem, "enableGrabFocusToolStripMenuItem");
            this.enableGrabFocusToolStripMenuItem.Click += new System.EventHandler(this.enableGrabFocusToolStripMenuItem_Click);
            //
            // configureGrabFocusToolStripMenuItem
            //
            this.configureGrabFocusToolStripMenuItem.Name = "configureGrabFocusToolStripMenuItem";
            resources.ApplyResources(this.configureGrabFocusToolStripMenuItem, "configureGrabFocusToolStripMenuItem");
            this.configureGrabFocusToolStripMenuItem.Click += new System.EventHandler(this.configureGrabFocusToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // enableMorseRunnerSimulationToolStripMenuItem
            // 
            this.enableMorseRunnerSimulationToolStripMenuItem.Name = "enableMorseRunnerSimulationToolStripMenuItem";
            resources.ApplyResources(this.enableMorseRunnerSimulationToolStripMenuItem, "enableMorseRunnerSimulationToolStripMenuItem");
            this.enableMorseRunnerSimulationToolStripMenuItem.Click += new System.EventHandler(this.enableMorseRunnerSimulationToolStripMenuItem_Click);
            // 
            // enableContestSuperSimulatorToolStripMenuItem
            // 
            this.enableContestSuperSimulatorToolStripMenuItem.Name = "enableContestSuperSimulatorToolStripMenuItem";
            resources.ApplyResources(this.enableContestSuperSimulatorToolStripMenuItem, "enableContestSuperSimulatorToolStripMenuItem");
            this.enableContestSuperSimulatorToolStripMenuItem.Click += new System.EventHandler(this.enableContestSuperSimulatorTooStripMenuItem_Click);
            // 
            // messageEditorsToolStripMenuItem
            // 
            this.messageEditorsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.enableSO2RScenarioOnTheFlyEditorToolStripMenuItem,
            this.onTheFlyEditorFocusOnScenarioLineToolStripMenuItem});
            this.messageEditorsToolStripMenuItem.Name = "messageEditorsToolStripMenuItem";
            resources.ApplyResources(this.messageEditorsToolStripMenuItem, "messageEditorsToolStripMenuItem");

            //
            // enableSO2RScenarioOnTheFlyEditorToolStripMenuItem
            //
            this.enableSO2RScenarioOnTheFlyEditorToolStripMenuItem.Name = "enableSO2RScenarioOnTheFlyEditorToolStripMenuItem";
            resources.ApplyResources(this.enableSO2RScenarioOnTheFlyEditorToolStripMenuItem, "enableSO2RScenarioOnTheFlyEditorToolStripMenuItem");
            this.enableSO2RScenarioOnTheFlyEditorToolStripMenuItem.Click += new System.EventHandler(this.enableSO2RScenarioOnTheFlyEditorToolStripMenuItem_Click);
            //
            // onTheFlyEditorFocusOnScenarioLineToolStripMenuItem
            //
            this.onTheFlyEditorFocusOnScenarioLineToolStripMenuItem.Name = "onTheFlyEditorFocusOnScenarioLineToolStripMenuItem";
            resources.ApplyResources(this.onTheFlyEditorFocusOnScenarioLineToolStripMenuItem, "onTheFlyEditorFocusOnScenarioLineToolStripMenuItem");
            this.onTheFlyEditorFocusOnScenarioLineToolStripMenuItem.Click += new System.EventHandler(this.onTheFlyEditorFocusOnScenarioLineToolStripMenuItem_Click);
            // 
            // scriptsManagerToolStripMenuItem
            // 
            this.scriptsManagerToolStripMenuItem.Name = "scriptsManagerToolStripMenuItem";
            resources.ApplyResources(this.scriptsManagerToolStripMenuItem, "scriptsManagerToolStripMenuItem");
            this.scriptsManagerToolStripMenuItem.Click += new System.EventHandler(this.scriptsManagerToolStripMenuItem_Click);
            // 
            // toolStripMenuItem29
            // 
            this.toolStripMenuItem29.Name = "toolStripMenuItem29";
            resources.ApplyResources(this.toolStripMenuItem29, "toolStripMenuItem29");
            // 
            // loadATargetFileToolStripMenuItem
            // 
            this.loadATargetFileToolStripMenuItem.Name = "loadATargetFileToolStripMenuItem";
            resources.ApplyResources(this.loadATargetFileToolStripMenuItem, "loadATargetFileToolStripMenuItem");
            this.loadATargetFileToolStripMenuItem.Click += new System.EventHandler(this.loadATargetFileToolStripMenuItem_Click);
            // 
            // exportATargetFileToolStripMenuItem
            // 
            this.exportATargetFileToolStripMenuItem.Name = "exportATargetFileToolStripMenuItem";
            resources.ApplyResources(this.exportATargetFileToolStripMenuItem, "exportATargetFileToolStripMenuItem");
            this.exportATargetFileToolStripMenuItem.Click += new System.EventHandler(this.exportATargetFileToolStripMenuItem_Click);
            // 
            // toolStripMenuItem34
            // 
            this.toolStripMenuItem34.Name = "toolStripMenuItem34";
            resources.ApplyResources(this.toolStripMenuItem34, "toolStripMenuItem34");
            // 
            // debugToolStripMenuItem
            // 
            this.debugToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.serialCommunicationsToolStripMenuItem,
            this.networkToolStripMenuItem,
            this.liveScoreDebugToolStripMenuItem,
            this.dumpMemoryToolStripMenuItem,
            this.checkContestDefinitionSyntaxToolStripMenuItem});
            this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
            resources.ApplyResources(this.debugToolStripMenuItem, "debugToolStripMenuItem");
            // 
            // serialCommunicationsToolStripMenuItem
            // 
            this.serialCommunicationsToolStripMenuItem.Name = "serialCommunicationsToolStripMenuItem";
            resources.ApplyResources(this.serialCommunicationsToolStripMenuItem, "serialCommunicationsToolStripMenuItem");
            this.serialCommunicationsToolStripMenuItem.Click += new System.EventHandler(this.serialCommunicationsToolStripMenuItem_Click);
            // 
            // networkToolStripMenuItem
            // 
            this.networkToolStripMenuItem.Name = "networkToolStripMenuItem";
            resources.ApplyResources(this.networkToolStripMenuItem, "networkToolStripMenuItem");
            this.networkToolStripMenuItem.Click += new System.EventHandler(this.networkToolStripMenuItem_Click);
            // 
            // liveScoreDebugToolStripMenuItem
            // 
            this.liveScoreDebugToolStripMenuItem.Name = "liveScoreDebugToolStripMenuItem";
            resources.ApplyResources(this.liveScoreDebugToolStripMenuItem, "liveScoreDebugToolStripMenuItem");
            this.liveScoreDebugToolStripMenuItem.Click += new System.EventHandler(this.liveScoreDebugToolStripMenuItem_Click);
            // 
            // dumpMemoryToolStripMenuItem
            // 
            this.dumpMemoryToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dumpNowToolStripMenuItem,
            this.dumpOnErrorToolStripMenuItem,
            this.dumpWhenUnresponsiveToolStripMenuItem});
            this.dumpMemoryToolStripMenuItem.Name = "dumpMemoryToolStripMenuItem";
            resources.ApplyResources(this.dumpMemoryToolStripMenuItem, "dumpMemoryToolStripMenuItem");
            // 
            // dumpNowToolStripMenuItem
            // 
            this.dumpNowToolStripMenuItem.Name = "dumpNowToolStripMenuItem";
            resources.ApplyResources(this.dumpNowToolStripMenuItem, "dumpNowToolStripMenuItem");
            this.dumpNowToolStripMenuItem.Click += new System.EventHandler(this.dumpNowToolStripMenuItem_Click);
            // 
            // dumpOnErrorToolStripMenuItem
            // 
            this.dumpOnErrorToolStripMenuItem.Name = "dumpOnErrorToolStripMenuItem";
            resources.ApplyResources(this.dumpOnErrorToolStripMenuItem, "dumpOnErrorToolStripMenuItem");
            this.dumpOnErrorToolStripMenuItem.Click += new System.EventHandler(this.dumpOnErrorToolStripMenuItem_Click);
            // 
            // dumpWhenUnresponsiveToolStripMenuItem
            // 
            this.dumpWhenUnresponsiveToolStripMenuItem.Name = "dumpWhenUnresponsiveToolStripMenuItem";
            resources.ApplyResources(this.dumpWhenUnresponsiveToolStripMenuItem, "dumpWhenUnresponsiveToolStripMenuItem");
            this.dumpWhenUnresponsiveToolStripMenuItem.Click += new System.EventHandler(this.dumpWhenUnresponsiveToolStripMenuItem_Click);

            // 
            // checkContestDefinitionSyntaxToolStripMenuItem
            // 
            this.checkContestDefinitionSyntaxToolStripMenuItem.Name = "checkContestDefinitionSyntaxToolStripMenuItem";
            resources.ApplyResources(this.checkContestDefinitionSyntaxToolStripMenuItem, "checkContestDefinitionSyntaxToolStripMenuItem");
            this.checkContestDefinitionSyntaxToolStripMenuItem.Click += new System.EventHandler(this.checkContestDefinitionSyntaxToolStripMenuItem_Click);
            // 
            // resetInterfacesToolStripMenuItem
            // 
            this.resetInterfacesToolStripMenuItem.Name = "resetInterfacesToolStripMenuItem";
            resources.ApplyResources(this.resetInterfacesToolStripMenuItem, "resetInterfacesToolStripMenuItem");
            this.resetInterfacesToolStripMenuItem.Click += new System.EventHandler(this.resetInterfacesToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadContestAtStartupToolStripMenuItem,
            this.automaticBackupToolStripMenuItem,
            this.toolStripMenuItem31,
            this.languageToolStripMenuItem,
            this.keyboardSelectorToolStripMenuItem,
            this.toolStripMenuItem27,
            this.cWToolStripMenuItem,
            this.toolStripMenuItem11,
            this.configureInterfacesToolStripMenuItem,
            this.interfaceSpecificToolStripMenuItem,
            this.configureAntennaServerToolStripMenuItem,
            this.rttyConfigurationToolStripMenuItem,
            this.configureMicrohamPins,
            this.configureOTRSPPins,
            this.configureWinKeyPins,
            this.configureMP3,
            this.pSTRotatorConfigurationToolStripMenuItem,
            this.toolStripMenuItem3,
            this.configureNetworkToolStripMenuItem,
            this.networkEnabledToolStripMenuItem,
            this.networkingToolStripMenuItem,
            this.broadcastToolStripMenuItem,
            this.toolStripMenuItem19,
            this.dXClusterToolStripMenuItem1,
            this.toolStripMenuItem15,
            this.hamCAPToolStripMenuItem,
            this.dataFilesToolStripMenuItem,
            this.statisticsFilesToolStripMenuItem,
            this.toolStripMenuItem17,
            this.logToolStripMenuItem,
            this.toolStripMenuItem18,
            this.frequencyAllocationToolStripMenuItem,
            this.toolStripMenuItem42,
            this.windowsToolStripMenuItem1,
            this.toolbarToolStripMenuItem,
            this.restoreWindowsPositionsToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
            // 
            // loadContestAtStartupToolStripMenuItem
            // 
            this.loadContestAtStartupToolStripMenuItem.CheckOnClick = true;
            this.loadContestAtStartupToolStripMenuItem.Name = "loadContestAtStartupToolStripMenuItem";
            resources.ApplyResources(this.loadContestAtStartupToolStripMenuItem, "loadContestAtStartupToolStripMenuItem");
            this.loadContestAtStartupToolStripMenuItem.Click += new System.EventHandler(this.LoadContestAtStartupToolStripMenuItem_Click);
            // 
            // automaticBackupToolStripMenuItem
            // 
            this.automaticBackupToolStripMenuItem.Name = "automaticBackupToolStripMenuItem";
            resources.ApplyResources(this.automaticBackupToolStripMenuItem, "automaticBackupToolStripMenuItem");
            this.automaticBackupToolStripMenuItem.Click += new System.EventHandler(this.automaticBackupToolStripMenuItem_Click);
            // 
            // toolStripMenuItem31
            // 
            this.toolStripMenuItem31.Name = "toolStripMenuItem31";
            resources.ApplyResources(this.toolStripMenuItem31, "toolStripMenuItem31");
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.languageEnglish,
            this.languageCroatian,
            this.languageItalian,
            this.languageGerman,
            this.languageSpanish,
            this.languageFrench,
            this.languageNorwegian});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            resources.ApplyResources(this.languageToolStripMenuItem, "languageToolStripMenuItem");
            // 
            // languageEnglish
            // 
            this.languageEnglish.Name = "languageEnglish";
            resources.ApplyResources(this.languageEnglish, "languageEnglish");
            this.languageEnglish.Click += new System.EventHandler(this.language_Click);
            // 
            // languageCroatian
            // 
            this.languageCroatian.Name = "languageCroatian";
            resources.ApplyResources(this.languageCroatian, "languageCroatian");
            this.languageCroatian.Click += new System.EventHandler(this.language_Click);
            // 
            // languageItalian
            // 
            this.languageItalian.Name = "languageItalian";
            resources.ApplyResources(this.languageItalian, "languageItalian");
            this.languageItalian.Click += new System.EventHandler(this.language_Click);
            // 
            // languageGerman
            // 
            this.languageGerman.Name = "languageGerman";
            resources.ApplyResources(this.languageGerman, "languageGerman");
            this.languageGerman.Click += new System.EventHandler(this.language_Click);
            // 
            // languageSpanish
            // 
            this.languageSpanish.Name = "languageSpanish";
            resources.ApplyResources(this.languageSpanish, "languageSpanish");
            this.languageSpanish.Click += new System.EventHandler(this.language_Click);
            // 
            // languageFrench
            // 
            this.languageFrench.Name = "languageFrench";
            resources.ApplyResources(this.languageFrench, "languageFrench");
            this.languageFrench.Click += new System.EventHandler(this.language_Click);
            // 
            // languageNorwegian
            // 
            this.languageNorwegian.Name = "languageNorwegian";
            resources.ApplyResources(this.languageNorwegian, "languageNorwegian");
            this.languageNorwegian.Click += new System.EventHandler(this.language_Click);
            // 
            // keyboardSelectorToolStripMenuItem
            // 
            this.keyboardSelectorToolStripMenuItem.Name = "keyboardSelectorToolStripMenuItem";
            resources.ApplyResources(this.keyboardSelectorToolStripMenuItem, "keyboardSelectorToolStripMenuItem");
            this.keyboardSelectorToolStripMenuItem.Click += new System.EventHandler(this.keyboardSelectorToolStripMenuItem_Click);
            // 
            // toolStripMenuItem27
            // 
            this.toolStripMenuItem27.Name = "toolStripMenuItem27";
            resources.ApplyResources(this.toolStripMenuItem27, "toolStripMenuItem27");
            // 
            // cWToolStripMenuItem
            // 
            this.cWToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.modifyStandardMessagesToolStripMenuItem,
            this.modifyAdditionalMessagesToolStripMenuItem,
            this.toolStripMenuItem12,
            this.cwspeedToolStripMenuItem,
            this.cwserialNumberToolStripMenuItem,
            this.toolStripMenuItem25,
            this.cwleadingZerosToolStripMenuItem,
            this.roundFreqToNearestKHzWhenSendingFromMacroToolStripMenuItem,
            this.workDupesToolStripMenuItem,
            this.remapKeysInKeyboardModeToolStripMenuItem,
            this.remapKeysInQTCSendToolStripMenuItem,
            this.remapKeysInQTCReceiveToolStripMenuItem,
            this.autoSendingToolStripMenuItem,
            this.enableSmartCorrectionToolStripMenuItem,
            this.copyHourInReceivedQTCsToolStripMenuItem,
            this.QTCFontSizeToolStripMenuItem});
            this.cWToolStripMenuItem.Name = "cWToolStripMenuItem";
            resources.ApplyResources(this.cWToolStripMenuItem, "cWToolStripMenuItem");
            // 
            // modifyStandardMessagesToolStripMenuItem
            // 
            this.modifyStandardMessagesToolStripMenuItem.Name = "modifyStandardMessagesToolStripMenuItem";
            resources.ApplyResources(this.modifyStandardMessagesToolStripMenuItem, "modifyStandardMessagesToolStripMenuItem");
            this.modifyStandardMessagesToolStripMenuItem.Click += new System.EventHandler(this.modifyStandardMessagesToolStripMenuItem_Click);
            // 
            // modifyAdditionalMessagesToolStripMenuItem
            // 
            this.modifyAdditionalMessagesToolStripMenuItem.Name = "modifyAdditionalMessagesToolStripMenuItem";
            resources.ApplyResources(this.modifyAdditionalMessagesToolStripMenuItem, "modifyAdditionalMessagesToolStripMenuItem");
            this.modifyAdditionalMessagesToolStripMenuItem.Click += new System.EventHandler(this.modifyAdditionalMessagesToolStripMenuItem_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            resources.ApplyResources(this.toolStripMenuItem12, "toolStripMenuItem12");
            // 
            // cwspeedToolStripMenuItem
            // 
            this.cwspeedToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sidetoneToolStripMenuItem,
            this.enableDifferentR1R2SpeedToolStripMenuItem,
            this.shortenedSpacesCTSpacesToolStripMenuItem,
            this.toolStripSeparator5,
            this.cwSpeedToolStripMenuItem1,
            this.cwspeeddecreaseToolStripMenuItem,
            this.cwspeeddecreaseOtherToolStripMenuItem,
            this.cwspeedincreaseToolStripMenuItem,
            this.cwspeedincreaseOtherToolStripMenuItem});
            this.cwspeedToolStripMenuItem.Name = "cwspeedToolStripMenuItem";
            resources.ApplyResources(this.cwspeedToolStripMenuItem, "cwspeedToolStripMenuItem");
            // 
            // sidetoneToolStripMenuItem
            // 
            this.sidetoneToolStripMenuItem.Name = "sidetoneToolStripMenuItem";
            resources.ApplyResources(this.sidetoneToolStripMenuItem, "sidetoneToolStripMenuItem");
            this.sidetoneToolStripMenuItem.Click += new System.EventHandler(this.sidetoneToolStripMenuItem_Click);
            // 
            // enableDifferentR1R2SpeedToolStripMenuItem
            // 
            this.enableDifferentR1R2SpeedToolStripMenuItem.Name = "enableDifferentR1R2SpeedToolStripMenuItem";
            resources.ApplyResources(this.enableDifferentR1R2SpeedToolStripMenuItem, "enableDifferentR1R2SpeedToolStripMenuItem");
            this.enableDifferentR1R2SpeedToolStripMenuItem.Click += new System.EventHandler(this.enableDifferentR1R2SpeedToolStripMenuItem_Click);
            // 
            // shortenedSpacesCTSpacesToolStripMenuItem
            // 
            this.shortenedSpacesCTSpacesToolStripMenuItem.Name = "shortenedSpacesCTSpacesToolStripMenuItem";
            resources.ApplyResources(this.shortenedSpacesCTSpacesToolStripMenuItem, "shortenedSpacesCTSpacesToolStripMenuItem");
            this.shortenedSpacesCTSpacesToolStripMenuItem.Click += new System.EventHandler(this.shortenedSpacesCTSpacesToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // cwSpeedToolStripMenuItem1
            // 
            this.cwSpeedToolStripMenuItem1.Name = "cwSpeedToolStripMenuItem1";
            resources.ApplyResources(this.cwSpeedToolStripMenuItem1, "cwSpeedToolStripMenuItem1");
            this.cwSpeedToolStripMenuItem1.Click += new System.EventHandler(this.cwSpeedToolStripMenuItem1_Click);
            // 
            // cwspeeddecreaseToolStripMenuItem
            // 
            this.cwspeeddecreaseToolStripMenuItem.Name = "cwspeeddecreaseToolStripMenuItem";
            resources.ApplyResources(this.cwspeeddecreaseToolStripMenuItem, "cwspeeddecreaseToolStripMenuItem");
            this.cwspeeddecreaseToolStripMenuItem.Click += new System.EventHandler(this.cwspeeddecreaseToolStripMenuItem_Click);
            // 
            // cwspeeddecreaseOtherToolStripMenuItem
            // 
            this.cwspeeddecreaseOtherToolStripMenuItem.Name = "cwspeeddecreaseOtherToolStripMenuItem";
            resources.ApplyResources(this.cwspeeddecreaseOtherToolStripMenuItem, "cwspeeddecreaseOtherToolStripMenuItem");
            this.cwspeeddecreaseOtherToolStripMenuItem.Click += new System.EventHandler(this.cwspeeddecreaseOtherToolStripMenuItem_Click);
            // 
            // cwspeedincreaseToolStripMenuItem
            // 
            this.cwspeedincreaseToolStripMenuItem.Name = "cwspeedincreaseToolStripMenuItem";
            resources.ApplyResources(this.cwspeedincreaseToolStripMenuItem, "cwspeedincreaseToolStripMenuItem");
            this.cwspeedincreaseToolStripMenuItem.Click += new System.EventHandler(this.cwspeedincreaseToolStripMenuItem_Click);
            // 
            // cwspeedincreaseOtherToolStripMenuItem
            // 
            this.cwspeedincreaseOtherToolStripMenuItem.Name = "cwspeedincreaseOtherToolStripMenuItem";
            resources.ApplyResources(this.cwspeedincreaseOtherToolStripMenuItem, "cwspeedincreaseOtherToolStripMenuItem");
            this.cwspeedincreaseOtherToolStripMenuItem.Click += new System.EventHandler(this.cwspeedincreaseOtherToolStripMenuItem_Click);
            // 
            // cwserialNumberToolStripMenuItem
            // 
            this.cwserialNumberToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.useOInsteadTForZeroToolStripMenuItem,
            this.toolStripMenuItem13,
            this.cwnotAbbreviatedToolStripMenuItem,
            this.cwhalfAbbreviatedToolStripMenuItem,
            this.cwabbreviatedToolStripMenuItem,
            this.cwproabbreviatedToolStripMenuItem,
            this.cwCustomabbreviatedToolStripMenuItem,
            this.toolStripMenuItem33,
            this.setCustomAbbreviationTableToolStripMenuItem});
            this.cwserialNumberToolStripMenuItem.Name = "cwserialNumberToolStripMenuItem";
            resources.ApplyResources(this.cwserialNumberToolStripMenuItem, "cwserialNumberToolStripMenuItem");
            // 
            // useOInsteadTForZeroToolStripMenuItem
            // 
            this.useOInsteadTForZeroToolStripMenuItem.Name = "useOInsteadTForZeroToolStripMenuItem";
            resources.ApplyResources(this.useOInsteadTForZeroToolStripMenuItem, "useOInsteadTForZeroToolStripMenuItem");
            this.useOInsteadTForZeroToolStripMenuItem.Click += new System.EventHandler(this.useOInsteadTForZeroToolStripMenuItem_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            resources.ApplyResources(this.toolStripMenuItem13, "toolStripMenuItem13");
            // 
            // cwnotAbbreviatedToolStripMenuItem
            // 
            this.cwnotAbbreviatedToolStripMenuItem.Name = "cwnotAbbreviatedToolStripMenuItem";
            resources.ApplyResources(this.cwnotAbbreviatedToolStripMenuItem, "cwnotAbbreviatedToolStripMenuItem");
            this.cwnotAbbreviatedToolStripMenuItem.Click += new System.EventHandler(this.cwnotAbbreviatedToolStripMenuItem_Click);
            // 
            // cwhalfAbbreviatedToolStripMenuItem
            // 
            this.cwhalfAbbreviatedToolStripMenuItem.Checked = true;
            this.cwhalfAbbreviatedToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.cwhalfAbbreviatedToolStripMenuItem, "cwhalfAbbreviatedToolStripMenuItem");
            this.cwhalfAbbreviatedToolStripMenuItem.Name = "cwhalfAbbreviatedToolStripMenuItem";
            this.cwhalfAbbreviatedToolStripMenuItem.Click += new System.EventHandler(this.cwhalfAbbreviatedToolStripMenuItem_Click);
            // 
            // cwabbreviatedToolStripMenuItem
            // 
            this.cwabbreviatedToolStripMenuItem.Name = "cwabbreviatedToolStripMenuItem";
            resources.ApplyResources(this.cwabbreviatedToolStripMenuItem, "cwabbreviatedToolStripMenuItem");
            this.cwabbreviatedToolStripMenuItem.Click += new System.EventHandler(this.cwabbreviatedToolStripMenuItem_Click);
            // 
            // cwproabbreviatedToolStripMenuItem
            // 
            this.cwproabbreviatedToolStripMenuItem.Name = "cwproabbreviatedToolStripMenuItem";
            resources.ApplyResources(this.cwproabbreviatedToolStripMenuItem, "cwproabbreviatedToolStripMenuItem");
            this.cwproabbreviatedToolStripMenuItem.Click += new System.EventHandler(this.cwproabbreviatedToolStripMenuItem_Click);
            // 
            // cwCustomabbreviatedToolStripMenuItem
            // 
            this.cwCustomabbreviatedToolStripMenuItem.Name = "cwCustomabbreviatedToolStripMenuItem";
            resources.ApplyResources(this.cwCustomabbreviatedToolStripMenuItem, "cwCustomabbreviatedToolStripMenuItem");
            this.cwCustomabbreviatedToolStripMenuItem.Click += new System.EventHandler(this.cwCustomabbreviatedToolStripMenuItem_Click);
            // 
            // toolStripMenuItem33
            // 
            this.toolStripMenuItem33.Name = "toolStripMenuItem33";
            resources.ApplyResources(this.toolStripMenuItem33, "toolStripMenuItem33");
            // 
            // setCustomAbbreviationTableToolStripMenuItem
            // 
            this.setCustomAbbreviationTableToolStripMenuItem.Name = "setCustomAbbreviationTableToolStripMenuItem";
            resources.ApplyResources(this.setCustomAbbreviationTableToolStripMenuItem, "setCustomAbbreviationTableToolStripMenuItem");
            this.setCustomAbbreviationTableToolStripMenuItem.Click += new System.EventHandler(this.setCustomAbbreviationTableToolStripMenuItem_Click);
            // 
            // toolStripMenuItem25
            // 
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            resources.ApplyResources(this.toolStripMenuItem25, "toolStripMenuItem25");
            // 
            // cwleadingZerosToolStripMenuItem
            // 
            this.cwleadingZerosToolStripMenuItem.Checked = true;
            this.cwleadingZerosToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cwleadingZerosToolStripMenuItem.Name = "cwleadingZerosToolStripMenuItem";
            resources.ApplyResources(this.cwleadingZerosToolStripMenuItem, "cwleadingZerosToolStripMenuItem");
            this.cwleadingZerosToolStripMenuItem.Click += new System.EventHandler(this.cwleadingZerosToolStripMenuItem_Click);
            // 
            // roundFreqToNearestKHzWhenSendingFromMacroToolStripMenuItem
            // 
            this.roundFreqToNearestKHzWhenSendingFromMacroToolStripMenuItem.Name = "roundFreqToNearestKHzWhenSendingFromMacroToolStripMenuItem";
            resources.ApplyResources(this.roundFreqToNearestKHzWhenSendingFromMacroToolStripMenuItem, "roundFreqToNearestKHzWhenSendingFromMacroToolStripMenuItem");
            this.roundFreqToNearestKHzWhenSendingFromMacroToolStripMenuItem.Click += new System.EventHandler(this.roundFreqToNearestKHzWhenSendingFromMacroToolStripMenuItem_Click);
            // 
            // workDupesToolStripMenuItem
            // 
            this.workDupesToolStripMenuItem.Checked = true;
            this.workDupesToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.workDupesToolStripMenuItem.Name = "workDupesToolStripMenuItem";
            resources.ApplyResources(this.workDupesToolStripMenuItem, "workDupesToolStripMenuItem");
            this.workDupesToolStripMenuItem.Click += new System.EventHandler(this.workDupesToolStripMenuItem_Click);
            // 
            // remapKeysInKeyboardModeToolStripMenuItem
            // 
            this.remapKeysInKeyboardModeToolStripMenuItem.Name = "remapKeysInKeyboardModeToolStripMenuItem";
            resources.ApplyResources(this.remapKeysInKeyboardModeToolStripMenuItem, "remapKeysInKeyboardModeToolStripMenuItem");
            this.remapKeysInKeyboardModeToolStripMenuItem.Click += new System.EventHandler(this.remapKeysInKeyboardModeToolStripMenuItem_Click);
            // 
            // remapKeysInQTCSendToolStripMenuItem
            // 
            this.remapKeysInQTCSendToolStripMenuItem.Name = "remapKeysInQTCSendToolStripMenuItem";
            resources.ApplyResources(this.remapKeysInQTCSendToolStripMenuItem, "remapKeysInQTCSendToolStripMenuItem");
            this.remapKeysInQTCSendToolStripMenuItem.Click += new System.EventHandler(this.remapKeysInQTCSendToolStripMenuItem_Click);
            // 
            // remapKeysInQTCReceiveToolStripMenuItem
            // 
            this.remapKeysInQTCReceiveToolStripMenuItem.Name = "remapKeysInQTCReceiveToolStripMenuItem";
            resources.ApplyResources(this.remapKeysInQTCReceiveToolStripMenuItem, "remapKeysInQTCReceiveToolStripMenuItem");
            this.remapKeysInQTCReceiveToolStripMenuItem.Click += new System.EventHandler(this.remapKeysInQTCReceiveToolStripMenuItem_Click);
            // 
            // autoSendingToolStripMenuItem
            // 
            this.autoSendingToolStripMenuItem.Name = "autoSendingToolStripMenuItem";
            resources.ApplyResources(this.autoSendingToolStripMenuItem, "autoSendingToolStripMenuItem");
            this.autoSendingToolStripMenuItem.Click += new System.EventHandler(this.autoSendingToolStripMenuItem_Click);
            // 
            // enableSmartCorrectionToolStripMenuItem
            // 
            this.enableSmartCorrectionToolStripMenuItem.Name = "enableSmartCorrectionToolStripMenuItem";
            resources.ApplyResources(this.enableSmartCorrectionToolStripMenuItem, "enableSmartCorrectionToolStripMenuItem");
            this.enableSmartCorrectionToolStripMenuItem.Click += new System.EventHandler(this.enableSmartCorrectionToolStripMenuItem_Click);
            // 
            // copyHourInReceivedQTCsToolStripMenuItem
            // 
            this.copyHourInReceivedQTCsToolStripMenuItem.Name = "copyHourInReceivedQTCsToolStripMenuItem";
            resources.ApplyResources(this.copyHourInReceivedQTCsToolStripMenuItem, "copyHourInReceivedQTCsToolStripMenuItem");
            this.copyHourInReceivedQTCsToolStripMenuItem.Click += new System.EventHandler(this.copyHourInReceivedQTCsToolStripMenuItem_Click);
            // 
            // QTCFontSizeToolStripMenuItem
            // 
            this.QTCFontSizeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.QTCFontSize06ToolStripMenuItem,
            this.QTCFontSize07ToolStripMenuItem,
            this.QTCFontSize08ToolStripMenuItem,
            this.QTCFontSize09ToolStripMenuItem,
            this.QTCFontSize10ToolStripMenuItem,
            this.QTCFontSize11ToolStripMenuItem,
            this.QTCFontSize12ToolStripMenuItem,
            this.QTCFontSize14ToolStripMenuItem,
            this.QTCFontSize16ToolStripMenuItem,
            this.QTCFontSize20ToolStripMenuItem});
            this.QTCFontSizeToolStripMenuItem.Name = "QTCFontSizeToolStripMenuItem";
            resources.ApplyResources(this.QTCFontSizeToolStripMenuItem, "QTCFontSizeToolStripMenuItem");
            // 
            // QTCFontSize06ToolStripMenuItem
            // 
            this.QTCFontSize06ToolStripMenuItem.Name = "QTCFontSize06ToolStripMenuItem";
            resources.ApplyResources(this.QTCFontSize06ToolStripMenuItem, "QTCFontSize06ToolStripMenuItem");
            this.QTCFontSize06ToolStripMenuItem.Click += new System.EventHandler(this.QTCFontSizeToolStripMenuItem_Click);
            // 
            // QTCFontSize07ToolStripMenuItem
            // 
            this.QTCFontSize07ToolStripMenuItem.Name = "QTCFontSize07ToolStripMenuItem";
            resources.ApplyResources(this.QTCFontSize07ToolStripMenuItem, "QTCFontSize07ToolStripMenuItem");
            this.QTCFontSize07ToolStripMenuItem.Click += new System.EventHandler(this.QTCFontSizeToolStripMenuItem_Click);
            // 
            // QTCFontSize08ToolStripMenuItem
            // 
            this.QTCFontSize08ToolStripMenuItem.Name = "QTCFontSize08ToolStripMenuItem";
            resources.ApplyResources(this.QTCFontSize08ToolStripMenuItem, "QTCFontSize08ToolStripMenuItem");
            this.QTCFontSize08ToolStripMenuItem.Click += new System.EventHandler(this.QTCFontSizeToolStripMenuItem_Click);
            // 
            // QTCFontSize09ToolStripMenuItem
            // 
            this.QTCFontSize09ToolStripMenuItem.Name = "QTCFontSize09ToolStripMenuItem";
            resources.ApplyResources(this.QTCFontSize09ToolStripMenuItem, "QTCFontSize09ToolStripMenuItem");
            this.QTCFontSize09ToolStripMenuItem.Click += new System.EventHandler(this.QTCFontSizeToolStripMenuItem_Click);
            // 
            // QTCFontSize10ToolStripMenuItem
            // 
            this.QTCFontSize10ToolStripMenuItem.Name = "QTCFontSize10ToolStripMenuItem";
            resources.ApplyResources(this.QTCFontSize10ToolStripMenuItem, "QTCFontSize10ToolStripMenuItem");
            this.QTCFontSize10ToolStripMenuItem.Click += new System.EventHandler(this.QTCFontSizeToolStripMenuItem_Click);
            // 
            // QTCFontSize11ToolStripMenuItem
            // 
            this.QTCFontSize11ToolStripMenuItem.Name = "QTCFontSize11ToolStripMenuItem";
            resources.ApplyResources(this.QTCFontSize11ToolStripMenuItem, "QTCFontSize11ToolStripMenuItem");
            this.QTCFontSize11ToolStripMenuItem.Click += new System.EventHandler(this.QTCFontSizeToolStripMenuItem_Click);
            // 
            // QTCFontSize12ToolStripMenuItem
            // 
            this.QTCFontSize12ToolStripMenuItem.Name = "QTCFontSize12ToolStripMenuItem";
            resources.ApplyResources(this.QTCFontSize12ToolStripMenuItem, "QTCFontSize12ToolStripMenuItem");
            this.QTCFontSize12ToolStripMenuItem.Click += new System.EventHandler(this.QTCFontSizeToolStripMenuItem_Click);
            // 
            // QTCFontSize14ToolStripMenuItem
            // 
            this.QTCFontSize14ToolStripMenuItem.Name = "QTCFontSize14ToolStripMenuItem";
            resources.ApplyResources(this.QTCFontSize14ToolStripMenuItem, "QTCFontSize14ToolStripMenuItem");
            this.QTCFontSize14ToolStripMenuItem.Click += new System.EventHandler(this.QTCFontSizeToolStripMenuItem_Click);
            // 
            // QTCFontSize16ToolStripMenuItem
            // 
            this.QTCFontSize16ToolStripMenuItem.Name = "QTCFontSize16ToolStripMenuItem";
            resources.ApplyResources(this.QTCFontSize16ToolStripMenuItem, "QTCFontSize16ToolStripMenuItem");
            this.QTCFontSize16ToolStripMenuItem.Click += new System.EventHandler(this.QTCFontSizeToolStripMenuItem_Click);
            // 
            // QTCFontSize20ToolStripMenuItem
            // 
            this.QTCFontSize20ToolStripMenuItem.Name = "QTCFontSize20ToolStripMenuItem";
            resources.ApplyResources(this.QTCFontSize20ToolStripMenuItem, "QTCFontSize20ToolStripMenuItem");
            this.QTCFontSize20ToolStripMenuItem.Click += new System.EventHandler(this.QTCFontSizeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            resources.ApplyResources(this.toolStripMenuItem11, "toolStripMenuItem11");
            // 
            // configureInterfacesToolStripMenuItem
            // 
            this.configureInterfacesToolStripMenuItem.Name = "configureInterfacesToolStripMenuItem";
            resources.ApplyResources(this.configureInterfacesToolStripMenuItem, "configureInterfacesToolStripMenuItem");
            this.configureInterfacesToolStripMenuItem.Click += new System.EventHandler(this.configureInterfacesToolStripMenuItem_Click);
            // 
            // interfaceSpecificToolStripMenuItem
            // 
            this.interfaceSpecificToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.allowDifferentTXRXAntennaToolStripMenuItem,
            this.allowDifferentTXAndRXControllerAntennasToolStripMenuItem,
            this.useDigitalDecoderFreqCorrectionToolStripMenuItem,
            this.rightClickInDigitalDecoderWindowDoesESMToolStripMenuItem,
            this.automaticallyOpencloseDigitalWindowOnModeChangeToolStripMenuItem,
            this.preventTXIfSameBand,
            this.useSPLITCommandInSO2VTechniqueToolStripMenuItem,
            this.useDifferentBandmapBackgroundForActiveRadioToolStripMenuItem,
            this.syncRadio12FreqModeToolStripMenuItem,
            this.changeBandBothVFOToolStripMenuItem,
            this.selectFirstAvailableAntennaOnBandChangeToolStripMenuItem,
            this.partnerAndSPSelectionToolStripMenuItem});
            this.interfaceSpecificToolStripMenuItem.Name = "interfaceSpecificToolStripMenuItem";
            resources.ApplyResources(this.interfaceSpecificToolStripMenuItem, "interfaceSpecificToolStripMenuItem");
            // 
            // allowDifferentTXRXAntennaToolStripMenuItem
            // 
            this.allowDifferentTXRXAntennaToolStripMenuItem.Name = "allowDifferentTXRXAntennaToolStripMenuItem";
            resources.ApplyResources(this.allowDifferentTXRXAntennaToolStripMenuItem, "allowDifferentTXRXAntennaToolStripMenuItem");
            this.allowDifferentTXRXAntennaToolStripMenuItem.Click += new System.EventHandler(this.allowDifferentTXRXAntennaToolStripMenuItem_Click);
            // 
            // allowDifferentTXAndRXControllerAntennasToolStripMenuItem
            // 
            this.allowDifferentTXAndRXControllerAntennasToolStripMenuItem.Name = "allowDifferentTXAndRXControllerAntennasToolStripMenuItem";
            resources.ApplyResources(this.allowDifferentTXAndRXControllerAntennasToolStripMenuItem, "allowDifferentTXAndRXControllerAntennasToolStripMenuItem");
            this.allowDifferentTXAndRXControllerAntennasToolStripMenuItem.Click += new System.EventHandler(this.allowDifferentTXAndRXControllerAntennasToolStripMenuItem_Click);
            // 
            // useDigitalDecoderFreqCorrectionToolStripMenuItem
            // 
            this.useDigitalDecoderFreqCorrectionToolStripMenuItem.Name = "useDigitalDecoderFreqCorrectionToolStripMenuItem";
            resources.ApplyResources(this.useDigitalDecoderFreqCorrectionToolStripMenuItem, "useDigitalDecoderFreqCorrectionToolStripMenuItem");
            this.useDigitalDecoderFreqCorrectionToolStripMenuItem.Click += new System.EventHandler(this.useDigitalDecoderFreqCorrectionToolStripMenuItem_Click);
            // 
            // rightClickInDigitalDecoderWindowDoesESMToolStripMenuItem
            // 
            this.rightClickInDigitalDecoderWindowDoesESMToolStripMenuItem.Name = "rightClickInDigitalDecoderWindowDoesESMToolStripMenuItem";
            resources.ApplyResources(this.rightClickInDigitalDecoderWindowDoesESMToolStripMenuItem, "rightClickInDigitalDecoderWindowDoesESMToolStripMenuItem");
            this.rightClickInDigitalDecoderWindowDoesESMToolStripMenuItem.Click += new System.EventHandler(this.rightClickInDigitalDecoderWindowDoesESMToolStripMenuItem_Click);
            // 
            // automaticallyOpencloseDigitalWindowOnModeChangeToolStripMenuItem
            // 
            this.automaticallyOpencloseDigitalWindowOnModeChangeToolStripMenuItem.Name = "automaticallyOpencloseDigitalWindowOnModeChangeToolStripMenuItem";
            resources.ApplyResources(this.automaticallyOpencloseDigitalWindowOnModeChangeToolStripMenuItem, "automaticallyOpencloseDigitalWindowOnModeChangeToolStripMenuItem");
            this.automaticallyOpencloseDigitalWindowOnModeChangeToolStripMenuItem.Click += new System.EventHandler(this.automaticallyOpencloseDigitalWindowOnModeChangeToolStripMenuItem_Click);
            // 
            // preventTXIfSameBand
            // 
            this.preventTXIfSameBand.Name = "preventTXIfSameBand";
            resources.ApplyResources(this.preventTXIfSameBand, "preventTXIfSameBand");
            this.preventTXIfSameBand.Click += new System.EventHandler(this.preventTXIfSameBand_Click);
            // 
            // useSPLITCommandInSO2VTechniqueToolStripMenuItem
            // 
            this.useSPLITCommandInSO2VTechniqueToolStripMenuItem.Name = "useSPLITCommandInSO2VTechniqueToolStripMenuItem";
            resources.ApplyResources(this.useSPLITCommandInSO2VTechniqueToolStripMenuItem, "useSPLITCommandInSO2VTechniqueToolStripMenuItem");
            this.useSPLITCommandInSO2VTechniqueToolStripMenuItem.Click += new System.EventHandler(this.useSPLITCommandInSO2VTechniqueToolStripMenuItem_Click);
            // 
            // useDifferentBandmapBackgroundForActiveRadioToolStripMenuItem
            // 
            this.useDifferentBandmapBackgroundForActiveRadioToolStripMenuItem.Name = "useDifferentBandmapBackgroundForActiveRadioToolStripMenuItem";
            resources.ApplyResources(this.useDifferentBandmapBackgroundForActiveRadioToolStripMenuItem, "useDifferentBandmapBackgroundForActiveRadioToolStripMenuItem");
            this.useDifferentBandmapBackgroundForActiveRadioToolStripMenuItem.Click += new System.EventHandler(this.useDifferentBandmapBackgroundForActiveRadioToolStripMenuItem_Click);
            // 
            // syncRadio12FreqModeToolStripMenuItem
            // 
            this.syncRadio12FreqModeToolStripMenuItem.Name = "syncRadio12FreqModeToolStripMenuItem";
            resources.ApplyResources(this.syncRadio12FreqModeToolStripMenuItem, "syncRadio12FreqModeToolStripMenuItem");
            this.syncRadio12FreqModeToolStripMenuItem.Click += new System.EventHandler(this.syncRadio12FreqModeToolStripMenuItem_Click);
            // 
            // changeBandBothVFOToolStripMenuItem
            // 
            this.changeBandBothVFOToolStripMenuItem.Name = "changeBandBothVFOToolStripMenuItem";
            resources.ApplyResources(this.changeBandBothVFOToolStripMenuItem, "changeBandBothVFOToolStripMenuItem");
            this.changeBandBothVFOToolStripMenuItem.Click += new System.EventHandler(this.changeBandBothVFOToolStripMenuItem_Click);
            // 
            // selectFirstAvailableAntennaOnBandChangeToolStripMenuItem
            // 
            this.selectFirstAvailableAntennaOnBandChangeToolStripMenuItem.Name = "selectFirstAvailableAntennaOnBandChangeToolStripMenuItem";
            resources.ApplyResources(this.selectFirstAvailableAntennaOnBandChangeToolStripMenuItem, "selectFirstAvailableAntennaOnBandChangeToolStripMenuItem");
            this.selectFirstAvailableAntennaOnBandChangeToolStripMenuItem.Click += new System.EventHandler(this.selectFirstAvailableAntennaOnBandChangeToolStripMenuItem_Click);
            // 
            // partnerAndSPSelectionToolStripMenuItem
            // 
            this.partnerAndSPSelectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.partnerAlwaysToolStripMenuItem,
            this.sPAlwaysToolStripMenuItem,
            this.partnerPreferredToolStripMenuItem,
            this.sPPreferredToolStripMenuItem,
            this.automaticToolStripMenuItem});
            this.partnerAndSPSelectionToolStripMenuItem.Name = "partnerAndSPSelectionToolStripMenuItem";
            resources.ApplyResources(this.partnerAndSPSelectionToolStripMenuItem, "partnerAndSPSelectionToolStripMenuItem");
            // 
            // partnerAlwaysToolStripMenuItem
            // 
            this.partnerAlwaysToolStripMenuItem.Name = "partnerAlwaysToolStripMenuItem";
            resources.ApplyResources(this.partnerAlwaysToolStripMenuItem, "partnerAlwaysToolStripMenuItem");
            this.partnerAlwaysToolStripMenuItem.Click += new System.EventHandler(this.partnerAlwaysToolStripMenuItem_Click);
            // 
            // sPAlwaysToolStripMenuItem
            // 
            this.sPAlwaysToolStripMenuItem.Name = "sPAlwaysToolStripMenuItem";
            resources.ApplyResources(this.sPAlwaysToolStripMenuItem, "sPAlwaysToolStripMenuItem");
            this.sPAlwaysToolStripMenuItem.Click += new System.EventHandler(this.sPAlwaysToolStripMenuItem_Click);
            // 
            // partnerPreferredToolStripMenuItem
            // 
            this.partnerPreferredToolStripMenuItem.Name = "partnerPreferredToolStripMenuItem";
            resources.ApplyResources(this.partnerPreferredToolStripMenuItem, "partnerPreferredToolStripMenuItem");
            this.partnerPreferredToolStripMenuItem.Click += new System.EventHandler(this.partnerPreferredToolStripMenuItem_Click);
            // 
            // sPPreferredToolStripMenuItem
            // 
            this.sPPreferredToolStripMenuItem.Name = "sPPreferredToolStripMenuItem";
            resources.ApplyResources(this.sPPreferredToolStripMenuItem, "sPPreferredToolStripMenuItem");
            this.sPPreferredToolStripMenuItem.Click += new System.EventHandler(this.sPPreferredToolStripMenuItem_Click);
            // 
            // automaticToolStripMenuItem
            // 
            this.automaticToolStripMenuItem.Name = "automaticToolStripMenuItem";
            resources.ApplyResources(this.automaticToolStripMenuItem, "automaticToolStripMenuItem");
            this.automaticToolStripMenuItem.Click += new System.EventHandler(this.automaticToolStripMenuItem_Click);
            // 
            // configureAntennaServerToolStripMenuItem
            // 
            this.configureAntennaServerToolStripMenuItem.Name = "configureAntennaServerToolStripMenuItem";
            resources.ApplyResources(this.configureAntennaServerToolStripMenuItem, "configureAntennaServerToolStripMenuItem");
            this.configureAntennaServerToolStripMenuItem.Click += new System.EventHandler(this.configureAntennaServerToolStripMenuItem_Click);
            // 
            // rttyConfigurationToolStripMenuItem
            // 
            this.rttyConfigurationToolStripMenuItem.Name = "rttyConfigurationToolStripMenuItem";
            resources.ApplyResources(this.rttyConfigurationToolStripMenuItem, "rttyConfigurationToolStripMenuItem");
            this.rttyConfigurationToolStripMenuItem.Click += new System.EventHandler(this.rttyConfigurationToolStripMenuItem_Click);
            // 
            // configureMicrohamPins
            // 
            this.configureMicrohamPins.Name = "configureMicrohamPins";
            resources.ApplyResources(this.configureMicrohamPins, "configureMicrohamPins");
            this.configureMicrohamPins.Click += new System.EventHandler(this.configureMicrohamPins_Click);
            // 
            // configureOTRSPPins
            // 
            this.configureOTRSPPins.Name = "configureOTRSPPins";
            resources.ApplyResources(this.configureOTRSPPins, "configureOTRSPPins");
            this.configureOTRSPPins.Click += new System.EventHandler(this.configureOTRSPPins_Click);
            // 
            // configureWinKeyPins
            // 
            this.configureWinKeyPins.Name = "configureWinKeyPins";
            resources.ApplyResources(this.configureWinKeyPins, "configureWinKeyPins");
            this.configureWinKeyPins.Click += new System.EventHandler(this.configureWinKeyPins_Click);
            // 
            // configureMP3
            // 
            this.configureMP3.Name = "configureMP3";
            resources.ApplyResources(this.configureMP3, "configureMP3");
            this.configureMP3.Click += new System.EventHandler(this.configureMP3_Click);
            // 
            // pSTRotatorConfigurationToolStripMenuItem
            // 
            this.pSTRotatorConfigurationToolStripMenuItem.Name = "pSTRotatorConfigurationToolStripMenuItem";
            resources.ApplyResources(this.pSTRotatorConfigurationToolStripMenuItem, "pSTRotatorConfigurationToolStripMenuItem");
            this.pSTRotatorConfigurationToolStripMenuItem.Click += new System.EventHandler(this.pSTRotatorConfigurationToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // configureNetworkToolStripMenuItem
            // 
            this.configureNetworkToolStripMenuItem.Name = "configureNetworkToolStripMenuItem";
            resources.ApplyResources(this.configureNetworkToolStripMenuItem, "configureNetworkToolStripMenuItem");
            this.configureNetworkToolStripMenuItem.Click += new System.EventHandler(this.configureNetworkToolStripMenuItem_Click);
            // 
            // networkEnabledToolStripMenuItem
            // 
            this.networkEnabledToolStripMenuItem.Name = "networkEnabledToolStripMenuItem";
            resources.ApplyResources(this.networkEnabledToolStripMenuItem, "networkEnabledToolStripMenuItem");
            this.networkEnabledToolStripMenuItem.Click += new System.EventHandler(this.networkEnabledToolStripMenuItem_Click);
      
            // 
            // networkingToolStripMenuItem
            // 
            this.networkingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.synchronizeCWMessagesToolStripMenuItem,
            this.synchronizeLogToolStripMenuItem,
            this.dontLogQSOOnThisPCToolStripMenuItem,
            this.useNumberServerToolStripMenuItem,
            this.dontAllowQSOLoggingIfNumberIsntReservedToolStripMenuItem,
            this.blockFkeysIfBandChangeViolationToolStripMenuItem,
            this.showDifferentColorDuringWaitToolStripMenuItem,
            this.blockFkeysIfOperatorIsntLoggedToolStripMenuItem,
            this.showQSYNotificationInQSYWizardToolStripMenuItem,
            this.toolStripSeparator4,
            this.softwareInterlockEnabledToolStripMenuItem,
            this.configureInterlockToolStripMenuItem,
            this.interlockOptionsToolStripMenuItem,
            this.showQSOStatusWhenBlockedToolStripMenuItem,
            this.useOptimisticsInterlockBlockingToolStripMenuItem,
            this.toolStripMenuItem43,
            this.allowOtherStationsToAbortSendingToolStripMenuItem});
            resources.ApplyResources(this.networkingToolStripMenuItem, "networkingToolStripMenuItem");
            this.networkingToolStripMenuItem.Name = "networkingToolStripMenuItem";
            // 
            // synchronizeCWMessagesToolStripMenuItem
            // 
            this.synchronizeCWMessagesToolStripMenuItem.Name = "synchronizeCWMessagesToolStripMenuItem";
            resources.ApplyResources(this.synchronizeCWMessagesToolStripMenuItem, "synchronizeCWMessagesToolStripMenuItem");
            this.synchronizeCWMessagesToolStripMenuItem.Click += new System.EventHandler(this.synchronizeCWMessagesToolStripMenuItem_Click);
            // 
            // synchronizeLogToolStripMenuItem
            // 
            this.synchronizeLogToolStripMenuItem.Name = "synchronizeLogToolStripMenuItem";
            resources.ApplyResources(this.synchronizeLogToolStripMenuItem, "synchronizeLogToolStripMenuItem");
            this.synchronizeLogToolStripMenuItem.Click += new System.EventHandler(this.synchronizeLogToolStripMenuItem_Click);
            // 
            // dontLogQSOOnThisPCToolStripMenuItem
            // 
            this.dontLogQSOOnThisPCToolStripMenuItem.Name = "dontLogQSOOnThisPCToolStripMenuItem";
            resources.ApplyResources(this.dontLogQSOOnThisPCToolStripMenuItem, "dontLogQSOOnThisPCToolStripMenuItem");
            this.dontLogQSOOnThisPCToolStripMenuItem.Click += new System.EventHandler(this.dontLogQSOOnThisPCToolStripMenuItem_Click);
            // 
            // useNumberServerToolStripMenuItem
            // 
            this.useNumberServerToolStripMenuItem.Name = "useNumberServerToolStripMenuItem";
            resources.ApplyResources(this.useNumberServerToolStripMenuItem, "useNumberServerToolStripMenuItem");
            this.useNumberServerToolStripMenuItem.Click += new System.EventHandler(this.useNumberServerToolStripMenuItem_Click);
            // 
            // dontAllowQSOLoggingIfNumberIsntReservedToolStripMenuItem
            // 
            this.dontAllowQSOLoggingIfNumberIsntReservedToolStripMenuItem.Name = "dontAllowQSOLoggingIfNumberIsntReservedToolStripMenuItem";
            resources.ApplyResources(this.dontAllowQSOLoggingIfNumberIsntReservedToolStripMenuItem, "dontAllowQSOLoggingIfNumberIsntReservedToolStripMenuItem");
            this.dontAllowQSOLoggingIfNumberIsntReservedToolStripMenuItem.Click += new System.EventHandler(this.dontAllowQSOLoggingIfNumberIsntReservedToolStripMenuItem_Click);
            // 
            // blockFkeysIfBandChangeViolationToolStripMenuItem
            // 
            this.blockFkeysIfBandChangeViolationToolStripMenuItem.Name = "blockFkeysIfBandChangeViolationToolStripMenuItem";
            resources.ApplyResources(this.blockFkeysIfBandChangeViolationToolStripMenuItem, "blockFkeysIfBandChangeViolationToolStripMenuItem");
            this.blockFkeysIfBandChangeViolationToolStripMenuItem.Click += new System.EventHandler(this.blockFkeysIfBandChangeViolationToolStripMenuItem_Click);
            // 
            // showDifferentColorDuringWaitToolStripMenuItem
            // 
            this.showDifferentColorDuringWaitToolStripMenuItem.Name = "showDifferentColorDuringWaitToolStripMenuItem";
            resources.ApplyResources(this.showDifferentColorDuringWaitToolStripMenuItem, "showDifferentColorDuringWaitToolStripMenuItem");
            this.showDifferentColorDuringWaitToolStripMenuItem.Click += new System.EventHandler(this.showDifferentActiveQSOLineColorDuringWaitStatusToolStripMenuItem_Click);
            // 
            // blockFkeysIfOperatorIsntLoggedToolStripMenuItem
            // 
            this.blockFkeysIfOperatorIsntLoggedToolStripMenuItem.Name = "blockFkeysIfOperatorIsntLoggedToolStripMenuItem";
            resources.ApplyResources(this.blockFkeysIfOperatorIsntLoggedToolStripMenuItem, "blockFkeysIfOperatorIsntLoggedToolStripMenuItem");
            this.blockFkeysIfOperatorIsntLoggedToolStripMenuItem.Click += new System.EventHandler(this.blockFkeysIfOperatorIsntLoggedToolStripMenuItem_Click);
            // 
            // showQSYNotificationInQSYWizardToolStripMenuItem
            // 
            this.showQSYNotificationInQSYWizardToolStripMenuItem.Name = "showQSYNotificationInQSYWizardToolStripMenuItem";
            resources.ApplyResources(this.showQSYNotificationInQSYWizardToolStripMenuItem, "showQSYNotificationInQSYWizardToolStripMenuItem");
            this.showQSYNotificationInQSYWizardToolStripMenuItem.Click += new System.EventHandler(this.showQSYNotificationInQSYWizardToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // softwareInterlockEnabledToolStripMenuItem
            // 
            this.softwareInterlockEnabledToolStripMenuItem.Name = "softwareInterlockEnabledToolStripMenuItem";
            resources.ApplyResources(this.softwareInterlockEnabledToolStripMenuItem, "softwareInterlockEnabledToolStripMenuItem");
            this.softwareInterlockEnabledToolStripMenuItem.Click += new System.EventHandler(this.softwareInterlockEnabledToolStripMenuItem_Click);
            // 
            // configureInterlockToolStripMenuItem
            // 
            this.configureInterlockToolStripMenuItem.Name = "configureInterlockToolStripMenuItem";
            resources.ApplyResources(this.configureInterlockToolStripMenuItem, "configureInterlockToolStripMenuItem");
            this.configureInterlockToolStripMenuItem.Click += new System.EventHandler(this.configureInterlockToolStripMenuItem_Click);
            // 
            // interlockOptionsToolStripMenuItem
            // 
            this.interlockOptionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.interlockfirstOneWinsToolStripMenuItem,
            this.interlocklastOneWinsToolStripMenuItem,
            this.interlocklastOneWinsIfNotMsgSelectionToolStripMenuItem,
            this.interlocklastOneWinsIfMsgIsSelectionToolStripMenuItem,
            this.ifnotmsgselectionToolStripMenuItem});
            this.interlockOptionsToolStripMenuItem.Name = "interlockOptionsToolStripMenuItem";
            resources.ApplyResources(this.interlockOptionsToolStripMenuItem, "interlockOptionsToolStripMenuItem");
            // 
            // interlockfirstOneWinsToolStripMenuItem
            // 
            this.interlockfirstOneWinsToolStripMenuItem.Name = "interlockfirstOneWinsToolStripMenuItem";
            resources.ApplyResources(this.interlockfirstOneWinsToolStripMenuItem, "interlockfirstOneWinsToolStripMenuItem");
            this.interlockfirstOneWinsToolStripMenuItem.Click += new System.EventHandler(this.interlocktype_Click);
            // 
            // interlocklastOneWinsToolStripMenuItem
            // 
            this.interlocklastOneWinsToolStripMenuItem.Name = "interlocklastOneWinsToolStripMenuItem";
            resources.ApplyResources(this.interlocklastOneWinsToolStripMenuItem, "interlocklastOneWinsToolStripMenuItem");
            this.interlocklastOneWinsToolStripMenuItem.Click += new System.EventHandler(this.interlocktype_Click);
            // 
            // interlocklastOneWinsIfNotMsgSelectionToolStripMenuItem
            // 
            this.interlocklastOneWinsIfNotMsgSelectionToolStripMenuItem.Name = "interlocklastOneWinsIfNotMsgSelectionToolStripMenuItem";
            resources.ApplyResources(this.interlocklastOneWinsIfNotMsgSelectionToolStripMenuItem, "interlocklastOneWinsIfNotMsgSelectionToolStripMenuItem");
            this.interlocklastOneWinsIfNotMsgSelectionToolStripMenuItem.Click += new System.EventHandler(this.interlocktype_Click);
            // 
            // interlocklastOneWinsIfMsgIsSelectionToolStripMenuItem
            // 
            this.interlocklastOneWinsIfMsgIsSelectionToolStripMenuItem.Name = "interlocklastOneWinsIfMsgIsSelectionToolStripMenuItem";
            resources.ApplyResources(this.interlocklastOneWinsIfMsgIsSelectionToolStripMenuItem, "interlocklastOneWinsIfMsgIsSelectionToolStripMenuItem");
            this.interlocklastOneWinsIfMsgIsSelectionToolStripMenuItem.Click += new System.EventHandler(this.interlocktype_Click);
            // 
            // ifnotmsgselectionToolStripMenuItem
            // 
            this.ifnotmsgselectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.interlockf1ToolStripMenuItem,
            this.interlockf2ToolStripMenuItem,
            this.interlockf3ToolStripMenuItem,
            this.interlockf4ToolStripMenuItem,
            this.interlockf5ToolStripMenuItem,
            this.interlockf6ToolStripMenuItem,
            this.interlockf7ToolStripMenuItem,
            this.interlockiNSToolStripMenuItem,
            this.interlockpLUSToolStripMenuItem,
            this.interlockkEYBToolStripMenuItem,
            this.interlockmANToolStripMenuItem});
            this.ifnotmsgselectionToolStripMenuItem.Name = "ifnotmsgselectionToolStripMenuItem";
            resources.ApplyResources(this.ifnotmsgselectionToolStripMenuItem, "ifnotmsgselectionToolStripMenuItem");
            // 
            // interlockf1ToolStripMenuItem
            // 
            this.interlockf1ToolStripMenuItem.Name = "interlockf1ToolStripMenuItem";
            resources.ApplyResources(this.interlockf1ToolStripMenuItem, "interlockf1ToolStripMenuItem");
            this.interlockf1ToolStripMenuItem.Click += new System.EventHandler(this.interlockMsgSelectionToolStripMenuItem_Click);
            // 
            // interlockf2ToolStripMenuItem
            // 
            this.interlockf2ToolStripMenuItem.Name = "interlockf2ToolStripMenuItem";
            resources.ApplyResources(this.interlockf2ToolStripMenuItem, "interlockf2ToolStripMenuItem");
            this.interlockf2ToolStripMenuItem.Click += new System.EventHandler(this.interlockMsgSelectionToolStripMenuItem_Click);
            // 
            // interlockf3ToolStripMenuItem
            // 
            this.interlockf3ToolStripMenuItem.Name = "interlockf3ToolStripMenuItem";
            resources.ApplyResources(this.interlockf3ToolStripMenuItem, "interlockf3ToolStripMenuItem");
            this.interlockf3ToolStripMenuItem.Click += new System.EventHandler(this.interlockMsgSelectionToolStripMenuItem_Click);
            // 
            // interlockf4ToolStripMenuItem
            // 
            this.interlockf4ToolStripMenuItem.Name = "interlockf4ToolStripMenuItem";
            resources.ApplyResources(this.interlockf4ToolStripMenuItem, "interlockf4ToolStripMenuItem");
            this.interlockf4ToolStripMenuItem.Click += new System.EventHandler(this.interlockMsgSelectionToolStripMenuItem_Click);
            // 
            // interlockf5ToolStripMenuItem
            // 
            this.interlockf5ToolStripMenuItem.Name = "interlockf5ToolStripMenuItem";
            resources.ApplyResources(this.interlockf5ToolStripMenuItem, "interlockf5ToolStripMenuItem");
            this.interlockf5ToolStripMenuItem.Click += new System.EventHandler(this.interlockMsgSelectionToolStripMenuItem_Click);
            // 
            // interlockf6ToolStripMenuItem
            // 
            this.interlockf6ToolStripMenuItem.Name = "interlockf6ToolStripMenuItem";
            resources.ApplyResources(this.interlockf6ToolStripMenuItem, "interlockf6ToolStripMenuItem");
            this.interlockf6ToolStripMenuItem.Click += new System.EventHandler(this.interlockMsgSelectionToolStripMenuItem_Click);
            // 
            // interlockf7ToolStripMenuItem
            // 
            this.interlockf7ToolStripMenuItem.Name = "interlockf7ToolStripMenuItem";
            resources.ApplyResources(this.interlockf7ToolStripMenuItem, "interlockf7ToolStripMenuItem");
            this.interlockf7ToolStripMenuItem.Click += new System.EventHandler(this.interlockMsgSelectionToolStripMenuItem_Click);
            // 
            // interlockiNSToolStripMenuItem
            // 
            this.interlockiNSToolStripMenuItem.Name = "interlockiNSToolStripMenuItem";
            resources.ApplyResources(this.interlockiNSToolStripMenuItem, "interlockiNSToolStripMenuItem");
            this.interlockiNSToolStripMenuItem.Click += new System.EventHandler(this.interlockMsgSelectionToolStripMenuItem_Click);
            // 
            // interlockpLUSToolStripMenuItem
            // 
            this.interlockpLUSToolStripMenuItem.Name = "interlockpLUSToolStripMenuItem";
            resources.ApplyResources(this.interlockpLUSToolStripMenuItem, "interlockpLUSToolStripMenuItem");
            this.interlockpLUSToolStripMenuItem.Click += new System.EventHandler(this.interlockMsgSelectionToolStripMenuItem_Click);
            // 
            // interlockkEYBToolStripMenuItem
            // 
            this.interlockkEYBToolStripMenuItem.Name = "interlockkEYBToolStripMenuItem";
            resources.ApplyResources(this.interlockkEYBToolStripMenuItem, "interlockkEYBToolStripMenuItem");
            this.interlockkEYBToolStripMenuItem.Click += new System.EventHandler(this.interlockMsgSelectionToolStripMenuItem_Click);
            //
            // interlockmANToolStripMenuItem
            //
            this.interlockmANToolStripMenuItem.Name = "interlockmANToolStripMenuItem";
            resources.ApplyResources(this.interlockmANToolStripMenuItem, "interlockmANToolStripMenuItem");
            this.interlockmANToolStripMenuItem.Click += new System.EventHandler(this.interlockMsgSelectionToolStripMenuItem_Click);
            // 
            // showQSOStatusWhenBlockedToolStripMenuItem
            // 
            this.showQSOStatusWhenBlockedToolStripMenuItem.Name = "showQSOStatusWhenBlockedToolStripMenuItem";
            resources.ApplyResources(this.showQSOStatusWhenBlockedToolStripMenuItem, "showQSOStatusWhenBlockedToolStripMenuItem");
            this.showQSOStatusWhenBlockedToolStripMenuItem.Click += new System.EventHandler(this.showQSOStatusWhenBlockedToolStripMenuItem_Click);
            // 
            // useOptimisticsInterlockBlockingToolStripMenuItem
            // 
            this.useOptimisticsInterlockBlockingToolStripMenuItem.Name = "useOptimisticsInterlockBlockingToolStripMenuItem";
            resources.ApplyResources(this.useOptimisticsInterlockBlockingToolStripMenuItem, "useOptimisticsInterlockBlockingToolStripMenuItem");
            this.useOptimisticsInterlockBlockingToolStripMenuItem.Click += new System.EventHandler(this.useOptimisticsInterlockBlockingMethodToolStripMenuItem_Click);
            // 
            // toolStripMenuItem43
            // 
            this.toolStripMenuItem43.Name = "toolStripMenuItem43";
            resources.ApplyResources(this.toolStripMenuItem43, "toolStripMenuItem43");
            // 
            // allowOtherStationsToAbortSendingToolStripMenuItem
            // 
            this.allowOtherStationsToAbortSendingToolStripMenuItem.Name = "allowOtherStationsToAbortSendingToolStripMenuItem";
            resources.ApplyResources(this.allowOtherStationsToAbortSendingToolStripMenuItem, "allowOtherStationsToAbortSendingToolStripMenuItem");
            this.allowOtherStationsToAbortSendingToolStripMenuItem.Click += new System.EventHandler(this.allowOtherStationsToAbortSendingToolStripMenuItem_Click);
            // 
            // broadcastToolStripMenuItem
            // 
            this.broadcastToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.radioInformationToolStripMenuItem,
            this.reportSO2VAsTwoRadiosToolStripMenuItem,
            this.toolStripSeparator10,
            this.qSOsToolStripMenuItem,
            this.useN1MMQSOFormatToolStripMenuItem,
            this.QSOTimeInMinutesOnlyToolStripMenuItem,
            this.toolStripSeparator9,
            this.antennaDirectionToolStripMenuItem,
            this.callsignOnSpaceOrTabToolStripMenuItem,
            this.callsignWhenChangedToolStripMenuItem,
            this.receiveBroadcastsToolStripMenuItem,
            this.spotWSJTXDecodesToolStripMenuItem});
            this.broadcastToolStripMenuItem.Name = "broadcastToolStripMenuItem";
            resources.ApplyResources(this.broadcastToolStripMenuItem, "broadcastToolStripMenuItem");
            // 
            // radioInformationToolStripMenuItem
            // 
            this.radioInformationToolStripMenuItem.Name = "radioInformationToolStripMenuItem";
            resources.ApplyResources(this.radioInformationToolStripMenuItem, "radioInformationToolStripMenuItem");
            this.radioInformationToolStripMenuItem.Click += new System.EventHandler(this.radioInformationToolStripMenuItem_Click);
            // 
            // reportSO2VAsTwoRadiosToolStripMenuItem
            // 
            this.reportSO2VAsTwoRadiosToolStripMenuItem.Name = "reportSO2VAsTwoRadiosToolStripMenuItem";
            resources.ApplyResources(this.reportSO2VAsTwoRadiosToolStripMenuItem, "reportSO2VAsTwoRadiosToolStripMenuItem");
            this.reportSO2VAsTwoRadiosToolStripMenuItem.Click += new System.EventHandler(this.reportSO2VAsTwoRadiosToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // qSOsToolStripMenuItem
            // 
            this.qSOsToolStripMenuItem.Name = "qSOsToolStripMenuItem";
            resources.ApplyResources(this.qSOsToolStripMenuItem, "qSOsToolStripMenuItem");
            this.qSOsToolStripMenuItem.Click += new System.EventHandler(this.qSOsToolStripMenuItem_Click);
            // 
            // useN1MMQSOFormatToolStripMenuItem
            // 
            this.useN1MMQSOFormatToolStripMenuItem.Name = "useN1MMQSOFormatToolStripMenuItem";
            resources.ApplyResources(this.useN1MMQSOFormatToolStripMenuItem, "useN1MMQSOFormatToolStripMenuItem");
            this.useN1MMQSOFormatToolStripMenuItem.Click += new System.EventHandler(this.useN1MMQSOFormatToolStripMenuItem_Click);
            // 
            // QSOTimeInMinutesOnlyToolStripMenuItem
            // 
            this.QSOTimeInMinutesOnlyToolStripMenuItem.Name = "QSOTimeInMinutesOnlyToolStripMenuItem";
        }
    }
}
