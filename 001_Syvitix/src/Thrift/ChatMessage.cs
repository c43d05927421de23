/*
 * Reads and writes a two-string Thrift struct by hand, waiting synchronously on each async
 * protocol call. ServerConnection uses Read on its reading thread and Write inside its locked
 * Send.
 */
using Thrift.Protocol;
using Thrift.Protocol.Entities;
using Thrift.Protocol.Utilities;

namespace thrift
{
    /// <summary>
    /// A chat line on the chat server's wire: Thrift struct { 1: string Name, 2: string Message }.
    /// </summary>
    public class ChatMessage : TBase
    {
        public string Name { get; set; }
        public string Message { get; set; }

        public void Read(TProtocol tProtocol)
        {
            tProtocol.ReadStructBeginAsync().GetAwaiter().GetResult();
            while (true)
            {
                var field = tProtocol.ReadFieldBeginAsync().GetAwaiter().GetResult();
                if (field.Type == TType.Stop)
                {
                    break;
                }
                // Only string fields 1 and 2 are kept. Any other field, or those ids with another
                // type, is skipped, so extra fields from the server don't break reading. Fields
                // that never arrive stay null.
                if (field.Type == TType.String && (field.ID == 1 || field.ID == 2))
                {
                    var value = tProtocol.ReadStringAsync().GetAwaiter().GetResult();
                    if (field.ID == 1)
                    {
                        Name = value;
                    }
                    else
                    {
                        Message = value;
                    }
                }
                else
                {
                    TProtocolUtil.SkipAsync(tProtocol, field.Type, default).GetAwaiter().GetResult();
                }
                // Each field read, whether kept or skipped, is closed before the next is looked
                // for; the loop ends at the Stop marker.
                tProtocol.ReadFieldEndAsync().GetAwaiter().GetResult();
            }
            tProtocol.ReadStructEndAsync().GetAwaiter().GetResult();
        }

        public void Write(TProtocol tProtocol)
        {
            tProtocol.WriteStructBeginAsync(new TStruct("ChatMessage")).GetAwaiter().GetResult();
            WriteString(tProtocol, "Name", 1, Name);
            WriteString(tProtocol, "Message", 2, Message);
            tProtocol.WriteFieldStopAsync().GetAwaiter().GetResult();
            tProtocol.WriteStructEndAsync().GetAwaiter().GetResult();
        }

        private static void WriteString(TProtocol tProtocol, string name, short id, string value)
        {
            // A null value writes no field at all, so a reader sees it as absent rather than as an
            // empty string.
            if (value == null)
            {
                return;
            }
            tProtocol.WriteFieldBeginAsync(new TField(name, TType.String, id)).GetAwaiter().GetResult();
            tProtocol.WriteStringAsync(value).GetAwaiter().GetResult();
            tProtocol.WriteFieldEndAsync().GetAwaiter().GetResult();
        }
    }
}
