using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using DXLog.net.Properties;
using DXLogDAL;

using DralaZa;
using DXLogCalculators;

namespace DXLog.net
{
    /// <summary>
    /// Main window form.
    /// </summary>
    public partial class FrmMain : Form
    {
        #region Functions

        /// <summary>
        /// Handler de evento que actualiza el interfaz de usuario cuando hay
        /// un cambio de radio TX.
        /// </summary>
        /// <param name="radioNumber"></param>
        private void handle_TXRadioChanged(int radioNumber)
        {
            ContestDataProvider.HardwareTXRadio = radioNumber;
            if (_activeForms.ContainsKey("FrmOpInfo"))
            {
                FrmOpInfo activeFrmOpInfo = (FrmOpInfo)_activeForms["FrmOpInfo"];
                activeFrmOpInfo.ShowRadioTXStatus();
            }
        }

        /// <summary>
        /// Handles period change using odd-even pressing
        /// </summary>
        private void handle_PeriodChanged()
        {
            _dxcTable.UpdatePeriodChange(ContestDataProvider);
            RefreshDXCLines(true);
        }

        /// <summary>
        /// Handles the CW speed changes.
        /// </summary>
        /// <param name="radioNumber">Number of the radio.</param>
        /// <param name="newCWSpeed">New speed.</param>
        private void handle_CWSpeedChange(int radioNumber, int newCWSpeed)
        {
            // Speeds are stored per radio with a 0-based index, so radioNumber must be 1 or 2.
            _defaultCWSpeed[radioNumber - 1] = newCWSpeed;
            if (simulator[radioNumber - 1] != null)
            {
                simulator[radioNumber - 1].SetCWSpeed(newCWSpeed.ToString());
            }
        }

        private void RefreshDupesPerMinutes()
        {
            if (_dxcTable == null)
                return;

            bool lok = _dxcTable.RefreshDupesPerMinutes(ContestDataProvider);

            // Announcement lines are redrawn only when the dupe refresh reports a change; band
            // maps are always redrawn.
            if (lok == true)
            {
                if (_activeForms.ContainsKey("FrmDXCAnn"))
                {
                    FrmDXCAnn activeForm = (FrmDXCAnn)_activeForms["FrmDXCAnn"];
                    activeForm.RefreshDXCLineItems(false);
                }
            }

            if (_activeForms.ContainsKey("FrmBandMap1"))
            {
                FrmBandMap activeForm = (FrmBandMap)_activeForms["FrmBandMap1"];
                activeForm.RefreshBandMap(false);
            }

            if (_activeForms.ContainsKey("FrmBandMap2"))
            {
                FrmBandMap activeForm = (FrmBandMap)_activeForms["FrmBandMap2"];
                activeForm.RefreshBandMap(false);
            }
        }

        /// <summary>
        /// The short-path heading (degrees) from our country to another.
        /// </summary>
        internal int BeamHeading(DXCC dxcc)
        {
            // Longitudes are negated before the azimuth call, so the calculator takes the
            // other sign for longitude.
            DXLogCalculators.MaidenheadLocator.LatLong mylat = new DXLogCalculators.MaidenheadLocator.LatLong()
            {
                Lat = (double)ContestDataProvider.activeContest.MyDXCC.Latitude,
                Long = -(double)ContestDataProvider.activeContest.MyDXCC.Longitude
            };
            DXLogCalculators.MaidenheadLocator.LatLong otherlat = new DXLogCalculators.MaidenheadLocator.LatLong()
            {
                Lat = (double)dxcc.Latitude,
                Long = -(double)dxcc.Longitude
            };
            return (int)DXLogCalculators.MaidenheadLocator.Azimuth(mylat, otherlat);
        }

        public void handleRequestDXCCLineModifyEvent(DXCDataTableData dd, bool DeleteSpot)
        {
            DXCLine d = new DXCLine();

            if (!DeleteSpot)
            {
                FrmDXCSpotModify fd = new FrmDXCSpotModify(dd.Callsign);
                if (fd.ShowDialog() != DialogResult.OK)
                    return;

                d.Freq_kHz = dd.Frequency_kHz;
                d.Band = dd.Band;
                d.Callsign = fd.NewCallsign;
                d.Comment = "";
                d.UTC = dd.UTC;
                d.Mode = dd.Mode;
                d.Period = dd.Period;

                d.Sender = ContestDataProvider.activeContest.DalHeader.Callsign;

                // Azimuth is filled only when the new callsign resolves to a DXCC entity;
                // otherwise Az and Lp stay unset.
                DXCC dxcc = ContestDataProvider.activeContest.FindDXCC(d.Callsign);

                if (dxcc != null)
                {
                    int az = BeamHeading(dxcc);
                    d.Az = az;
                    // Long path is the opposite direction, e.g. azimuth 300 gives (300+180)%360 =
                    // 120.
                    d.Lp = (az + 180) % 360;
                }

            }

            // Delete the spot
            _dxcTable.RemoveData(dd.Frequency_kHz, dd.Callsign);

            if (sendSpotsToSmartSDRToolStripMenuItem1.Checked) BCWorker.BroadcastSpotRemove(dd.Callsign, dd.Frequency_kHz, dd.UTC);

            if (!DeleteSpot)
                AddDXCLine(false, true, true, d);

            RefreshDXCLines(true);
        }

