namespace StudentSerialPort
{
    /// <summary>
    /// One unpacked frame. A struct, so the copy added to a command's list keeps its own TimeGap.
    /// </summary>
    public struct DataItem
    {
        public char[] Header;
        public byte SeqNum;
        public ushort cmdid;
        public char[] CmdData;
        public char[] Crc16;
        // Milliseconds within the minute the frame arrived in
        public int timeOffset;
        // Milliseconds since the frame before it in the same list
        public int TimeGap;
    }
}
