/*
 * Writes log messages to the console with a level prefix. Each message is a format string filled
 * from arg by string.Format, so literal braces in it must be doubled or formatting throws.
 */
using System;

namespace BelleRio.Mobile.Shared
{
    public class ConsoleLog : ILog
    {
        public void Debug(string message, params object[] arg)
        {
            Console.WriteLine("[DEBUG] - {0}", string.Format(message, arg));
        }

        public void Info(string message, params object[] arg)
        {
            Console.WriteLine("[INFO] - {0}", string.Format(message, arg));
        }

        public void Warn(string message, params object[] arg)
        {
            Console.WriteLine("[WARN] - {0}", string.Format(message, arg));
        }

        public void Error(string message, params object[] arg)
        {
            Console.WriteLine("[ERROR] - {0}", string.Format(message, arg));
        }
    }
}