        /// <summary>
        /// Removes a spot list. Used at contest mode switching.
        /// </summary>
        /// <param name="spotlist"></param>
        public void handleRequestBroadcastSpotListRemoveEvent(List<DXCDataTableData> spotlist)
        {
            if (sendSpotsToSmartSDRToolStripMenuItem1.Checked)
            {
                // Removals are sent on a background task so a long list does not block the UI.
                Task.Factory.StartNew(() =>
                {
                    foreach(DXCDataTableData o in spotlist)
                    {
                        string call = o.Callsign;
                        BCWorker.BroadcastSpotRemove(call, o.Frequency_kHz, o.UTC);
                    }
                });
            }
        }

        public void handleRequestDXCLineDeleteEvent(double delFrequency, string delCallsign, DateTime delSpottime)
        {
            try
            {
                _dxcTable.RemoveData(delFrequency, delCallsign);

                if (sendSpotsToSmartSDRToolStripMenuItem1.Checked) BCWorker.BroadcastSpotRemove(delCallsign, delFrequency, delSpottime);
                RefreshDXCLines(true);
            }
            catch { }
        }

        public void ReadBandMapProperties()
        {
            try
            {
                bandMapProperties.SpotsLifetimeDXC = ConfigFile.Config.Read("BandMap_LifetimeDXC", 30);
                bandMapProperties.SpotsLifetimeOP = ConfigFile.Config.Read("BandMap_LifetimeOP", 30);
                bandMapProperties.Bandwidth_CW = ConfigFile.Config.Read("BandMap_BandwidthCW", 100);
                bandMapProperties.Bandwidth_SSB = ConfigFile.Config.Read("BandMap_BandwidthSSB", 500);
                bandMapProperties.Bandwidth_RTTY = ConfigFile.Config.Read("BandMap_BandwidthRTTY", 100);
                bandMapProperties.Bandwidth_Others = ConfigFile.Config.Read("BandMap_BandwidthOthers", 100);
                bandMapProperties.SP_freq_threshold = ConfigFile.Config.Read("BandMap_Threshold", 200);
                bandMapProperties.ClearLogFieldsWhenSpot = ConfigFile.Config.Read("BandMap_ClearWhenSpot", 0);
                bandMapProperties.SP_wipe_qso = ConfigFile.Config.Read("BandMap_SPWipeQSO", false);
                bandMapProperties.SP_populate_bandmap = ConfigFile.Config.Read("BandMap_SPPopulate", false);
                bandMapProperties.SP_populate_if_valid = ConfigFile.Config.Read("BandMap_SPPopulateIfValid", false);
                bandMapProperties.SP_sendautospot = ConfigFile.Config.Read("BandMap_SPSendAutoSpot", false);
                // Four preferred spotter slots are stored separated by ';'; any other count resets
                // them to four empty entries.
                bandMapProperties.PreferredSpotter = ConfigFile.Config.Read("BandMap_PreferredSpotters", ";;;").Split(';');
                
                if (bandMapProperties.PreferredSpotter.Length != 4)
                {
                    bandMapProperties.PreferredSpotter = new string[] { "", "", "", "" };
                }
            }
            catch
            {
            }
        }

