/*
 * Runs a small WebSocket server on the loopback address. Start opens the listener, and a
 * background thread accepts connections, giving each one its own background thread. Each
 * connection first answers the HTTP upgrade handshake, then reads frames in a loop. It gathers
 * data fragments until a final frame and passes their UTF-8 text, with the socket, to
 * HandlerHelper.Dispatch. Close frames are answered and end the connection, pings get pongs, and
 * any read error is logged and closes the socket.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using QuameVex;

namespace PrintClient.Websocket
{
    /// <summary>
    /// WebSocket server on this machine for the page: each text message a client sends is handed to
    /// HandlerHelper.
    /// </summary>
    public class WebSocket
    {
        /// <summary>
        /// Fixed value that the handshake appends to the client's key before hashing; the client
        /// checks the resulting accept header.
        /// </summary>
        private const string AcceptGuid = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";

        private static readonly WebSocket instance = new WebSocket();
        private TcpListener listener;

        public static WebSocket Instance
        {
            get { return instance; }
        }

        public void Start(int port)
        {
            // Only the first call has effect; later calls return at once, even with another port,
            // because listener is never cleared.
            if (listener != null)
                return;
            // Bound to loopback, so only programs on this machine can connect.
            listener = new TcpListener(IPAddress.Loopback, port);
            // A restarted program can listen again while the last connections are still closing.
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            new Thread(AcceptClients) { IsBackground = true }.Start();
        }

        private void AcceptClients()
        {
            while (true)
            {
                Socket client = listener.AcceptSocket();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(Socket client)
        {
            try
            {
                // The stream owns the socket, so leaving this block, by return or exception, also
                // closes the client connection.
                using (var stream = new NetworkStream(client, true))
                {
                    if (!Handshake(stream))
                        return;
                    // Holds the fragments of one message across frames; it is emptied after each
                    // dispatch.
                    var message = new MemoryStream();
                    while (true)
                    {
                        bool fin;
                        int opcode;
                        byte[] payload = ReadFrame(stream, out fin, out opcode);
                        // Close: send back an empty close frame, then return so the using block
                        // closes the socket.
                        if (opcode == 8)
                        {
                            WriteFrame(stream, 8, new byte[0]);
                            return;
                        }
                        // Ping: answer with a pong (opcode 10) carrying the same payload.
                        if (opcode == 9)
                        {
                            WriteFrame(stream, 10, payload);
                            continue;
                        }
                        if (opcode == 10)
                            continue;
                        // All other opcodes, whether continuation, text or binary, are appended
                        // alike; binary data is also decoded as UTF-8 below.
                        message.Write(payload, 0, payload.Length);
                        if (fin)
                        {
                            // Runs on this connection's thread, so the next frame is not read
                            // until the handler returns.
                            HandlerHelper.Dispatch(client, Encoding.UTF8.GetString(message.ToArray()));
                            message.SetLength(0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The client went away.
                LogInfoManager.Log(string.Format("[{0}]:{1}", MethodBase.GetCurrentMethod().Name, ex.Message));
            }
        }

        /// <summary>
        /// Reads one byte at a time up to the blank line, so no byte of the first frame is consumed
        /// here. A false result, on end of stream or a missing key, makes Serve close the socket.
        /// </summary>
        private static bool Handshake(NetworkStream stream)
        {
            var request = new StringBuilder();
            while (!request.ToString().EndsWith("\r\n\r\n"))
            {
                int b = stream.ReadByte();
                if (b < 0)
                    return false;
                request.Append((char)b);
            }
            Match key = Regex.Match(request.ToString(), @"Sec-WebSocket-Key:\s*(\S+)", RegexOptions.IgnoreCase);
            if (!key.Success)
                return false;
            // SHA-1 gives 20 bytes, so the accept value is always 28 Base64 characters.
            string accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key.Groups[1].Value + AcceptGuid)));
            byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
            stream.Write(response, 0, response.Length);
            return true;
        }

        /// <summary>
        /// Loops because Read may return fewer bytes than asked. A closed connection throws
        /// EndOfStreamException, which Serve logs.
        /// </summary>
        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }

        private static byte[] ReadFrame(Stream stream, out bool fin, out int opcode)
        {
            byte[] head = ReadExactly(stream, 2);
            // The first byte holds FIN in its top bit and the opcode in its low four bits. The
            // second byte holds the mask flag and a 7-bit length.
            fin = (head[0] & 0x80) != 0;
            opcode = head[0] & 0x0F;
            bool masked = (head[1] & 0x80) != 0;
            long length = head[1] & 0x7F;
            // 126 means a 16-bit big-endian length follows; for example, bytes 0x01 0x00 give 256.
            if (length == 126)
            {
                byte[] ext = ReadExactly(stream, 2);
                length = (ext[0] << 8) | ext[1];
            }
            else if (length == 127)
            {
                // 127 means an 8-byte big-endian length, shifted in one byte at a time.
                byte[] ext = ReadExactly(stream, 8);
                length = 0;
                for (int i = 0; i < 8; i++)
                    length = (length << 8) | ext[i];
            }
            byte[] mask = masked ? ReadExactly(stream, 4) : null;
            byte[] payload = ReadExactly(stream, (int)length);
            // Client frames are masked: each byte is XORed with the key byte at its index mod 4,
            // so byte 5 uses mask[1].
            for (int i = 0; masked && i < payload.Length; i++)
                payload[i] ^= mask[i % 4];
            return payload;
        }

        /// <summary>A close or pong frame; control frames carry at most 125 bytes.</summary>
        private static void WriteFrame(Stream stream, int opcode, byte[] payload)
        {
            byte[] frame = new byte[payload.Length + 2];
            frame[0] = (byte)(0x80 | opcode);
            // Server frames are unmasked, so this byte is just the 7-bit length, which the
            // 125-byte limit keeps valid.
            frame[1] = (byte)payload.Length;
            payload.CopyTo(frame, 2);
            stream.Write(frame, 0, frame.Length);
        }
    }
}
