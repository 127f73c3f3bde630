#!/usr/bin/env python3
"""Stand-in for the TWN4 USB NFC reader and for a phone that comes into its field (a device,
not rebuilt here).

Plugs the reader in as Windows' usbser driver would list it, in Mono's registry files under
FOLDER (MONO_REGISTRY_PATH), with FOLDER/COM<n> linked to a pseudo-terminal, and answers the
hex commands that Simple NFC Demo sends, one line ending in CR each. It prints on stdout what
the phone received and when the port is closed. SIGTERM or Ctrl+C unplugs it again.
"""
import argparse, os, pty, select, shutil, signal, struct, sys, time
from xml.sax.saxutils import escape

DEVICE = r"USB\VID_09D8&PID_0420\0001"
TAG = bytes([0x80, 32, 0x08, 0x12, 0x34, 0x56])  # tag type, id bit count, id


class Phone:
    def __init__(self, args):
        self.args = args
        self.push = bytes.fromhex(args.push)
        self.leave()

    def leave(self):
        self.arrival = time.monotonic() + self.args.pause
        self.inbox, self.total, self.pushed = None, 0, 0

    def present(self):
        return time.monotonic() >= self.arrival

    def connected(self):
        return self.present() and not self.args.no_connect

    def answer(self, cmd):
        if cmd[:2] == b"\x05\x02" and len(cmd) == 10:
            return b"\x00"
        if cmd == b"\x18\x00":
            return b"\x00\x01"
        if cmd == b"\x05\x00\x10":
            return b"\x00\x01" + TAG if self.present() else b"\x00\x00"
        if cmd == b"\x18\x01":
            return bytes([0, 2 if self.connected() else 0])
        if cmd[:2] == b"\x18\x02" and len(cmd) == 3:
            count = 0
            if self.connected():
                limit = self.args.fragment
                count = limit if cmd[2] == 0 else min(limit, len(self.push) - self.pushed)
            return b"\x00" + struct.pack("<H", count)
        if cmd[:2] == b"\x18\x03" and len(cmd) == 6:
            self.inbox, self.total = b"", struct.unpack("<i", cmd[2:])[0]
            return b"\x00\x01"
        if cmd[:2] == b"\x18\x04" and len(cmd) >= 4 and len(cmd) == 4 + struct.unpack("<H", cmd[2:4])[0]:
            if self.inbox is None or not self.connected():
                return b"\x00\x00"
            self.inbox += cmd[4:]
            if len(self.inbox) >= self.total:
                print("phone received " + self.inbox.hex(" ").upper(), flush=True)
                self.leave()
            elif self.args.leave_after and len(self.inbox) >= self.args.leave_after:
                self.leave()
            return b"\x00\x01"
        if cmd == b"\x18\x05":
            if self.connected() and self.pushed < len(self.push):
                return b"\x00\x01" + struct.pack("<I", len(self.push) - self.pushed)
            return b"\x00\x00"
        if cmd[:2] == b"\x18\x06" and len(cmd) == 4:
            data = self.push[self.pushed:self.pushed + struct.unpack("<H", cmd[2:])[0]]
            self.pushed += len(data)
            if self.pushed >= len(self.push):
                self.leave()
            return b"\x00\x01" + struct.pack("<H", len(data)) + data
        return b"\x01"


def key_folder(folder, key):
    return os.path.join(folder, "LocalMachine", *key.lower().split("\\"))


def plug(folder, port):
    # Each key folder is moved into place whole: Mono keeps a key that it found without its
    # values.xml, and the program would then never see the reader again.
    keys = {"SYSTEM\\CurrentControlSet\\Enum\\" + DEVICE + r"\Device Parameters": ("PortName", "COM%d" % port),
            r"SYSTEM\CurrentControlSet\Services\usbser\Enum": ("0", DEVICE)}
    for key, (name, value) in keys.items():
        path = key_folder(folder, key)
        for stale in (path, path + ".new"):
            shutil.rmtree(stale, ignore_errors=True)
        os.makedirs(path + ".new")
        with open(os.path.join(path + ".new", "values.xml"), "w") as f:
            f.write('<values>\n<value name="%s"\ntype="string">%s</value>\n</values>\n' % (name, escape(value)))
        os.rename(path + ".new", path)
    return [key_folder(folder, key) for key in reversed(list(keys))]


def main():
    parser = argparse.ArgumentParser(description=__doc__.split("\n\n")[0])
    parser.add_argument("folder", help="the program's working directory and MONO_REGISTRY_PATH")
    parser.add_argument("--port", type=int, default=3, help="COM port number")
    parser.add_argument("--pause", type=float, default=3, help="seconds before the phone comes, and comes back")
    parser.add_argument("--push", default="", help="NDEF record in hex that the phone pushes")
    parser.add_argument("--fragment", type=int, default=16, help="most bytes a fragment may hold")
    parser.add_argument("--leave-after", type=int, default=0, help="the phone leaves after taking this many bytes")
    parser.add_argument("--no-connect", action="store_true", help="the phone is found but never connects")
    args = parser.parse_args()
    stop = []
    for sig in (signal.SIGTERM, signal.SIGINT):
        signal.signal(sig, lambda *_: stop.append(time.monotonic() + 1))
    phone = Phone(args)
    master, slave = pty.openpty()
    link = os.path.join(args.folder, "COM%d" % args.port)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    os.close(slave)
    keys = plug(args.folder, args.port)
    print("TWN4 plugged in on COM%d" % args.port, flush=True)
    opened, line = False, b""
    try:
        # While the port is open, the reader is unplugged between a command and its answer:
        # the program then waits for the reader, not in the registry.
        while not (stop and (not opened or b"\r" in line or time.monotonic() > stop[0])):
            try:
                data = os.read(master, 4096) if select.select([master], [], [], 0.1)[0] else None
            except OSError:
                data = b""
            if data is None:
                continue
            if not data:
                # no side of the port is open
                if opened:
                    print("port closed", flush=True)
                opened = False
                time.sleep(0.05)
                continue
            opened, line = True, line + data
            while b"\r" in line and not stop:
                cmd, line = line.split(b"\r", 1)
                try:
                    reply = phone.answer(bytes.fromhex(cmd.decode().strip()))
                except ValueError:
                    reply = b"\x01"
                os.write(master, reply.hex().upper().encode() + b"\r")
    finally:
        for key in keys:
            shutil.rmtree(key, ignore_errors=True)
        os.remove(link)
        os.close(master)
        print("TWN4 unplugged", flush=True)


if __name__ == "__main__":
    main()
