public enum NetworkState { SinglePlayer, Tutorial, Server, Client }

/// <summary>
/// Whether this game runs alone, as the tutorial, or networked as server or client.
/// </summary>
public class NetworkManager
{
    public static NetworkState NetworkState;
}
