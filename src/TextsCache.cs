using System;
using System.IO;
using BackendLibrary.TextsFolder;
using SQLite;

namespace BackendLibrary.CacheFolder
{
    public class TextsCache : Cache
    {
        /// <summary>
        /// The texts prefix.
        /// </summary>
        const string TextsPrefix = "texts_";

        /// <summary>
        /// Version 42 gives the file name "texts_42", so each version has its own file.
        /// </summary>
        private static string GetTextsFileName(long version)
        {
            return TextsPrefix + version;
        }

        /// <summary>
        /// Saves the texts.
        /// </summary>
        /// <param name="texts">Texts.</param>
        public static void SaveTexts(ServerTexts texts)
        {
            CryptoSaveObject(GetTextsFileName(texts.Version), texts, FileMode.Create);
        }

        /// <summary>
        /// Loads the texts.
        /// </summary>
        /// <returns>The texts.</returns>
        /// <param name="version">Version.</param>
        public static ServerTexts LoadTexts(long version)
        {
            var result = CryptoLoadObject(GetTextsFileName(version), typeof(ServerTexts));
            // A null load result is passed through instead of being cast.
            if (result == null)
            {
                return null;
            }
            else
            {
                return (ServerTexts)result;
            }
        }

        /// <summary>
        /// Deletes old texts.
        /// </summary>
        /// <param name="currentVersion">Current version.</param>
        public static void DeleteOldTexts(long currentVersion)
        {
            // Keeps only the current version's file; every other file starting with the texts
            // prefix is deleted.
            DeleteAllFilesWithFilter(s => s.StartsWith(TextsPrefix) && (s != GetTextsFileName(currentVersion)));
        }
    }
}
