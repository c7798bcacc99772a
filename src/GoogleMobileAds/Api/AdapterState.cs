namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the state of an adapter.
    /// </summary>
    public enum AdapterState
    {
        /// <summary> Represents not ready state. </summary>
        NotReady = 0,

        /// <summary> Represents ready state. </summary>
        Ready = 1,
    }
}
