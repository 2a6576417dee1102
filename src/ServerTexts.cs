namespace BackendLibrary.TextsFolder
{
    /// <summary>
    /// One version of the server texts; the version names its cache file.
    /// </summary>
    public class ServerTexts
    {
        public long Version { get; set; }
    }
}
