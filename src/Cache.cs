/*
 * Stores objects in the application's user isolated store as files that hold a random AES IV
 * followed by the CBC-encrypted UTF-8 JSON of the object. Subclasses pick the file names, save and
 * load through CryptoSaveObject and CryptoLoadObject, and delete files by name, by prefix or by
 * predicate. All subclasses share one store and the CacheSettings key.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BackendLibrary.Configuration;
using BackendLibrary.Serialization;

namespace BackendLibrary.CacheFolder
{
    /// <summary>
    /// Keeps each object as JSON, AES-encrypted behind its own IV, in a file of the isolated store.
    /// </summary>
    public abstract class Cache
    {
        // The IV in front of each file is one AES block long.
        const int IvLength = 16;

        /// <summary>
        /// Opened once and shared by every subclass, so all caches list and delete files in the
        /// same store.
        /// </summary>
        protected static readonly IsolatedStorageFile IsolatedStorage = IsolatedStorageFile.GetUserStoreForApplication();

        protected static void CryptoSaveObject(string fileName, object obj, FileMode mode)
        {
            using (var aes = Aes.Create())
            using (var stream = IsolatedStorage.OpenFile(fileName, mode))
            {
                aes.Key = CacheSettings.EncryptionKey;
                // The IV goes first so the loader can take it back from the first 16 bytes, and
                // Aes.Create supplies a fresh random IV for each save. For example, the 12-byte
                // JSON {"Hash":"a"} pads to one 16-byte block, which gives a 32-byte file.
                stream.Write(aes.IV);
                stream.Write(aes.EncryptCbc(Encoding.UTF8.GetBytes(Serializer.Serialize(obj)), aes.IV));
            }
        }

        protected static object CryptoLoadObject(string fileName, Type type)
        {
            // Only a missing file gives null. A file shorter than 16 bytes, or one that fails to
            // decrypt, throws instead.
            if (!IsolatedStorage.FileExists(fileName))
                return null;

            using (var aes = Aes.Create())
            using (var stream = new MemoryStream())
            {
                aes.Key = CacheSettings.EncryptionKey;
                using (var file = IsolatedStorage.OpenFile(fileName, FileMode.Open))
                    file.CopyTo(stream);
                byte[] data = stream.ToArray();
                byte[] json = aes.DecryptCbc(data.AsSpan(IvLength), data.AsSpan(0, IvLength));
                return Serializer.Deserialize(Encoding.UTF8.GetString(json), type);
            }
        }

        protected static void DeleteFile(string fileName)
        {
            IsolatedStorage.DeleteFile(fileName);
        }

        protected static void DeleteAllFilesWithPrefix(string prefix)
        {
            DeleteAllFilesWithFilter(s => s.StartsWith(prefix));
        }

        protected static void DeleteAllFilesWithFilter(Func<string, bool> filter)
        {
            foreach (var file in IsolatedStorage.GetFileNames().Where(filter))
                DeleteFile(file);
        }
    }
}
