/*
 * Keeps the next QSO number for each numbering key, in a private copy of the dictionary given at
 * construction. Each call turns period, band and mode into a key according to the contest's
 * qso_number setting, then reads or changes that key's counter while holding a lock on the
 * dictionary. Reserve returns the current number and advances the counter. Cancel steps the
 * counter back only when the cancelled number is the latest one reserved. Get, Reserve and Cancel
 * need the key to already exist, while Set creates it if it is missing.
 */
using System.Collections.Generic;

namespace DXLog.net
{
    public class NumberServer
    {
        private ContestDefinition _activeContest = null;
        private Dictionary<string, int> _activeQSONumber = null;

        /// <summary>
        /// Entries are copied one by one, so later changes to newList do not reach this object; a
        /// null newList throws.
        /// </summary>
        public NumberServer(ContestDefinition activeContest, Dictionary<string, int> newList)
        {
            this._activeContest = activeContest;
            this._activeQSONumber = new Dictionary<string, int>();

            foreach (string newListKey in newList.Keys)
                this._activeQSONumber.Add(newListKey, newList[newListKey]);

        }


        /// <summary>
        /// For example, with PER_PERIOD_BAND_MODE, period 2, band "20" and mode "CW" give
        /// "2//20//CW". Any unlisted or empty setting gives "ALL", so the initial dictionary must
        /// hold exactly the keys this switch can produce.
        /// </summary>
        private string GetQSONumberFilterKey(int Period, string Band, string Mode)
        {
            // get qso number
            string key;

            switch (this._activeContest.cdata.qso_number)
            {
                case "PER_PERIOD":
                    key = Period.ToString();
                    break;
                case "PER_BAND":
                    key = Band;
                    break;
                case "PER_MODE":
                    key = Mode;
                    break;
                case "PER_BAND_MODE":
                    key = Band + "//" + Mode;
                    break;
                case "PER_PERIOD_MODE":
                    key = Period.ToString() + "//" + Mode;
                    break;
                case "PER_PERIOD_BAND":
                    key = Period.ToString() + "//" + Band;
                    break;
                case "PER_PERIOD_BAND_MODE":
                    key = Period.ToString() + "//" + Band + "//" + Mode;
                    break;
                default:
                    key = "ALL"; // treat as PER_CONTEST
                    break;
            }

            return key;
        }

        public int GetActiveQSONumber(int Period, string Band, string Mode)
        {
            int actNumber;

            // Every access locks the dictionary object itself, so get, set, reserve and cancel
            // never interleave.
            lock (this._activeQSONumber)
            {
                actNumber = this._activeQSONumber[GetQSONumberFilterKey(Period, Band, Mode)];
            }

            return actNumber;
        }

        public int SetActiveQSONumber(int Period, string Band, string Mode, int newNumber)
        {
            lock (this._activeQSONumber)
            {
                // The indexer assignment adds the key when it is absent, unlike the reads in the
                // other methods.
                this._activeQSONumber[GetQSONumberFilterKey(Period, Band, Mode)] = newNumber;
            }

            return newNumber;
        }

        public int ReserveQSONumber(int Period, string Band, string Mode)
        {
            int actNumber;

            lock (this._activeQSONumber)
            {
                // If the counter is 15, this call returns 15 and stores 16, so the next
                // reservation gets 16.
                actNumber = this._activeQSONumber[GetQSONumberFilterKey(Period, Band, Mode)];
                this._activeQSONumber[GetQSONumberFilterKey(Period, Band, Mode)]++;
            }

            return actNumber;
        }

        public int CancelReservation(int Period, string Band, string Mode, int reservedNumber)
        {
            lock (this._activeQSONumber)
            {
                int actNumber;
                // subtract only if reservedNumber is the next available number
                if (this._activeQSONumber[GetQSONumberFilterKey(Period, Band, Mode)] - reservedNumber == 1)
                {
                    // If 15 was reserved and the counter is 16, the difference is 1, so the
                    // counter returns to 15 and 15 is returned. If 16 was also reserved in the
                    // meantime, the counter is 17, the difference is 2, nothing changes, and 17 is
                    // returned.
                    this._activeQSONumber[GetQSONumberFilterKey(Period, Band, Mode)]--;
                    actNumber = this._activeQSONumber[GetQSONumberFilterKey(Period, Band, Mode)];
                }
                else
                {
                    actNumber = this._activeQSONumber[GetQSONumberFilterKey(Period, Band, Mode)];
                }

                // Returns the counter as it stands after the check, not the reserved number.
                return actNumber;
            }
        }
    }
}
