/// <summary>
/// Game-wide events, raised by the round and match code. They start as empty delegates so they can
/// be raised without a null check.
/// </summary>
public class EventManager
{
    public delegate void RoundStartDelegate();
    public static RoundStartDelegate RoundStartEvent = delegate { };
    public delegate void MatchEndDelegate();
    public static MatchEndDelegate MatchEndEvent = delegate { };
}