        public void SaveBandMapProperties()
        {
            try
            {
                // Flushing is off while all keys are written and turned back on at the end, so
                // they are written together.
                ConfigFile.Config.FlushOff();
                ConfigFile.Config.Save("BandMap_LifetimeDXC", bandMapProperties.SpotsLifetimeDXC);
                ConfigFile.Config.Save("BandMap_LifetimeOP", bandMapProperties.SpotsLifetimeOP);
                ConfigFile.Config.Save("BandMap_BandwidthCW", bandMapProperties.Bandwidth_CW);
                ConfigFile.Config.Save("BandMap_BandwidthSSB", bandMapProperties.Bandwidth_SSB);
                ConfigFile.Config.Save("BandMap_BandwidthRTTY", bandMapProperties.Bandwidth_RTTY);
                ConfigFile.Config.Save("BandMap_BandwidthOthers", bandMapProperties.Bandwidth_Others);
                ConfigFile.Config.Save("BandMap_ClearWhenSpot", bandMapProperties.ClearLogFieldsWhenSpot);
                ConfigFile.Config.Save("BandMap_Threshold", bandMapProperties.SP_freq_threshold);
                ConfigFile.Config.Save("BandMap_SPWipeQSO", bandMapProperties.SP_wipe_qso);
                ConfigFile.Config.Save("BandMap_SPPopulate", bandMapProperties.SP_populate_bandmap);
                ConfigFile.Config.Save("BandMap_SPPopulateIfValid", bandMapProperties.SP_populate_if_valid);
                ConfigFile.Config.Save("BandMap_SPSendAutoSpot", bandMapProperties.SP_sendautospot);
                ConfigFile.Config.Save("BandplanDefault", bandplanSelected);
                ConfigFile.Config.Save("BandMap_PreferredSpotters", string.Join(";", bandMapProperties.PreferredSpotter));
                ConfigFile.Config.FlushOn();
                ContestDataProvider.activeContest.LoadBandPlan(bandplanSelected);                
            }
            catch { }
        }

        // Selection handlers

        /// <summary>
        /// Manejo del evento que se genera cuando el operador selecciona un contacto
        /// desde la ventana de Cluster. La lógica aplicada depende de la técnica de
        /// operación en RX.
        /// </summary>
        /// <param name="Callsign">Indicativo del contacto</param>
        /// <param name="Frequency">Frecuencia</param>
        /// <param name="mode">Modo</param>
        /// <param name="other">Usar el radio complementario para pasar la estación</param>
        private void handleSkedSelectedEvent(string Callsign, double Frequency, string mode, bool other)
        {
            #region Definicion de variables
            int enfoco, radio, complementario;
            string radioname;
            // Using the opposite radio instead of the second VFO does not apply in SO1R; SO2V
            // always works this way.
            bool usarotro = this.qSYOppositeRadioInstead2ndVFOToolStripMenuItem.Checked && 
                ContestDataProvider.OPTechnique != ContestData.Technique.SO1R;

            enfoco = ContestDataProvider.FocusedRadio;
            complementario = (enfoco == 1) ? 2 : 1;
            usarotro = usarotro || ContestDataProvider.OPTechnique == ContestData.Technique.SO2V;
            switch (ContestDataProvider.OPTechnique)
            {
                case ContestData.Technique.SO1R:
                    radio = 1;
                    // SO1R has one radio; "other" picks its VFO B.
                    radioname = (other) ? "B" : "A";
                    break;
                case ContestData.Technique.SO2V:
                    if (other)
                    {
                        radio = (usarotro) ? complementario : 2;
                    }
                    else
                    {
                        radio = (usarotro) ? enfoco : 1;
                    }
                    radioname = (radio == 1) ? "A" : "B";
                    break;
                case ContestData.Technique.SO2R:
                case ContestData.Technique.SO2R_ADV:
                    radio = (other && usarotro) ? complementario : enfoco;
                    // In SO2R, "other" uses the complementary radio when that option is on,
                    // otherwise VFO B of the focused radio.
                    radioname = (other && !usarotro) ? "B" : "A";
                    break;
                default: // operator technique SO1RIP
                    // retornar debido a que la técnica no permite seleccionar estaciones
                    // ya que no existe panel de CLuster
                    return;
            }
            #endregion
            // Presentar indicativo de estación en la ventana de operación y
            // enfocarse al radio seleccionado.
            handle_ClusterChoiceEvent(
                ContestDataProvider.ActivePeriod,
                ContestDataProvider.activeContest.GetBandFromFreq((decimal)Frequency),
                mode,
                Callsign,
                Frequency,
                0.0,
                radio,
                radioname,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                false);
        }
        #endregion


        #region Set Frequency/mode

