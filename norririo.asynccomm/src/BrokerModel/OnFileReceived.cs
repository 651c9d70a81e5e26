namespace norririo.asynccomm.BrokerModel
{
    /// <summary>
    /// Handler signature, called with each received NorririoFileWrapper.
    /// </summary>
    public delegate void OnFileReceived(NorririoFileWrapper file);
}
