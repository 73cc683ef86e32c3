using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;
using ErrorLogger;
using System.Threading.Tasks;


namespace DralaZa.SpectrumSource
{
    public class SDRPlayClient
    {
        #region SDRplay API definitions

        /*! \brief ERROR MESSAGING
         * \enum sdrplay_api_ErrT
         * \brief This enumeration contains all of the error return values possible from calling API functions and can be\n
         * passed as an argument of \ref sdrplay_api_GetErrorString to yield a string describing the error.
         */
        internal enum sdrplay_api_ErrT
        {
            Success = 0,

            Fail,

            InvalidParam,

            OutOfRange,

            GainUpdateError,

            RfUpdateError,

            FsUpdateError,

            HwError,

            AliasingError,

            AlreadyInitialised,

            NotInitialised,

            NotEnabled,

            HwVerError,

            OutOfMemError,

            ServiceNotResponding,

            StartPending,

            StopPending,

            InvalidMode,

            FailedVerification1,

            FailedVerification2,

            FailedVerification3,

            FailedVerification4,

            FailedVerification5,

            FailedVerification6,

            InvalidServiceVersion
        }

        /*! \brief CALLBACK FUNCTIONS
         * \enum sdrplay_api_DbgLvl_t
         * \brief To allow the debug level to be set during execution and as a means of controlling debug messages
         */
        internal enum sdrplay_api_DbgLvl_t
        {
            DbgLvl_Disable = 0,         /*!< sdrplay_api_DbgLvl_Disable - Debug mode disabled (Default)*/
            DbgLvl_Verbose = 1,         /*!< sdrplay_api_DbgLvl_Verbose - Very high debug message level (highest debug level)*/
            DbgLvl_Warning = 2,         /*!< sdrplay_api_DbgLvl_Warning - High debug message level (second highest debug level)*/
            DbgLvl_Error = 3,           /*!< sdrplay_api_DbgLvl_Error   - Low debug message level (third highest debug level)*/
            DbgLvl_Message = 4,         /*!< sdrplay_api_DbgLvl_Message - Very low debug message level (fourth highest debug level)*/
        }                                           /*!< \typedef sdrplay_api_DbgLvl_t*/


        /*! \brief CALLBACK FUNCTIONS
         * \enum sdrplay_api_PowerOverloadCbEventIdT
         * \brief This parameter is provided in \ref sdrplay_api_PowerOverloadCbParamT to inform the user of the type of overload change
         */
        internal enum sdrplay_api_PowerOverloadCbEventIdT
        {
            Overload_Detected = 0,      /*!< sdrplay_api_Overload_Detected - An overload has been detected*/
            Overload_Corrected = 1,     /*!< sdrplay_api_Overload_Corrected - An overload has been corrected*/
        }                                           /*!< \typedef sdrplay_api_PowerOverloadCbEventIdT*/


        /*! \brief CALLBACK FUNCTIONS
         * \struct sdrplay_api_DeviceParamsT
         * \brief This structure is used to pass a pointer to a structure containing a pointer to the device settings\n
            structure, a pointer to the tuner A settings structure and a pointer to the tuner B settings structure.
         */
        internal unsafe struct sdrplay_api_DeviceParamsT
        {
            public sdrplay_api_DevParamsT*     DevParams;                           /*!< pointer to device settings structure*/
            public sdrplay_api_RxChannelParamsT* RxChannelA;                        /*!< pointer to Rx channel settings structure for Tuner A*/
            public sdrplay_api_RxChannelParamsT* RxChannelB;                        /*!< pointer to Rx channel settings structure for Tuner B*/
        }


        /*! \brief CALLBACK FUNCTIONS
         * \typedef sdrplay_api_StreamCallback_t
         * \brief The definition of a callback function to process I and Q stream samples for tuner A and B
         *    parameter 1 - pointer to a buffer holding the 'i' 16-bit sample values\n
         *    parameter 2 - pointer to a buffer holding the 'q' 16-bit sample values\n
         *    parameter 3 - pointer to the stream callback parameters\n
         *    parameter 4 - the number of samples in each of the buffers\n
         *    parameter 5 - set to 1 if the data buffers have all been reset in the API
         *                  otherwise 0.  All buffered data is then invalid.\n
         *    parameter 6 - callback context\n
         */
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        unsafe internal delegate void sdrplay_api_StreamCallback_t(short* xi, short* xq,
            ref sdrplay_api_StreamCbParamsT cbparams, uint numSamples, uint reset, IntPtr cbContext);


        /*! \brief CALLBACK FUNCTIONS
         * \struct sdrplay_api_CallbackFnsT
         * \brief This structure contains pointers to the three callback functions that are passed to the API during initialisation.\n
                  Spurious output may be generated if any of the callback functions call library functions that are\n
                  intended to be called from application level only.
        */
        unsafe internal struct sdrplay_api_CallbackFnsT
        {
            internal sdrplay_api_StreamCallback_t StreamACbFn;       /*!< \var StreamACbFn - Function pointer for data samples for Tuner A*/
            internal sdrplay_api_StreamCallback_t StreamBCbFn;       /*!< \var StreamBCbFn - Function pointer for data samples for Tuner B*/
            internal sdrplay_api_EventCallback_t EventCbFn;          /*!< \var EventCbFn   - Function pointer for event notification*/
        }

        /*! \brief CALLBACK FUNCTIONS
         * \typedef sdrplay_api_GainChangeCallback_t
         * \brief Callback function signature for gain change notifications.\n
         */
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void sdrplay_api_GainChangeCallback_t(uint gRdB, uint lnaGRdB, IntPtr cbContext);

        /*! \brief CALLBACK FUNCTIONS
         * \struct sdrplay_api_PowerOverloadCbParamT
         * \brief This is the structure for receiving overload warning and overload corrected notifications.
         */
        internal struct sdrplay_api_PowerOverloadCbParamT
        {
            internal sdrplay_api_PowerOverloadCbEventIdT powerOverloadChangeType;    /*!< \var powerOverloadChangeType - contains the overload event type*/
        }

        /*! \brief CALLBACK FUNCTIONS
         * \typedef sdrplay_api_RspDuoModeCbEventIdT
         * \brief This is for identifying which of the RSPduo notification events has occurred.
         */
        internal enum sdrplay_api_RspDuoModeCbEventIdT
        {
            MasterInitialised = 0,      /*!< sdrplay_api_MasterInitialised - Master is initialised*/
            SlaveAttached,              /*!< sdrplay_api_SlaveAttached     - Slave is attached*/
            SlaveDetached,              /*!< sdrplay_api_SlaveDetached     - Slave is detached*/
            SlaveInitialised,           /*!< sdrplay_api_SlaveInitialised  - Slave is initialised*/
            SlaveUninitialised,         /*!< sdrplay_api_SlaveUninitialised- Slave is uninitialised*/
            MasterDllDisappeared,       /*!< sdrplay_api_MasterDllDisappeared- Master dll has disappeared*/
            SlaveDllDisappeared,        /*!< sdrplay_api_SlaveDllDisappeared - Slave dll has disappeared*/
        }                                           /*!< \typedef sdrplay_api_RspDuoModeCbEventIdT*/

        /*! \brief CALLBACK FUNCTIONS
         * \struct sdrplay_api_RspDuoModeCbParamT
         * \brief This is the structure for receiving RSPduo mode notifications.
         */
        internal struct sdrplay_api_RspDuoModeCbParamT
        {
            sdrplay_api_RspDuoModeCbEventIdT modeChangeType;            /*!< \var modeChangeType - contains the mode change event type*/
        }

        /*! \brief CALLBACK FUNCTIONS
         * \union sdrplay_api_EventParamsT
         * \brief Union for all the structures for each event type that can be received in the callback function.
         */
        internal struct sdrplay_api_EventParamsT
        {
            internal sdrplay_api_GainCbParamT      gainParams;      /*!< \var gainParams        - Structure to hold the requested gain reduction on gain change notification.*/
        }

        /*! \brief CALLBACK FUNCTIONS
         * \typedef sdrplay_api_EventCallback_t
         * \brief The definition of a callback function for event callbacks.\n
         *
         * This is a callback function that can be passed via the \ref sdrplay_api_CallbackFnsT structure that is\n
         * supplied in the call to \ref sdrplay_api_Init to use for detecting which of the device callback events\n
         * has occurred or for identifying in the callback that an update that was sent has now been applied.\n
         *
         * \param eventId sdrplay_api_EventT.
         * \param tuner Which tuner is selected.
         * \param params Pointer to sdrplay_api_EventParamsT.
         * \param cbContext Callback context.
         */
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        unsafe internal delegate void sdrplay_api_EventCallback_t(sdrplay_api_EventT eventId,
            sdrplay_api_TunerSelectT tuner, ref sdrplay_api_EventParamsT eparams, IntPtr cbContext);

        /*! \brief CALLBACK FUNCTIONS
       * \enum sdrplay_api_DCmodeSpeedupT
       * \brief Flag to enable speeding up the outputs in mode 2 (PERIODIC)
       */
        internal enum sdrplay_api_DCmodeSpeedupT
        {
            DISABLED = 0, /*!< sdrplay_api_DCmodeSpeedup_DISABLED - Speedup disabled */
            ENABLED = 1   /*!< sdrplay_api_DCmodeSpeedup_ENABLED  - Speedup Enabled */
        }                                           /*!< \typedef sdrplay_api_DCmodeSpeedupT */

        /*! \brief CONTROL PARAMETERS
         * \enum sdrplay_api_DCmodeT
         * \brief DC offset correction modes
         */
        internal enum sdrplay_api_DCmodeT
        {
            STATIC = 0,
            PERIODIC_6ms = 1,
            PERIODIC_12ms = 2,
            PERIODIC_24ms = 3,
            ONE_SHOT = 4,
            CONTINUOUS = 5
        }

        /*! \brief CALLBACK FUNCTIONS
         * \enum sdrplay_api_RspDx_HdrModeBwT
         * \brief Bandwidth modes for RSP HDR mode.
         */
        internal enum sdrplay_api_RspDx_HdrModeBwT
        {
            HDRMODE_BW_0_200 = 0, /*!< sdrplay_api_HDRMODE_BW_0_200 - 200kHz BW mode when in HDR mode*/
            HDRMODE_BW_0_500 = 1, /*!< sdrplay_api_HDRMODE_BW_0_500 - 500kHz BW mode when in HDR mode*/
            HDRMODE_BW_1_200 = 2, /*!< sdrplay_api_HDRMODE_BW_1_200 - 1.2MHz BW mode when in HDR mode*/
            HDRMODE_BW_1_700 = 3,  /*!< sdrplay_api_HDRMODE_BW_1_700 - 1.7MHz BW mode when in HDR mode*/
        }                                           /*!< \typedef sdrplay_api_RspDx_HdrModeBwT */

        /*! \brief CALLBACK FUNCTIONS
         * \enum sdrplay_api_Rsp2_AmPortSelectT
         * \brief The RSP2 has an AM band port and an HiZ port that share a common connector. This parameter is used to\n
         * select the input port to be used for the AM band.
         */
        internal enum sdrplay_api_Rsp2_AmPortSelectT
        {
            RSP2_AMPORT_1 = 1, /*!< sdrplay_api_Rsp2_AMPORT_1 - Input port from AM port*/
            RSP2_AMPORT_2 = 0, /*!< sdrplay_api_Rsp2_AMPORT_2 - Input port from HiZ port*/
        }                                  /*!< \typedef sdrplay_api_Rsp2_AmPortSelectT*/

        /*! \brief CALLBACK FUNCTIONS
         * \enum sdrplay_api_RspDuo_AmPortSelectT
         * \brief The RSPduo has an AM band port and an HiZ port that share a common connector. This parameter is used to\n
         * select the input port to be used for the AM band.
         */
        internal enum sdrplay_api_RspDuo_AmPortSelectT
        {
            RspDuo_AMPORT_1 = 1,    /*!< sdrplay_api_RspDuo_AMPORT_1 - Input port from AM port*/
            RspDuo_AMPORT_2 = 0,    /*!< sdrplay_api_RspDuo_AMPORT_2 - Input port from HiZ port*/
        }                                   /*!< \typedef sdrplay_api_RspDuo_AmPortSelectT */


        /* RSP1A Tuner Parameters */
        internal struct sdrplay_api_Rsp1aTunerParamsT
        {
            [MarshalAs(UnmanagedType.U8)]
            internal bool BiasTEnable;      /*!< \var BiasTEnable       - enable BiasT output (if available).*/
        }                                   /*!< \typedef sdrplay_api_Rsp1aTunerParamsT */

        internal enum sdrplay_api_Rsp2_AntennaSelectT
        {
            Rsp2_ANTENNA_A = 0x5, /*!< Rsp2_ANTENNA_A -  Use the Antenna A connector*/
            Rsp2_ANTENNA_B = 0x6, /*!< Rsp2_ANTENNA_B -  Use the Antenna B connector*/
        }                                       /*!< \typedef sdrplay_api_Rsp2_AntennaSelectT */