        /// <summary>
        /// Fija la frecuencia indicada al radio correspondiente. Realiza los
        /// ajustes internos necesarios para modificar el modo del radio acorde
        /// con el rango de frecuencia.
        /// </summary>
        /// <param name="freq"></param>
        /// <param name="radio"></param>
        /// <param name="vfo"></param>
        public void SetFrequency(decimal freq, int radio, string vfo)
        {
            if (radio != 1 && radio!=2)
            {
                return;
            }
            if (vfo != "A" && vfo != "B")
            {
                return;
            }

            // Rounds to 2 decimals in kHz (10 Hz), e.g. 14025.125 becomes 14025.13, so stored,
            // logged and sent values agree.
            freq = Math.Round(freq, 2, MidpointRounding.AwayFromZero);

            string framebandname = ContestDataProvider.activeContest.GetBandFromFreq(freq);

            // In SO2V both logical radios share physical radio 1: radio 1 uses VFO A and radio 2
            // uses VFO B. Asking for VFO B of one logical radio therefore means VFO A of the other
            // one.
            if (ContestDataProvider.OPTechnique == ContestData.Technique.SO2V)
            {
                switch (radio)
                {
                    case 1:
                        if (COMMainProvider.RadioObject(1) == null)
                        {
                            if (vfo == "A")
                                ContestDataProvider.Radio1_FreqA = (double)freq;
                            else
                                ContestDataProvider.Radio1_FreqB = (double)freq;
                        }
                        else
                            SetCATFrequency(1, vfo, (double)freq - (double)GetMMVariFreqCorrection_kHz(1));
                        // Remap so that the log line and band below are updated for the logical
                        // radio that owns the physical VFO just set, e.g. radio 1 VFO B becomes
                        // radio 2 VFO A.
                        if (vfo == "B")
                        {
                            radio = 2;
                            vfo = "A";
                        }
                        break;

                    case 2:
                        // Without CAT, radio 2 VFO A is stored as radio 1 VFO B and the reverse,
                        // because both logical radios live on radio 1.
                        if (COMMainProvider.RadioObject(1) == null)
                            if (vfo == "A")
                                ContestDataProvider.Radio1_FreqB = (double)freq;
                            else
                                ContestDataProvider.Radio1_FreqA = (double)freq;
                        else
                            SetCATFrequency(1, (vfo == "B") ? "A" : "B", (double)freq - (double)GetMMVariFreqCorrection_kHz(1));
                        if (vfo == "B")
                        {
                            radio = 1;
                            vfo = "A";
                        }
                        break;
                }
            }
            else
            {
                switch (radio)
                {
                    case 1:
                        if (COMMainProvider.RadioObject(1) == null)
                        {
                            if (vfo == "A") ContestDataProvider.Radio1_FreqA = (double)freq; else ContestDataProvider.Radio1_FreqB = (double)freq;
                        }
                        else SetCATFrequency(1, vfo, (double)freq - (double)GetMMVariFreqCorrection_kHz(1));
                        break;
                    case 2:
                        if (COMMainProvider.RadioObject(2) == null)
                        {
                            if (vfo == "A") ContestDataProvider.Radio2_FreqA = (double)freq; else ContestDataProvider.Radio2_FreqB = (double)freq;
                        }
                        else SetCATFrequency(2, vfo, (double)freq - (double)GetMMVariFreqCorrection_kHz(2));
                        break;
                }
            }

            // Siempre se fija el radio correspondiente - cuando se desfasa el radio activo
            // en la GUI en SO2V ésto no se verifica, si lo hubiera no se fijaría nunca la
            // frecuencia, y eso no sería correcto.
            UCQSO chanQSO = panelQSO.GetLogEntryLine(radio + 9);
            DXQSO actualQSO = chanQSO.ActualQSO;
            // Actualizar el modelo de la GUI solamente si el comando fue para el VFO A.
            // Es VFO B es SubRX y no afecta al  DXQSO
            if (vfo == "A")
            {
                if (actualQSO != null)
                { 
                    actualQSO.Frequency_kHz = freq;
                    // "??" means the frequency is outside every band of the plan; the QSO keeps
                    // its previous band in that case.
                    if (framebandname != "??")
                    {
                        actualQSO.Band = framebandname;
                    }
                }

                if (radio == 1)
                    ContestDataProvider.ActiveR1Band = framebandname;
                else
                    ContestDataProvider.ActiveR2Band = framebandname;
            }
            ContestDataProvider.SetLastFrequency(radio, vfo, (double)freq);

            // Only an SSB QSO is retuned to the sideband of the new band: LSB on 160, 80 and 40,
            // USB elsewhere.
            if (actualQSO != null && actualQSO.Mode == "SSB")
            {
                if (framebandname != "??")
                {
                    string correctmode;

                    switch (framebandname)
                    {
                        case "160":
                        case "80":
                        case "40":
                            correctmode = "LSB";
                            break;
                        default:
                            correctmode = "USB";
                            break;
                    }

                    SetCATMode(radio, vfo, correctmode, false, false);
                }
            }
        }

        #endregion


        #region Encolado de parámetros de control CAT a radios

        /// <summary>
        /// Método para encolar los parámetros para controlar un radio,
        /// de acuerdo con el modelo de cola de la clase
        /// <code>COMMain</code>.
        /// </summary>
        /// <param name="radioNumber">Radio lógico</param>
        /// <param name="rc">Estructura con los parámetros de CAT Control</param>
        private void EnqueueCat(int radioNumber, RadioCommand rc)
        {
            if (COMMainProvider != null)
            {
                // The logical radio number is mapped to a hardware queue index, 1-based, hence the
                // minus one.
                int radioIdx = COMMainProvider.RadioMap[radioNumber];

                // The queue is shared with the thread that sends commands, so enqueueing is
                // locked; the event then wakes that thread.
                lock (CATQueue[radioIdx - 1])
                {
                    CATQueue[radioIdx - 1].Enqueue(rc);
                }
                // Activar el thread correspondiente
                CATProcessQueue[radioIdx - 1].Set();
            }
        }

