// Stand-in for a Siemens S7 PLC on 127.0.0.1:102, whose area M begins with the arguments.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Snap7;

class PlcStandIn
{
    static readonly byte[] m = new byte[65536];

    static void Main(string[] args)
    {
        for (int i = 0; i < args.Length; i++)
            m[i] = byte.Parse(args[i]);
        var listener = new TcpListener(IPAddress.Loopback, 102);
        listener.Start();
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)).Start();
        }
    }

    static void Serve(TcpClient client)
    {
        try
        {
            for (Stream s = client.GetStream(); ; )
            {
                byte[] f = new byte[4];
                S7Client.Fill(s, f, 0);
                Array.Resize(ref f, f[2] * 256 + f[3]);
                S7Client.Fill(s, f, 4);
                Array.Resize(ref f, Math.Max(f.Length, 31));
                int size = f[23] * 256 + f[24], start = (f[28] << 16 | f[29] << 8 | f[30]) >> 3;
                byte[] answer;
                // Any connection request is accepted by echoing it back as a confirm, whatever
                // rack and slot it names, unlike a real S7 CPU, which refuses a TSAP that does not
                // match its slot.
                if (f[5] == 0xE0)
                {
                    answer = f;
                    answer[5] = 0xD0;
                }
                else if (f[7] == 0x32 && f[8] == 1 && f[17] == 0xF0)
                    answer = Ack(f, 0, 8, 0xF0, 0, 0, 1, 0, 1, 1, 0xE0);
                else if (f[7] == 0x32 && f[8] == 1 && f[17] == 4 && f[18] == 1 && f[27] == 0x83 && start + size <= m.Length)
                {
                    byte[] body = { 4, 1, 0xFF, 4, (byte)(size >> 5), (byte)(size << 3) };
                    Array.Resize(ref body, 6 + size);
                    Array.Copy(m, start, body, 6, size);
                    answer = Ack(f, 0, 2, body);
                }
                else
                    answer = Ack(f, 0x85, 0);
                s.Write(answer, 0, answer[2] * 256 + answer[3]);
            }
        }
        catch (IOException)
        {
            client.Close();
        }
    }

    // S7 acknowledgement with the request's PDU reference, parameters and data.
    static byte[] Ack(byte[] request, byte errorClass, int paramLength, params byte[] body)
    {
        int n = 19 + body.Length, dataLength = body.Length - paramLength;
        byte[] a = { 3, 0, (byte)(n >> 8), (byte)n, 2, 0xF0, 0x80, 0x32, 3, 0, 0, request[11], request[12],
            0, (byte)paramLength, (byte)(dataLength >> 8), (byte)dataLength, errorClass, 0 };
        Array.Resize(ref a, n);
        body.CopyTo(a, 19);
        return a;
    }
}
