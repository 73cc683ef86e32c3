namespace DXLog.net
{
    /// <summary>
    /// One SO2R scenario: the primary (P_) and secondary (S_) radio's message for each message key.
    /// </summary>
    public class SO2RScenario
    {
        public string P_F1 = string.Empty, P_F2 = string.Empty, P_F3 = string.Empty, P_F4 = string.Empty, P_F5 = string.Empty, P_F6 = string.Empty, P_F7 = string.Empty, P_FINSERT = string.Empty, P_FPLUS = string.Empty;
        public string S_F1 = string.Empty, S_F2 = string.Empty, S_F3 = string.Empty, S_F4 = string.Empty, S_F5 = string.Empty, S_F6 = string.Empty, S_F7 = string.Empty, S_FINSERT = string.Empty, S_FPLUS = string.Empty;
    }
}
