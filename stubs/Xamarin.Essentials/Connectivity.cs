// Stand-in for Xamarin.Essentials Connectivity (the phone's network state), set by the host.
using System;

namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        static NetworkAccess _networkAccess = NetworkAccess.Internet;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>
        /// Settable here, unlike in Xamarin.Essentials, where it is read-only and reports the
        /// device's network state.
        /// </summary>
        public static NetworkAccess NetworkAccess
        {
            get
            {
                return _networkAccess;
            }
            set
            {
                if (_networkAccess == value)
                    return;

                _networkAccess = value;
                ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(value));
            }
        }
    }

    public enum NetworkAccess
    {
        None,
        Internet
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access)
        {
            NetworkAccess = access;
        }

        public NetworkAccess NetworkAccess { get; }
    }
}
