/*
 * Opens the chosen port at 115200 baud with 8 data bits, no parity and one stop bit. While the
 * port is open, a 20 ms timer moves every waiting byte into ReceiveBuf, runs
 * ExProtocol.ProtocolUpack and appends the frames newly stored in the selected command's list to
 * the view. ReceiveBuf, ListDataCmdData and serialPort are static, so the unpacker and the tests
 * share them. The send button packs three floats and a mask into extShowData_t and passes its
 * bytes to ExProtocol.SendProto.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace StudentSerialPort
{
    public partial class StudentSerialPort : Form
    {
        /// <summary>
        /// Bytes read from the port and not yet unpacked.
        /// </summary>
        public static Queue<byte> ReceiveBuf = new Queue<byte>();

        /// <summary>
        /// Index 0 holds every frame, 1 to 8 the frames of that command id.
        /// </summary>
        public static List<DataItem>[] ListDataCmdData = Enumerable.Range(0, ExProtocol.CMD_MAX_NUM)
            .Select(i => new List<DataItem>()).ToArray();

        internal static SerialPort serialPort = new SerialPort();

        // Payload struct of each command id 1 to 8
        private static readonly Type[] CmdDataTypes =
        {
            null, typeof(ExProtocol.extGameRobotState_t), typeof(ExProtocol.extRobotHurt_t),
            typeof(ExProtocol.extShootData_t), typeof(ExProtocol.extPowerHeatData_t),
            typeof(ExProtocol.extRfidDetect_t), typeof(ExProtocol.extGameResult_t),
            typeof(ExProtocol.extGetBuff_t), typeof(ExProtocol.extGameRoboPos_t)
        };

        /// <summary>
        /// Post-incremented on each send, so a new window's first frame carries 0; as a byte it
        /// wraps from 255 back to 0.
        /// </summary>
        private byte sendSeq = 0;

        public StudentSerialPort()
        {
            InitializeComponent();
            // Raises the already wired SelectedIndexChanged, so the view starts on the all-frames
            // list; ShowNewItems indexes ListDataCmdData with this value and cannot take -1.
            comboBoxCmd.SelectedIndex = 0;
        }

        public static void SerialPortDataSend(byte[] buf, int offset, int count)
        {
            if (!serialPort.IsOpen)
            {
                ConsoleShell.WriteLine("错误：串口未打开，数据未发送");
                return;
            }
            serialPort.Write(buf, offset, count);
        }

        /// <summary>
        /// The array is pinned so the GC cannot move it while StructureToPtr writes the marshalled
        /// layout; false skips freeing old contents, since the array is new.
        /// </summary>
        public static byte[] StructToBytes(object structure)
        {
            byte[] bytes = new byte[Marshal.SizeOf(structure)];
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            Marshal.StructureToPtr(structure, handle.AddrOfPinnedObject(), false);
            handle.Free();
            return bytes;
        }

        /// <summary>
        /// Reads SizeOf(type) bytes from the pinned array, so the array must be at least that long;
        /// ShowCmdData checks this before calling.
        /// </summary>
        public static object BytesToStruct(byte[] bytes, Type type)
        {
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            object structure = Marshal.PtrToStructure(handle.AddrOfPinnedObject(), type);
            handle.Free();
            return structure;
        }

        /// <summary>
        /// The payload as name=value through its struct, or as hex bytes when it has none or is too short.
        /// </summary>
        private static string ShowCmdData(ushort cmdid, char[] cmdData)
        {
            // Ids 0 to 8 index the table, where 0 has no struct; an id past the table is decoded
            // only if it is CMDID_STUDENT_DATA. For example, cmdid 2 gives extRobotHurt_t.
            Type type = cmdid < CmdDataTypes.Length ? CmdDataTypes[cmdid]
                : cmdid == ExProtocol.CMDID_STUDENT_DATA ? typeof(ExProtocol.extShowData_t) : null;
            byte[] bytes = Array.ConvertAll(cmdData, c => (byte)c);
            // A payload shorter than its struct falls back to hex: bytes 0x2C, 0x01 give "2C-01"
            // and then "2C 01".
            if (type == null || bytes.Length < Marshal.SizeOf(type))
                return BitConverter.ToString(bytes).Replace('-', ' ');
            object data = BytesToStruct(bytes, type);
            return string.Join(", ", type.GetFields().Select(f => f.Name + "=" + f.GetValue(data))
                .Concat(type.GetProperties().Select(p => p.Name + "=" + p.GetValue(data, null))));
        }

        private void RefreshPortList()
        {
            string[] ports = GetHardName.GetSerialPort();
            // A null result means the query failed and an empty one means no ports; in both cases
            // the box ends up empty.
            if (ports == null)
                ConsoleShell.WriteLine("错误：串口查询失败");
            else if (ports.Length == 0)
                ConsoleShell.WriteLine("警告：未找到串口");
            // The selection is saved and set back by value because Clear drops it.
            object selected = comboBoxPort.SelectedItem;
            comboBoxPort.Items.Clear();
            comboBoxPort.Items.AddRange(ports ?? new string[0]);
            comboBoxPort.SelectedItem = selected;
        }

        // Adds the rows of the selected list that the view does not show yet
        private void ShowNewItems()
        {
            List<DataItem> items = ListDataCmdData[comboBoxCmd.SelectedIndex];
            // Starts at the number of rows already shown. The view is cleared whenever the command
            // changes, so row i matches list item i and a tick adds only the new tail.
            for (int i = listViewData.Items.Count; i < items.Count; i++)
            {
                DataItem item = items[i];
                // The command id is shown as four hex digits, so 1 gives "0x0001".
                listViewData.Items.Add(new ListViewItem(new string[] { item.timeOffset.ToString(),
                    item.SeqNum.ToString(), "0x" + item.cmdid.ToString("X4"), item.TimeGap.ToString(),
                    ShowCmdData(item.cmdid, item.CmdData) }));
            }
        }

        private void StudentSerialPort_Load(object sender, EventArgs e)
        {
            RefreshPortList();
        }

        private void comboBoxPort_DropDown(object sender, EventArgs e)
        {
            RefreshPortList();
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen)
            {
                // The timer stops before Close so that no tick reads BytesToRead on a closed port,
                // which would throw.
                timerReceive.Stop();
                serialPort.Close();
                buttonOpen.Text = "打开串口";
                ConsoleShell.WriteLine("注意：串口 {0} 已关闭", serialPort.PortName);
                return;
            }
            if (comboBoxPort.SelectedItem == null)
            {
                ConsoleShell.WriteLine("错误：未选择串口");
                return;
            }
            // "Communications Port (COM3)" gives COM3
            string entry = comboBoxPort.SelectedItem.ToString();
            // Without a '(', LastIndexOf returns -1, so a bare "COM4" is taken whole.
            serialPort.PortName = entry.Substring(entry.LastIndexOf('(') + 1).TrimEnd(')');
            serialPort.BaudRate = 115200;
            serialPort.DataBits = 8;
            serialPort.Parity = Parity.None;
            serialPort.StopBits = StopBits.One;
            try
            {
                serialPort.Open();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                ConsoleShell.WriteLine("错误：串口 {0} 打开失败：{1}", serialPort.PortName, ex.Message);
                return;
            }
            ConsoleShell.WriteLine("注意：串口 {0} 已打开", serialPort.PortName);
            buttonOpen.Text = "关闭串口";
            timerReceive.Start();
        }

        // Mono's SerialPort raises no DataReceived, so the timer reads on Windows and Mono alike
        private void timerReceive_Tick(object sender, EventArgs e)
        {
            // Drains every byte waiting at this tick, then runs one unpack pass and shows what it
            // stored.
            while (serialPort.BytesToRead > 0)
                ReceiveBuf.Enqueue((byte)serialPort.ReadByte());
            ExProtocol.ProtocolUpack();
            ShowNewItems();
        }

        private void comboBoxCmd_SelectedIndexChanged(object sender, EventArgs e)
        {
            listViewData.Items.Clear();
            ShowNewItems();
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            ExProtocol.extShowData_t showData;
            // Parsing stops at the first field that fails, and showData is used only when all four
            // parse. The floats follow the current culture, and the mask must be 0 to 255, so
            // "256" is rejected.
            if (!float.TryParse(textBoxData1.Text, out showData.data1) || !float.TryParse(textBoxData2.Text, out showData.data2)
                || !float.TryParse(textBoxData3.Text, out showData.data3) || !byte.TryParse(textBoxMask.Text, out showData.mask))
            {
                ConsoleShell.WriteLine("错误：发送数据格式不正确，数据未发送");
                return;
            }
            byte[] bytes = StructToBytes(showData);
            // Sends the current sequence number, then increments it; the length is the marshalled
            // size of extShowData_t.
            ExProtocol.SendProto(ExProtocol.CMDID_STUDENT_DATA, sendSeq++, bytes, (UInt16)bytes.Length);
        }
    }
}
