/*
 * Holds one serial port configuration with working defaults (19200 baud, 8 data bits, even parity,
 * one stop bit, 500 ms timeouts). It can be filled property by property or from a compact
 * "baud,databits,parity,stopbits" string. Copies are made with a shallow clone.
 */
using garnolia.Interfaces;
using garnolia.Utils;
using System;
using System.IO.Ports;

namespace garnolia.Xml;

public class SerialSettings : ISerialSettings, ICloneable
{
    public SerialSettings()
    {
    }

    public string Id { get; set; } = "";

    public int Baud { get; set; } = 19200;
    public int Databits { get; set; } = 8;
    public Parity Parity { get; set; } = Parity.Even;
    public StopBits Stopbits { get; set; } = StopBits.One;
    public bool Duplex { get; set; } = true;
    public int ReadTimeout { get; set; } = 500; //mSec
    public int WriteTimeout { get; set; } = 500; //mSec

    /// <summary>
    /// For example, "9600,8,o,2" gives 9600 baud, 8 data bits, odd parity and two stop bits; fewer
    /// than four parts or a number that cannot be parsed resets all four values to 19200, 8, Even,
    /// One.
    /// </summary>
    public SerialSettings(string bitprotocol)
    {
        try
        {
            string[] splitted = bitprotocol.Split(',');
            Baud = int.Parse(splitted[0].Trim());
            Databits = int.Parse(splitted[1].Trim());
            // The parity code is compared after ToLower, so "E" and "e" both give Even.
            if (splitted[2].Trim().ToLower() == "e") Parity = Parity.Even;
            else if (splitted[2].Trim().ToLower() == "o") Parity = Parity.Odd;
            else Parity = Parity.None;
            if (int.Parse(splitted[3].Trim()) == (int)StopBits.Two) Stopbits = StopBits.Two;
            else Stopbits = StopBits.One;
        }
        catch (Exception)
        {
            Baud = 19200;
            Databits = 8;
            Parity = Parity.Even;
            Stopbits = StopBits.One;
        }
    }

    public CommunicationProtocol Protocol { get; set; }

    public object Clone()
    {
        // A shallow copy: each property value is copied as it stands.
        return this.MemberwiseClone();
    }

    public override string ToString()
    {
        // Gives, for example, "['AdModbus', '19200', '8', 'Even', 'One']"; Id, Duplex and the
        // timeouts are not shown.
        return $"['{Protocol}', '{Baud}', '{Databits}', '{Parity}', '{Stopbits}']";
    }
}
