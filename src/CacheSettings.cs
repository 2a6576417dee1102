using System;

namespace BackendLibrary.Configuration
{
    public static class CacheSettings
    {
        /// <summary>
        /// The AES key (256 bits) that the cache files are encrypted with.
        /// </summary>
        public static readonly byte[] EncryptionKey = Convert.FromBase64String("lAXkOfPkHqCuckFgYCnk+V91Sn8N8iJcsnz6N7zCkfM=");
    }
}
