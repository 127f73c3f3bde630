/*
 * Runs a window that drives a TWN4 reader over a serial port to send or receive NDEF messages
 * through SNEP commands. The constructor builds a default message into the Message field and
 * starts a worker thread that loops while Run is true. Each pass finds the reader's COM port in
 * the registry, opens and sets up the reader once, and then calls DoNFCCommunication. Every reader
 * command goes through DoTXRX, which writes the request as a line of hex text and parses the hex
 * reply line back into bytes; each helper then checks the leading reply bytes against an expected
 * prefix. The UI thread changes Message, the receive checkbox and Run, and the worker thread reads
 * them.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO.Ports;
using System.Threading;

namespace Simple_NFC_Demo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Encoded message that the worker sends. It is built before the worker starts, and
        /// afterwards it is only replaced by a finished array.
        /// </summary>
        byte[] Message;
        /// <summary>
        /// Created once here. ConnectTWN4 configures and opens it, and threadSearch's catch closes
        /// it so a later pass can reopen it.
        /// </summary>
        SerialPort TWNPort;
        /// <summary>
        /// Loop flag for the worker thread. Form closing clears it so threadSearch can leave its
        /// loop and close the port.
        /// </summary>
        bool Run;
        Dallatix.ListBoxLogger Logger;
        public Form1()
        {
            InitializeComponent();
            cbURIType.Items.Clear();
            TURITypes URITypes = new TURITypes();
            // Fills the combo with what TURITypes enumerates. The casts to TSNEPCMD elsewhere
            // assume every item has that type.
            foreach (TSNEPCMD currentID in URITypes)
                cbURIType.Items.Add(currentID);
            // Setting index 1 throws unless the collection has at least two entries. The starting
            // message below still uses prefix byte 0x01, not this entry's Token.
            cbURIType.SelectedIndex = 1;


            //set Message
            byte NDEFMessageBegin = 0xD1;
            byte[] NDEFType = new byte[] { 0x55 };
            byte[] NDEFPayload = new byte[] { 0x01 };
            // Payload is one prefix byte followed by the UTF-8 text, so a 17-byte text gives an
            // 18-byte payload and a 22-byte message: header byte, type length 1, payload length
            // 18, type byte, then the payload.
            NDEFPayload = AddByteArray(NDEFPayload, System.Text.Encoding.UTF8.GetBytes("rfid-demo.example"));
            // Message is still null here, so the first AddByte2Array creates a one-byte array and
            // each later call returns a longer one.
            Message = AddByte2Array(Message, NDEFMessageBegin);
            Message = AddByte2Array(Message, Convert.ToByte(NDEFType.Length));
            Message = AddByte2Array(Message, Convert.ToByte(NDEFPayload.Length));
            Message = AddByteArray(Message, NDEFType);
            Message = AddByteArray(Message, NDEFPayload);
            txtURIString.Text = "rfid-demo.example";
            txtCurentString.Text = "rfid-demo.example";
            TSNEPCMD SelURIType = (TSNEPCMD)cbURIType.SelectedItem;
            txtCurrentURItype.Text = SelURIType.Name;

            // Log lines go to lbLogger. The worker thread writes through this object too, so it is
            // created before the thread starts.
            Logger = new Dallatix.ListBoxLogger(lbLogger);
            TWNPort = new SerialPort();
            
            Run = true;
            // The thread is started last, once Message, Logger and TWNPort exist. It is not marked
            // as a background thread, so the process keeps running until threadSearch sees Run
            // false and returns.
            Thread searchThread = new Thread(new ThreadStart(threadSearch));
            searchThread.Start();


        }

        private void btnChangeMessage_Click(object sender, EventArgs e)
        {
            // Built in this local, which hides the field, so the builders below start a new array.
            // The worker reads the field, which is set only once the message is whole.
            byte[] Message = null;

            //set Message
            byte NDEFMessageBegin = 0xD1;
            byte[] NDEFType = new byte[] { 0x55 };
            byte[] NDEFPayload = new byte[] { 0x01 };
            TSNEPCMD SelURIType = (TSNEPCMD)cbURIType.SelectedItem;
            // The prefix byte comes from the selected entry's Token, and Convert.ToByte throws for
            // a Token outside 0 to 255.
            NDEFPayload[0] = Convert.ToByte(SelURIType.Token);
            NDEFPayload = AddByteArray(NDEFPayload, System.Text.Encoding.UTF8.GetBytes(txtURIString.Text));
            Message = AddByte2Array(Message, NDEFMessageBegin);
            Message = AddByte2Array(Message, Convert.ToByte(NDEFType.Length));
            // The payload length must fit one byte. With MaxLength 254 plus the prefix byte, ASCII
            // text fits, but text whose UTF-8 form is longer than 254 bytes makes Convert.ToByte
            // throw.
            Message = AddByte2Array(Message, Convert.ToByte(NDEFPayload.Length));
            Message = AddByteArray(Message, NDEFType);
            Message = AddByteArray(Message, NDEFPayload);
            this.Message = Message;
            txtCurentString.Text = txtURIString.Text;
            txtCurrentURItype.Text = SelURIType.Name;
            Logger.WriteLine("Message changed");
        }

        private void cbReceiveMessage_CheckedChanged(object sender, EventArgs e)
        {
            // While receiving is checked, the sending controls are disabled. The worker reads
            // Checked on each new connection to choose a direction.
            cbURIType.Enabled = !cbReceiveMessage.Checked;
            txtURIString.Enabled = !cbReceiveMessage.Checked;
            btnChangeMessage.Enabled = !cbReceiveMessage.Checked;
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only sets the flag. The worker notices it after the current DoNFCCommunication call
            // returns.
            Run = false;
        }

        /// <summary>
        /// Runs one exchange. It returns quietly when no tag is found, or when the connection state
        /// does not reach 2 within half a second. Otherwise it sends or receives until the state
        /// falls to 1 or below.
        /// </summary>
        private void DoNFCCommunication()
        {
            if (!SearchTAG()) return;

            DateTime timeout = DateTime.Now;
            while (SNEP_GetConnectionState() < 2)
            {
                // TimeSpan(0, 0, 0, 0, 500) takes days, hours, minutes, seconds and milliseconds, so
                // this wait is half a second. It polls without sleeping until the state reaches 2 or
                // more.
                if (DateTime.Now - timeout > new TimeSpan(0, 0, 0, 0, 500)) return;
            }

            Logger.WriteLine("Device found and connected");
            // Receiving repeats ReceiveMessage while connected. A null result, when no message is
            // waiting or a read fails, makes PrintData return false, so the loop keeps polling.
            if (cbReceiveMessage.Checked)
            {
                Logger.WriteLine("Receiving message...");
                while (SNEP_GetConnectionState() > 1) PrintData(ReceiveMessage(Logger), 16, Logger);
                
            }
            else
            {
                Logger.Write("Sending Message...");
                // Message is read from the field at this point, so a change made with the button
                // applies from the next connection.
                if (!SendMessage(Message, Logger)) Logger.WriteLine("failed");
                else
                {
                    Logger.WriteLine("complete");
                    Logger.WriteLine("Device still connected");
                    // Stays in this call until the state falls to 1 or below, so the worker does
                    // not search for a tag again while the same device remains.
                    do { } while (SNEP_GetConnectionState() > 1);
                }
            }
            Logger.WriteLine("Device disconnected");
        }

        private void threadSearch()
        {
            // Tracks whether the port is open and the reader is set up. Any exception clears it so
            // the next pass reconnects.
            bool connected = false;
            while (Run)
            {
                try
                {
                    string PortName = GetTWNPortName(0);
                    //Check TWN4 connection
                    if (!connected)
                    {
                        // An exception with an empty message goes to the catch without logging, so
                        // a missing reader is retried on every pass silently.
                        if (PortName == "") throw new ApplicationException("");
                        Thread.Sleep(100);
                        ConnectTWN4(PortName);
                        // Setup runs in a fixed order: open the port, set the tag type, then start
                        // SNEP. Their bool results are ignored, so only an exception, such as a
                        // ReadLine timeout, stops connected from being set.
                        SetTagTypeNFC();
                        SNEP_Init();
                        Logger.WriteLine("TWN4 connected");
                        connected = true;
                    }
                    // An empty port name on a later pass is logged as a disconnect, and the catch
                    // then closes the port.
                    if (PortName == "") throw new ApplicationException("TWN4 disconnected");
                    DoNFCCommunication();
                }
                catch (Exception e)
                {
                    if (e.Message != "") Logger.WriteLine("Error: " + e.Message);
                    // Closing has its own try, so a port that fails to close does not end the
                    // worker thread.
                    try
                    {
                        if (connected) Logger.WriteLine("Disconnecting from TWN4");
                        connected = false;
                        TWNPort.Close();
                    }
                    catch
                    {
                    }
                }
            }
            // Runs once Run is false, closing the port after the last pass.
            try { TWNPort.Close(); }
            catch { }
        }

        private bool SendMessage(byte[] MessageBuffer, Dallatix.ListBoxLogger Logger)
        {
            if (MessageBuffer.Length == 0) return true;               //return if nothing to send
            // The reader first gets the total length, as the four BitConverter bytes of the int,
            // and the fragments follow.
            if (!SNEP_BeginMessage(MessageBuffer.Length)) return false;//Tell TWN4 to receive a message
            // Each fragment is the smaller of the reader's current limit and the bytes still
            // unsent. For example, 22 bytes with a limit of 16 go out as 16 and then 6.
            int RemainingLen = MessageBuffer.Length;
            int MessageIndex = 0;
            while (MessageIndex < MessageBuffer.Length)
            {
                if (SNEP_GetConnectionState() < 2) { Logger.WriteLine("failed"); return false; }   //return if device disconnected
                int MaxFragmentSize;
                if (!GetFragmentByteCount(0, out MaxFragmentSize)) {
                    Logger.WriteLine("failed");
                    return false;
                }
                // A limit of 0 sends nothing and loops back to ask again without sleeping,
                // checking the connection state each time.
                if (MaxFragmentSize == 0) continue;
                int FragmentLen = MaxFragmentSize;
                if (FragmentLen > RemainingLen) FragmentLen = RemainingLen;
                Logger.Write("TX " + FragmentLen.ToString() + " Bytes: ");
                // A rejected fragment returns false here without logging "failed".
                if (!SNEP_SendMessageFrag(GetSegmentFromByteArray(MessageBuffer, MessageIndex, FragmentLen))) return false;
                MessageIndex += FragmentLen;
                RemainingLen -= FragmentLen;
                Logger.WriteLine("OK, " + RemainingLen + " Bytes remaining");
            }
            return true;
        }
        /// <summary>
        /// Returns null when TestMessage reports no message, on disconnect, or on a failed fragment
        /// read. Otherwise it joins the fragments in the order they arrive.
        /// </summary>
        private byte[] ReceiveMessage(Dallatix.ListBoxLogger Logger)
        {
            int ReceiveLen;
            byte[] FragmentPayload = null;
            byte[] ReceivedMessage = null;

            if (!TestMessage(out ReceiveLen)) return null;
            Logger.NewLine();
            do
            {
                int MaxFragmentLen=0;
                do{
                    if (SNEP_GetConnectionState() < 2) { Logger.WriteLine("Receiving message failed"); return null; }   //return if device disconnected
                    if (!GetFragmentByteCount(1, out MaxFragmentLen)) { Logger.WriteLine("Receiving message failed"); return null; }
                } while (MaxFragmentLen == 0);
                int FragmentLen = MaxFragmentLen;
                Logger.Write("TX " + FragmentLen.ToString() + " Bytes: ");
                if (!ReceiveMessageFragment(Convert.ToUInt16(FragmentLen), out FragmentPayload)) { Logger.WriteLine("Receiving message failed"); return null; }
                ReceivedMessage = AddByteArray(ReceivedMessage, FragmentPayload);
                // ReceiveLen drops by the requested size, not by the bytes actually returned, and
                // the loop stops once it reaches 0 or below.
                ReceiveLen-= FragmentLen;
                Logger.WriteLine("OK, " + ReceiveLen + " Bytes remaining");

            } while (ReceiveLen > 0);

            return ReceivedMessage;

        }

        /// <summary>
        /// Prints a hex dump. Each row shows the offset as 8 hex digits, WindowSize bytes in hex,
        /// and then their characters between bars. A row is closed only when the next one starts,
        /// so the last row is finished after the loop. For example, 20 bytes with a window of 16
        /// give a full row at 00000000 and a row at 00000010 holding 4 bytes.
        /// </summary>
        private bool PrintData(byte[] Data, int WindowSize, Dallatix.ListBoxLogger Writer)
        {
            int i = 0;
            if (Data == null) return false;

            Writer.Write("[" + i.ToString("x8") + "]  ");
            for (; i < Data.Length; i++)
            {
                if ((i % WindowSize) == 0)
                {
                    if (i / WindowSize > 0)
                    {
                        Writer.WriteLine("  |" + GetMyASCIIString(Data, i - WindowSize, WindowSize) + "|");
                        Writer.Write("[" + i.ToString("x8") + "]  ");
                    }
                }
                Writer.Write(" " + Data[i].ToString("X2"));
            }
            // When the length is an exact multiple of the window, the last full row is still open,
            // so it is closed here.
            if ((i % WindowSize) == 0)
            {
                Writer.WriteLine("  |" + GetMyASCIIString(Data, i - WindowSize, WindowSize) + "|");
            }
            else
            {
                // Pads the missing hex columns with three spaces each so the bar lines up. With 4
                // bytes left in a 16 window, that is 12 gaps.
                for (int x = 0; x < (WindowSize - (i % WindowSize)); x++)
                {
                    Writer.Write("   ");
                }
                Writer.Write("  |" + GetMyASCIIString(Data, i - (i % WindowSize), (i % WindowSize)));
                // Pads the character column the same way, with one space per missing byte.
                for (int x = 0; x < (WindowSize - (i % WindowSize)); x++)
                {
                    Writer.Write(" ");
                }
                Writer.WriteLine("|");
            }
            return true;
        }
        /// <summary>
        /// Only bytes 33 to 126 are shown as characters, and all others become "•". Returns null
        /// when the range runs past the array or when count is 0.
        /// </summary>
        private string GetMyASCIIString(byte[] Data, int index, int count)
        {
            if (index + count > Data.Length) return null;
            string ret = null;
            for (int i = 0; i < count; i++)
            {
                if (Data[index + i] > 32 && Data[index + i] < 127)
                {
                    // Each byte is decoded alone, which for 33 to 126 gives exactly one character.
                    ret += System.Text.Encoding.UTF8.GetString(Data, index + i, 1);
                }
                else
                {
                    ret += "•";
                }
            }
            return ret;
        }

        private bool SetTagTypeNFC()
        {
            byte[] Req = new byte[] { 0x05, 0x02, 0x00, 0x00, 0x00, 0x00, 0x80, 0x00, 0x00, 0x00 };
            byte[] ExpectedResponse = new byte[] { 0x00 };
            byte[] Response = DoTXRX(Req);
            // Success needs only the first reply byte to match. CompareArraysSegments returns
            // false instead of throwing when the reply is too short.
            if (!CompareArraysSegments(ExpectedResponse, 0, Response, 0, 1)) return false;
            return true;

        }
        private bool SearchTAG()
        {
            byte[] Req = new byte[] { 0x05, 0x00, 0x10 };
            byte[] ExpectedResponse = new byte[] { 0x00, 0x01 };
            byte[] Response = DoTXRX(Req);
            // Any reply other than the two-byte prefix, including a different second byte, returns
            // false, and DoNFCCommunication then ends quietly.
            if (!CompareArraysSegments(ExpectedResponse, 0, Response, 0, 2)) return false;
            return true;
        }
        private bool SNEP_BeginMessage(int MSGlen)
        {
            byte[] Req = new byte[] { 0x18, 0x03, };
            byte[] ExpectedResponse = new byte[] { 0x00, 0x01 };
            // Appends the four BitConverter bytes of the int, so the request is 6 bytes long.
            Req = AddByteArray(Req, BitConverter.GetBytes(MSGlen));
            byte[] Response = DoTXRX(Req);
            if (!CompareArraysSegments(ExpectedResponse, 0, Response, 0, 2)) return false;
            return true;
        }
        private byte SNEP_GetConnectionState()
        {
            byte[] Req = new byte[] { 0x18, 0x01, };
            byte[] ExpectedResponse = new byte[] { 0x00,};
            byte[] Response = DoTXRX(Req);
            if (!CompareArraysSegments(ExpectedResponse, 0, Response, 0, 1)) return 0;
            // Returns the second reply byte, or 0 when the first byte differs. Callers treat 2 or
            // more as connected and 1 or less as gone.
            return Response[1];

        }

        private bool GetFragmentByteCount(byte Direction, out int MaxFragmentSize)
        {
            MaxFragmentSize = 0;
            byte[] Req = new byte[] { 0x18, 0x02, };
            byte[] ExpectedResponse = new byte[] { 0x00 };
            // Direction goes out as one extra byte. SendMessage passes 0 and ReceiveMessage passes
            // 1.
            Req = AddByte2Array(Req, Direction);
            byte[] Response = DoTXRX(Req);
            if (!CompareArraysSegments(ExpectedResponse, 0, Response, 0, 1)) return false;
            // The size is read with BitConverter.ToUInt16 from reply bytes 1 and 2.
            MaxFragmentSize = BitConverter.ToUInt16(GetSegmentFromByteArray(Response, 1, 2), 0);
            return true;
        }
        private bool SNEP_Init()
        {
            byte[] Req = new byte[] { 0x18, 0x00 };
            byte[] ExpectedResponse = new byte[] { 0x00, 0x01 };
            byte[] Response = DoTXRX(Req);
            if (!CompareArraysSegments(ExpectedResponse, 0, Response, 0, 2)) return false;
            return true;
        }
        private bool ReceiveMessageFragment(UInt16 FragmentLen, out byte[] ReceivedMessage)
        {
            ReceivedMessage = null;
            byte[] Req = new byte[] { 0x18, 0x06 };
            byte[] ExpectedResponse = new byte[] { 0x00, 0x01 };
            // Requests the fragment length as the two BitConverter bytes of the ushort.
            Req = AddByteArray(Req, BitConverter.GetBytes(FragmentLen));
            byte[] Response = DoTXRX(Req);
            if (!CompareArraysSegments(ExpectedResponse, 0, Response, 0, 2)) return false;
            // The fragment data is everything from reply byte 4 onward.
            ReceivedMessage = GetSegmentFromByteArray(Response, 4, Response.Length- 4);
            return true;

        }

        private bool SNEP_SendMessageFrag(byte[] Message)
        {
            byte[] Req = new byte[] { 0x18, 0x04 };
            byte[] ExpectedResponse = new byte[] { 0x00, 0x01 };
            // Request layout: two command bytes, then a two-byte length, then the data.
            // Convert.ToUInt16 throws for fragments over 65535 bytes.
            Req = AddByteArray(Req, BitConverter.GetBytes(Convert.ToUInt16(Message.Length)));
            Req = AddByteArray(Req, Message);
            byte[] Response = DoTXRX(Req);
            if (!CompareArraysSegments(ExpectedResponse, 0, Response, 0, 2)) return false;
            return true;
        }

        private bool TestMessage(out int MessageLength)
        {
            MessageLength = 0;
            byte[] Req = new byte[] { 0x18, 0x05, };
            byte[] ExpectedResponse = new byte[] { 0x00, 0x01 };
            byte[] Response = DoTXRX(Req);
            if (!CompareArraysSegments(ExpectedResponse, 0, Response, 0, 2)) return false;
            // Bytes 2 to 5 are copied, but ToUInt16 reads only the first two of them, so the
            // length comes from reply bytes 2 and 3.
            MessageLength = BitConverter.ToUInt16(GetSegmentFromByteArray(Response, 2, 4), 0);
            return true;
        }
        private byte[] GetByteArrayfromPRS(string PRSString)
        {
            if (PRSString.Length < 1) return null;
            // Reads pairs of hex digits, and an odd trailing digit is dropped. An empty string
            // gives null.
            byte[] txb = new byte[PRSString.Length / 2];
            for (int i = 0; i < txb.Length; i++)
            {
                txb[i] = byte.Parse(PRSString.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
            }
            return txb;
        }
        private string GetPRSfromByteArray(byte[] PRSStream)
        {
            if (PRSStream.Length < 1) return null;
            string ret = null;
            for (int i = 0; i < PRSStream.Length; i++)
            {
                // Each byte becomes two uppercase hex digits, so the bytes 0x18 and 0x01 become
                // "1801". An empty array gives null.
                ret += PRSStream[i].ToString("X2");
            }
            return ret;
        }

        private void ConnectTWN4(String PortName)
        {
            TWNPort.PortName = PortName;
            TWNPort.BaudRate = 115200;
            TWNPort.DataBits = 8;
            TWNPort.StopBits = StopBits.One;
            TWNPort.Parity = Parity.None;
            // Both timeouts are two seconds. A reply that comes too late throws TimeoutException,
            // which lands in threadSearch's catch.
            TWNPort.ReadTimeout = 2000;
            TWNPort.WriteTimeout = 2000;
            // With a carriage return as NewLine, WriteLine ends each hex command with it and
            // ReadLine returns the reply up to the next one.
            TWNPort.NewLine = "\r";
            TWNPort.Open();
        }
        private byte[] DoTXRX(byte[] CMD)
        {
            // Old input is dropped before writing, so the line read back answers this command.
            TWNPort.DiscardInBuffer();
            TWNPort.WriteLine(GetPRSfromByteArray(CMD));
            return GetByteArrayfromPRS(TWNPort.ReadLine());

        }

        /// <summary>
        /// Returns "" when the key or value is missing or empty, or when the value is not of string
        /// kind.
        /// </summary>
        private string RegHKLMQuerySZ(string SubKey, string ValueName)
        {
            string ret;
            RegistryKey RKey = Registry.LocalMachine.OpenSubKey(SubKey);
            if (RKey == null) return "";
            if (RKey.GetValue(ValueName) != null)
            {
                ret = RKey.GetValue(ValueName).ToString();
            }
            else ret = "";
            if (ret == "") { RKey.Close(); return ""; }
            if (RKey.GetValueKind(ValueName) != RegistryValueKind.String) ret = "";
            RKey.Close();
            return ret;
        }

        /// <summary>
        /// Walks the numbered values 0, 1, 2 and so on under the driver's Enum key. It returns the
        /// first value whose start, upper-cased, equals DevicePath, and "" once an index has no
        /// value.
        /// </summary>
        private String FindUSBDevice(String Driver, string DevicePath)
        {
            int Index = 0;
            String EnumKey, EnumValue, DevicePathFromReg;
            do
            {
                EnumKey = @"SYSTEM\CurrentControlSet\Services\" + Driver + @"\Enum";
                EnumValue = RegHKLMQuerySZ(EnumKey, Index.ToString());
                Index++;
                if (EnumValue == "") return "";
                DevicePathFromReg = EnumValue.Substring(0, DevicePath.Length).ToUpper();
            }
            while (DevicePathFromReg != DevicePath);

            return EnumValue;

        }

        private int GetCOMPortNr(String Device)
        {
            String PortNameKey = @"SYSTEM\CurrentControlSet\Enum\" + Device + @"\Device Parameters";
            string PortName = RegHKLMQuerySZ(PortNameKey, "PortName");
            if (PortName == "") return 0;
            if (PortName.Length < 4) return 0;
            // Takes the text after the first three characters, so "COM7" yields 7. Numbers outside
            // 1 to 256 give 0.
            int PortNr = Convert.ToUInt16(PortName.Substring(3));
            if (PortNr < 1 || PortNr > 256) return 0;
            return PortNr;
        }

        private String GetCOMPortString(int PortNr)
        {
            if (PortNr < 1 || PortNr > 256) return "";
            return "COM" + PortNr.ToString();

        }

        private String GetTWNPortName(int PortNr)
        {
            string PortName;

            // PortNr 0 looks the device up by its fixed hardware path, and any other value just
            // formats that number. threadSearch passes 0.
            if (PortNr == 0)
            {

                String Device = FindUSBDevice("usbser", @"USB\VID_09D8&PID_0420\");

                if (Device == "") return "";

                PortName = GetCOMPortString(GetCOMPortNr(Device));

                if (PortName == "") return "";
            }
            else
            {
                PortName = GetCOMPortString(PortNr);
                if (PortName == "") return "";
            }
            return PortName;
        }

        private byte[] AddByteArray(byte[] Source, byte[] Add)
        {
            // With a null Source, Add itself is returned rather than a copy, which lets callers
            // start building from null.
            if (Source == null)
            {
                return Add;
            }
            byte[] ret = new byte[Source.Length + Add.Length];
            for (int i = 0; i < Source.Length; i++) ret[i] = Source[i];
            for (int i = Source.Length; i < ret.Length; i++) ret[i] = Add[i - Source.Length];
            return ret;
        }

        private byte[] AddByte2Array(byte[] Source, byte Add)
        {
            if (Source == null)
            {
                return new byte[] { Add };
            }
            byte[] ret = new byte[Source.Length + 1];
            for (int i = 0; i < Source.Length; i++) ret[i] = Source[i];
            ret[Source.Length] = Add;
            return ret;
        }

        private byte[] GetSegmentFromByteArray(byte[] Source, int index, int count)
        {
            // There are no bounds checks, so a range past the end of Source throws
            // IndexOutOfRangeException.
            byte[] ret = new byte[count];
            for (int i = index; i < index + count; i++) ret[i - index] = Source[i];
            return ret;
        }

        private bool CompareArraysSegments(byte[] Array1, int index1, byte[] Array2, int index2, int count)
        {
            // Ranges are checked first, so a short reply compares as false instead of throwing.
            if (index1 + count > Array1.Length || index2 + count > Array2.Length) return false;
            for (int i = 0; i < count; i++)
            {
                if (Array1[i + index1] != Array2[i + index2]) return false;
            }
            return true;
        }
    }
    
}
