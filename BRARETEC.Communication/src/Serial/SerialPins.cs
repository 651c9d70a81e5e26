namespace BRARETEC.Communication.Serial
{
    /// <summary>
    /// Status and control lines of a serial port. The first three are reported by the modem or data
    /// set; DataTerminalReady is reported by the computer or terminal.
    /// </summary>
    public enum SerialPins
    {
        /// <summary>
        /// Indicates that the modem or data set is ready to establish a link and initiate a session.
        /// </summary>
        DataSetReady = 0,

        /// <summary>
        /// Indicates that the modem or data set is ready to exchange data.
        /// </summary>
        ClearToSend = 1,

        /// <summary>
        /// Indicates that a carrier is detected by the modem or data set.
        /// </summary>
        DataCarrierDetect = 2,

        /// <summary>
        /// Indicates that the computer or terminal is ready to communicate.
        /// </summary>
        DataTerminalReady = 3,
    }
}
