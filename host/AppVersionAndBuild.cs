namespace DairyDevelopmentApp.Host
{
    /// <summary>The platform project's IAppVersionAndBuild: version and build of the app assembly.</summary>
    public class AppVersionAndBuild : IAppVersionAndBuild
    {
        static readonly System.Version version = typeof(App).Assembly.GetName().Version;

        public string GetVersionNumber() => version.ToString(3);

        public string GetBuildNumber() => version.Revision.ToString();
    }
}
