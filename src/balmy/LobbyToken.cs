/*
 * A Bolt protocol token that carries a lobby's listing details across the network: name, type,
 * country code, whether a match is running, game type, player limits and count, and team mode.
 * Write and Read move the nine values to and from a UdpPacket in one fixed order, so the two must
 * be changed together. The parameterless constructor leaves every property at its default until
 * Read fills it.
 */
using Bolt;
using UdpKit;

namespace balmy
{
    using UnityEngine;

    public class LobbyToken : IProtocolToken
    {
        public LobbyToken()
        {
        }

        public LobbyToken (string lobbyName, string lobbyType, string countryCode, bool matchInProgress, int gameType, int playersMin, int playersMax, int playersConnected, bool teamsEnabled)
        {
						LobbyName = lobbyName;
						LobbyType = lobbyType;
						CountryCode = countryCode;
						MatchInProgress = matchInProgress;
						GameType = gameType;
						PlayersMin = playersMin;
						PlayersMax = playersMax;
						PlayersConnected = playersConnected;
						TeamsEnabled = teamsEnabled;
        }

				/// <summary>
				/// Setters are private, so after construction the values change only through Read.
				/// </summary>
				public string LobbyName { get; private set; }

				public string LobbyType { get; private set; }

				public string CountryCode { get; private set; }

				public bool MatchInProgress { get; private set; }

				public int GameType { get; private set; }

				public int PlayersMin { get; private set; }

				public int PlayersMax { get; private set; }

				public int PlayersConnected { get; private set; }

				public bool TeamsEnabled { get; private set; }



				/// <summary>
				/// Wire order is three strings, one bool, four ints, then one bool; Read must
				/// follow exactly this sequence.
				/// </summary>
				public void Write (UdpPacket packet)
        {
						packet.WriteString (LobbyName);
						packet.WriteString (LobbyType);
            packet.WriteString (CountryCode);
						packet.WriteBool (MatchInProgress);
						packet.WriteInt (GameType);
						packet.WriteInt (PlayersMin);
						packet.WriteInt (PlayersMax);
						packet.WriteInt (PlayersConnected);
						packet.WriteBool (TeamsEnabled);
        }

        /// <summary>
        /// Values are taken positionally, not by name. Reading in a different order would silently
        /// misassign them, for example putting PlayersMin into PlayersMax.
        /// </summary>
        public void Read (UdpPacket packet)
        {
						LobbyName = packet.ReadString();
						LobbyType = packet.ReadString();
						CountryCode = packet.ReadString();
						MatchInProgress = packet.ReadBool();
						GameType = packet.ReadInt();
						PlayersMin = packet.ReadInt();
						PlayersMax = packet.ReadInt();
						PlayersConnected = packet.ReadInt();
						TeamsEnabled = packet.ReadBool();
        }
    }
}
