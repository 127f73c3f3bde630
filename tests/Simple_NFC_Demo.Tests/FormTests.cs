/*
 * Checks Form1's controls with no reader attached: the URI prefix list and default message at
 * start, changing the message, and the receive checkbox locking the message controls. Each test
 * opens a new form through Window.Run, which closes it afterwards, and reaches controls by name
 * with Window.Find.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Simple_NFC_Demo.Tests
{
    public class FormTests
    {
        [Fact]
        public void StartShowsPrefixesAndDefaultMessage()
        {
            Window.Run(form =>
            {
                ComboBox prefixes = Window.Find<ComboBox>(form, "cbURIType");
                Assert.Equal(36, prefixes.Items.Count);
                Assert.Equal("http://www.", prefixes.SelectedItem.ToString());
                Assert.Equal("ftp://anonymous:anonymous@", prefixes.Items[7].ToString());
                Assert.Equal("ftp://ftp.", prefixes.Items[8].ToString());
                Assert.Equal("http://www.", Window.Find<TextBox>(form, "txtCurrentURItype").Text);
                Assert.Equal("rfid-demo.example", Window.Find<TextBox>(form, "txtCurentString").Text);
                Assert.NotNull(Window.Find<PictureBox>(form, "pictureBox1").Image);
            });
        }

        [Fact]
        public void ChangeMessageSetsCurrentMessage()
        {
            Window.Run(form =>
            {
                Window.ChangeMessage(form, 4, "example.org/nfc");
                Assert.Equal("https://", Window.Find<TextBox>(form, "txtCurrentURItype").Text);
                Assert.Equal("example.org/nfc", Window.Find<TextBox>(form, "txtCurentString").Text);
                Assert.Equal("Message changed", Window.Log(form).Last());
            });
        }

        [Fact]
        public void ReceiveMessageLocksMessageControls()
        {
            Window.Run(form =>
            {
                CheckBox receive = Window.Find<CheckBox>(form, "cbReceiveMessage");
                Control[] controls = { Window.Find<ComboBox>(form, "cbURIType"), Window.Find<TextBox>(form, "txtURIString"), Window.Find<Button>(form, "btnChangeMessage") };
                // The controls follow the box both ways: checking disables all three, and
                // unchecking enables them again.
                receive.Checked = true;
                Assert.All(controls, control => Assert.False(control.Enabled));
                receive.Checked = false;
                Assert.All(controls, control => Assert.True(control.Enabled));
            });
        }
    }
}
