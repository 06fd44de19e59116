/*
 * Maintains the engine's pair of user dictionary files in a folder: it creates empty files where
 * they are missing, deletes and recreates both, or checks that both are present. File I/O failures
 * inside the create and delete steps are logged rather than thrown, so Exists is how a caller
 * confirms the result.
 */
using NLog;
using System;
using System.IO;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper
{

    public static class HitVoiceUserDicFile
    {
        private const string datFileName = "hvdicusr.dat";
        private const string srcFileName = "hvdicusr.src";

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Only missing files are created; an existing file and its content are left alone.
        /// </summary>
        public static void CreateIfNotExists(string userDictFolderPath)
        {
            CreateDat(userDictFolderPath);
            CreateSrc(userDictFolderPath);
        }

        public static void Recreate(string userDictFolderPath)
        {
            // Deleting first makes the following creates find the files missing; if a delete
            // fails, the create finds the old file still there and keeps it.
            DeleteDat(userDictFolderPath);
            DeleteSrc(userDictFolderPath);

            CreateDat(userDictFolderPath);
            CreateSrc(userDictFolderPath);
        }

        public static bool Exists(string userDictFolderPath)
        {
            var dat = Path.Combine(userDictFolderPath, datFileName);
            var src = Path.Combine(userDictFolderPath, srcFileName);

            // True only when both files are present; one without the other counts as absent.
            return File.Exists(dat) && File.Exists(src);
        }

        private static void DeleteDat(string userDictFolderPath)
        {
            var dat = Path.Combine(userDictFolderPath, datFileName);

            if (!File.Exists(dat))
            {
                return;
            }

            try
            {
                File.Delete(dat);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }


        private static void DeleteSrc(string userDictFolderPath)
        {
            var src = Path.Combine(userDictFolderPath, srcFileName);

            if (!File.Exists(src))
            {
                return;
            }

            try
            {
                File.Delete(src);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        private static void CreateDat(string userDictFolderPath)
        {
            var dat = Path.Combine(userDictFolderPath, datFileName);

            if (File.Exists(dat))
            {
                return;
            }

            try
            {
                // Produces a zero-length file, and disposing the returned stream closes the handle
                // at once.
                using (File.Create(dat))
                {
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        private static void CreateSrc(string userDictFolderPath)
        {
            var src = Path.Combine(userDictFolderPath, srcFileName);

            if (File.Exists(src))
            {
                return;
            }

            try
            {
                using (File.Create(src))
                {
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
    }
}
