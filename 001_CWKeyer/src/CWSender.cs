/*
 * Switches CW keying status on or off for a numbered radio through the key's _comMain, and keeps a
 * Speaker in step when the key's SoundOn option is set. The speaker is created on first sound-on
 * and reused. _wasOn remembers that sound was started. SetCWOnOff pairs status and sound changes,
 * while SetCWStatusOn and SetCWStatusOff change status only.
 */
using DralaZa;

namespace CWKeyer
{
    public class CWSender
    {
        public Speaker _speaker;
        private CWKey _cwKey;
        private bool _wasOn;

        public int _cwOnFlag;

        public CWSender(CWKey cwKey)
        {
            _cwKey = cwKey;
        }

        /// <summary>
        /// Flag 1 turns status and sound on and flag 2 turns both off; any other value does
        /// nothing.
        /// </summary>
        public void SetCWOnOff(int radioNumber, int statusFlag)
        {
            switch (statusFlag)
            {
                case 1:
                    _cwKey._comMain.NM_SetCWStatus(radioNumber, true);
                    SetSoundOn();
                    break;
                case 2:
                    _cwKey._comMain.NM_SetCWStatus(radioNumber, false);
                    SetSoundOff();
                    break;
            }
        }

        public void SetCWTotOff(int radioNumber, bool restoreListenMode)
        {
            // Sound stops first, and SetSoundOff swallows its own exceptions, so this call always
            // goes on to the total-off call.
            SetSoundOff();
            _cwKey._comMain.NM_SetCWStatusTotalOff(radioNumber, restoreListenMode);
        }

        public void SetSoundOn()
        {
            try
            {
                if (_cwKey.SoundOn)
                {
                    // Recorded so that SetSoundOff can still stop the speaker if SoundOn is
                    // cleared in between.
                    _wasOn = true;

                    if (_speaker == null)
                    {
                        _speaker = new Speaker();
                    }

                    _speaker.SpeakerOn();
                }
            }
            catch
            {
            }
        }

        public void SetSoundOff()
        {
            try
            {
                if (_cwKey.SoundOn)
                {
                    _speaker.SpeakerOff();
                }

                // If SoundOn was turned off after sound began, the first check is skipped, but
                // this one still stops the speaker before it is released below.
                if (_wasOn)
                {
                    _wasOn = false;
                    _speaker.SpeakerOff();
                }

                if (!_cwKey.SoundOn)
                {
                    _speaker = null;
                }
            }
            catch
            {
            }
        }

        public void SetCWStatusOn(int radioNumber)
        {
            _cwKey._comMain.NM_SetCWStatus(radioNumber, true);
        }

        public void SetCWStatusOff(int radioNumber)
        {
            _cwKey._comMain.NM_SetCWStatus(radioNumber, false);
        }

        public void CWTimerOff(int radioNumber)
        {
            // _wasOn stays set here, so a later SetSoundOff still calls SpeakerOff.
            _cwKey._comMain.NM_SetCWStatus(radioNumber, false);

            if (_cwKey.SoundOn && _speaker != null)
            {
                _speaker.SpeakerOff();
            }
        }

        public void SpeakerOff()
        {
            _speaker.SpeakerOff();
        }
    }
}
