/*
 * Declares core Thrift contracts: a factory that builds a protocol over a transport, message type
 * codes, writable and readable structures, and a processor that reads from one protocol and writes
 * to another.
 */
namespace Thrift.Protocol
{
    public interface TProtocolFactory
    {
        TProtocol GetProtocol(Thrift.Transport.TTransport trans);
    }

    public enum TMessageType
    {
        Call = 1,
        Reply = 2,
        Exception = 3,
        Oneway = 4
    }

    public interface TAbstractBase
    {
        void Write(TProtocol tProtocol);
    }

    public interface TBase : TAbstractBase
    {
        void Read(TProtocol tProtocol);
    }
}

namespace Thrift
{
    public interface TProcessor
    {
        bool Process(Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot);
    }
}