        /// <summary>
        /// Fija la frecuencia y modo a partir de una sola llamada de servicio.
        /// Se utiliza cuando hay cambio de modo desde o hacia FreqMem.
        /// </summary>
        /// <param name="radioNumber">Radio lógico</param>
        /// <param name="vfo">Nombre de VFO (A/B)</param>
        /// <param name="frequency">Frecuencia en kHz</param>
        /// <param name="mode">Modo en formato standard adif</param>
        /// <param name="isDigiMode">Modo Digi</param>
        public void SetCatInfo(int radioNumber, string vfo, double frequency, string mode, bool isDigiMode)
        {
            #region Definicion de variables
            int radiohw = (vfo == "A") ? 0 : 1;
            string frameband /* calculado de la FrameBandInFrequency */, 
                bandPrev /* banda anterior al evento */;

            // The band cached before the change decides whether this is a band change, which needs
            // the mode sent as well.
            bandPrev = ContestDataProvider.Radios[radioNumber].Band[radiohw];
            frameband = ContestDataProvider.activeContest.GetBandFromFreq((decimal)frequency);
            #endregion

            #region Aplicar correcciones de modo

            // Generic SSB becomes LSB on 160, 80 and 40 and USB on every other band, including
            // "??".
            if (mode == "SSB")
            {
                string correctmode;

                // La determinación de usar USB o LSB, no es trivial. Basta señalar que 
                // la transición de frecuencia en una cola puede coincidir con el borde
                // teórico de transición. El operador puede transmitir aún fuera de la
                // banda

                switch (frameband)
                {
                    case "160":
                    case "80":
                    case "40":
                        correctmode = "LSB";
                        break;
                    default:
                        correctmode = "USB";
                        break;
                }
                mode = correctmode;
            }
            #endregion

            // Obtener la interfase
            CATCommon catinterfase = COMMainProvider.RadioObject(radioNumber);

            if (catinterfase != null)
            {
                string modocat;
                switch (mode)
                {
                    case "CW":
                        modocat = (vfo == "A") ? catinterfase.VFOAMode : catinterfase.VFOBMode;
                        if (catinterfase.UseReverseCW)
                            mode = "CWR";
                        break;
                    default:
                        modocat = (vfo == "A") ? catinterfase.VFOAMode : catinterfase.VFOBMode;
                        break;
                }

                RadioCommand freqCmd1 = new RadioCommand()
                {
                    CommandType = "FREQ",
                    Parameters = new object[] { vfo, frequency }
                };
                RadioCommand modeCmd1 = new RadioCommand()
                {
                    CommandType = "MODE",
                    Parameters = new object[] { vfo, mode }
                };

                // Digital modes are never changed here; only the frequency is sent.
                if (isDigiMode)
                {
                    EnqueueCat(radioNumber, freqCmd1);
                }
                else if (bandPrev != frameband)
                {
                    // Caso normal es cambio de banda, frecuencia antes del modo
                    EnqueueCat(radioNumber, freqCmd1);
                    // Actualizar el nombre del modo en caché
                    ContestDataProvider.SetRadioMode(radioNumber, radiohw, mode);
                    EnqueueCat(radioNumber, modeCmd1);
                    EnqueueCat(radioNumber, freqCmd1);
                }
                else if (modocat != mode && !(modocat.StartsWith("CW") && mode.StartsWith("CW")))
                {
                    // Si el cambio de frecuencia del modo FreqMem requiere cambio de modo, fijarlo
                    ContestDataProvider.SetRadioMode(radioNumber, radiohw, mode);
                    EnqueueCat(radioNumber, modeCmd1);
                    EnqueueCat(radioNumber, freqCmd1);
                }
                else
                {
                    // Cambio de frecuencia con mismo modo solamente si el AA hacia una frecuencia de la
                    // misma banda era al mismo modo. Caso FreqMem modo CW.
                    EnqueueCat(radioNumber, freqCmd1);
                }
            }
            else
            {
                // Caso legacy.
                ContestDataProvider.SetRadioFreq(radioNumber, radiohw, frequency);
                ContestDataProvider.SetRadioMode(radioNumber, radiohw, mode);
            }
        }

