/*
 * Parses and builds serial frames laid out as a 0xA5 start byte, a 2-byte little-endian payload
 * length, a sequence byte, a CRC8 over those four bytes, a 2-byte command id, the payload, and a
 * CRC16 over everything before it. ProtocolUpack drains StudentSerialPort.ReceiveBuf through a
 * byte-by-byte state machine. Its step and partial frame live in static fields, so a frame split
 * across calls resumes on the next call. Frames passing both checks become DataItems stored in
 * ListDataCmdData. SendProto writes the same layout.
 */
using System;
using System.Runtime.InteropServices;

namespace StudentSerialPort
{
    internal class ExProtocol : StudentSerialPort
    {        
        private const int temp_buf_size = 128;
        /// <summary>
        /// Ids 1 to 8 get their own list in ListDataCmdData and their own slot in LastTimeOffset;
        /// slot 0 is shared by every frame.
        /// </summary>
        public const int CMD_MAX_NUM = 9;
        /// <summary>
        /// Holds one frame being assembled; 128 bytes caps the payload at 128 - 9 = 119 bytes.
        /// </summary>
        private static byte[] data_buffer_temp = new byte[temp_buf_size];
        private static ushort index = 0;
        private static int buffer_len = 0;
        /// <summary>
        /// 0 waits for 0xA5, 1 and 2 read the length bytes, 3 reads the rest of the header, and 4
        /// reads the command id, payload and CRC16.
        /// </summary>
        private static ushort unpack_step = 0;
        private static int data_len = 0;
        private static byte byteBuf = 0;
        private static char[] data_buffer = new char[temp_buf_size];

        /// <summary>
        /// Millisecond-in-minute time of the last accepted frame, per command id, used to compute
        /// TimeGap.
        /// </summary>
        private static int[] LastTimeOffset = new int[CMD_MAX_NUM];

