/*
 * Runs Form1 against the reader script that Reader starts, covering connecting and reconnecting,
 * sending in fragments, a failed send, receiving a hex dump and closing the port. Each Reader
 * waits until the script prints that it is plugged in, and disposing it kills the process.
 * Window.WaitFor pumps the form's messages while it polls, so log lines queued from other threads
 * are added during the wait.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Simple_NFC_Demo.Tests
{
    public class ReaderTests
    {
        [Fact]
        public void ReaderConnectsAndReconnectsAfterUnplug()
        {
            Window.Run(form =>
            {
                // Leaving the using block kills the script, which the form must log as a
                // disconnect before the second reader brings a second "TWN4 connected".
                using (new Reader("--pause 1000"))
                    Assert.True(Window.WaitFor(() => Window.Log(form).Contains("TWN4 connected")));
                Assert.True(Window.WaitFor(() => Window.Log(form).Contains("Disconnecting from TWN4")));
                using (new Reader("--pause 1000"))
                    Assert.True(Window.WaitFor(() => Window.Log(form).Count(Line => Line == "TWN4 connected") == 2));
            });
        }

        [Fact]
        public void SendsChangedMessageInFragments()
        {
            Window.Run(form =>
            {
                Window.ChangeMessage(form, 4, "example.org/nfc");
                using (Reader reader = new Reader("--pause 1"))
                {
                    Assert.True(Window.WaitFor(() => Window.Log(form).Contains("Device disconnected")));
                    // The phone gets 20 bytes, and the log shows them sent as 16 then 4, each
                    // fragment reporting what remains.
                    Assert.Equal("phone received D1 01 10 55 04 65 78 61 6D 70 6C 65 2E 6F 72 67 2F 6E 66 63", reader.Printed("phone received"));
                    string[] log = Window.Log(form);
                    Assert.Contains("Sending Message...TX 16 Bytes: OK, 4 Bytes remaining", log);
                    Assert.Contains("TX 4 Bytes: OK, 0 Bytes remaining", log);
                    Assert.Contains("complete", log);
                }
            });
        }

        [Fact]
        public void SendFailsWhenPhoneLeaves()
        {
            Window.Run(form =>
            {
                using (new Reader("--pause 1 --leave-after 16"))
                {
                    Assert.True(Window.WaitFor(() => Window.Log(form).Contains("Device disconnected")));
                    string[] log = Window.Log(form);
                    // The send must end in "failed" as the line just before the disconnect.
                    Assert.Equal("failed", log[Array.IndexOf(log, "Device disconnected") - 1]);
                }
            });
        }

        [Fact]
        public void ReceivesPushedMessageAsHexDump()
        {
            Window.Run(form =>
            {
                Window.Find<CheckBox>(form, "cbReceiveMessage").Checked = true;
                string record = "D101105504" + BitConverter.ToString(Encoding.ASCII.GetBytes("hello-world!nfc")).Replace("-", "");
                using (new Reader("--pause 1 --push " + record))
                {
                    Assert.True(Window.WaitFor(() => Window.Log(form).Contains("Device disconnected")));
                    string[] log = Window.Log(form);
                    Assert.Contains("[00000000]   D1 01 10 55 04 68 65 6C 6C 6F 2D 77 6F 72 6C 64  |•••U•hello-world|", log);
                    // Rows hold 16 bytes, at offsets 0 and 0x10. The 20-byte record leaves 4 bytes
                    // for the second row, so its 12 missing bytes pad the hex column with 36
                    // spaces and the text column with 12.
                    Assert.Contains("[00000010]   21 6E 66 63" + new string(' ', 36) + "  |!nfc" + new string(' ', 12) + "|", log);
                }
            });
        }

        [Fact]
        public void ClosingWindowClosesPort()
        {
            CloseAndWaitForPort("--pause 1000", 120);
        }

        [Fact]
        public void ClosingWindowWhileTagNeverConnectsClosesPortInSeconds()
        {
            CloseAndWaitForPort("--pause 0 --no-connect", 30);
        }

        static void CloseAndWaitForPort(string Arguments, int Seconds)
        {
            // The reader is plugged in before the form opens. Run closes the form on return, and
            // the script must then print "port closed" within Seconds, before Dispose kills it.
            using (Reader reader = new Reader(Arguments))
            {
                Window.Run(form => Assert.True(Window.WaitFor(() => Window.Log(form).Contains("TWN4 connected"))));
                Assert.True(Window.WaitFor(() => reader.Printed("port closed") != null, Seconds));
            }
        }
    }
}