        /// <summary>
        /// Fija la frecuencia para el radio y VFO indicados.
        /// </summary>
        /// <param name="radioNumber">Radio lógico</param>
        /// <param name="vfo">Nombre de VFO (A/B)</param>
        /// <param name="frequency">Frecuencia en kHz</param>
        public void SetCATFrequency(int radioNumber, string vfo, double frequency)
        {
            RadioCommand freqCmd = new RadioCommand()
            {
                CommandType = "FREQ",
                Parameters = new object[] { vfo, frequency }
            };
            EnqueueCat(radioNumber, freqCmd);
        }

        public void SetCATSubreceiver(int radioNumber, bool subRxOn)
        {
            RadioCommand splitCmd = new RadioCommand()
            {
                CommandType = "SUBRX",
                Parameters = new object[] { subRxOn }
            };
            EnqueueCat(radioNumber, splitCmd);
        }

        private void ShowSO2VaudioStatus(int radionumber, bool subRxOn)
        {
            if (this.InvokeRequired)
            {
                ShowSO2VaudioStatusDelegate del = new ShowSO2VaudioStatusDelegate(ShowSO2VaudioStatus);
                Invoke(del, new object[] { radionumber, subRxOn });
            }
            else
            {
                listenBothRadio.Checked = subRxOn;
                listenRadio1.Checked = !subRxOn;

                if (showRXColorStatus.Checked)
                {
                    if (useSPLITCommandInSO2VTechniqueToolStripMenuItem.Checked)
                    {
                        panelQSO.SetRXColorStatus(1, true);
                        panelQSO.SetRXColorStatus(2, subRxOn);
                    }
                    else
                    {
                        panelQSO.SetRXColorStatus(1, (radionumber == 1) | subRxOn);
                        panelQSO.SetRXColorStatus(2, (radionumber == 2) | subRxOn);
                    }
                }
                if (_activeForms.ContainsKey("FrmRate"))
                {
                    FrmRate activeForm = (FrmRate)_activeForms["FrmRate"];
                    if (subRxOn)
                        activeForm.SetListenStatus("R12");
                    else
                        activeForm.SetListenStatus((radionumber == 1) ? "R11" : "R22");
                }
                if (_activeForms.ContainsKey("FrmOpInfo"))
                {
                    FrmOpInfo activeForm = (FrmOpInfo)_activeForms["FrmOpInfo"];
                    if (subRxOn)
                        activeForm.ShowListenMode(COMMain.ListenMode.Both);
                    else
                        activeForm.ShowListenMode((radionumber == 1) ? COMMain.ListenMode.Radio1 : COMMain.ListenMode.Radio2);
                }
            }
        }

        private void SetCATSplitMode(int radioNumber, bool splitStatus)
        {
            // Operación normal, split puede ser solamente en SO2R
            if (ContestDataProvider.OPTechnique == ContestData.Technique.SO2V)
            {
                // en SO2V split se usa solamente en el fisico de RX
                radioNumber = 1;
            }

            // Parámetros para activar split
            RadioCommand splitCmd = new RadioCommand()
            {
                CommandType = "SPLIT",
                Parameters = new object[] { splitStatus }
            };
            EnqueueCat(radioNumber, splitCmd);
        }

        public void SetCATMode(int radioNumber, string vfo, string mode, bool isDigiMode, bool forceMode)
        {
            int radiohw = (vfo == "A") ? 0 : 1;
            string modePrev;

            #region Aplicar correcciones de modo

            if (mode == "SSB")
            {
                string correctmode;

                // La determinación de usar USB o LSB, no es trivial. Basta señalar que 
                // la transición de frecuencia en una cola puede coincidir con el borde
                // teórico de transición. El operador puede transmitir aún fuera de la
                // banda

                string frameBandName = ContestDataProvider.Radios[radioNumber].Band[radiohw];

                switch (frameBandName)
                {
                    case "160":
                    case "80":
                    case "40":
                        correctmode = "LSB";
                        break;
                    default:
                        correctmode = "USB";
                        break;
                }

                mode = correctmode;
            }
            #endregion

            CATCommon catinterfase = COMMainProvider.RadioObject(radioNumber);

            // Obtener el modo previo antes del cambio
            if (catinterfase != null)
            {
                switch (mode)
                {
                    case "CW":
                        if (catinterfase.UseReverseCW)
                            mode = "CWR";
                        // For CW the current mode is read after CWR replaces CW, so a radio
                        // already in CWR does not get the command again.
                        modePrev = (vfo == "A") ? catinterfase.VFOAMode : catinterfase.VFOBMode;
                        break;
                    default:
                        modePrev = (vfo == "A") ? catinterfase.VFOAMode : catinterfase.VFOBMode;
                        break;
                }
            }
            else
            {
                modePrev = ContestDataProvider.Radios[radioNumber].Mode[radiohw];
            }

            // Nothing is sent or cached when the mode is unchanged, unless forceMode asks for it
            // anyway.
            if (modePrev == mode && !forceMode)
                return;

            if (catinterfase != null)
            {
                RadioCommand modeCmd = new RadioCommand()
                {
                    CommandType = "MODE",
                    Parameters = new object[] { vfo, mode }
                };
                EnqueueCat(radioNumber, modeCmd);
            }
            else
                // Actualizar el nombre del modo en caché
                ContestDataProvider.Radios[radioNumber].Mode[radiohw] = mode;
        }

