/*
 * Declares a contract that returns the app's version and build numbers as strings.
 */
namespace DairyDevelopmentApp
{
	public interface IAppVersionAndBuild
	{
		string GetVersionNumber();

		string GetBuildNumber();
	}
}
