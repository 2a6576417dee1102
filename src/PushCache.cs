/*
 * Keeps each push message in its own encrypted file named by a fixed prefix plus the message hash,
 * so all message files can be found or deleted by that prefix. Loading errors are swallowed rather
 * than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using BackendLibrary.Configuration;
using BackendLibrary.Serialization;
using SyveTorApp.ModelFolder.Internal;
using Newtonsoft.Json;

namespace BackendLibrary.CacheFolder
{
    public class PushCache : Cache
    {
        #region Constants

        public const string PushCacheFileNamePrefix = "push_cache_file_";

		#endregion

        #region public

        public static void Save(LpPushMessage message)
		{
            // FileMode.Create overwrites, so saving a message with an existing hash replaces the
            // earlier copy.
            CryptoSaveObject(PushCacheFileNamePrefix + message.Hash, message, FileMode.Create);
		}

        public static LpPushMessage Load(string hash)
		{
            try
            {
                return CryptoLoadObject(PushCacheFileNamePrefix + hash, typeof(LpPushMessage)) as LpPushMessage;
            }
            catch
            {
                return null;
            }
		}

        public static List<LpPushMessage> LoadAll()
        {
            try
            {
                var list = new List<LpPushMessage>();

                // The name list covers all stored files, so the prefix check filters out other
                // caches.
                foreach (var file in IsolatedStorage.GetFileNames())
                {
                    try
                    {
                        // A matching file that fails to load is deleted and skipped, so one
                        // corrupt entry does not empty the whole list.
                        if (file.StartsWith(PushCacheFileNamePrefix))
                            list.Add(CryptoLoadObject(file, typeof(LpPushMessage)) as LpPushMessage);
                    }
                    catch { DeleteFile(file); }
                }

                return list;
            }
            catch
            {
                // Null here means the listing itself failed, which differs from an empty list.
                return null;
            }
        }

        public static void DeleteAll()
        {
            DeleteAllFilesWithPrefix(PushCacheFileNamePrefix);
        }

        public static void DeleteMessage(string hash)
        {
            DeleteFile(PushCacheFileNamePrefix + hash);
        }

		#endregion
    }
}
