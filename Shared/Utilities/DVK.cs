using NAudio.Wave;

namespace Utilities
{
    /// <summary>
    /// Sound-card lookups for the voice keyer and the QSO recorder. Settings store a device by
    /// name; the WinMM ("legacy") calls want its device number.
    /// </summary>
    public static class DVK
    {
        /// <summary>
        /// The WinMM number of the input device with this name, or -1 (the wave mapper, i.e. the
        /// default device) when none has it.
        /// </summary>
        public static int GetLegacyDeviceIdByInputDeviceName(string name)
        {
            for (int i = 0; i < WaveIn.DeviceCount; i++)
                if (IsDeviceName(name, WaveIn.GetCapabilities(i).ProductName))
                    return i;
            return -1;
        }

        /// <summary>
        /// The WinMM number of the output device with this name, or -1 (the wave mapper).
        /// </summary>
        public static int GetLegacyDeviceIdByOutputDeviceName(string name)
        {
            for (int i = 0; i < WaveOut.DeviceCount; i++)
                if (IsDeviceName(name, WaveOut.GetCapabilities(i).ProductName))
                    return i;
            return -1;
        }

        /// <summary>
        /// WinMM cuts device names to 31 characters, so a longer stored name matches by its start.
        /// </summary>
        private static bool IsDeviceName(string name, string productName)
        {
            return !string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(productName)
                && (name == productName || (productName.Length == 31 && name.StartsWith(productName)));
        }
    }
}
