/*
 * Runs PushCache and TextsCache against the real user isolated store. The tests save and load by
 * hash or version, list messages, delete by key, by cache or by old version, and check that saved
 * bytes are not readable JSON. The helpers build objects with only their key property set.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;
using BackendLibrary.CacheFolder;
using BackendLibrary.TextsFolder;
using SyveTorApp.ModelFolder.Internal;
using Xunit;

namespace BackendLibrary.Tests
{
    // The caches share one isolated store: one class, each test starting from an empty store.
    public class CacheTests
    {
        const string BadFile = PushCache.PushCacheFileNamePrefix + "bad";

        readonly IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();

        /// <summary>
        /// xUnit builds a new instance for each test and the store outlives runs, so every file is
        /// removed first.
        /// </summary>
        public CacheTests()
        {
            foreach (var file in store.GetFileNames())
                store.DeleteFile(file);
        }

        static void SavePush(string hash)
        {
            PushCache.Save(new LpPushMessage { Hash = hash });
        }

        static void SaveTexts(long version)
        {
            TextsCache.SaveTexts(new ServerTexts { Version = version });
        }

        [Fact]
        public void PushMessageIsLoadedBackByItsHash()
        {
            SavePush("a");
            // Saving the same hash twice must still leave one message.
            SavePush("a");
            Assert.Equal("a", PushCache.Load("a").Hash);
            Assert.Null(PushCache.Load("unknown"));
            Assert.Single(PushCache.LoadAll());
        }

        [Fact]
        public void LoadAllSkipsTextsAndDeletesUnreadableFiles()
        {
            SavePush("a");
            SaveTexts(1);
            // Plain text under the push prefix cannot be decrypted, so LoadAll must skip it and
            // delete the file.
            using (var writer = new StreamWriter(store.OpenFile(BadFile, FileMode.Create)))
                writer.Write("not encrypted");
            Assert.Equal("a", Assert.Single(PushCache.LoadAll()).Hash);
            Assert.False(store.FileExists(BadFile));
        }

        [Fact]
        public void DeleteMessageAndDeleteAllLeaveTexts()
        {
            SavePush("a");
            SavePush("b");
            SaveTexts(1);
            PushCache.DeleteMessage("a");
            Assert.Null(PushCache.Load("a"));
            Assert.NotNull(PushCache.Load("b"));
            PushCache.DeleteAll();
            Assert.Empty(PushCache.LoadAll());
            // DeleteAll removes push messages only, and the texts file must survive it.
            Assert.NotNull(TextsCache.LoadTexts(1));
        }

        [Fact]
        public void TextsAreLoadedBackByVersion()
        {
            SaveTexts(42);
            Assert.Equal(42, TextsCache.LoadTexts(42).Version);
            Assert.Null(TextsCache.LoadTexts(7));
        }

        [Fact]
        public void DeleteOldTextsKeepsCurrentVersionAndPushMessages()
        {
            SaveTexts(1);
            SaveTexts(2);
            SavePush("a");
            // Version 2 is current, so only version 1 goes and the push message stays.
            TextsCache.DeleteOldTexts(2);
            Assert.Null(TextsCache.LoadTexts(1));
            Assert.NotNull(TextsCache.LoadTexts(2));
            Assert.NotNull(PushCache.Load("a"));
        }

        [Fact]
        public void SavedFileIsEncrypted()
        {
            SavePush("a");
            // Latin1 maps each byte to one character, so plain JSON would show up as text.
            using (var reader = new StreamReader(store.OpenFile(PushCache.PushCacheFileNamePrefix + "a", FileMode.Open), Encoding.Latin1))
                Assert.DoesNotContain("Hash", reader.ReadToEnd());
        }
    }
}