        /// <summary>
        /// 256 is not below CMD_MAX_NUM, so frames with this id land only in the combined list at
        /// index 0.
        /// </summary>
        public const ushort CMDID_STUDENT_DATA = 256;
        //extGameRobotState_t
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct extGameRobotState_t
        {
            /// <summary>
            /// Pack = 1 removes padding so the layout matches the wire bytes; this struct is
            /// 2+1+1+2+2 = 8 bytes.
            /// </summary>
            public ushort stageRemianTime;
            public byte gameProgress;
            public byte robotLevel;
            public ushort remainHP;
            public ushort maxHP;
        }
        //extGameResult_t
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct extGameResult_t
        {
            public byte winner;
        }
        //extPowerHeatData_t
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct extPowerHeatData_t
        {
            public float chassisVolt;
            public float chassisCurrent;
            public float chassisPower;
            public float chassisPowerBuffer;
            public ushort shooterHeat0;
            public ushort shooterHeat1;
        }
        //extGameRoboPos_t
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct extGameRoboPos_t
        {
            public float x;
            public float y;
            public float z;
            public float yaw;
        }
        //extShootData_t
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct extShootData_t
        {
            public byte bulletType;
            public byte bulletFreq;
            public float bulletSpeed;
        }
        //extRfidDetect_t
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct extRfidDetect_t
        {
            public byte cardType;
            public byte cardIdx;
        }
        //extGetBuff_t
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct extGetBuff_t
        {
            public byte buffType;
            public byte buffAddition;
        }
        //extRobotHurt_t
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct extRobotHurt_t
        {
            /// <summary>
            /// One byte holds two 4-bit fields: armorType in the low nibble and hurtType in the
            /// high nibble.
            /// </summary>
            private byte innerData1;
            public byte armorType
            {
                get
                {
                    return GetBitValue(this.innerData1, 0, 4);
                }
                set
                {
                    SetBitValue(ref this.innerData1, value, 0, 4);
                }
            }
            public byte hurtType
            {
                get
                {
                    return GetBitValue(this.innerData1, 4, 4);
                }
                set
                {
                    SetBitValue(ref this.innerData1, value, 4, 4);
                }
            }
        }
        //extShowData_t
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct extShowData_t
        {
            public float data1;
            public float data2;
            public float data3;
            public byte mask;
        }
        //CheckSum
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TCheckSum
        {
            public UInt16 crc16;
        }
        //Head
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct THead
        {
            /// <summary>
            /// Packs to five bytes, so Marshal.SizeOf returns 5 and crc8 sits last at offset 4.
            /// </summary>
            public byte sof;
            public ushort length;
            public byte seq_num;
            public byte crc8;
        }
        //DataUnpack
        public static void ProtocolUpack()
        {
            // Only the bytes queued when the call starts are processed; later arrivals wait for
            // the next call.
            buffer_len = StudentSerialPort.ReceiveBuf.Count;
            while (buffer_len-- > 0)
            {
                byteBuf = StudentSerialPort.ReceiveBuf.Dequeue();
                switch (unpack_step)
                {
                    case 0:
                        if (byteBuf == 0xA5)
                        {
                            unpack_step = 1;
                            data_buffer_temp[index++] = byteBuf;
                        }
                        else
                        {
                            unpack_step = 0;
                            index = 0;
                        }
                        break;

                    case 1:
                        data_len = byteBuf;
                        data_buffer_temp[index++] = byteBuf;
                        unpack_step = 2;
                        break;

                    case 2:
                        data_len |= (byteBuf << 8);
                        data_buffer_temp[index++] = byteBuf;
                        // Rejects lengths whose full frame (9 + length bytes) would not fit in
                        // data_buffer_temp.
                        if (data_len <= (temp_buf_size - 9))
                            unpack_step = 3;
                        else
                        {
                            unpack_step = 0;
                            index = 0;
                        }
                        break;

                    case 3:
                        data_buffer_temp[index++] = byteBuf;
                        if (index == 5)
                        {
                            // The length 4 matches the four bytes SendProto covers with GetCRC8.
                            if (CRCCheck.VerifyCrc8(data_buffer_temp, 4))
                                unpack_step = 4;
                            else
                            {
                                unpack_step = 0;
                                index = 0;
                            }
                        }
                        break;

                    case 4:
                        // Example: data_len 3 gives a 12-byte frame, with the payload at 7..9 and
                        // the CRC16 at 10..11.
                        if (index < (7 + data_len + 2))
                        {
                            data_buffer_temp[index++] = byteBuf;
                        }
                        if (index >= (7 + data_len + 2))
                        {
                            // State is reset before the CRC16 test, so a frame that fails is
                            // simply dropped and scanning restarts.
                            index = 0;
                            unpack_step = 0;
                            // 7 + data_len covers the header, command id and payload, the same
                            // span SendProto passes to GetCRC16.
                            if (CRCCheck.VerifyCrc16(data_buffer_temp, (7 + data_len + 2 - 2)))
                            {
                                DataItem item = new DataItem();
                                item.Header = new char[5];
                                item.SeqNum = 0;
                                item.cmdid = 0;
                                item.CmdData = new char[data_len];
                                item.Crc16 = new char[2];
                                Array.Copy(data_buffer_temp, item.Header, 5);
                                item.SeqNum = data_buffer_temp[3];
                                // The command id is little-endian: bytes 0x01, 0x00 give 1.
                                item.cmdid = (ushort)(data_buffer_temp[5] | data_buffer_temp[6] << 8);
                                Array.Copy(data_buffer_temp, 7, item.CmdData, 0, data_len);
                                Array.Copy(data_buffer_temp, 7 + data_len, item.Crc16, 0, 2);
                                DateTimeOffset now = DateTimeOffset.Now;
                                item.timeOffset = now.Millisecond + now.Second * 1000;
                                item.TimeGap = item.timeOffset - LastTimeOffset[0];
                                // Wraps across a minute: a last time of 59900 and a current time
                                // of 200 give -59700 + 60000 = 300. Gaps of a minute or more
                                // cannot be told apart.
                                if (item.TimeGap < 0)
                                    item.TimeGap += 1000 * 60;
                                // Every verified frame goes here, with its TimeGap measured from
                                // the previous frame of any id.
                                StudentSerialPort.ListDataCmdData[0].Add(item);
                                LastTimeOffset[0] = item.timeOffset;
                                // Id 0 and ids at or above CMD_MAX_NUM are kept only in the combined
                                // list at index 0.
                                if (item.cmdid > 0 && item.cmdid < CMD_MAX_NUM)
                                {
                                    // TimeGap is recomputed from the previous frame with the same
                                    // id before the item is added to that id's list.
                                    item.TimeGap = item.timeOffset - LastTimeOffset[item.cmdid];
                                    if (item.TimeGap < 0)
                                        item.TimeGap += 1000 * 60;
                                    StudentSerialPort.ListDataCmdData[item.cmdid].Add(item);
                                    LastTimeOffset[item.cmdid] = item.timeOffset;
                                }
                            }
                        }
                        break;

                    default:
                        // Steps only take values 0 to 4, so this runs only if unpack_step holds
                        // another value.
                        unpack_step = 0;
                        index = 0;
                        break;
                }
            }
        }
        public static void SendProto(UInt16 cmdid, byte seq, byte[] data, UInt16 sendlen)
        {
            // THead packs to 5 bytes, so buflen is 5 + 2 (command id) + 2 (CRC16) + sendlen; a
            // sendlen of 3 gives 12.
            int s = Marshal.SizeOf(typeof(THead));
            int buflen = (s + 2 + 2);
            if ((data != null) && (sendlen > 0))
            {
                buflen += (sendlen);
            }
            byte[] buff = new byte[(buflen)];
            THead head;
            Array.Clear(buff, 0, buflen);
            head.sof = 0xA5;
            head.length = sendlen;
            head.seq_num = seq;
            head.crc8 = 0;
            byte[] array = StructToBytes(head);
            // crc8 was zeroed before conversion; the CRC8 of the first s - 1 = 4 bytes is written
            // into the header's last byte.
            array[s - 1] = CRCCheck.GetCRC8(array, s - 1);
            Array.Copy(array, buff, s);
            buff[s + 0] = Convert.ToByte(cmdid & 0xff);
            buff[s + 1] = Convert.ToByte(cmdid >> 8 & 0xff);
            if ((data != null) && (sendlen > 0))
            {
                Array.Copy(data, 0, buff, (s + 2), sendlen);
            }
            UInt16 crc16 = CRCCheck.GetCRC16(buff, s + 2 + sendlen);
            // The CRC16 is stored low byte first in the last two bytes.
            buff[buflen - 2] = (byte)(crc16 & 0xFF);
            buff[buflen - 1] = (byte)((crc16 >> 8) & 0xFF);
            StudentSerialPort.SerialPortDataSend(buff, 0, buflen);
        }