        /// <summary>
        /// Fija el VFO enfocado para el radio indicado - en los radios o interfaces
        /// que tienen la posibilidad de tener TX en ambos.
        /// </summary>
        /// <param name="radioNumber">Número de radio</param>
        /// <param name="vfo">Literal del VFO</param>
        private void SetCATFocusedVFO(int radioNumber, string vfo)
        {
            RadioCommand vfoCmd = new RadioCommand()
            {
                CommandType = "VFOFOCUS",
                Parameters = new object[] { vfo }
            };
            EnqueueCat(radioNumber, vfoCmd);
        }

        /// <summary>
        /// Fija el VFO antes del transmisión, de acuerdo con el VFO enfocado para
        /// las operaciones típicas de SO1R y SO2R. Para la técnica de operación
        /// SO2V se requiere gestionar lógicamente un nuevo VFO de la interfase
        /// CAT Control; para cumplir ese fin se envían los parámetros necesarios
        /// al segundo radio asociado a la interfase, para que éste inicialice el
        /// VFO-X y reporte al radio 1 - que es el que realmente se controla en forma
        /// expedita en la técnica SO2V - la frecuencia correspondiente a ella que se
        /// activará en el instante apropiado.
        /// </summary>
        /// <param name="radioNumber"></param>
        /// <param name="vfo"></param>
        private void SetCATActiveVFO(int radioNumber, string vfo)
        {
            RadioCommand vfoCmd;
            if (ContestDataProvider.OPTechnique == ContestData.Technique.SO2V)
            {
                //guard time for change
                System.Threading.Thread.Sleep(radioSwitchingDelay + COMMainProvider._portConfig.PTTTailDelay);

                // Cuando el radio activo cambia, se envían los parámetros de control
                // del TX independiente a través Radio1 de la interfase. Cuando se
                // usa SplitMode, solamente se fija el TX del radio real
                // Evento enviado cuando se _cambia_ el VFO de forma independiente
                // de la correspondencia con Radio1 o Radio2 de la GUI
                // Evento enviado al activar QSO
                // Evento enviado al cambiar el radio seleccionado para transmitir
                if (useSPLITCommandInSO2VTechniqueToolStripMenuItem.Checked)
                {
                    // With split, VFO B means transmit on the other VFO; the second parameter
                    // keeps the sub receiver on while it is forced always on or diversity is
                    // active on radio 1.
                    bool splitOn = vfo == "B";
                    vfoCmd = new RadioCommand()
                    {
                        CommandType = "SPLITSO2V",
                        Parameters = new object[] { splitOn, SubRxAlwaysOn.Checked || ContestDataProvider.Radios[1].Diversity }
                    };
                    EnqueueCat(1, vfoCmd);
                    
                    // Audio shows both receivers whenever split is on, the sub receiver is forced
                    // on or diversity is active; otherwise it shows only the receiver of the
                    // selected VFO.
                    ShowSO2VaudioStatus(radioNumber, splitOn || SubRxAlwaysOn.Checked || ContestDataProvider.Radios[1].Diversity);
                }
                else
                {
                    vfoCmd = new RadioCommand()
                    {
                        CommandType = "VFO",
                        Parameters = new object[] { vfo }
                    };
                    EnqueueCat(1, vfoCmd);
                    // Without split the VFO letter selects which logical radio is listened to: A
                    // is radio 1, B is radio 2.
                    ShowSO2VaudioStatus(vfo == "A" ? 1 : 2, ContestDataProvider.Radios[1].Diversity);
                }
                
                foreach (COMPort port in COMMainProvider._com)
                {
                    // Only the first microHAM port without CAT gets the mode; in SO2V it is always
                    // addressed as radio 1 because there is only one physical radio.
                    if (port != null && port._portDeviceName == "microHAM" && port._microham != null && port._microham.NoCAT)
                    {
                        port._microham.SetRadioMode(1, ContestDataProvider.Radios[radioNumber].Mode[vfo == "A" ? 0 : 1]);
                        break;
                    }
                }
            }
            else
            {
                vfoCmd = new RadioCommand()
                {
                    CommandType = "VFO",
                    Parameters = new object[] { vfo }
                };
                EnqueueCat(radioNumber, vfoCmd);
                foreach (COMPort port in COMMainProvider._com)
                {
                    if (port != null && port._portDeviceName == "microHAM" && port._microham != null && port._microham.NoCAT)
                    {
                        port._microham.SetRadioMode(radioNumber, ContestDataProvider.Radios[radioNumber].Mode[vfo == "A" ? 0 : 1]);
                        break;
                    }
                }
            }
        }

