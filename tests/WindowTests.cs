/*
 * Drives a shown window through its controls against a COM3 loopback, so frames from the send
 * button come back through the receive timer into the lists and the view. Each test gets a new
 * window and empty lists. Dispose closes the static port so the next test can open it again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace StudentSerialPort.Tests
{
    public class WindowTests : IDisposable
    {
        private readonly StudentSerialPort window;

        public WindowTests()
        {
            // stubs/run makes its loopback COM3 in the directory that it was started in
            Directory.SetCurrentDirectory(Environment.GetEnvironmentVariable("PWD"));
            foreach (List<DataItem> list in StudentSerialPort.ListDataCmdData)
                list.Clear();
            window = new StudentSerialPort();
            window.Show();
        }

        public void Dispose()
        {
            // Closing through the button also stops the timer; a port left open would make the
            // next OpenLoopback click close it instead.
            if (StudentSerialPort.serialPort.IsOpen)
                window.buttonOpen.PerformClick();
            window.Dispose();
        }

        private void OpenLoopback()
        {
            window.comboBoxPort.SelectedItem = "Communications Port (COM3)";
            window.buttonOpen.PerformClick();
            Assert.True(StudentSerialPort.serialPort.IsOpen);
        }

        private void Send(string data1, string data2, string data3, string mask)
        {
            window.textBoxData1.Text = data1;
            window.textBoxData2.Text = data2;
            window.textBoxData3.Text = data3;
            window.textBoxMask.Text = mask;
            window.buttonSend.PerformClick();
        }

        // Lets the receive timer run for a while
        private static void RunTimer(int frames)
        {
            // The WinForms timer ticks only through the message loop, so DoEvents is pumped until
            // enough frames arrive or three seconds pass.
            Stopwatch watch = Stopwatch.StartNew();
            while (StudentSerialPort.ListDataCmdData[0].Count < frames && watch.ElapsedMilliseconds < 3000)
                Application.DoEvents();
        }

        [Fact]
        public void SentFramesComeBackThroughTheLoopbackAndShow()
        {
            OpenLoopback();
            Send("1.5", "2.25", "-3", "7");
            Send("0", "0", "0", "1");
            RunTimer(2);
            List<DataItem> items = StudentSerialPort.ListDataCmdData[0];
            // The sequence numbers are 0 and 1 because sendSeq belongs to the window, which is new
            // for this test.
            Assert.Equal(new[] { 0, 1 }, items.Select(item => (int)item.SeqNum));
            Assert.All(items, item => Assert.Equal(ExProtocol.CMDID_STUDENT_DATA, item.cmdid));
            Assert.All(StudentSerialPort.ListDataCmdData.Skip(1), Assert.Empty);
            Assert.Equal("data1=1.5, data2=2.25, data3=-3, mask=7", window.listViewData.Items[0].SubItems[4].Text);
        }

        [Theory]
        [InlineData(2, new byte[] { 0x21 }, "armorType=1, hurtType=2")]
        [InlineData(1, new byte[] { 0x2C, 0x01 }, "2C 01")] // shorter than extGameRobotState_t
        public void SelectedCommandShowsItsPayloadDecoded(int cmd, byte[] payload, string shown)
        {
            StudentSerialPort.ListDataCmdData[cmd].Add(new DataItem { cmdid = (ushort)cmd, CmdData = payload.Select(b => (char)b).ToArray() });
            // Changing the selection clears the view and shows the one added item; cmd 0 would
            // raise no SelectedIndexChanged, since the window starts there.
            window.comboBoxCmd.SelectedIndex = cmd;
            Assert.Equal(shown, Assert.Single(window.listViewData.Items.Cast<ListViewItem>()).SubItems[4].Text);
        }

        [Fact]
        public void NoEntryChosenOrAnEmptyBoxDoesNothing()
        {
            window.comboBoxPort.SelectedIndex = -1;
            window.buttonOpen.PerformClick();
            Assert.False(StudentSerialPort.serialPort.IsOpen);

            OpenLoopback();
            // The empty data2 fails float.TryParse, so nothing is sent and RunTimer waits the full
            // three seconds.
            Send("1", "", "3", "4");
            RunTimer(1);
            Assert.Empty(StudentSerialPort.ListDataCmdData[0]);
        }
    }
}
