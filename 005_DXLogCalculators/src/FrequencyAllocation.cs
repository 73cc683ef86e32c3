/*
 * Stores named frequency allocations, each giving allowed frequency ranges per mode, and checks
 * whether a frequency is permitted for a mode under the selected allocation. Allocations must be
 * filled before names are listed or an allocation is selected. SetAllocation stores an index that
 * both CheckFrequency overloads read. With no allocation selected, or a mode the allocation does
 * not list, every check passes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DXLogCalculators
{
    public class FrequencyAllocation
    {
        public struct FreqInfo
        {
            public double Lower;
            public double Upper;
        }

        public struct ModeInfo
        {
            public string Mode;
            public FreqInfo[] Frequencies;
        }
        public struct Allocation
        {
            public string Name;
            public ModeInfo[] Modes;
        }

        public Allocation[] Allocations;

        /// <summary>
        /// Index into Allocations of the selected allocation; -1 means none is selected.
        /// </summary>
        int currentAllocation = -1;
        public FrequencyAllocation()
        {
         }
        public List<string> GetAllcationNames()
        {
            List<string> retVal = new List<string>();
            for (int i = 0; i < Allocations.Length; i++)
                retVal.Add(Allocations[i].Name);
            return retVal;
        }

        public void SetAllocation(string allocation)
        {
            for(int i=0;i<Allocations.Length;i++)
                if (Allocations[i].Name == allocation)
                {
                    currentAllocation = i;
                    return;
                }
            // An unmatched name clears the selection rather than keeping the previous one.
            currentAllocation = -1;
        }

        public bool CheckFrequency(double frequency, string mode)
        {
            if (currentAllocation == -1)
                return true;
            Allocation curr = Allocations[currentAllocation];
            for (int i = 0; i < curr.Modes.Length; i++)
            {
                if (curr.Modes[i].Mode == mode)
                {
                    ModeInfo mInfo = curr.Modes[i];
                    // Both bounds are inclusive: a 7.0–7.3 range accepts 7.0 and 7.3.
                    for (int j = 0; j < mInfo.Frequencies.Length; j++)
                        if (frequency >= mInfo.Frequencies[j].Lower && frequency <= mInfo.Frequencies[j].Upper)
                            return true;
                    return false;
                }
            }
            // Modes not listed in the allocation are unrestricted.
            return true;
        }

        public bool CheckFrequency(double frequency, string mode, out double lowFreq,out double highFreq)
        {
            // Sentinels: lowFreq stays MaxValue if no range starts above the frequency, and
            // highFreq stays 0 if none ends below it.
            lowFreq = double.MaxValue;
            highFreq = 0;

            if (currentAllocation == -1)
                return true;
            Allocation curr = Allocations[currentAllocation];
            for (int i = 0; i < curr.Modes.Length; i++)
            {
                if (curr.Modes[i].Mode == mode)
                {
                    ModeInfo mInfo = curr.Modes[i];
                    for (int j = 0; j < mInfo.Frequencies.Length; j++)
                    {
                        if (frequency >= mInfo.Frequencies[j].Lower && frequency <= mInfo.Frequencies[j].Upper)
                            return true;
                        // These track the nearest range start above and the nearest range end
                        // below. With ranges 7.0–7.1 and 7.2–7.3 and a frequency of 7.15, lowFreq
                        // becomes 7.2 and highFreq 7.1.
                        if(mInfo.Frequencies[j].Lower>frequency && mInfo.Frequencies[j].Lower < lowFreq)
                            lowFreq= mInfo.Frequencies[j].Lower;
                        if (mInfo.Frequencies[j].Upper < frequency && mInfo.Frequencies[j].Upper > highFreq)
                            highFreq = mInfo.Frequencies[j].Upper;
                    }
                    // Every range of the mode has been scanned here, so both out values are
                    // complete only on this false return.
                    return false;
                }
            }
            return true;
        }

    }


}
