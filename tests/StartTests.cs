/*
 * Checks that the port query lists the COM3 entry of the working directory, and that
 * ConsoleShell.WriteLine fills its arguments into one prefixed line.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace StudentSerialPort.Tests
{
    public class StartTests
    {
        [Fact]
        public void PortListHasTheComEntryOfTheWorkingDirectory()
        {
            // stubs/run makes COM3 in the directory that it was started in
            Directory.SetCurrentDirectory(Environment.GetEnvironmentVariable("PWD"));
            Assert.Contains("Communications Port (COM3)", GetHardName.GetSerialPort());
        }

        [Fact]
        public void ConsoleLogFillsInTheArgumentsOnOneLine()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            // Console.Out is restored in finally, so a failing call does not leave later output
            // going into the StringWriter.
            try
            {
                ConsoleShell.WriteLine("注意：串口 {0} 已打开", "COM3");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Matches(new Regex(@"^\[[^\]]+\] 注意：串口 COM3 已打开\r?\n$"), output.ToString());
        }
    }
}
