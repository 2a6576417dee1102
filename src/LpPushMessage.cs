namespace SyveTorApp.ModelFolder.Internal
{
    /// <summary>
    /// A push message; its hash names its cache file.
    /// </summary>
    public class LpPushMessage
    {
        public string Hash { get; set; }
    }
}
