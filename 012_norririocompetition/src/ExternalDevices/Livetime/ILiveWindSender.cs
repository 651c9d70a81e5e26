namespace norririo.competition.ExternalDevices.Livetime
{
    /// <summary>
    /// Hands wind results on to other stations (LiveCommunicator.LiveTimingSender, which sees the
    /// live interfaces through this namespace).
    /// </summary>
    public interface ILiveWindSender
    {
        void WindResult(decimal value);
        void ResetWind();
    }
}