        /* RSP2 Tuner Parameters */
        internal struct sdrplay_api_Rsp2TunerParamsT
        {
            [MarshalAs(UnmanagedType.U8)]
            internal bool BiasTEnable;          /*!< \var BiasTEnable       - Enable BiasT else disable*/
            internal sdrplay_api_Rsp2_AmPortSelectT AMPortSel;              /*!< \var sdrplay_api_Rsp2_AmPortSelectT  - enumerated value to select AM port or HiZ port*/
            internal sdrplay_api_Rsp2_AntennaSelectT AntennaSel;            /*!< \var sdrplay_api_Rsp2_AntennaSelectT - Select the currently used Antenna*/
            [MarshalAs(UnmanagedType.U8)]
            internal bool RFNotchEnable;        /*!< \var RFNotchEnable     - enable notch filter if RF center freqyency in AM band else NOP*/
        }                                       /*!< \typedef sdrplay_api_Rsp2TunerParamsT */

        internal enum sdrplay_api_RspDx_AntennaSelectT
        {
            ANTENNA_A = 0, /*!< sdrplay_api_RspDx_ANTENNA_A -  Use the Antenna A connector*/
            ANTENNA_B = 1, /*!< sdrplay_api_RspDx_ANTENNA_B -  Use the Antenna B connector*/
            ANTENNA_C = 2  /*!< sdrplay_api_RspDx_ANTENNA_C -  Use the Antenna C (HiZ) connector*/
        }                                    /*!< \typedef sdrplay_api_RspDx_AntennaSelectT */

        /* RSPDX Tuner Parameters */
        internal struct sdrplay_api_RspDxTunerParamsT
        {
            internal sdrplay_api_RspDx_HdrModeBwT hdrBw;                    /*!< \var sdrplay_api_HdrModeBwT - enumerated values to select the HDR mode BW modes of
                                                               200kHz, 500kHz, 1.2MHz or 1.7MHz when in HDR mode*/
        }                                                   /*!< \typedef sdrplay_api_RspDxTunerParamsT */

        /*! \brief Data Structures
            * \struct sdrplay_api_RspDuoTunerParamsT
         * \brief Additional parameters for RSPduo's tuner operations.
         */
        internal struct sdrplay_api_RspDuoTunerParamsT
        {
            [MarshalAs(UnmanagedType.U8)]
            internal bool BiasTEnable;          /*!< \var BiasTEnable       - enable BiasT output (if available).*/
            internal sdrplay_api_RspDuo_AmPortSelectT Tuner1AmPortSel;   /*!< \var Tuner1AmPortSel   - enumerated value to select AM port or HiZ port*/
            [MarshalAs(UnmanagedType.U8)]
            internal bool Tuner1AmNotchEnable;  /*!< \var Tuner1AmNotchEnable - enable notch filter if RF center freqyency in AM band else NOP*/
            [MarshalAs(UnmanagedType.U8)]
            internal bool RFNotchEnable;        /*!< \var RFNotchEnable     - enable notch filters manually*/
            [MarshalAs(UnmanagedType.U8)]
            internal bool RFDabNotchEnable;     /*!< \var RFDabNotchEnable  - enable notch filter manually*/
        }                                       /*!< \typedef sdrplay_api_RspDuoTunerParamsT */

        /* REQUEST CONTROL */
        /*! \brief REQUEST CONTROL
         * \struct sdrplay_api_RxChannelParamsT
         * \brief This structure contains the parameters to configure each of the two tuners\n
         *
         * It includes the reference values of each parameter that is read back from hardware\n
         *                      after they have been validated and updated using \ref sdrplay_api_Update
         */
        internal struct sdrplay_api_RxChannelParamsT
        {
            internal sdrplay_api_TunerParamsT TunerParams;              /*!< \var TunerParams  - Tuner interface parameters*/
            internal sdrplay_api_ControlParamsT CtrlParams;             /*!< \var CtrlParams   - Control interface parameters*/
            internal sdrplay_api_Rsp1aTunerParamsT RSP1aTunerParams;    /*!< \var RSP1aTunerParams - RSP1A tuner specific parameters*/
            internal sdrplay_api_Rsp2TunerParamsT RSP2TunerParams;      /*!< \var RSP2TunerParams - RSP2 tuner specific parameters*/
            internal sdrplay_api_RspDuoTunerParamsT RSPDuoTunerParams;  /*!< \var RSPDuoTunerParams - RSPduo tuner specific parameters*/
            internal sdrplay_api_RspDxTunerParamsT RSPDXTunerParams;    /*!< \var RSPDXTunerParams - RSPDX tuner specific parameters*/
        }


        /*! \brief STREAM CALLBACK PARAMETERS
            * \struct sdrplay_api_StreamCbParamsT
         * \brief This structure is used to pass stream callback specific parameters to the stream callback function.\n
            *        It includes the first sample number after a tuner parameter has been changed by the callback\n
            *        plus which parameters were changed.
        */
        internal struct sdrplay_api_StreamCbParamsT
        {
            internal uint firstSampleNum;       /*!< For the first call in a sequence - sample number of the\n
                                                     first sample delivered in that call.  Otherwise sample\n
                                                     number in the current sequence at which any parameters were updated */
            internal int grChanged;             /*!< Flag to indicate changed gr value*/
            internal int rfChanged;             /*!< Flag to indicate changed rf value*/
            internal int fsChanged;             /*!< Flag to indicate changed fs value*/
            internal uint numSamples;           /*!< Data value representing total number of samples*/
        }

        /*! \brief EVENT NOTIFICATION
             * \enum sdrplay_api_EventT
             * \brief Event notifications that the device can trigger the library to send to the callback function.
             */
        internal enum sdrplay_api_EventT
        {
            GainChange = 0, /*!< sdrplay_api_GainChange - Gain Has Changed  */
            PowerOverloadChange = 1,/*!< sdrplay_api_PowerOverloadChange - Power overload notification */
            DeviceRemoved = 2,  /*!< sdrplay_api_DeviceRemoved - Extracted or disconnected  Notification from the API */
            RspDuoModeChange = 3,   /*!< RSPduo mode changed notification */
        }                                       /*!< \typedef sdrplay_api_EventT */

        /*! \brief EVENT NOTIFICATION
         * \enum sdrplay_api_ReasonForUpdateExtension1T
         * \brief Flags to indicate the reason for update for extension1
        */
        internal enum sdrplay_api_ReasonForUpdateExtension1T
        {
            None = 0, /*!< sdrplay_api_Update_Ext1_None - No Extension Update message */
            RspDx_HdrEnable = 1, /*!< sdrplay_api_Update_RspDx_HdrEnable - Enable RSPDX HDR mode*/
            RspDx_BiasTControl = 2, /*!< sdrplay_api_Update_RspDx_BiasTControl - Enable RSPDX Bias T*/
            RspDx_AntennaControl = 4, /*!< sdrplay_api_Update_RspDx_AntennaControl - Enable RSPDX antenna select*/
            RspDx_RfNotchControl = 8, /*!< sdrplay_api_Update_RspDx_RfNotchControl - Disable RSPDX RF Notch*/
            RspDx_RfDabNotchControl = 16, /*!< sdrplay_api_Update_RspDx_RfDabNotchControl - Disable RSPDX DAB Notch*/
            RspDx_HdrBw = 32, /*!< sdrplay_api_Update_RspDx_HdrBw - Change RSPDX HDR BW mode*/
        }   /*!< \typedef sdrplay_api_ReasonForUpdateExtension1T */

        /*! \brief EVENT NOTIFICATION
         * \enum sdrplay_api_ReasonForUpdateT
         * \brief Flags for reason for update.\n
         * Update reason codes that relate to tuner or other general parameters.
         */
        internal enum sdrplay_api_ReasonForUpdateT : uint
        {
            None = 0x00000000, /*!< sdrplay_api_Update_None - No Update required */
            Dev_Fs = 0x00000001, /*!< sdrplay_api_Update_Dev_Fs - Device Sampling frequency update message sent */
            Dev_Ppm = 0x00000002, /*!< sdrplay_api_Update_Dev_Ppm - Device PPM frequency error update message sent */
            Dev_SyncUpdate = 0x00000004, /*!< sdrplay_api_Update_Dev_SyncUpdate - Device sync update message sent */
            Dev_ResetFlags = 0x00000008, /*!< sdrplay_api_Update_Dev_ResetFlags - Device reset flags update message sent */
            Rsp1a_BiasTControl = 0x00000010, /*!< sdrplay_api_Update_Rsp1a_BiasTControl - RSP1A BiasT control update message sent */
            Rsp1a_RfNotchControl = 0x00000020, /*!< sdrplay_api_Update_Rsp1a_RfNotchControl - RSP1A RF Notch enable update message sent */
            Rsp1a_RfDabNotchControl = 0x00000040, /*!< sdrplay_api_Update_Rsp1a_RfDabNotchControl - RSP1A RF DAB Notch enable update message sent */
            Rsp2_BiasTControl = 0x00000080, /*!< sdrplay_api_Update_Rsp2_BiasTControl - RSP2 BiasT control update message sent */
            Rsp2_AmPortSelect = 0x00000100, /*!< sdrplay_api_Update_Rsp2_AmPortSelect - RSP2 AM Port selector update message sent */
            Rsp2_AntennaControl = 0x00000200, /*!< sdrplay_api_Update_Rsp2_AntennaControl - RSP2 antenna selector update message sent */
            Rsp2_RfNotchControl = 0x00000400, /*!< sdrplay_api_Update_Rsp2_RfNotchControl - RSP2 RF notch control update message sent */
            Rsp2_ExtRefControl = 0x00000800, /*!< sdrplay_api_Update_Rsp2_ExtRefControl - RSP2 external reference update message sent */
            RspDuo_ExtRefControl = 0x00001000, /*!< sdrplay_api_Update_RspDuo_ExtRefControl - RSPduo external reference update message sent */
            Master_Spare_1 = 0x00002000, /*!< sdrplay_api_Update_Master_Spare_1 - Placeholder*/
            Master_Spare_2 = 0x00004000, /*!< sdrplay_api_Update_Master_Spare_2 - Placeholder*/
            Tuner_Gr = 0x00008000, /*!< sdrplay_api_Update_Tuner_Gr - Tuner gain change message sent */
            Tuner_GrLimits = 0x00010000, /*!< sdrplay_api_Update_Tuner_GrLimits - Tuner change gain limits  */
            Tuner_Frf = 0x00020000, /*!< sdrplay_api_Update_Tuner_Frf - Tuner change RF frequency */
            Tuner_BwType = 0x00040000, /*!< sdrplay_api_Update_Tuner_BwType - Tuner bandwidth change message sent */
            Tuner_IfType = 0x00080000, /*!< sdrplay_api_Update_Tuner_IfType - Tuner intermediate frequency change message sent */
            Tuner_DcOffset = 0x00100000, /*!< sdrplay_api_Update_Tuner_DcOffset - Tuner DC Offset change message sent */
            Tuner_LoMode = 0x00200000, /*!< sdrplay_api_Update_Tuner_LoMode - Tuner LO mode change message sent */
            Ctrl_DCoffsetIQimbalance = 0x00400000, /*!< sdrplay_api_Update_Ctrl_DCoffsetIQImbalance - Control DC offset and IQ imbalance update message sent */
            Ctrl_Decimation = 0x00800000, /*!< sdrplay_api_Update_Ctrl_Decimation - Control decimation update message sent */
            Ctrl_Agc = 0x01000000, /*!< sdrplay_api_Update_Ctrl_Agc - Control AGC update message sent */
            Ctrl_AdsbMode = 0x02000000, /*!< sdrplay_api_Update_Ctrl_AdsbMode - Control ADS-B update message sent */
            Ctrl_OverloadMsgAck = 0x04000000, /*!< sdrplay_api_Update_Ctrl_OverloadMsgAck - Control overload message acknowledgement message sent */
            RspDuo_BiasTControl = 0x08000000, /*!< sdrplay_api_Update_RspDuo_BiasTControl - RSPduo BiasT control update message sent*/
            RspDuo_AmPortSelect = 0x10000000, /*!< sdrplay_api_Update_RspDuo_AmPortSelect - RSPduo AM Port selector update message sent*/
            RspDuo_Tuner1AmNotchControl = 0x20000000, /*!< sdrplay_api_Update_RspDuo_Tuner1AmNotchControl - RSPduo Tuner1 AM Notch control update message sent*/
            RspDuo_RfNotchControl = 0x40000000, /*!< sdrplay_api_Update_RspDuo_RfNotchControl - RSPduo RF Notch control update message sent*/
            RspDuo_RfDabNotchControl = 0x80000000, /*!< sdrplay_api_Update_RspDuo_RfDabNotchControl - RSPduo RF DAB Notch control update message sent*/
        }   /*!< \typedef sdrplay_api_ReasonForUpdateT */

