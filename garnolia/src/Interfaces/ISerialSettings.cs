/*
 * Serial line settings whose id and protocol are read-only; baud, framing, parity and timeouts can
 * be set, and the type is cloneable.
 */
using garnolia.Utils;
using System.IO.Ports;

namespace garnolia.Interfaces;

public interface ISerialSettings : ICloneable
{
    string Id { get; }
    int Baud { get; set; }
    int Databits { get; set; }
    Parity Parity { get; set; }
    StopBits Stopbits { get; set; }
    CommunicationProtocol Protocol { get; }
    int ReadTimeout { get; set; }
    int WriteTimeout { get; set; }
}
