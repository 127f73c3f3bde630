/*
 * Builds a fixed lookup list of URI prefixes, each paired with the one-byte code that stands for
 * that prefix in an NFC NDEF URI record. TURITypes fills itself in its constructor, and each
 * TSNEPCMD entry carries one prefix and its code.
 */
using System.Collections.Generic;

namespace Simple_NFC_Demo
{
    /// <summary>
    /// Holds one prefix string and the numeric code that replaces it.
    /// </summary>
    class TSNEPCMD
    {
        public string Name;
        public int Token;

        public TSNEPCMD(string Name, int Token)
        {
            this.Name = Name;
            this.Token = Token;
        }

        /// <summary>
        /// Returns only the prefix, so wherever the object is shown as text, the prefix appears.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    class TURITypes:List<TSNEPCMD>
    {
        public TURITypes()
        {
            base.Add(new TSNEPCMD("", 0x00));
            base.Add(new TSNEPCMD("http://www.", 0x01));
            base.Add(new TSNEPCMD("https://www.", 0x02));
            base.Add(new TSNEPCMD("http://", 0x03));
            base.Add(new TSNEPCMD("https://", 0x04));
            base.Add(new TSNEPCMD("tel:", 0x05));
            base.Add(new TSNEPCMD("mailto:", 0x06));
            base.Add(new TSNEPCMD("ftp://anonymous:anonymous@", 0x07));
            base.Add(new TSNEPCMD("ftp://ftp.", 0x08));
            base.Add(new TSNEPCMD("ftps://", 0x09));
            base.Add(new TSNEPCMD("sftp://", 0x0A));
            base.Add(new TSNEPCMD("smb://", 0x0B));
            base.Add(new TSNEPCMD("nfs://", 0x0C));
            base.Add(new TSNEPCMD("ftp://", 0x0D));
            base.Add(new TSNEPCMD("dav://", 0x0E));
            base.Add(new TSNEPCMD("news:", 0xF));
            base.Add(new TSNEPCMD("telnet://", 0x10));
            base.Add(new TSNEPCMD("imap:", 0x11));
            base.Add(new TSNEPCMD("rtsp://", 0x12));
            base.Add(new TSNEPCMD("urn:", 0x13));
            base.Add(new TSNEPCMD("pop:", 0x14));
            base.Add(new TSNEPCMD("sip:", 0x15));
            base.Add(new TSNEPCMD("sips:", 0x16));
            base.Add(new TSNEPCMD("tftp:", 0x17));
            base.Add(new TSNEPCMD("btspp://", 0x18));
            base.Add(new TSNEPCMD("btl2cap://", 0x19));
            base.Add(new TSNEPCMD("btgoep://", 0x1A));
            base.Add(new TSNEPCMD("tcpobex://", 0x1B));
            base.Add(new TSNEPCMD("irdaobex://", 0x1C));
            base.Add(new TSNEPCMD("file://", 0x1D));
            base.Add(new TSNEPCMD("urn:epc:id:", 0x1E));
            base.Add(new TSNEPCMD("urn:epc:tag:", 0x1F));
            base.Add(new TSNEPCMD("urn:epc:pat:", 0x20));
            base.Add(new TSNEPCMD("urn:epc:raw:", 0x21));
            base.Add(new TSNEPCMD("urn:epc:", 0x22));
            // Codes run 0x00 to 0x23, giving 36 entries.
            base.Add(new TSNEPCMD("urn:nfc:", 0x23));
        }
    }
}
