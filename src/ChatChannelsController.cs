/// <summary>
/// The chat's channels, by type.
/// </summary>
public class ChatChannelsController
{
    public enum TYPE_CHANNEL
    {
        DEFAULT
    }
}
