/*
 * Writes a LobbyToken and then a StringToken into one UdpPacket, rewinds Position to 0, and reads
 * them back in the same order, checking every field. The assembly attribute turns off test
 * parallelization for all tests, so tests sharing static state such as Scene and MenuManager never
 * run at once.
 */
using balmy;
using UdpKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TokenTests
{
    [Fact]
    public void TokensReadBackWhatTheyWrite()
    {
        UdpPacket packet = new UdpPacket();
        new LobbyToken("Lobby", "public", "NZ", true, 2, 3, 8, 5, true).Write(packet);
        new StringToken("ready").Write(packet);
        packet.Position = 0;
        LobbyToken lobby = new LobbyToken();
        lobby.Read(packet);
        StringToken message = new StringToken();
        message.Read(packet);

        Assert.Equal(("Lobby", "public", "NZ", true, 2, 3, 8, 5, true), (lobby.LobbyName, lobby.LobbyType, lobby.CountryCode, lobby.MatchInProgress, lobby.GameType, lobby.PlayersMin, lobby.PlayersMax, lobby.PlayersConnected, lobby.TeamsEnabled));
        Assert.Equal("ready", message.msg);
    }
}
