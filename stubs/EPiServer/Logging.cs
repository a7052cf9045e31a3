// Stand-in for Episerver CMS: logging (EPiServer.Logging). Messages of a level at or above the one
// named by the EPISERVER_LOG_LEVEL environment variable (default Warning) go to standard error.
using System;
using System.Diagnostics;
using EPiServer.Logging;

namespace EPiServer.Logging
{
    public enum Level { Trace, Debug, Information, Warning, Error, Critical }

    public interface ILogger
    {
        bool IsEnabled(Level level);
        void Log<TState, TException>(Level level, TState state, TException exception, Func<TState, TException, string> messageFormatter, Type boundaryType) where TException : Exception;
    }

    public static class LogManager
    {
        /// <summary>
        /// The level is read once, when LogManager is first used, so changing EPISERVER_LOG_LEVEL
        /// later has no effect, and an unset variable gives Warning. The CMS itself takes its
        /// levels from the configuration of its logging provider.
        /// </summary>
        private static readonly Level Threshold =
            Enum.TryParse(Environment.GetEnvironmentVariable("EPISERVER_LOG_LEVEL"), true, out Level level) ? level : Level.Warning;

        public static ILogger GetLogger(Type type) => new ConsoleLogger(type?.FullName ?? "EPiServer");

        public static ILogger GetLogger() => GetLogger(new StackFrame(1, false).GetMethod()?.DeclaringType);

        private class ConsoleLogger : ILogger
        {
            private readonly string _name;

            public ConsoleLogger(string name) { _name = name; }

            public bool IsEnabled(Level level) => level >= Threshold;

            public void Log<TState, TException>(Level level, TState state, TException exception, Func<TState, TException, string> messageFormatter, Type boundaryType) where TException : Exception
            {
                if (IsEnabled(level))
                    Console.Error.WriteLine($"{DateTime.UtcNow:HH:mm:ss} [{level}] {_name}: {messageFormatter(state, exception)}{(exception == null ? "" : " " + exception)}");
            }
        }
    }
}

// The level methods are reached without a using directive in the add-ons (EncryptionService calls them so),
// so they live in the global namespace.
public static class LoggerExtensions
{
    public static void Log(this ILogger logger, Level level, string message, Exception exception = null) =>
        logger.Log(level, message, exception, (m, e) => m, typeof(LoggerExtensions));

    private static string Format(string format, object[] args) => args == null || args.Length == 0 ? format : string.Format(format, args);

    public static void Debug(this ILogger logger, string message) => logger.Log(Level.Debug, message);
    public static void Debug(this ILogger logger, string message, Exception exception) => logger.Log(Level.Debug, message, exception);
    public static void Debug(this ILogger logger, string format, params object[] args) => logger.Log(Level.Debug, Format(format, args));
    public static void Information(this ILogger logger, string message) => logger.Log(Level.Information, message);
    public static void Information(this ILogger logger, string message, Exception exception) => logger.Log(Level.Information, message, exception);
    public static void Information(this ILogger logger, string format, params object[] args) => logger.Log(Level.Information, Format(format, args));
    public static void Warning(this ILogger logger, string message) => logger.Log(Level.Warning, message);
    public static void Warning(this ILogger logger, string message, Exception exception) => logger.Log(Level.Warning, message, exception);
    public static void Warning(this ILogger logger, string format, params object[] args) => logger.Log(Level.Warning, Format(format, args));
    public static void Error(this ILogger logger, string message) => logger.Log(Level.Error, message);
    public static void Error(this ILogger logger, string message, Exception exception) => logger.Log(Level.Error, message, exception);
    public static void Error(this ILogger logger, string format, params object[] args) => logger.Log(Level.Error, Format(format, args));
    public static void Critical(this ILogger logger, string message) => logger.Log(Level.Critical, message);
    public static void Critical(this ILogger logger, string message, Exception exception) => logger.Log(Level.Critical, message, exception);
    public static void Critical(this ILogger logger, string format, params object[] args) => logger.Log(Level.Critical, Format(format, args));
}
