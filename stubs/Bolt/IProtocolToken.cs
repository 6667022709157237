// Stand-in for Photon Bolt's token interface: data that Bolt writes to and reads from its packets.
using UdpKit;

namespace Bolt
{
    public interface IProtocolToken
    {
        void Read(UdpPacket packet);

        void Write(UdpPacket packet);
    }
}
