/*
 * Feeds raw bytes into ReceiveBuf and calls ExProtocol.ProtocolUpack directly, without the port or
 * the window, then checks what lands in ListDataCmdData. One test splits a valid frame across two
 * calls after leading bytes that are not part of it. The other corrupts one field and appends a
 * valid frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The unpacker's state, its lists and the serial port are static
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StudentSerialPort.Tests
{
    public class ProtocolTests
    {
        // Command 1, seq 1, extGameRobotState_t 300, 4, 1, 1500, 1500
        private static readonly byte[] Frame =
            { 0xA5, 0x08, 0x00, 0x01, 0xB8, 0x01, 0x00, 0x2C, 0x01, 0x04, 0x01, 0xDC, 0x05, 0xDC, 0x05, 0x4A, 0xD4 };

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with empty command
        /// lists.
        /// </summary>
        public ProtocolTests()
        {
            foreach (List<DataItem> list in StudentSerialPort.ListDataCmdData)
                list.Clear();
        }

        private static void Receive(IEnumerable<byte> bytes)
        {
            foreach (byte b in bytes)
                StudentSerialPort.ReceiveBuf.Enqueue(b);
            ExProtocol.ProtocolUpack();
        }

        [Fact]
        public void FrameInTwoPartsLandsInAllFramesAndItsCommand()
        {
            // The three bytes ahead of the frame must be skipped, and the first six frame bytes
            // end inside the command id, before the payload at index 7.
            Receive(new byte[] { 0x00, 0x5A, 0xFF }.Concat(Frame.Take(6)));
            Receive(Frame.Skip(6));
            foreach (int cmd in new[] { 0, 1 })
            {
                DataItem item = Assert.Single(StudentSerialPort.ListDataCmdData[cmd]);
                Assert.Equal(1, item.SeqNum);
                Assert.Equal(1, item.cmdid);
                Assert.Equal(Frame.Skip(7).Take(8).Select(b => (char)b), item.CmdData);
            }
        }

        [Theory]
        [InlineData(4, 0x00)] // wrong CRC8
        [InlineData(16, 0x00)] // wrong CRC16
        [InlineData(1, 120)] // length over 119
        public void BadFrameGivesNoItemAndTheNextFrameComesThrough(int at, byte value)
        {
            // Only the field under test is wrong: the other CRCs are made right again
            byte[] bad = (byte[])Frame.Clone();
            bad[at] = value;
            if (at != 4)
                bad[4] = CRCCheck.GetCRC8(bad, 4);
            // The CRC16 covers byte 4 too, so it is recomputed after the CRC8; for a bad CRC8 this
            // keeps the CRC16 check passing, so only the header check can fail.
            if (at != 16)
            {
                ushort crc16 = CRCCheck.GetCRC16(bad, 15);
                bad[15] = (byte)crc16;
                bad[16] = (byte)(crc16 >> 8);
            }
            // A single item is expected in the all-frames list: none for the bad frame and one for
            // the valid frame after it.
            Receive(bad.Concat(Frame));
            Assert.Single(StudentSerialPort.ListDataCmdData[0]);
        }
    }
}