        /// <summary>
        /// The loop builds bitLen one-bits, so bitLen 4 gives 0x0F, while bitLen 0 and 1 both give
        /// mask 1. Example: 0x5A with index 4 and length 4 gives 0x05.
        /// </summary>
        public static byte GetBitValue(byte srcValue, byte bitIndex, byte bitLen)
        {
            byte bitMask = 1;
            for (int i = 0; i < (bitLen - 1); i++)
            {
                bitMask = (byte)((bitMask << 1) + 1);
            }
            return (byte)((srcValue >> bitIndex) & bitMask);
        }
        /// <summary>
        /// Clears the field, then ORs in setValue shifted to bitIndex. setValue is not masked, so
        /// it must fit in bitLen bits. Example: 0x5A with value 3, index 0 and length 4 gives mask
        /// 0xF0 and result 0x53.
        /// </summary>
        public static void SetBitValue(ref byte srcValue, byte setValue, byte bitIndex, byte bitLen)
        {
            byte bitMask = 1;
            for (int i = 0; i < (bitLen - 1); i++)
            {
                bitMask = (byte)((bitMask << 1) + 1);
            }
            bitMask = (byte)~(bitMask << bitIndex);
            srcValue = (byte)((srcValue & bitMask) | (setValue << bitIndex));
        }
    }
}
