/*
 * Abstract logging base; subclasses implement Log, whose level defaults to Verbose.
 */
using DorleNex.Shared.Logging;
using DorleNex.Shared.Interfaces;

namespace DorleNex.Shared.Logging
{
    public abstract class LogProvider : IAMFProvider, ILogProvider
    {
        public abstract void Log(string logString, LogLevel logLevel = LogLevel.Verbose);
    }
}
