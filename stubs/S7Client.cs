// Stand-in for Snap7's S7Client, only the members the site calls: S7 jobs over ISO-on-TCP, port 102.
using System;
using System.IO;
using System.Net.Sockets;

namespace Snap7
{
    public class S7Client
    {
        static readonly string[] texts = { "OK", "TCP connection failed", "ISO connection refused", "Setup refused",
            "Not connected", "Read refused" };
        TcpClient tcp;

        public int ConnectTo(string address, int rack, int slot)
        {
            Fail(0);
            try
            {
                tcp = new TcpClient(address, 102);
            }
            catch (SocketException)
            {
                return 1;
            }
            // Connection request, remote TSAP: 0x01 (PG), rack and slot.
            byte[] cc = Exchange(3, 0, 0, 22, 17, 0xE0, 0, 0, 0, 1, 0, 0xC0, 1, 10, 0xC1, 2, 1, 0, 0xC2, 2, 1, rack * 32 + slot);
            if (cc == null || cc.Length < 6 || cc[5] != 0xD0)
                return Fail(2);
            byte[] ack = Exchange(3, 0, 0, 25, 2, 0xF0, 0x80, 0x32, 1, 0, 0, 0, 0, 0, 8, 0, 0, 0xF0, 0, 0, 1, 0, 1, 1, 0xE0);
            if (ack == null || ack.Length < 19 || ack[8] != 3 || ack[17] + ack[18] != 0)
                return Fail(3);
            return 0;
        }

        public int MBRead(int start, int size, byte[] buffer)
        {
            // Error codes here are indexes 0 to 5 into texts. The whole size is sent as one job,
            // unlike Snap7, which splits a read longer than the negotiated PDU into several jobs.
            if (tcp == null)
                return 4;
            // Read variable: size bytes of area M (0x83) from bit address start * 8.
            byte[] res = Exchange(3, 0, 0, 31, 2, 0xF0, 0x80, 0x32, 1, 0, 0, 0, 1, 0, 14, 0, 0,
                4, 1, 0x12, 10, 0x10, 2, size >> 8, size, 0, 0, 0x83, start >> 13, start >> 5, start * 8);
            if (res == null)
                return Fail(4);
            if (res.Length < 25 + size || res[21] != 0xFF)
                return 5;
            Array.Copy(res, 25, buffer, 0, size);
            return 0;
        }

        public string ErrorText(int code)
        {
            return code >= 0 && code < texts.Length ? texts[code] : "Unknown error";
        }

        int Fail(int code)
        {
            tcp?.Close();
            tcp = null;
            return code;
        }

        byte[] Exchange(params int[] request)
        {
            try
            {
                Stream s = tcp.GetStream();
                s.Write(Array.ConvertAll(request, v => (byte)v), 0, request.Length);
                byte[] frame = new byte[4];
                Fill(s, frame, 0);
                Array.Resize(ref frame, frame[2] * 256 + frame[3]);
                Fill(s, frame, 4);
                return frame;
            }
            catch (IOException)
            {
                return null;
            }
        }

        internal static void Fill(Stream s, byte[] buffer, int at)
        {
            for (int n; at < buffer.Length; at += n)
                if ((n = s.Read(buffer, at, buffer.Length - at)) == 0)
                    throw new IOException();
        }
    }
}
