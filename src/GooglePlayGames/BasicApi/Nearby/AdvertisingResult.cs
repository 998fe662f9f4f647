/*
 * Immutable result of a Nearby advertising request, pairing a ResponseStatus with the advertised
 * endpoint name. Succeeded is derived from the status rather than stored separately.
 */
namespace GooglePlayGames.BasicApi.Nearby
{
    using GooglePlayGames.OurUtils;

    /// <summary>
    /// Result data returned by the async methods in <see cref="INearbyConnectionClient"/>.
    /// </summary>
    public struct AdvertisingResult
    {
        /// <summary>
        /// Assigned only in the constructor. A default-constructed struct skips it and holds the
        /// enum's default value.
        /// </summary>
        private readonly ResponseStatus mStatus;

        private readonly string mLocalEndpointName;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="GooglePlayGames.BasicApi.Nearby.AdvertisingResult"/> struct.
        /// </summary>
        /// <param name="status">Status of the request.</param>
        /// <param name="localEndpointName">The advertised name.</param>
        public AdvertisingResult(ResponseStatus status, string localEndpointName)
        {
            mStatus = status;
            // The name goes through Misc.CheckNotNull before being stored. A default-constructed
            // struct bypasses this and holds null.
            mLocalEndpointName = Misc.CheckNotNull(localEndpointName);
        }

        /// <summary>
        /// Gets a value indicating whether this request succeeded.
        /// </summary>
        /// <value><c>true</c> if succeeded; otherwise, <c>false</c>.</value>
        public bool Succeeded
        {
            get
            {
                // Only ResponseStatus.Success counts; every other status reads as false.
                return mStatus == ResponseStatus.Success;
            }
        }

        /// <summary>
        /// Gets the status of this request.
        /// </summary>
        /// <value>The status.</value>
        public ResponseStatus Status
        {
            get
            {
                return mStatus;
            }
        }

        /// <summary>
        /// Gets the name that this application is advertising with.
        /// </summary>
        /// <value>The name that is advertised.</value>
        public string LocalEndpointName
        {
            get
            {
                return mLocalEndpointName;
            }
        }
    }
}