        /*! \brief EVENT NOTIFICATION
         * \struct sdrplay_api_GainCbParamT
         * \brief This is the structure returned by the gain change event notification.\n
         *        It returns details of the new gain so that even if the mutex failed to aquire the lock the client software\n
         *        knows the current gain value.
        */
        unsafe internal struct sdrplay_api_GainCbParamT
        {
            internal uint gRdB;                 /*!< Current value of gain reduction of the tuner in dB*/
            internal uint lnaGRdB;              /*!< Current value of gain reduction of the tuners LNA in dB*/
            internal double currGain;            /*!< Current gain value of tuner as a combined value including tuner LNA*/
        }

        /*! \brief STREAM CALLBACK PARAMETERS
         * \enum sdrplay_api_TransferModeT
         * \brief Selects between bulk and isochronous transfer modes
         */
        internal enum sdrplay_api_TransferModeT
        {
            ISOCH = 0,  /*!< sdrplay_api_ISOCH - select isochronous transfer mode*/
            BULK = 1,   /*!< sdrplay_api_BULK  - select bulk transfer mode*/
        }                           /*!< \typedef sdrplay_api_TransferModeT */

        /*! \brief STREAM CALLBACK PARAMETERS
                * \enum sdrplay_api_RspDuoModeT
         * \brief Data Type
         */
        internal enum sdrplay_api_RspDuoModeT
        {
            RspDuoMode_Unknown = 0x00, /*!< sdrplay_api_RspDuoMode_Unknown       - Default mode*/
            RspDuoMode_Single_Tuner = 0x01, /*!< sdrplay_api_RspDuoMode_Single_Tuner  - Single tuner mode*/
            RspDuoMode_Dual_Tuner = 0x02, /*!< sdrplay_api_RspDuoMode_Dual_Tuner    - Dual tuner mode*/
            RspDuoMode_Master = 0x04, /*!< sdrplay_api_RspDuoMode_Master        - Master or single tuner running with another single tuner slave device*/
            RspDuoMode_Slave = 0x08, /*!< sdrplay_api_RspDuoMode_Slave         - Slave */
        }                                           /*!< \typedef sdrplay_api_RspDuoModeT */

        /*! \brief STREAM CALLBACK PARAMETERS
         * \struct sdrplay_api_SyncUpdateT
         * \brief Device parameters sync update message modes
         */
        internal enum sdrplay_api_SyncUpdateT
        {
            IMMEDIATE = 0,   /*!< sdrplay_api_SYNCUPDATE_IMMEDIATE    - Disable Sync Update feature - updates happen immediately*/
            SYNCRONOUS = 1, /*!< sdrplay_api_SYNCUPDATE_SYNCRONOUS   - Enable Sync Update feature - updates happen sync update sample holdoff is passed*/
        }                                       /*!< \typedef sdrplay_api_SyncUpdateT */

        /*! \brief DEVICE PARAMETERS
         * \struct sdrplay_api_FsFreqT
         * \brief This is the structure to hold the sample rate desired and whether a synchronous update is required.
         */
        internal struct sdrplay_api_FsFreqT
        {
            internal double FsHz;           /*!< Sample Rate Frequency in Hz to be set by the client*/
            internal byte SyncUpdate;      /*!< Flag set by the client to indicate whether a synchronous update of the frequency is required*/
            internal byte ReCal;           /*!< Flag to reset internal timer to overcome frequency offsets (used in VHF mostly)*/
        }

        /*! \brief DEVICE PARAMETERS
         * \enum sdrplay_api_MinGainReductionT
         * \brief This enumeration defines the two minimum gain reduction settings.
         */
        internal enum sdrplay_api_MinGainReductionT
        {
            EXTENDED_MIN_GR = 0, /*!< sdrplay_api_EXTENDED_MIN_GR - Extended (NOT USED) */
            NORMAL_MIN_GR = 20      /*!< sdrplay_api_NORMAL_MIN_GR   - Normal */
        }                                       /*!< \typedef sdrplay_api_MinGainReductionT */

        /*! \brief DEVICE PARAMETERS
         * \struct sdrplay_api_GainValuesT
         * \brief Structure to hold the gain value that can be read by client software
         */
        unsafe internal struct sdrplay_api_GainValuesT
        {
            internal float Curr;	    /*!< Current gain value in dB*/
            internal float Max;	        /*!< Maximum gain value in dB*/
            internal float Min;	        /*!< Minimum gain value in dB*/
        }

        /*! \brief DEVICE PARAMETERS
         * \struct sdrplay_api_RfFreqT
         * \brief This structure contains the parameters that control the Rf frequency.
         */
        internal struct sdrplay_api_RfFreqT
        {
            internal double RFHz;           /*!< Rf frequency in Hz, to be set*/
            internal byte SyncUpdate;      /*!< Sync update flag, to be set*/
        }

        /*! \brief RESET FLAGS
         * \struct sdrplay_api_ResetFlagsT
         * \brief This structure defines the reset flags structure, the client can set these flags to reset gain, Rf and Fs variations.
         */
        internal struct sdrplay_api_ResetFlagsT
        {
            [MarshalAs(UnmanagedType.U8)]
            internal bool ResetGainUpdate;  /*!< Reset Gain flag*/
            [MarshalAs(UnmanagedType.U8)]
            internal bool ResetRFUpdate;    /*!< Reset Rf flag*/
            [MarshalAs(UnmanagedType.U8)]
            internal bool ResetFSUpdate;    /*!< Reset Fs flag*/
        }

        /*! \brief DEVICE PARAMETERS
         * \struct sdrplay_api_Rsp1aParamsT
         * \brief This structure contains the parameters associated with the RSP1A
         */
        internal struct sdrplay_api_Rsp1aParamsT
        {
            [MarshalAs(UnmanagedType.U8)]
            internal bool RFNotchEnable;    /*!< RF Notch filter enable flag, to be set*/
            [MarshalAs(UnmanagedType.U8)]
            internal bool RFDABNotchEnable;/*!< RF DAB Notch filter enable flag, to be set*/
        }

        /*! \brief DEVICE PARAMETERS
         * \struct sdrplay_api_Rsp2ParamsT
         * \brief This structure contains the parameters associated with the RSP2
         */
        internal struct sdrplay_api_Rsp2ParamsT
        {
            [MarshalAs(UnmanagedType.U8)]
            internal bool ExtRefOutputEn;   /*!< EXtRef output enable flag, to be set*/
        }

        /*! \brief DEVICE PARAMETERS
         * \struct sdrplay_api_RspDuoParamsT
         * \brief This structure contains the parameters associated with the RSPduo
         */
        internal struct sdrplay_api_RspDuoParamsT
        {
            internal int ExtRefOutputEn;           /*!< ExtRef output enable flag, to be set*/
        }

        /*! \brief DEVICE PARAMETERS
         * \struct sdrplay_api_RspDxParamsT
         * \brief This structure contains the parameters associated with the RSPdx
         */
        internal struct sdrplay_api_RspDxParamsT
        {
            [MarshalAs(UnmanagedType.U8)]
            internal bool HDREnable;        /*!< Flag to enable HDR mode, to be set*/
            [MarshalAs(UnmanagedType.U8)]
            internal bool BiasTEnable;      /*!< Bias T enable flag, to be set*/
            internal sdrplay_api_RspDx_AntennaSelectT AntennaSel;       /*!< Antenna port select variable, to be set
                                                           based on values in sdrplay_api_RspDx_AntennaSelectT*/
            [MarshalAs(UnmanagedType.U8)]
            internal bool RFNotchEnable;    /*!< RF Notch filter enable flag, to be set*/
            [MarshalAs(UnmanagedType.U8)]
            internal bool RFDabNotchEnable;/*!< RF DAB Notch filter enable flag, to be set*/
        }

        /*! \brief DEVICE PARAMETERS
         * \struct sdrplay_api_DevParamsT
         * \brief This structure contains the parameters associated with the device external reference output\n
         *                a pointer to which is returned in the \ref sdrplay_api_DeviceParamsT structure
         */
        internal struct sdrplay_api_DevParamsT
        {
            internal double PPM;            /*!< Sampling frequency PPM Offset*/	
            internal sdrplay_api_FsFreqT FsFreq;           /*!< Sampling frequency in Hz*/	
            internal sdrplay_api_SyncUpdateT SyncUpdate;       /*!< Sync update parameters, to be set*/
            internal sdrplay_api_ResetFlagsT ResetFlags;       /*!< Reset flag parameters, to be set*/
            internal sdrplay_api_TransferModeT Mode;           /*!< Sample transfer mode, to be set*/	
            internal uint SamplesPerPkt;   /*!< Data value representing samples per packet*/
            internal sdrplay_api_Rsp1aParamsT RSP1aParams;          /*!< RSP1A parameters*/	
            internal sdrplay_api_Rsp2ParamsT RSP2Params;            /*!< RSP2 parameters*/	
            internal sdrplay_api_RspDuoParamsT RSPDuoParams;        /*!< RSPduo parameters*/	
            internal sdrplay_api_RspDxParamsT RSPDXParams;          /*!< RSPDX parameters*/	
        }

        /*! \brief DEVICE PARAMETERS
         * \struct sdrplay_api_TunerParamsT
         * \brief This structure contains the parameters that control the tuner section.\n
         *        The parameters include bandwidth, intermediate frequency, gain reduction and LNA state, Rf frequency and Sync updates.
         */
        internal struct sdrplay_api_TunerParamsT
        {
            internal sdrplay_api_Bw_MHzT BWType;           /*!< Bandwidth, to be set\n see \ref sdrplay_api_Bw_MHzT for supported values*/
            internal sdrplay_api_If_kHzT IFType;           /*!< Intermediate frequency, to be set\n see \ref sdrplay_api_If_kHzT for supported values*/
            internal sdrplay_api_LoModeT LOMode;           /*!< LO mode\n see \ref sdrplay_api_LoModeT for supported values*/	
            internal sdrplay_api_GainT Gain;               /*!< Gain settings see \ref sdrplay_api_GainT*/	
            internal sdrplay_api_RfFreqT RFFreq;           /*!< Tuner RF Frequency in Hz, to be set*/	
            internal sdrplay_api_DcOffsetTunerT DCOffsetTuner; /*!< DC Offset tuner parameters\n see \ref sdrplay_api_DcOffsetTunerT*/
        }



        /*! \brief DEVICE PARAMETERS
         * \struct sdrplay_api_GainT
         * \brief This structure contains the parameters that control the gain reduction value in the tuner section.
         */
        internal struct sdrplay_api_GainT
        {
            internal int GRdB;              /*!< Gain reduction in dB, to be set*/
            internal byte LNAstate;        /*!< LNA state value, to be set, default is 0*/
            internal byte SyncUpdate;      /*!< This flag is set when the changes to this parameter are required to take effect on a sync update event*/
            internal sdrplay_api_MinGainReductionT MinGr;      /*!< This parameter is set when the min gain reduction mode to be defined\n
                                                     this should be only changed after calling sdrplay_api_get with \ref sdrplay_api_GetOptionsT*/
            internal sdrplay_api_GainValuesT GainVals;         /*!< This parameter contains the gain reduction values read back from the API library.*/
        }

        /*! \brief CONTROL PARAMETERS
         * \struct sdrplay_api_ControlParamsT
         * \brief This structure contains the parameters associated with the algorithm control
         */
        internal struct sdrplay_api_ControlParamsT
        {
            internal sdrplay_api_DcOffsetT DCOffset;       /*!< DC Offset control parameters\n see \ref sdrplay_api_DcOffsetT*/
            internal sdrplay_api_DecimationT Decimation;       /*!< Decimation control parameters\n see \ref sdrplay_api_DecimationT*/
            internal sdrplay_api_AgcT AGC;                 /*!< AGC control parameters\n see \ref sdrplay_api_AgcT*/
            internal sdrplay_api_AdsbModeT ADSBMode;           /*!< ADS-B operation mode*/
        }

        /*! \brief CONTROL PARAMETERS
         * \enum sdrplay_api_OffsetT
         * \brief Enumerated data type whether the timing offset is used\n
         * in DC mode 3 and 4, whereby one-shot and continuous adjustment are available
         */
        internal enum sdrplay_api_OffsetT
        {
            OFFSET = 0, /*!< sdrplay_api_DC_OFFSET - track DC offset*/
            ABSOLUTE = 1,  /*!< sdrplay_api_ABSOLUTE  - track absolute timing error*/
        }                              /*!< \typedef sdrplay_api_OffsetT */

        /*! \brief CONTROL PARAMETERS
         *  \struct sdrplay_api_DcOffsetTunerT
         * \brief Various parameters that affect the DC cancellation in zero-IF mode
         */
        internal struct sdrplay_api_DcOffsetTunerT
        {
            internal byte DCCal;           /*!< DC Offset track initial calibration period, in number of DC tracking\n
                                                    update time constants.*/
            internal byte SpeedUp;         /*!< DC Offset 1 shot speedup value*/
            internal int TrackTime;         /*!< DC Offset tracking time constant used during\n continuous estimation of the residual errors*/
            internal int RefreshRateTime;   /*!< DC Offset track refresh rate time constant*/
        }