        private void StartCATDVKMessage(int radioNumber, int msgNo)
        {
            RadioCommand startDVK = new RadioCommand()
            {
                CommandType = "DVKP",
                Parameters = new object[] { msgNo }
            };
            EnqueueCat(radioNumber, startDVK);
        }

        private void StopCATDVKMessage(int radioNumber)
        {
            RadioCommand stopDVK = new RadioCommand()
            {
                CommandType = "DVKS",
                Parameters = null
            };
            EnqueueCat(radioNumber, stopDVK);
        }

        private void StartCATDVKMessageRecording(int radioNumber, int msgNo)
        {
            RadioCommand startDVK = new RadioCommand()
            {
                CommandType = "DVKR",
                Parameters = new object[] { msgNo }
            };
            EnqueueCat(radioNumber, startDVK);
        }

        private void StopCATDVKMessageRecording(int radioNumber)
        {
            RadioCommand stopDVK = new RadioCommand()
            {
                CommandType = "DVRS",
                Parameters = null
            };
            EnqueueCat(radioNumber, stopDVK);
        }

        private void SetCATFlexDAX(int radioNumber, bool enable)
        {
            RadioCommand cmd = new RadioCommand()
            {
                CommandType = "FLEXDAX",
                Parameters = new object[] { enable }
            };
            EnqueueCat(radioNumber, cmd);
        }

        private void SetCATRitOffSet(int radioNumber, int offSet)
        {
            RadioCommand cmd = new RadioCommand()
            {
                CommandType = "RIT",
                Parameters = new object[] { offSet }
            };
            EnqueueCat(radioNumber, cmd);
        }

        private void SetCATRitStatus(int radioNumber, bool enable)
        {
            RadioCommand cmd = new RadioCommand()
            {
                CommandType = "RITSTATUS",
                Parameters = new object[] { enable }
            };
            EnqueueCat(radioNumber, cmd);
        }

        private void ClearRITCAT(int radioNumber)
        {
            // In SO2V with split, radio 2 has no RIT of its own to clear.
            if ((ContestDataProvider.OPTechnique == ContestData.Technique.SO2V) && (radioNumber == 2)
                && useSPLITCommandInSO2VTechniqueToolStripMenuItem.Checked)
                return;

            int radio = ContestDataProvider.ActiveRadio;
            string vfo = (radio == 1) ? ContestDataProvider.Radio1_ActiveVFO : ContestDataProvider.Radio2_ActiveVFO;

            
            // RIT is cleared only while the active radio is on VFO A.
            if (vfo == "B")
                return;

            RadioCommand cmd = new RadioCommand()
            {
                CommandType = "CLR",
                Parameters = null
            };
            EnqueueCat(radioNumber, cmd);
        }
        private void SetCATdiversityStatus(int radio, bool status)
        {
            // True when in SO2V the focus is on radio 2, i.e. the second VFO of the physical
            // radio.
            bool isNotReceivingIndependent = ContestDataProvider.OPTechnique == ContestData.Technique.SO2V && ContestDataProvider.FocusedRadio == 2;
            // Receive colours are updated only in SO2V and only when the option to show them is
            // on.
            if (ContestDataProvider.OPTechnique == ContestData.Technique.SO2V && showRXColorStatus.Checked)
            {
                if (status) 
                {
                    panelQSO.SetRXColorStatus(1, true);
                    panelQSO.SetRXColorStatus(2, true);
                }
                else
                {
                    if (useSPLITCommandInSO2VTechniqueToolStripMenuItem.Checked)
                    {
                        // With split, receiver 2 is dimmed only when focus is on radio 1 and the
                        // sub receiver is not forced on.
                        if(ContestDataProvider.FocusedRadio == 1 && !SubRxAlwaysOn.Checked)
                        {
                            panelQSO.SetRXColorStatus(2, false);
                        }
                    }
                    else
                    {
                        panelQSO.SetRXColorStatus(1, !isNotReceivingIndependent);
                        panelQSO.SetRXColorStatus(2, isNotReceivingIndependent);
                    }
                }
            }
            RadioCommand cmd = new RadioCommand()
            {
                CommandType = "DIVERSITY",
                Parameters = new object[] { status, (SubRxAlwaysOn.Checked || isNotReceivingIndependent) && useSPLITCommandInSO2VTechniqueToolStripMenuItem.Checked }
            };
            EnqueueCat(radio, cmd);            
        }
        #endregion
    }
}
