/*
 * Defines log levels and a single-method log sink.
 */
namespace DorleNex.Shared.Logging
{
	/// <summary>
	/// Info, VERBOSE and DEBUG are aliases, equal to Information (0), Verbose (1) and Debug (2).
	/// </summary>
	public enum LogLevel { Information, Verbose, Debug, Trace, Diagnostic, Error, Info = Information, VERBOSE = Verbose, DEBUG = Debug }

	public interface ILogProvider
	{
		void Log(string logString, LogLevel logLevel = LogLevel.Verbose);
	}
}
