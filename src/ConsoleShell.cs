/*
 * Writes timestamped console lines coloured by the message's opening words: "警告" yellow, "错误" red,
 * "注意" green, anything else gray. StartConsole opens a new console through the Win32 AllocConsole
 * call.
 */
using System;
using System.Runtime.InteropServices;

namespace StudentSerialPort
{
    public class ConsoleShell
    {
        [DllImport("kernel32.dll")]
        public static extern bool AllocConsole();

        [DllImport("kernel32.dll")]
        public static extern bool FreeConsole();

        public static void WriteLine(string format, params object[] args)
        {
            // The arguments are formatted first, so the colour test sees the final text.
            ConsoleShell.WriteLine(string.Format(format, args));
        }

        public static void WriteLine(string output)
        {
            // The colour stays set after this call, so later console writes keep it until the next
            // WriteLine.
            Console.ForegroundColor = GetConsoleColor(output);
            Console.WriteLine("[{0}] {1}", DateTimeOffset.Now, output);
        }

        private static ConsoleColor GetConsoleColor(string output)
        {
            if (output.StartsWith("警告"))
                return ConsoleColor.Yellow;
            else if (output.StartsWith("错误"))
                return ConsoleColor.Red;
            else if (output.StartsWith("注意"))
                return ConsoleColor.Green;
            else
                return ConsoleColor.Gray;
        }

        public static void StartConsole()
        {
            AllocConsole();
        }
    }
}
