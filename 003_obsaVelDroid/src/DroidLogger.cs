/*
 * Sends Splat log calls to Android's log under one fixed tag. Every overload builds a single
 * message string and funnels it into the first Write, which picks the Android log method from the
 * level.
 */
using System.ComponentModel;
using Android.Util;
using Splat;

namespace obsaVel.Droid
{
    public class DroidLogger : ILogger
    {
        const string Tag = "obsaVel";


        /// <summary>
        /// Error and Fatal both go to Log.Error, and the level name is prefixed. For example, Warn
        /// with "x" logs "[Warn]: x". A level without a case writes nothing.
        /// </summary>
        public void Write([Localizable(false)] string message, LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Error:
                case LogLevel.Fatal:
                    Log.Error(Tag, $"[{logLevel}]: {message}");
                    break;
                case LogLevel.Warn:
                    Log.Warn(Tag, $"[{logLevel}]: {message}");
                    break;
                case LogLevel.Info:
                    Log.Info(Tag, $"[{logLevel}]: {message}");
                    break;
                case LogLevel.Debug:
                    Log.Debug(Tag, $"[{logLevel}]: {message}");
                    break;
            }
        }


        public void Write(System.Exception exception, [Localizable(false)] string message, LogLevel logLevel)
        {
            Write($"{message}: {exception}", logLevel);
        }

        /// <summary>
        /// The type's short name goes first. For example, Write("x", typeof(Foo), Warn) logs
        /// "[Warn]: Foo: x".
        /// </summary>
        public void Write([Localizable(false)] string message, System.Type type, LogLevel logLevel)
        {
            Write($"{type.Name}: {message}", logLevel);
        }

        public void Write(System.Exception exception, [Localizable(false)] string message, System.Type type, LogLevel logLevel)
        {
            Write($"{type.Name}: {message}: {exception}", logLevel);
        }


        /// <summary>
        /// Static, so it logs at Debug level without a logger instance.
        /// </summary>
        public static void Debug(string message)
        {
            Log.Debug(Tag, $"[{LogLevel.Debug}]: {message}");
        }


        public LogLevel Level
        {
            get; set;
        }
    }
}
