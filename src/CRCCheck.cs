using System;

namespace StudentSerialPort
{
    /// <summary>
    /// The referee protocol's CRCs: CRC8 over the frame header, CRC16 over the whole frame.
    /// </summary>
    public static class CRCCheck
    {
        // Reflected polynomial 0x31, start value 0xFF, no final xor.
        public static byte GetCRC8(byte[] data, int len)
        {
            byte crc = 0xFF;
            for (int i = 0; i < len; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (byte)((crc & 1) != 0 ? (crc >> 1) ^ 0x8C : crc >> 1);
            }
            return crc;
        }

        // The CRC8 is stored right after the len bytes it covers.
        public static bool VerifyCrc8(byte[] data, int len)
        {
            return GetCRC8(data, len) == data[len];
        }

        // Reflected polynomial 0x1021, start value 0xFFFF, no final xor.
        public static UInt16 GetCRC16(byte[] data, int len)
        {
            UInt16 crc = 0xFFFF;
            for (int i = 0; i < len; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (UInt16)((crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1);
            }
            return crc;
        }

        // The CRC16 follows the len bytes it covers, low byte first.
        public static bool VerifyCrc16(byte[] data, int len)
        {
            return GetCRC16(data, len) == (data[len] | data[len + 1] << 8);
        }
    }
}
