// Stand-in for the phone's platform services (Xamarin.Forms' Android back end is not available here):
// the host's one UI thread, a ticker that really ticks, timers, and no drawing.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DairyDevelopmentApp.Host
{
    /// <summary>
    /// Xamarin.Forms calls these for platform work. Thread and timer calls go to the host's queue,
    /// drawing and size calls get fixed answers, and file, hash and stream calls throw
    /// NotSupportedException.
    /// </summary>
    class PlatformServices : IPlatformServices
    {
        readonly PhoneHost host;

        public PlatformServices(PhoneHost host) => this.host = host;

        public bool IsInvokeRequired => !host.OnUiThread;
        /// <summary>
        /// Device.RuntimePlatform reports Android, so app code that branches on the platform takes
        /// its Android path.
        /// </summary>
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => host.Post(action);
        public Ticker CreateTicker() => new HostTicker(host);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        /// <summary>
        /// Large gives 22, Small gives 14, and every other size gives 16.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size == NamedSize.Large ? 22 : size == NamedSize.Small ? 14 : 16;
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) { }
        public void QuitApplication() { }
        /// <summary>
        /// Views measure as zero size, since nothing is laid out.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            // The timer counts as running until the callback returns false, which keeps Settle
            // waiting meanwhile.
            host.TimerStarted();
            timer = new Timer(_ => host.Post(() =>
            {
                // Ticks already queued when the timer stops see null and do nothing, so the
                // callback never runs again after it returned false.
                if (timer != null && !callback())
                {
                    timer.Dispose();
                    timer = null;
                    host.TimerStopped();
                }
            }), null, interval, interval);
        }
    }

    class HostTicker : Ticker
    {
        readonly PhoneHost host;
        Timer timer;

        public HostTicker(PhoneHost host) => this.host = host;

        /// <summary>
        /// Ticks start at once and come every 16 ms, about 60 a second, each running SendSignals on
        /// the UI thread so animations step there.
        /// </summary>
        protected override void EnableTimer()
        {
            host.TimerStarted();
            timer = new Timer(_ => host.Post(() => SendSignals()), null, 0, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
            host.TimerStopped();
        }
    }

    /// <summary>A phone-sized screen; nothing is drawn on it.</summary>
    class HostDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// The scaled size is the pixel size divided by ScalingFactor: 1080/3 = 360 and 1920/3 =
        /// 640.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
