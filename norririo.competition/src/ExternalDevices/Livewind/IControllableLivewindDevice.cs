namespace norririo.competition.ExternalDevices.Livewind
{
    /// <summary>
    /// Device is able to measure wind
    /// </summary>
    public interface IControllableLivewindDevice : ILivewindDevice
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IControllableLivewindDevice"/> is controllable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if controllable; otherwise, <c>false</c>.
        /// </value>
        bool ControlEnabled { get; set; }

        /// <summary>
        /// Order device to measure wind for 5 seconds continuously
        /// </summary>
        void Start5Seconds();
    }
}
