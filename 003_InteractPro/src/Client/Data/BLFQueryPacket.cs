/*
 * Builds a 24-byte query packet: the base class gets the query type and server address, then the
 * client address is copied in at offset 9 and the mask at offset 13.
 */
using System.Net;

namespace Fensatix.Interact.Data
{
  public class BLFQueryPacket : BLFBasePacket
  {
    private const int sSize = 24;

    public
    BLFQueryPacket(
      IPAddress  serverIP,
      IPAddress  clientIP,
      IPAddress  mask)
      : base( 
        PacketType.Query,
        serverIP)
    {
      byte[] bytes = clientIP.GetAddressBytes();

      System.Array.Copy(bytes, 0, this, 9, bytes.Length);
      
      bytes = mask.GetAddressBytes();

      System.Array.Copy(bytes, 0, this, 13, bytes.Length);
    }

    protected override 
    int
    packetSize()
    {
      return sSize;
    }
  }
}
