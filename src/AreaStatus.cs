// Represents the status of some remote content we might want to show to the player.
public class AreaStatus
{
    public enum State {
        Initializing,
        Playable,  // Content is downloaded and ready to play.
        Startable,  // Content is not downloaded, and a download is ready to start.
        Waiting,  // (usually on, because a download is ready.) Currently waiting for a good time to download.
        Progressing,  // Currently downloading.
        Error  // Something bad happened.
    }
    /// <summary>
    /// A new instance starts as Initializing, the first enum member.
    /// </summary>
    public State state;
    public string explanation;  // A special message to explain the status. E.g. "Waiting to retry", "Checking version", or "No wifi". (usually in State.Waiting.)
    public float progress;  // 0.0 to 1.0
    /// <summary>
    /// DetailText shows sizes of one byte or less as an unknown size.
    /// </summary>
    public long size; // number of bytes to download.
}
