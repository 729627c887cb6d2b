namespace DorleNex.Shared.Logging
{
	public enum LogLevel { Information, Verbose }

	public interface ILogProvider
	{
		void Log(string logString, LogLevel logLevel = LogLevel.Verbose);
	}
}