        /*! \brief CONTROL PARAMETERS
         * \struct sdrplay_api_DcOffsetT
         * \brief This structure is used for the DC offset control.
         */
        internal struct sdrplay_api_DcOffsetT
        {
            [MarshalAs(UnmanagedType.U8)]
            internal bool DCenable;/*!< Parameter to control whether DC Offset is enabled*/
            [MarshalAs(UnmanagedType.U8)]
            internal bool IQenable;        /*!< Parameter to control whether IQ Imbalance is enabled*/
        }

        /*! \brief CONTROL PARAMETERS
         * \enum sdrplay_api_DecimationFilterT
         * \brief Enumerated data type whether a decimation filter type,\n
         *        currently 2 are supported simple averaging or half-band type below.\n
         *        Only half-band type filter is currently available.
         */
        internal enum sdrplay_api_DecimationFilterT : uint
        {
            AVERAGING = 0,     /*!< sdrplay_api_DECIMATIONFILTER_AVERAGING - Average filter*/
            HALFBAND = 1       /*!< sdrplay_api_DECIMATIONFILTER_HALFBAND  - Halfband filter*/
        }                               /*!< \typedef sdrplay_api_DecimationFilterT */

        /*! \brief CONTROL PARAMETERS
         * \enum sdrplay_api_DecimationFactorT
         * \brief Enumerated data type for the decimation factor
         */
        internal enum sdrplay_api_DecimationFactorT : byte
        {
            FACTOR_1 = 1,    /*!< sdrplay_api_DECIMATIONFACTOR_1  - Decimation Factor of 1*/
            FACTOR_2 = 2,    /*!< sdrplay_api_DECIMATIONFACTOR_2  - Decimation Factor of 2*/
            FACTOR_4 = 4,    /*!< sdrplay_api_DECIMATIONFACTOR_4  - Decimation Factor of 4*/
            FACTOR_8 = 8,    /*!< sdrplay_api_DECIMATIONFACTOR_8  - Decimation Factor of 8*/
            FACTOR_16 = 16,   /*!< sdrplay_api_DECIMATIONFACTOR_16 - Decimation Factor of 16*/
            FACTOR_32 = 32,   /*!< sdrplay_api_DECIMATIONFACTOR_32 - Decimation Factor of 32*/
            FACTOR_64 = 64,   /*!< sdrplay_api_DECIMATIONFACTOR_64 - Decimation Factor of 64*/
        }                                   /*!< \typedef sdrplay_api_DecimationFactorT */

        /*! \brief CONTROL PARAMETERS
         * \struct sdrplay_api_DecimationT
         * \brief This struct defines the decimation modes, whether wideband signals make it through, and the decimation factor.
         */
        internal struct sdrplay_api_DecimationT
        {
            [MarshalAs(UnmanagedType.U8)]
            internal bool Enable;           /*!< Decimation enable flag*/
            internal byte DecimationFactor;/*!< The Decimation factor to be used per value wihtin \see sdrplay_api_DecimationFactorT */
            [MarshalAs(UnmanagedType.U8)]
            internal bool WideBandSignal;   /*!< Wideband signal flag*/
        }

        /*! \brief CONTROL PARAMETERS
         * \enum sdrplay_api_AgcControlT
         * \brief AGC operational modes
         */
        internal enum sdrplay_api_AgcControlT
        {
            AGC_DISABLE = 0,    /*!< sdrplay_api_AGC_DISABLE    - AGC Disable*/
            AGC_100HZ = 1,      /*!< sdrplay_api_AGC_100HZ      - AGC set at 100Hz setting*/
            AGC_50HZ = 2,       /*!< sdrplay_api_AGC_50HZ       - AGC set at 50Hz setting*/
            AGC_5HZ = 3,        /*!< sdrplay_api_AGC_5HZ        - AGC set at 5Hz setting*/
        }                                   /*!< \typedef sdrplay_api_AgcControlT */

        /*! \brief CONTROL PARAMETERS
         * \struct sdrplay_api_AgcT
         * \brief This structure contains the parameters that control the AGC.
         */
        internal struct sdrplay_api_AgcT
        {
            internal sdrplay_api_AgcControlT Enable;           /*!< AGC enable control flag*/
            internal int SetPoint_dBfs;     /*!< AGC set point, to be set if greater than 128 then -1023..256, else -38..0*/
            internal ushort Attack_ms;     /*!< AGC attack time in ms*/
            internal ushort Decay_ms;      /*!< AGC decay time in ms*/
            internal ushort Decay_delay_ms;/*!< AGC decay delay time in ms*/
            internal ushort Decay_threshold_dB;/*!< AGC decay threshold in dB*/
            internal int SyncUpdate;        /*!< AGC update sync flag*/
        }

        /*! \brief CONTROL PARAMETERS
         * \enum sdrplay_api_AdsbModeT
         * \brief Data type for modes of operation for ADS-B.
         */
        internal enum sdrplay_api_AdsbModeT
        {
            ADSB_DECIMATION = 0,                /*!< sdrplay_api_ADSB_DECIMATION - Use standard Decimation logic */
            ADSB_NO_DECIMATION_LOWPASS = 1,     /*!< sdrplay_api_ADSB_NO_DECIMATION_LOWPASS - Use no Decimation and a 2MHz Lowpass filter */
            ADSB_NO_DECIMATION_BANDPASS_2MHZ = 2,/*!< sdrplay_api_ADSB_NO_DECIMATION_BANDPASS_2MHZ - Use no Decimation and a 2MHz Bandpass filter */
            ADSB_NO_DECIMATION_BANDPASS_3MHZ = 3,/*!< sdrplay_api_ADSB_NO_DECIMATION_BANDPASS_3MHZ - Use no Decimation and a 3MHz Bandpass filter */
        }                                                   /*!< \typedef sdrplay_api_AdsbModeT */

        /*! \brief TUNER SELECT
         * \enum sdrplay_api_TunerSelectT
         * \brief Selector for the currently selected tuner, that is passed in the event callback functions for tuner specific events.\n
         * Either TUNER_1, TUNER_2, both or neither.\n
         * Also used in the client software update function to define which tuner's parameter are to be updated.
         */
        internal enum sdrplay_api_TunerSelectT
        {
            Tuner_Neither = 0,  /*!< sdrplay_api_Tuner_Neither     Neither or none selected */
            Tuner_A = 1,        /*!< sdrplay_api_Tuner_A           Tuner A selected */
            Tuner_B = 2,        /*!< sdrplay_api_Tuner_B           Tuner B selected */
            Tuner_Both = 3,     /*!< sdrplay_api_Tuner_Both        Both Tuner A or B selected */
        }                                   /*!< \typedef sdrplay_api_TunerSelectT */

        /*! \brief REQUEST CONTROL
         * \enum sdrplay_api_Bw_MHzT
         * \brief Enumeration to select among bandwidths in a channel
         */
        internal enum sdrplay_api_Bw_MHzT : uint
        {
            BW_Undefined = 0,// sdrplay_api_BW_Undefined - Undefined bandwidth
            BW_0_200 = 200,  //sdrplay_api_BW_0_200 - 200kHz BW mode
            BW_0_300 = 300,  //sdrplay_api_BW_0_300 - 300kHz BW mode
            BW_0_600 = 600,  //sdrplay_api_BW_0_600 - 600kHz BW mode
            BW_1_536 = 1536, //sdrplay_api_BW_1_536 - 1.536MHz BW mode
            BW_5_000 = 5000, //sdrplay_api_BW_5_000 - 5.0Mhz BW mode
            BW_6_000 = 6000, //sdrplay_api_BW_6_000 - 6.0Mhz BW mode
            BW_7_000 = 7000, //sdrplay_api_BW_7_000 - 7.0Mhz BW mode
            BW_8_000 = 8000  //sdrplay_api_BW_8_000 - 8.0Mhz BW mode
        }    /*!< \typedef sdrplay_api_Bw_MhzT */

        /*! \brief REQUEST CONTROL
        * \enum sdrplay_api_If_kHzT
        * \brief Enumeration to define intermediate frequency selection available to the tuner
        */
        internal enum sdrplay_api_If_kHzT
        {
            IF_Undefined = -1,//sdrplay_api_IF_Undefined - undefined IF mode
            IF_Zero = 0,   //sdrplay_api_IF_Zero    - Zero IF mode (DC tuner)
            IF_0_450 = 450,  //sdrplay_api_IF_0_450   - 450kHz IF mode
            IF_1_620 = 1620, //sdrplay_api_IF_1_620   - 1.620MHz IF mode
            IF_2_048 = 2048  //sdrplay_api_IF_2_048   - 2.048MHz IF mode
        }   /*!< \typedef sdrplay_api_If_kHzT */

        /*! \brief REQUEST CONTROL
         * \enum sdrplay_api_LoModeT
         * \brief Enumeration to select among the Local Oscillator options
         */
        internal enum sdrplay_api_LoModeT
        {
            LO_Undefined = 0, //sdrplay_api_LO_Undefined   - Undefined LO mode
            LO_Auto = 1,   // sdrplay_api_LO_Auto        - Auto LO mode
            LO_120MHz = 2, //sdrplay_api_LO_120MHz       - Fix the LO at 120MHz
            LO_144MHz = 3, //sdrplay_api_LO_144MHz       - Fix the LO at 144MHz
            LO_168MHz = 4  //sdrplay_api_LO_168MHz       - Fix the LO at 168MHz
        }   /*!< \typedef sdrplay_api_LoModeT */

