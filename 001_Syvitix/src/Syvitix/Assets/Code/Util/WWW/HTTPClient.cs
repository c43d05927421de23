/*
 * Raw-socket helpers for derived HTTP clients: they open a TCP connection, read a response head
 * line by line, and parse the status code from it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Syvitix.Assets.Code.Util.WWW
{
    public abstract class HTTPClient
    {

        protected static HttpStatusCode GetHttpStatusCodeFromRespone(string response)
        {
            // The lookbehind takes the digits after the version: "HTTP/1.1 404 Not Found" gives
            // 404, which is cast to HttpStatusCode.NotFound. With no match, uint.Parse throws.
            var matcher = new Regex(@"(?<=HTTP(S{0,1})\/\d.\d\s)\d+", RegexOptions.IgnoreCase);
            uint errorCode = uint.Parse(matcher.Match(response).Value);
            return (HttpStatusCode) errorCode;
        }

        protected static string GetResponseFromNetworkStream(NetworkStream networkStream)
        {
            var streamReader = new BinaryReader(networkStream, Encoding.Default);
            string response = string.Empty;
            string line;
            do
            {
                line = string.Empty;
                char chr = '\0';
                // Reads up to the carriage return, then drops the next character as the line feed.
                // The empty line that ends the headers stops the loop, so no body is read.
                while ((chr = streamReader.ReadChar()) != '\r')
                {
                    line += chr;
                }

                chr = streamReader.ReadChar();

                response = response + line + "\r\n";
            } while (line.Length > 0);

            return response;
        }

        protected static Socket OpenClientSocket(string host, int port)
        {
            Socket socket = null;
            try
            {
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);
                // A negative port means 80; failures are logged and return null instead of
                // throwing.
                socket.Connect(host, port < 0 ? 80 : port);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError("OpenClientSocket error -> " + ex.Message);
                socket?.Close();
                socket = null;
            }

            return socket;
        }
    }
}