        /*! \brief DEVICE SELECT
         * \struct sdrplay_api_DeviceT
         * \brief Device description returned by sdrplay_api_GetDevices
         */
        unsafe internal struct sdrplay_api_DeviceT
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SDRPLAY_MAX_SER_NO_LEN)]
            internal byte[] SerNo;           /*!< Serial number of the device, returned in the sdrplay_api_GetDevices function*/
            internal byte hwVer;     /*!< Version number of the hardware, returned in the sdrplay_api_GetDevices function*/
            internal sdrplay_api_TunerSelectT tuner; /*!< Which tuner(s) can be selected, returned in the sdrplay_api_GetDevices function*/
            internal sdrplay_api_RspDuoModeT rspDuoMode; /*!< Which mode can be selected (may differ depending upon the number of RSP connected), returned in the sdrplay_api_GetDevices function*/
            internal byte valid;     /*!< Value of 1 if it can be selected, returned in the sdrplay_api_GetDevices function*/
            internal double rspDuoSampleFreq;     /*!< When a device is selected in sdrplay_api_GetDevices this value must be set
                                                            Valid values are 6MHz or 8MHz*/
            internal IntPtr handle; /*!< Device handle used in subsequent API calls*/
        }

        /*! \brief ERROR MESSAGING
         * \struct sdrplay_api_ErrorInfoT
         * \brief This structure contains details of the error file, function, line number and a more descriptive error message.
         */
        internal struct sdrplay_api_ErrorInfoT
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal byte[] file;				/*!< File type of error */
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal byte[] function;			/*!< Function type of error */
            internal int line;					/*!< Line number of error */
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            internal byte[] message;			/*!< Detailed message*/
        }
        #endregion

        /// <summary>
        /// Guards _iq16Buffer, _iq16count, _iq16BufferState and the spectrum buffers, which are
        /// shared between the API stream callback and the worker task.
        /// </summary>
        private object _bufferLock;
        private BufferState _iq16BufferState;

        /// <summary>
        /// Frame lifecycle: CONSUMED means free to refill, FILLING means the callback is appending,
        /// FULL means ready for the worker. Only the worker moves FULL to CONSUMED.
        /// </summary>
        enum BufferState
        {
            CONSUMED,
            FILLING,
            FULL
        }

        // ------------------------------- SDRplay API Constants (from sdrplay_api_dev.h) ------------

        private const float SDRPLAY_MIN_API_VERSION = 3.07f;

        private const Int32 SDRPLAY_MAX_DEVICES = 16;
        private const Int32 SDRPLAY_MAX_TUNERS_PER_DEVICE = 2;

        private const Int32  SDRPLAY_MAX_SER_NO_LEN = 64;
        private const Int32  SDRPLAY_MAX_ROOT_NM_LEN = 32;

        private const int SDRPLAY_RSP1_ID = 1;
        private const int SDRPLAY_RSP1A_ID= 255;
        private const int SDRPLAY_RSP2_ID = 2;
        private const int SDRPLAY_RSPduo_ID = 3;
        private const int SDRPLAY_RSPdx_ID = 4;

        private Dictionary<string, int> _model_to_hwver;
        private Dictionary<int, string> _hwver_to_model;

        /// <summary>
        /// Builds both directions of the model-name/hardware-version map. Reverse lookup works
        /// because every version value in it is distinct.
        /// </summary>
        private void InitializeModelDictionaries()
        {
            _model_to_hwver = new Dictionary<string, int>();
            _model_to_hwver.Add("RSP1", SDRPLAY_RSP1_ID);
            _model_to_hwver.Add("RSP1A", SDRPLAY_RSP1A_ID);
            _model_to_hwver.Add("RSP2", SDRPLAY_RSP2_ID);
            _model_to_hwver.Add("RSPduo", SDRPLAY_RSPduo_ID);
            _model_to_hwver.Add("RSPdx", SDRPLAY_RSPdx_ID);
            _model_to_hwver.Add("NONE", 0);

            _hwver_to_model = new Dictionary<int, string>();
            foreach (string m in _model_to_hwver.Keys)
            {
                int v;
                _model_to_hwver.TryGetValue(m, out v);
                _hwver_to_model.Add(v, m);
            }
        }

        const int RSPIA_NUM_LNA_STATES = 10;
        const int RSPIA_NUM_LNA_STATES_AM = 7;
        const int RSPIA_NUM_LNA_STATES_LBAND = 9;

        /// <summary>
        /// Upper limit used by SetBandwidthSamplerateDecimation. The literal 32 there has to stay
        /// equal to this value.
        /// </summary>
        private const int MAX_DECIMATION_FACTOR = 32;

        /// <summary>
        /// The lowest hardware sample rate this code will set. Narrower outputs are reached by
        /// decimating from at least this rate.
        /// </summary>
        private const int MIN_HARDWARE_SAMPLERATE_HZ = 2050000;

        #region SDRplay API DLL Functions

        /* API ACCESS FUNCTIONS */
        [DllImport("sdrplay_api.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern sdrplay_api_ErrT sdrplay_api_Open();

        [DllImport("sdrplay_api.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern sdrplay_api_ErrT sdrplay_api_Close();

        [DllImport("sdrplay_api.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern sdrplay_api_ErrT sdrplay_api_ApiVersion(ref float apiVer);

        [DllImport("sdrplay_api.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern sdrplay_api_ErrT sdrplay_api_LockDeviceApi();

        [DllImport("sdrplay_api.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern sdrplay_api_ErrT sdrplay_api_UnlockDeviceApi();

        [DllImport("sdrplay_api.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern sdrplay_api_ErrT sdrplay_api_GetDevices([In, Out] sdrplay_api_DeviceT[] dev,
            ref UInt32 numDevs, UInt32 maxDevs);

        [DllImport("sdrplay_api.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern sdrplay_api_ErrT sdrplay_api_SelectDevice(ref sdrplay_api_DeviceT device);

        [DllImport("sdrplay_api.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern sdrplay_api_ErrT sdrplay_api_ReleaseDevice(ref sdrplay_api_DeviceT device);

        [DllImport("sdrplay_api.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern unsafe sdrplay_api_ErrT sdrplay_api_GetDeviceParams(IntPtr dev, out sdrplay_api_DeviceParamsT* deviceParams);

        [DllImport("sdrplay_api.dll", EntryPoint = "sdrplay_api_GetDeviceParams", CallingConvention = CallingConvention.Cdecl)]
        static extern unsafe sdrplay_api_ErrT GetDeviceParams(IntPtr dev, out sdrplay_api_DeviceParamsT* deviceParams);

        [DllImport("sdrplay_api.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern sdrplay_api_ErrT sdrplay_api_Update(IntPtr dev, sdrplay_api_TunerSelectT tuner, sdrplay_api_ReasonForUpdateT reasonForUpdate
            , sdrplay_api_ReasonForUpdateExtension1T reasonForUpdateExt1);

        [DllImport("sdrplay_api.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern unsafe sdrplay_api_ErrT sdrplay_api_Init(IntPtr dev, ref sdrplay_api_CallbackFnsT cbfns, void* cbContext);

        [DllImport("sdrplay_api.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern sdrplay_api_ErrT sdrplay_api_Uninit(IntPtr dev);

        [DllImport("sdrplay_api.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern sdrplay_api_ErrT sdrplay_api_DownConvert(ref Int16 inp, ref Int16 xi, ref Int16 xq, UInt32 samplesPerPacket, sdrplay_api_If_kHzT ifType, UInt32 M, UInt32 preReset);

        [DllImport("sdrplay_api.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern sdrplay_api_ErrT sdrplay_api_DebugEnable(IntPtr dev, UInt32 enable);

        // Added DLL Functions ------
        [DllImport("sdrplay_api.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        static extern string sdrplay_api_GetErrorString(sdrplay_api_ErrT err);

        [DllImport("sdrplay_api.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr sdrplay_api_GetLastError(ref sdrplay_api_DeviceT device);

        //---------------------------

        [DllImport("kernel32.dll")]
        static extern IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

        [DllImport("kernel32.dll")]
        static extern bool FreeLibrary(IntPtr hModule);

        [DllImport("kernel32.dll")]
        static extern ulong GetTickCount64();

        #endregion

        //------------------------------------------------ Local variables ------------------------------------------------

        double[] freqs_Hz = new double[] { -7000, -6000, -2000, 500, 1500, 10000, 11000, 12000, 13000, 30000, 90000 };
        double[] amplitudes = new double[] { 100, 200, 400, 300, 400, 400, 400, 100, 600, 700, 300 };


        /// <summary>
        /// Starting frame length. It must be a power of two, and CheckIQBufferSize can later double
        /// it.
        /// </summary>
        readonly int INITBUFFERLENGTH = 1024;  // FFT length

        private ulong _prevTick = 0;

        /// <summary>
        /// Maximum spectra per second. Frames arriving faster than this are dropped by the worker.
        /// </summary>
        double _frameRate = 6.5; // limit the FFT calculation rate


        private AutoResetEvent _receiveDataEvent;
        private System.Threading.Tasks.Task _dataProcTask = null;
        private System.Threading.CancellationTokenSource _receiveDataCancellationSource = null;
        private System.Threading.CancellationToken _receiveDataCancellationToken;

        private DataWindow _datawindow = null;

        /// <summary>
        /// Complex frame buffer. It receives the converted samples, is windowed and transformed in
        /// place, then reused as the dB array.
        /// </summary>
        private Utils.UnsafeBuffer _iqBuffer;
        unsafe private Complex* _iqPtr;

        private Utils.UnsafeBuffer _spectrumBuffer;
        unsafe private byte* _spectrumPtr;

        //----- Hardware
        // sample buffer
        private Int16[] _iq16Buffer;
        private UInt32 _iq16count;

        private IntPtr _dllHandle;

        private sdrplay_api_DeviceT _theDevice;
        private IntPtr _deviceHandle;
        unsafe private sdrplay_api_DeviceParamsT* _deviceParamsPtr;

        private string _deviceName;
        private float _apiVersion = 0;

        private bool _isOpened = false;
        private bool _isStarted = false;

        internal SpectrumSourceSettings _SSSettings;
        internal SpectrumSourceSDRPlayService _source;


        private FFTByteSamplesAvailableDelegate _spectrumConsumer = null;

        internal sdrplay_api_CallbackFnsT _callbackFns;

        #region thinly wrapped SDRPlay API functions, private only - Load/UnloadDLL, GetLastError, InitializeDeviceParams

        /// <summary>
        /// Shared across instances, so the API is opened once and closed only by the last instance
        /// to release it.
        /// </summary>
        private static int _apiReferences = 0;     // How many instances of the client are referencing the API.


        /// <summary>
        /// Searches the registered SDRplay install for an API DLL whose registered version is at
        /// least minapiversion, trying the x86 folder before x64. The first LoadLibrary that
        /// succeeds wins. Returns IntPtr.Zero if none loads.
        /// </summary>
        private nint LoadDLL(float minapiversion)
        {

            IntPtr dllHandle = IntPtr.Zero;

            string[] subkeys = {
                    @"SOFTWARE\WOW6432Node\SDRPlay\Service\API",
                    @"SOFTWARE\WOW6432Node\SDRPlay\Service\API"
                };

            string[] paths = { @"\x86\sdrplay_api.dll",
               @"\x64\sdrplay_api.dll"};

            foreach (string subkey in subkeys)
            {
                RegistryKey regkey = Registry.LocalMachine.OpenSubKey(subkey);

                if (regkey != null)
                {
                    foreach (string p in paths)
                    {
                        string v = regkey.GetValue("Version")?.ToString();

                        if (v != null)
                        {
                            // A registered version below the minimum skips this path without
                            // trying to load it.
                            if (float.Parse(v) < minapiversion)
                            {
                                continue;
                            }
                        }

                        object obj = regkey.GetValue("Install_Dir");

                        // A missing Install_Dir value counts as a failed load, and the next path
                        // is tried.
                        dllHandle = (obj == null) ? IntPtr.Zero : LoadLibrary(obj.ToString() + p);

                        if (dllHandle != IntPtr.Zero)
                        {
                            return dllHandle;
                        }
                    }
                }
            }

            return IntPtr.Zero;
        }

        internal void UnloadDLL(IntPtr dllHandle)
        {
            if (!dllHandle.Equals(IntPtr.Zero))
                FreeLibrary(dllHandle);
        }

        private static string SDRPlayErrorMessage(sdrplay_api_ErrT err, ref sdrplay_api_DeviceT dev)
        {
            return sdrplay_api_GetErrorString(err);
        }

        /// <summary>
        /// Writes the startup defaults into the API parameter block: 2.05 MHz sample rate, tuner A
        /// at 14.074 MHz with zero IF, 1.536 MHz bandwidth, AGC at 50 Hz, DC and IQ correction on.
        /// Model-specific fields are set for every model, and the API uses only those that apply to
        /// the selected device.
        /// </summary>
        unsafe private static void InitializeDeviceParams(sdrplay_api_DeviceParamsT *deviceParamsPtr)
        {
            /*! INITIALISE DEVICE SETTINGS --------------------------------------------------------*/
            (*(*deviceParamsPtr).DevParams).FsFreq.FsHz = MIN_HARDWARE_SAMPLERATE_HZ;

            /* Only change the following if the associated device is present */
            (*(*deviceParamsPtr).DevParams).RSP1aParams.RFDABNotchEnable = false;
            (*(*deviceParamsPtr).DevParams).RSP1aParams.RFNotchEnable = false;

            (*(*deviceParamsPtr).DevParams).RSP2Params.ExtRefOutputEn = false;

            (*(*deviceParamsPtr).DevParams).RSPDuoParams.ExtRefOutputEn = 0;

            (*(*deviceParamsPtr).DevParams).RSPDXParams.RFNotchEnable = false;
            (*(*deviceParamsPtr).DevParams).RSPDXParams.AntennaSel = sdrplay_api_RspDx_AntennaSelectT.ANTENNA_A;
            (*(*deviceParamsPtr).DevParams).RSPDXParams.BiasTEnable = false;
            (*(*deviceParamsPtr).DevParams).RSPDXParams.HDREnable = false;

            (*(*deviceParamsPtr).DevParams).ResetFlags.ResetFSUpdate = false;
            (*(*deviceParamsPtr).DevParams).ResetFlags.ResetRFUpdate = false;

            /*! POPULATE CHANNEL(Tuner) Params. Under normal operation device, master or slave\n*/
            /*! you would only program the tuner for the channels \n*/
            /*! available for that device. So with a single tuner device Tuner A would only be available\n*/
            /*! with the RSPduo operating in dual tuner mode then both channels are available \n*/
            /* INITIALISE RxChannelA CONTROL Parameters---------------------------------------------*/
            (*(*deviceParamsPtr).RxChannelA).CtrlParams.AGC.Enable = sdrplay_api_AgcControlT.AGC_50HZ;
            (*(*deviceParamsPtr).RxChannelA).CtrlParams.AGC.SetPoint_dBfs = -30; //dbfs
            (*(*deviceParamsPtr).RxChannelA).CtrlParams.AGC.Attack_ms = 50;
            (*(*deviceParamsPtr).RxChannelA).CtrlParams.AGC.Decay_ms = 500;
            (*(*deviceParamsPtr).RxChannelA).CtrlParams.AGC.Decay_delay_ms = 50;
            (*(*deviceParamsPtr).RxChannelA).CtrlParams.AGC.Decay_threshold_dB = RSPIA_NUM_LNA_STATES;

            (*(*deviceParamsPtr).RxChannelA).CtrlParams.DCOffset.DCenable = true;
            (*(*deviceParamsPtr).RxChannelA).CtrlParams.DCOffset.IQenable = true;

            (*(*deviceParamsPtr).RxChannelA).CtrlParams.Decimation.Enable = true;
            (*(*deviceParamsPtr).RxChannelA).CtrlParams.Decimation.WideBandSignal = false;
            (*(*deviceParamsPtr).RxChannelA).CtrlParams.Decimation.DecimationFactor = 1;

            /* INITIALISE RxChannelA TUNER Parameters */
            (*(*deviceParamsPtr).RxChannelA).TunerParams.IFType = sdrplay_api_If_kHzT.IF_Zero;
            (*(*deviceParamsPtr).RxChannelA).TunerParams.LOMode = sdrplay_api_LoModeT.LO_Auto;
            (*(*deviceParamsPtr).RxChannelA).TunerParams.BWType = sdrplay_api_Bw_MHzT.BW_1_536;
            (*(*deviceParamsPtr).RxChannelA).TunerParams.Gain.GRdB = 30;
            (*(*deviceParamsPtr).RxChannelA).TunerParams.Gain.LNAstate = 1;
            (*(*deviceParamsPtr).RxChannelA).TunerParams.RFFreq.RFHz = 1.4074e7;
            (*(*deviceParamsPtr).RxChannelA).TunerParams.DCOffsetTuner.DCCal = 3;
            (*(*deviceParamsPtr).RxChannelA).TunerParams.DCOffsetTuner.SpeedUp = 0;
            (*(*deviceParamsPtr).RxChannelA).TunerParams.DCOffsetTuner.TrackTime = 1;
            (*(*deviceParamsPtr).RxChannelA).TunerParams.DCOffsetTuner.RefreshRateTime = 2048;

            /* The special tuner fields RSP1aTunerParams, RSP2TunerParams
             * and RSPduoTunerParams are initialised here to defaults */
            (*(*deviceParamsPtr).RxChannelA).RSP1aTunerParams.BiasTEnable = false;

            (*(*deviceParamsPtr).RxChannelA).RSP2TunerParams.AMPortSel = sdrplay_api_Rsp2_AmPortSelectT.RSP2_AMPORT_2;
            (*(*deviceParamsPtr).RxChannelA).RSP2TunerParams.AntennaSel = sdrplay_api_Rsp2_AntennaSelectT.Rsp2_ANTENNA_A;

            (*(*deviceParamsPtr).RxChannelA).RSPDuoTunerParams.Tuner1AmPortSel = sdrplay_api_RspDuo_AmPortSelectT.RspDuo_AMPORT_2;
        }
        #endregion


        #region accessors, public only

        public FFTByteSamplesAvailableDelegate SpectrumConsumer
        {
            set { _spectrumConsumer = value; }
        }


        public UInt32 Samplerate_Hz { get { return GetSampleRateHz(); } }

        /// <summary>
        /// Reading returns the value last written to the parameter block, which rounds toward zero
        /// to whole hertz. Writing applies it to tuner A right away.
        /// </summary>
        public Int32 Listens_Hz 
        { 
            get { return GetRFFreqHz(); }
            set { SetRFFreqHz(value); }
        }

        public UInt32 Bandwidth_kHz { get { return GetBandwidthkHz(); } }

        public Byte DecimationFactor 
        {
            get { return GetDecimation(); }
            set { SetDecimation(value); } 
        }

        /// <summary>
        /// Output rate after decimation, in integer division. For example, 2,560,000 / 32 gives
        /// 80,000. GetDecimation must not return 0 here.
        /// </summary>
        public UInt32 EffectiveSamplerate_Hz
        {
            get { return Samplerate_Hz / DecimationFactor; }
        }

        /// <summary>
        /// The minimum is rounded up so a clamped request never lies below what the API reports.
        /// </summary>
        unsafe public Int32 MinGainReductionDB
        {
            get
            {
                return (Int32)Math.Ceiling((*(*_deviceParamsPtr).RxChannelA).TunerParams.Gain.GainVals.Min);
            }
        }

        /// <summary>
        /// The maximum is rounded down for the same reason, so a clamped value stays inside the
        /// reported range.
        /// </summary>
        unsafe public Int32 MaxGainReductionDB
        {
            get
            {
                return (Int32)Math.Floor((*(*_deviceParamsPtr).RxChannelA).TunerParams.Gain.GainVals.Max);
            }
        }

        unsafe public Int32 GainReductionDB
        {
            get { return (*(*_deviceParamsPtr).RxChannelA).TunerParams.Gain.GRdB; }
            set { SetGainReductionDB(value); }
        }

        public String DeviceName { get { return _deviceName; } }
        public float APIVersion { get { return _apiVersion; } }

        public bool IsOpened { get { return _isOpened; } }
        public bool IsStarted { get { return _isStarted; } }

        #endregion

        #region Constructors, Open, Start, Stop, Close

        /// <summary>
        /// Loads the API DLL, opens the API, checks its version and picks one device under the API
        /// lock. Every failure path throws after undoing the steps taken so far, including
        /// unlocking and dropping this instance's API reference.
        /// </summary>
        public SDRPlayClient(SpectrumSourceSDRPlayService s, SpectrumSourceSettings SSSettings, SpectrumSourceSDRPlayService.DeviceSelectionType selectiontype, string selectioninfo)
        {

            sdrplay_api_DeviceT[] devices = new sdrplay_api_DeviceT[SDRPLAY_MAX_DEVICES];
            UInt32 numberOfDevices = 0;

            // The DLL is loaded explicitly from the registered install folder before any
            // sdrplay_api call, so the DllImport entry points resolve to that copy.
            _dllHandle = LoadDLL(SDRPLAY_MIN_API_VERSION);

            if (_dllHandle == IntPtr.Zero)
            {
                throw new ApplicationException("Error loading SDRPlay Service sdr_api.dll version " + SDRPLAY_MIN_API_VERSION.ToString() + " or newer. Is it installed and running?");
            }


            InitializeModelDictionaries();

            sdrplay_api_ErrT err;


            // Open API.
            err = sdrplay_api_Open();
            if (err != sdrplay_api_ErrT.Success)
            {
                throw new ApplicationException("Error opening SDRPlay Service sdr_api.dll: " + sdrplay_api_GetErrorString(err));
            }
            // The reference count is static and shared by all instances. sdrplay_api_Close is only
            // called when the last one releases it.
            _apiReferences++;

            // check API versions match    
            err = sdrplay_api_ApiVersion(ref _apiVersion);
            // The version the API reports is checked as well as the registry value, because the
            // registry check in LoadDLL is skipped when no Version value exists.
            if (_apiVersion < SDRPLAY_MIN_API_VERSION)
            {
                string versionMessage = String.Format("Installed API version {0}, but must be at least {1}", _apiVersion, SDRPLAY_MIN_API_VERSION);
                sdrplay_api_Close();
                _apiReferences = 0;
                _apiVersion = 0.0f;
                throw new ApplicationException(versionMessage);
            }

            // Lock API while device selection is performed
            err = sdrplay_api_LockDeviceApi();
            if (err != sdrplay_api_ErrT.Success)
            {
                if (--_apiReferences == 0)
                {
                    sdrplay_api_Close();
                }
                throw new ApplicationException("Error locking SDRPlay Service sdr_api.dll: " + sdrplay_api_GetErrorString(err));
            }

            // Fetch list of up to max. 16 devices
            numberOfDevices = 0;
            // The array is preallocated at SDRPLAY_MAX_DEVICES because the API fills it in place.
            // numberOfDevices returns how many entries are valid.
            err = sdrplay_api_GetDevices(devices, ref numberOfDevices, (UInt32)devices.Length);
            if (err != sdrplay_api_ErrT.Success)
            {
                sdrplay_api_UnlockDeviceApi();
                if (--_apiReferences == 0)
                {
                    sdrplay_api_Close();
                }
                throw new ApplicationException("Error acquiring devices from SDRPlay service: " + sdrplay_api_GetErrorString(err));
            }

            // select first available or specificed device
            int deviceIdx;
            bool match = false;

            string hwver_name = String.Empty, serial = String.Empty; ;


            for (deviceIdx = 0; deviceIdx < numberOfDevices; deviceIdx++)
            {
                // Entries not marked valid can be in use elsewhere. They are skipped for every
                // selection type.
                if (devices[deviceIdx].valid == 0)  // device not available
                {
                    continue;
                }

                // Unknown hardware versions leave hwver_name null. In that case a DEVICETYPE
                // comparison cannot match.
                _hwver_to_model.TryGetValue((int)devices[deviceIdx].hwVer, out hwver_name);

                // The fixed serial field is pinned so its address can be read as a null-terminated
                // ANSI string.
                GCHandle pinnedArray = GCHandle.Alloc(devices[deviceIdx].SerNo, GCHandleType.Pinned);
                serial =  Marshal.PtrToStringAnsi(pinnedArray.AddrOfPinnedObject()).Trim();
                pinnedArray.Free();  

                switch (selectiontype)
                {
                    case SpectrumSourceSDRPlayService.DeviceSelectionType.FIRSTAVAILBLE:
                        {
                            match = true;
                            break;
                        }

                    case SpectrumSourceSDRPlayService.DeviceSelectionType.DEVICETYPE:
                        {
                            if (hwver_name != null && hwver_name.Equals(selectioninfo))
                            {
                                match = true;
                            }
                            break;
                        }

                    case SpectrumSourceSDRPlayService.DeviceSelectionType.SERIALNUMBER:
                        {
                            if (serial.Equals (selectioninfo))
                            {
                                match = true;
                            }
                            break;
                        }
                }

                if (match)
                    break;
            }

            if (!match)
            {
                sdrplay_api_UnlockDeviceApi();
                if (--_apiReferences == 0)
                {
                    sdrplay_api_Close();
                }
                throw new ApplicationException("Requested SDRPlay device does not exist or is not available.");
            }

            // deviceIdx still points at the matching entry, because the loop breaks before
            // incrementing it.
            _theDevice = devices[deviceIdx];

            _deviceName = hwver_name + " " + serial + " API v" + _apiVersion.ToString();

            // Selecting the device gives this instance exclusive use. After this the API lock is
            // no longer needed.
            err = sdrplay_api_SelectDevice(ref _theDevice);
            if (err != sdrplay_api_ErrT.Success)
            {
                sdrplay_api_UnlockDeviceApi();
                _apiReferences--;
                if (_apiReferences == 0)
                {
                    sdrplay_api_Close();
                }
                throw new ApplicationException("Error selecting the device " + DeviceName + ": " + sdrplay_api_GetErrorString(err)); 
            }

            // selection exclusive, DLL lock no longer needed
            sdrplay_api_UnlockDeviceApi();

            // This handle is passed to every later per-device call. It is only valid once
            // SelectDevice has succeeded.
            _deviceHandle = (IntPtr)_theDevice.handle;

            _source = s;
            _SSSettings = SSSettings;
        }

        /// <summary>
        /// Fetches the API-owned parameter block and writes this program's defaults into it. The
        /// pointer stays owned by the API and is cleared in Close. Every accessor that dereferences
        /// _deviceParamsPtr requires Open to have succeeded.
        /// </summary>
        unsafe public Boolean Open()
        {
            sdrplay_api_ErrT err;

            err = sdrplay_api_GetDeviceParams(_deviceHandle, out _deviceParamsPtr);

            if (err != sdrplay_api_ErrT.Success)
            {
                sdrplay_api_ReleaseDevice(ref _theDevice);
                if (--_apiReferences == 0)
                {
                    sdrplay_api_Close();
                }
                throw new ApplicationException("Error getting device parameters from " + _deviceName + ": " + sdrplay_api_GetErrorString(err));
            }

            // Defaults are written before Start calls sdrplay_api_Init, so they are sent along
            // with initialisation.
            InitializeDeviceParams(_deviceParamsPtr);

            _isOpened = true;

            return true;
        }

        unsafe public void Start()
        {
            sdrplay_api_ErrT err;

            // A new lock object is created per Start. The callbacks and the worker only use it
            // while streaming.
            _bufferLock = new object();
            AllocateIQSpectrumBuffers(INITBUFFERLENGTH);

            // The delegates are stored in a field of this instance so they stay referenced for as
            // long as the native code can call them. They must not be replaced while streaming.
            _callbackFns.StreamACbFn = streamcbfuncA;
            _callbackFns.StreamBCbFn = streamcbfuncB;
            _callbackFns.EventCbFn = eventcbfunc;

            // After a successful Init the stream callback can fire at once. The event is created
            // before Init and the worker task right after, and the callback returns early until
            // the settings are valid.
            _receiveDataEvent = new System.Threading.AutoResetEvent(false);
            err = sdrplay_api_Init(_deviceHandle, ref _callbackFns, null);
            if (err != sdrplay_api_ErrT.Success)
            {
                sdrplay_api_ReleaseDevice(ref _theDevice);
                _apiReferences--;
                if (_apiReferences == 0)
                {
                    sdrplay_api_Close();
                }
                throw new ApplicationException("Error initializing the device " + _deviceName + ": " + SDRPlayErrorMessage(err, ref _theDevice));
            }
            _receiveDataCancellationSource = new System.Threading.CancellationTokenSource();
            _receiveDataCancellationToken = _receiveDataCancellationSource.Token;
            // The state is reset before the worker starts, so the first callback begins a new
            // frame.
            _iq16BufferState = BufferState.CONSUMED;
            _dataProcTask = Task.Factory.StartNew(delegate { SDRPlayDataProc(); }, _receiveDataCancellationToken, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            // A short wait gives the worker time to start before Start returns. It does not wait
            // for the worker to finish.
            _dataProcTask.Wait(100);

            _isStarted = true;
        }

        /// <summary>
        /// Stops streaming before cancelling the worker, so no callback fills buffers that are
        /// about to be freed.
        /// </summary>
        public void Stop()
        {
            if (!_isStarted) return;

            sdrplay_api_ErrT err;

            err = sdrplay_api_Uninit(_deviceHandle);

            if (err != sdrplay_api_ErrT.Success)
            {
                ErrorLog.Warn("Error uninitializing the device " + DeviceName + ": " + sdrplay_api_GetErrorString(err));
            }

            _receiveDataCancellationSource.Cancel();

            // Waiting for the worker ensures it no longer touches the buffers before they are
            // disposed below.
            if ((_dataProcTask != null) && (!_dataProcTask.IsCompleted))
            {
                _dataProcTask.Wait();
                _dataProcTask = null;
                _receiveDataEvent.Close();
                _receiveDataCancellationSource.Dispose();
            }

            DisposeIQSpectrumBuffers();

            _isStarted = false;
        }

        /// <summary>
        /// Stops streaming if needed, releases the device, and drops this instance's API reference.
        /// The API is closed when no instance is left.
        /// </summary>
        public unsafe void Close()
        {
            if (!_isOpened) return;

            if (_isStarted == true) Stop();


            sdrplay_api_ErrT err;

            err = sdrplay_api_ReleaseDevice(ref _theDevice);
            if (err != sdrplay_api_ErrT.Success)
            {
                ErrorLog.Warn("Error releasing the device " + DeviceName + ": " + sdrplay_api_GetErrorString(err));
            }
            // The parameter block belongs to the API and is not valid after release. Accessors
            // must not be used after Close.
            _deviceParamsPtr = null;


            if (--_apiReferences == 0)
            {
                err = sdrplay_api_Close();
                if (err != sdrplay_api_ErrT.Success)
                {
                    ErrorLog.Warn("Error closing the SDRPlay API: " + sdrplay_api_GetErrorString(err));
                }
            }

            _isOpened = false;
        }

        public void Dispose()
        {
            Close();
        }

        #endregion

        #region forward access to hardware parameters, private

        /// <summary>
        /// Rejects factors that are not a power of two before touching the device parameters, so a
        /// rejected value leaves the stored factor unchanged. Unlike
        /// UpdateBandwidthSamplerateDecimation, this does not change Decimation.Enable.
        /// </summary>
        unsafe internal void SetDecimation(Byte decimation)
        {
            sdrplay_api_ErrT err;

            if (!Utils.Transform.IsPowerOfTwo(decimation))
            {
                ErrorLog.Warn(String.Format("SDRPlay device {0}: Decimation factor {1} not a power of 2", _deviceName, decimation));
                return;
            }

            (*(*_deviceParamsPtr).RxChannelA).CtrlParams.Decimation.DecimationFactor = decimation;
            err = sdrplay_api_Update(_deviceHandle, sdrplay_api_TunerSelectT.Tuner_A,
                                     sdrplay_api_ReasonForUpdateT.Ctrl_Decimation,
                                     sdrplay_api_ReasonForUpdateExtension1T.None);
            if (err != sdrplay_api_ErrT.Success)
            {
                ErrorLog.Warn("Error setting decimation for SDRPlay device " + _deviceName + ": " + SDRPlayErrorMessage(err, ref _theDevice));
            }
        }

        unsafe internal Byte GetDecimation()
        {
            return (*(*_deviceParamsPtr).RxChannelA).CtrlParams.Decimation.DecimationFactor;
        }

        unsafe internal void SetSampleRateHz(UInt32 fsFreq_Hz)
        {
            sdrplay_api_ErrT err;

            (*(*_deviceParamsPtr).DevParams).FsFreq.FsHz = (double)fsFreq_Hz;
            err = sdrplay_api_Update(_deviceHandle, sdrplay_api_TunerSelectT.Tuner_A,
                                     sdrplay_api_ReasonForUpdateT.Dev_Fs,
                                     sdrplay_api_ReasonForUpdateExtension1T.None);
            if (err != sdrplay_api_ErrT.Success)
            {
                ErrorLog.Warn("Error setting sample rate for SDRPlay device " + _deviceName + ": " + SDRPlayErrorMessage(err, ref _theDevice));
            }
        }

        unsafe internal UInt32 GetSampleRateHz()
        {
            return (UInt32)((*(*_deviceParamsPtr).DevParams).FsFreq.FsHz);
        }

        unsafe internal void SetRFFreqHz(Int32 rfFreq_Hz)
        {
            sdrplay_api_ErrT err;

            (*(*_deviceParamsPtr).RxChannelA).TunerParams.RFFreq.RFHz = rfFreq_Hz;
            err = sdrplay_api_Update(_deviceHandle, sdrplay_api_TunerSelectT.Tuner_A,
                                     sdrplay_api_ReasonForUpdateT.Tuner_Frf,
                                     sdrplay_api_ReasonForUpdateExtension1T.None);
            if (err != sdrplay_api_ErrT.Success)
            {
                ErrorLog.Warn("Error setting RF frequency for SDRPlay Device " + _deviceName + ": " + SDRPlayErrorMessage( err, ref _theDevice));
            }
        }

        unsafe internal Int32 GetRFFreqHz()
        {
            return (Int32)(*(*_deviceParamsPtr).RxChannelA).TunerParams.RFFreq.RFHz;
        }

        /// <summary>
        /// Only the listed widths in kHz correspond to members of sdrplay_api_Bw_MHzT, so the cast
        /// is valid. Anything else is logged and ignored.
        /// </summary>
        unsafe internal void SetBandwidthkHz(UInt32 bw_kHz)
        {
            sdrplay_api_ErrT err;

            switch (bw_kHz)
            {
                case 200:
                case 300:
                case 600:
                case 1536:
                case 5000:
                case 6000:
                case 7000:
                case 8000:
                    (*(*_deviceParamsPtr).RxChannelA).TunerParams.BWType = (sdrplay_api_Bw_MHzT)bw_kHz;
                    err = sdrplay_api_Update(_deviceHandle, sdrplay_api_TunerSelectT.Tuner_A,
                                                 sdrplay_api_ReasonForUpdateT.Tuner_BwType,
                                                 sdrplay_api_ReasonForUpdateExtension1T.None);
                    if (err != sdrplay_api_ErrT.Success)
                    {
                        ErrorLog.Warn("Error setting bandwidth for SDRPlay device " + _deviceName + ": " + SDRPlayErrorMessage(err, ref _theDevice));
                    }
                    break;

                default:
                    ErrorLog.Warn("SDRPlay device " + _deviceName + ": Bandwidth " + bw_kHz.ToString() + " kHz not allowed value");
                    break;
            }
        }

        unsafe internal UInt32 GetBandwidthkHz()
        {
            return (UInt32)(*(*_deviceParamsPtr).RxChannelA).TunerParams.BWType;
        }


        unsafe internal void SetAGCEnable(Boolean enable)
        {
            sdrplay_api_ErrT err;
            // Enabling always selects the 50 Hz AGC mode, the same one InitializeDeviceParams
            // sets.
            sdrplay_api_AgcControlT agcEnable = enable ? sdrplay_api_AgcControlT.AGC_50HZ : sdrplay_api_AgcControlT.AGC_DISABLE;

            (*(*_deviceParamsPtr).RxChannelA).CtrlParams.AGC.Enable = agcEnable;
            err = sdrplay_api_Update(_deviceHandle, sdrplay_api_TunerSelectT.Tuner_A,
                                         sdrplay_api_ReasonForUpdateT.Ctrl_Agc,
                                         sdrplay_api_ReasonForUpdateExtension1T.None);
            if (err != sdrplay_api_ErrT.Success)
            {
                ErrorLog.Warn("Error setting AGC for SDRPlay device " + _deviceName + ": " + SDRPlayErrorMessage(err, ref _theDevice));
            }
        }

        /// <summary>
        /// Clamps the request to the range the API last reported in GainVals before applying it.
        /// Min is rounded up and Max rounded down, so both ends lie inside the reported range.
        /// </summary>
        unsafe internal void SetGainReductionDB(Int32 gainRdB)
        {
            sdrplay_api_ErrT err;

            // check limits
            int maxgrdb = MaxGainReductionDB;
            int mingrdb = MinGainReductionDB;

            if (gainRdB > maxgrdb) gainRdB = maxgrdb;
            if (gainRdB < mingrdb) gainRdB = mingrdb;

            (*(*_deviceParamsPtr).RxChannelA).TunerParams.Gain.GRdB = gainRdB;
            err = sdrplay_api_Update(_deviceHandle, sdrplay_api_TunerSelectT.Tuner_A,
                                         sdrplay_api_ReasonForUpdateT.Tuner_Gr,
                                         sdrplay_api_ReasonForUpdateExtension1T.None);
            if (err != sdrplay_api_ErrT.Success)
            {
                ErrorLog.Warn("Error setting gain reduction for SDRPlay device " + _deviceName + ": " + SDRPlayErrorMessage(err, ref _theDevice));
            }
        }
        #endregion

        #region wrapped control functions, private

        // Set Bandwidth and Sampling rate directly.  Use sparingly and only for testing.
        // Most situations should use the simpler version based on desired passband and spectrum bandwidth.
        unsafe internal void UpdateBandwidthSamplerateDecimation(sdrplay_api_Bw_MHzT bw, double fsFreq_Hz, Byte decimation)
        {
            sdrplay_api_ErrT err; 

            sdrplay_api_ReasonForUpdateT reason = sdrplay_api_ReasonForUpdateT.None;

            /*! Set bandwith across tuners (or if diversity controller handles) */
            if ((*(*_deviceParamsPtr).RxChannelA).TunerParams.BWType != bw)
            {
                (*(*_deviceParamsPtr).RxChannelA).TunerParams.BWType = bw;
                reason |= sdrplay_api_ReasonForUpdateT.Tuner_BwType;
            }

            /*! Set sample rate across devices, allow in master or slave mode */
            if ((*(*_deviceParamsPtr).DevParams).FsFreq.FsHz != fsFreq_Hz)
            {
                (*(*_deviceParamsPtr).DevParams).FsFreq.FsHz = fsFreq_Hz;
                reason |= sdrplay_api_ReasonForUpdateT.Dev_Fs;
            }

            /*! Set device decimation (also if spectrum wider than sample rate) */
            if ((*(*_deviceParamsPtr).RxChannelA).CtrlParams.Decimation.DecimationFactor != decimation)
            {
                (*(*_deviceParamsPtr).RxChannelA).CtrlParams.Decimation.DecimationFactor = decimation;
                // Factor 1 also switches decimation off, and any other factor switches it on, so
                // the enable flag always follows the factor.
                if (decimation == 1)
                {
                    (*(*_deviceParamsPtr).RxChannelA).CtrlParams.Decimation.Enable = false;
                }
                else
                {
                    (*(*_deviceParamsPtr).RxChannelA).CtrlParams.Decimation.Enable = true;
                }
                reason |= sdrplay_api_ReasonForUpdateT.Ctrl_Decimation;
            }

            // If nothing changed, the API is not called.
            if (reason == sdrplay_api_ReasonForUpdateT.None) return;

            err = sdrplay_api_Update(_deviceHandle, sdrplay_api_TunerSelectT.Tuner_A, reason, sdrplay_api_ReasonForUpdateExtension1T.None);
            if (err != sdrplay_api_ErrT.Success)
            {
                ErrorLog.Warn("Error setting parameters for SDRPlay device " + _deviceName + ": " + SDRPlayErrorMessage(err, ref _theDevice));
            }

        }

        // Ensure that the spectrum bandwidth is not greater than the device I+Q sample rate.
        // User intends to view spectrum from passband_Hz*guardbandfactor centered at center_Hz.
        // Choose the correct decimation and bandwidth parameters for this.
        internal void SetBandwidthSamplerateDecimation(Int32 desired_bw_Hz)
        {
            double actual_bw_Hz;
            int decimation;

            // Spectrum bandwidth after decimation before resampling must be greater than, or equal to, desired spectrum bandwidth
            // Up to 8 MHz possible, but also 200, 300, or 600 kHz to lower noise; this applies to 6 MHz spectrum views as well.
            actual_bw_Hz = 2 * desired_bw_Hz;
            // The value is capped at the lowest hardware rate, so wide requests need no
            // decimation. For example, a desired 2 MHz gives 4 MHz, capped to 2.05 MHz with
            // decimation 1.
            actual_bw_Hz = actual_bw_Hz > MIN_HARDWARE_SAMPLERATE_HZ ? MIN_HARDWARE_SAMPLERATE_HZ : actual_bw_Hz;

            // Decimation is always a fixed factor of hardware sample rate, to save USB bandwidth on downloaded data.
            // SDRPlay supports up to 32x decimation, but others can handle more; keep at 32x for now as it is fine for audio.
            decimation = 1;
            while (actual_bw_Hz * decimation < (double)MIN_HARDWARE_SAMPLERATE_HZ) decimation *= 2;

            // Switch to 'actual_bw_Hz' instead of 'actual_bw_Hz*decimation' if the decimation reaches its maximum.
            // Maximum dedimation factor beyond which spectrum bandwidth is increased
            if (decimation > MAX_DECIMATION_FACTOR)
            {
                // Both are powers of two, so the integer division is exact here.
                actual_bw_Hz *= decimation / MAX_DECIMATION_FACTOR;
                decimation = MAX_DECIMATION_FACTOR;
            }
            
            // Hardware sample rate written to FsHz. It is always at least
            // MIN_HARDWARE_SAMPLERATE_HZ.
            double samp_rate_Hz = actual_bw_Hz * decimation;

            sdrplay_api_Bw_MHzT bw;
            // Chooses the largest IF filter not wider than the output rate. Only 200, 300, 600 and
            // 1536 kHz are used here. For example, 80 kHz gives 200 kHz and 1 MHz gives 600 kHz.
            if (actual_bw_Hz >= 1536000)
                bw = sdrplay_api_Bw_MHzT.BW_1_536;
            else if (actual_bw_Hz >= 600000 && actual_bw_Hz < 1536000)
                bw = sdrplay_api_Bw_MHzT.BW_0_600;               
            else if (actual_bw_Hz >= 300000 && actual_bw_Hz < 600000)
                bw = sdrplay_api_Bw_MHzT.BW_0_300;  
            else // if (actual_bw_Hz < 300000)
                bw = sdrplay_api_Bw_MHzT.BW_0_200;


            // The cast to byte is within range because decimation is at most 32 at this point.
            UpdateBandwidthSamplerateDecimation(bw, samp_rate_Hz, (Byte)decimation);
        }
        #endregion

        #region streaming and data processing, private
        /// <summary>
        /// Makes sure the complex, byte-spectrum and Int16 buffers all match iqcount, reusing them
        /// when the size already fits. _iq16Buffer holds interleaved I/Q, so it needs 2 × iqcount
        /// entries. Sizes that are not a power of two are rejected because the FFT needs them.
        /// </summary>
        unsafe private bool AllocateIQSpectrumBuffers(int iqcount)
        {
            if (!Utils.Transform.IsPowerOfTwo(iqcount))
                throw new ApplicationException(String.Format("Spectrum buffer lengths {1} not a power of 2", iqcount));

            // A buffer of the wrong size is disposed and its cached pointer cleared, so the
            // creation step below replaces it.
            if (_iqBuffer != null && _iqBuffer.Length != iqcount)
            {
                _iqBuffer.Dispose();
                _iqBuffer = null;
                _iqPtr = null;
            }
            if (_spectrumBuffer != null && _spectrumBuffer.Length != iqcount)
            {
                _spectrumBuffer.Dispose();
                _spectrumBuffer = null;
                _spectrumPtr = null;
            }
            if (_iq16Buffer != null && _iq16Buffer.Length != iqcount * 2)
            {
                _iq16Buffer = null;
            }

            if (_iqPtr == null)
            {
                _iqBuffer = Utils.UnsafeBuffer.Create(iqcount, sizeof(Complex));
                _iqPtr = (Complex*)_iqBuffer;
            }
            // The pointer is tested rather than the buffer, because the pointer is what gets
            // cleared together with the buffer above and in DisposeIQSpectrumBuffers.
            if (_spectrumPtr == null)
            {
                _spectrumBuffer = Utils.UnsafeBuffer.Create(iqcount, 1);
                _spectrumPtr = (byte*)_spectrumBuffer;
            }
            if (_iq16Buffer == null)
            {
                _iq16Buffer = new Int16[iqcount * 2];
            }

            return true;
        }

        /// <summary>
        /// Frees the native buffers and clears their pointers. Called from Stop after the worker
        /// task has been waited for.
        /// </summary>
        unsafe private void DisposeIQSpectrumBuffers()
        {
            if (_iqBuffer != null) _iqBuffer.Dispose();
            if (_spectrumBuffer != null) _spectrumBuffer.Dispose();
            _iqPtr = null;
            _spectrumPtr = null;
            _iq16Buffer = null;
        }
        /// <summary>
        /// Grows the sample buffers so one frame holds at least eight samples per display bin. It
        /// only doubles from the current length, so the length stays a power of two for the FFT.
        /// For example, with 1000 bins, starting at 1024 it doubles to 8192. Buffers are never
        /// shrunk here.
        /// </summary>
        void CheckIQBufferSize()
        {
            int resbuffersize = _iqBuffer.Length;
            int desiredresolution = _SSSettings.bins;
            while (resbuffersize < 8 * desiredresolution) resbuffersize *= 2;   // FFTs need power of 2


            if (resbuffersize > _iqBuffer.Length)
            {
                AllocateIQSpectrumBuffers(resbuffersize);
            }
        }

        long prevserno = 0;

        unsafe internal void streamcbfuncB(Int16* xi, Int16* xq,
                        ref sdrplay_api_StreamCbParamsT cbParams, UInt32 numSamples,
                        UInt32 reset, IntPtr cbContext)
        {
        }

        internal void eventcbfunc(sdrplay_api_EventT eventId, sdrplay_api_TunerSelectT tuner,
            ref sdrplay_api_EventParamsT eParams, IntPtr cbContext)
        {
            switch (eventId)
            {
                case sdrplay_api_EventT.GainChange:
                    break;
                case sdrplay_api_EventT.PowerOverloadChange:
                    break;
                case sdrplay_api_EventT.DeviceRemoved:
                    break;
                case sdrplay_api_EventT.RspDuoModeChange:
                    break;
            }


        }

        internal void gainChangeCallBackFunction(UInt32 gRdB, UInt32 lnaGRdB, IntPtr cbContext)
        {

        }

        unsafe private void IQInt16ToComplex(Complex* iqbuffer, Int16[] inPtr, int count, bool reverse = false)
        {
            for (int i = 0; i < count; ++i)
            {
                if (!reverse)
                {
                    iqbuffer[i].Real = inPtr[2 * i];
                    iqbuffer[i].Imag = inPtr[2 * i + 1];
                }
                else
                {
                    iqbuffer[i].Imag = inPtr[2 * i];
                    iqbuffer[i].Real = inPtr[2 * i + 1];
                }
            }
        }

        /// <summary>
        /// Stream callback for tuner A, run on the API's thread. It copies interleaved I/Q pairs
        /// into _iq16Buffer until the buffer is full, then wakes SDRPlayDataProc. Blocks are only
        /// ever appended to a run of contiguous samples, so one FFT frame never spans a gap or a
        /// reset.
        /// </summary>
        unsafe internal void streamcbfuncA(Int16* xi, Int16* xq,
           ref sdrplay_api_StreamCbParamsT cbParams, UInt32 numSamples,
            UInt32 reset, IntPtr cbContext)
        {
            // persistent variables
            if (!_SSSettings.valid) { return; }


            Int64 firstsn = (Int64)cbParams.firstSampleNum;
            // Sample-number step since the previous callback. prevserno is updated before the
            // lock, so the step is tracked even for blocks that are later dropped.
            Int64 serial_skip = firstsn - prevserno;
            prevserno = firstsn;
            // This is zero when the step equals this block's count, which holds for back-to-back
            // blocks of equal size. For example, blocks of 1008 samples starting at 5040 and then
            // 6048 give 1008 - 1008 = 0. Any other value restarts the fill below.
            Int64 serial_wobble = (Int64)numSamples - serial_skip;

            // The same lock is taken by SDRPlayDataProc while it converts _iq16Buffer, so this
            // callback never writes into a frame that is being read.
            lock (_bufferLock)
            {
                // While a full frame waits to be processed, incoming samples are discarded rather
                // than queued. The event is raised again in case the worker missed the earlier
                // signal.
                if (_iq16BufferState == BufferState.FULL)
                {
                    // give bad solution a chance: signal processing and throw away
                    _receiveDataEvent.Set ();
                    return;
                }

                // initialize or reset buffer state
                if (_iq16BufferState == BufferState.CONSUMED ||
                    reset > 0 ||
                    serial_wobble != 0) // lost or repeated samples
                {
                    // A resize is only done at the start of a frame, under the lock. This keeps
                    // _iq16Buffer and _iqBuffer the same length for the whole fill and the
                    // conversion that follows.
                    CheckIQBufferSize();
                    _iq16count = 0;
                    _iq16BufferState = BufferState.FILLING;
                }

                // fill until data ends or buffer full
                for (UInt32 i = 0; i < numSamples && _iq16count < _iq16Buffer.Length; ++i)
                {
                    _iq16Buffer[_iq16count++] = xi[i];
                    _iq16Buffer[_iq16count++] = xq[i];
                }
                // FULL is set only here and CONSUMED only by the worker or at Start. FILLING sits
                // between them, so the worker ignores partial frames.
                if (_iq16count >= _iq16Buffer.Length)
                {
                    _iq16BufferState = BufferState.FULL;
                    _receiveDataEvent.Set();
                }

            }
        }

        /// <summary>
        /// Worker loop started by Start on a long-running task. It waits for full frames, limits
        /// the processing rate, reads the display settings, and turns one frame into a byte power
        /// spectrum for _spectrumConsumer.
        /// </summary>
        unsafe private void SDRPlayDataProc()
        {
            int iqcount;
            Int64 s;
            Int64 l;
            Int64 h;
            Int64 o;
            Int64 r;
            bool reverse;

            AGC agc = null;

            while (!_receiveDataCancellationToken.IsCancellationRequested)
            {
                
                // The 250 ms timeout lets the loop re-check cancellation even when no samples
                // arrive, for example after Uninit in Stop.
                if (_receiveDataEvent.WaitOne(250))
                {
                    if (_iq16BufferState == BufferState.FULL)
                    {
                        ulong tick = GetTickCount64();
                        // GetTickCount64 counts milliseconds, so delta is the time since the last
                        // processed frame.
                        ulong delta = tick - _prevTick;
                        // Rate limit: 1000/delta is the instantaneous frame rate. With _frameRate
                        // 6.5, frames closer together than about 154 ms are dropped. A frame 100
                        // ms after the last one gives 10 per second, more than 6.5, and is
                        // dropped; one 200 ms after gives 5 and is kept.
                        if (1000 / (double)delta > _frameRate)
                        {
                            // Marking the frame CONSUMED without processing lets the callback
                            // start a fresh frame. _prevTick is left unchanged, so the next frame
                            // is measured against the last one actually shown.
                            _iq16BufferState = BufferState.CONSUMED;
                            continue;
                        }
                        else
                        {
                            _prevTick = tick;
                        }

                        // do not lock settings while processing
                        lock (_SSSettings)
                        {
                            // Frames are discarded while the settings are not valid. The stream
                            // callback also returns early in that state.
                            if (!_SSSettings.valid) 
                            { 
                                _iq16BufferState = BufferState.CONSUMED;
                                continue; 
                            }

                            h  = _SSSettings.hi_Hz;
                            l  = _SSSettings.lo_Hz;
                            o  = _SSSettings.offset_Hz;
                            r  = _SSSettings.listen_Hz;
                            reverse = _SSSettings.reverse;
                            agc = _SSSettings.agc;

                            // If the tuned frequency differs from the one the display expects, the
                            // frame was captured at another frequency. It is thrown away instead
                            // of being drawn at the wrong position.
                            if (r != Listens_Hz)
                            {
                                _iq16BufferState = BufferState.CONSUMED;
                                continue;
                            }
                        }

                        // Width of the requested display span in Hz. Both the span index and the
                        // span's edges depend on it.
                        s = h - l;

                        lock (_bufferLock)
                        {
                            // The frame length comes from _iqBuffer. The callback keeps
                            // _iq16Buffer at twice this length, so the conversion reads exactly
                            // the filled pairs.
                            iqcount = _iqBuffer.Length;

                            // The conversion is always done unreversed. The reverse flag from the
                            // settings is passed on to the consumer instead.
                            IQInt16ToComplex(_iqPtr, _iq16Buffer, iqcount, false);

                            // apply window, FFT, power spectrum
                            if (_datawindow == null || _datawindow.Length != iqcount)
                            {
                                if (_datawindow != null) _datawindow.Dispose();
                                _datawindow = new Hanning(iqcount,true);
                            }
                            _datawindow.Apply(_iqPtr);
                            Utils.Transform.FFT(_iqPtr, iqcount);
                            // PowerDB writes doubles over the start of the complex buffer in
                            // place. The same memory is then read as the dB values for the byte
                            // spectrum.
                            double* values = (double*)_iqPtr;
                            Utils.Transform.PowerDB(values, _iqPtr, iqcount);
                            Utils.Transform.PowerDBtoByteSpectrum(values, _spectrumPtr, iqcount, agc);

                            // Bins per hertz (frame length over effective sample rate). For
                            // example, 8192 bins at 64000 Hz gives 0.128 bins per Hz.
                            double binsPerHz = (double)iqcount / (double)EffectiveSamplerate_Hz;

                            //  start of data points
                            //                      IQ center - ((listen - low) * iqcountspersamplerateHz)
                            int low_idx = (int)((double)iqcount / 2.0 - ((double)(r - l) * binsPerHz));

                            // size of data points
                            //            ((hi-low) * iqcountspersamplerateHz
                            int span_idx = (int)((double)s * binsPerHz);


                            // consume programmatically                            
                            if (_spectrumConsumer != null)
                            {
                                // The consumer receives the raw byte spectrum with a start index
                                // and a length, plus the span's edges shifted by offset_Hz. The
                                // pointer is only valid during this call, because the buffer lock
                                // is held and the buffer can be reallocated later.
                                _spectrumConsumer(_source, _spectrumPtr, low_idx, span_idx, (int)(l + o), (int)(h + o), reverse);
                            }

                            // Releasing the frame here, still under the buffer lock, lets the
                            // callback start filling the next frame.
                            _iq16BufferState = BufferState.CONSUMED;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
