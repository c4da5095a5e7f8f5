/*
 * Persists savegames and lifetime statistics as XOR-scrambled JSON text files under Unity's
 * persistent data path, with .bak copies kept alongside. Save methods serialize, scramble and
 * write through WritePersistentTextFile, then optionally copy the result to the backup. Load
 * methods read, unscramble and parse; the CopyBackupAndLoad methods restore the backup over the
 * main file before loading it. Cloud data arrives as plain JSON and is written locally through
 * SaveGame. Most methods log exceptions and report failure as false or null, while cloud saving,
 * plain-text conversion and deletion rethrow them as UnityException.
 */
using System;
using System.IO;
using System.Text;

using UnityEngine;

public static class SaveService
{
    #region Constants

    /// <summary>
    /// Savegame files are named by slot: slot 2 gives savegame2.dat, savegame2.bak and
    /// savegame2.txt. Lifetime stats use the same extensions without a slot number.
    /// </summary>
    private const string SAVEGAME_FILENAME = "savegame";
    private const string SAVE_EXTENSION = ".dat";
    private const string BACKUP_EXTENSION = ".bak";
    private const string PLAIN_TEXT_EXTENSION = ".txt";

    private const string LIFETIMESTATS_FILENAME = "lifetimeStats";

    private const string SCREENSHOT_FILENAME = "screenshot.png";

    /// <summary>
    /// GetDbFilesPath joins onto this project-relative folder instead of the persistent data path.
    /// </summary>
    private const string DB_FILES_PATH = "Assets/Editor Default Resources/db";

    #endregion

    #region Savegames and LifetimeStats

    private static string GetSaveGameFilename(int index, bool isBackup = false)
    {
        return SAVEGAME_FILENAME + index + (!isBackup ? SAVE_EXTENSION : BACKUP_EXTENSION);
    }

    private static string GetSaveGamePlainTextFilename(int index)
    {
        return SAVEGAME_FILENAME + index + PLAIN_TEXT_EXTENSION;
    }

    private static string GetLifetimeStatsFilename(bool isBackup = false)
    {
        return LIFETIMESTATS_FILENAME + (!isBackup ? SAVE_EXTENSION : BACKUP_EXTENSION);
    }

    private static string GetLifetimeStatsPlainTextFilename()
    {
        return LIFETIMESTATS_FILENAME + PLAIN_TEXT_EXTENSION;
    }

    public static string GetPersistentPath(string relativePath)
    {
        return Path.Combine(Application.persistentDataPath, relativePath);
    }

    public static string GetStreamingAssetsPath(string relativePath)
    {
        return Path.Combine(Application.streamingAssetsPath, relativePath);
    }

    public static string GetDbFilesPath(string relativePath)
    {
        return Path.Combine(DB_FILES_PATH, relativePath);
    }

    #endregion


    #region Save

    /// <summary>
    /// Returns true only when the scrambled JSON was written; a backup failure is logged inside
    /// UpdateBackupSaveGame and does not change the result. Any exception, including one from
    /// ToJson, ends in the error log and a false result.
    /// </summary>
    public static bool SaveGame(Game game, int index, bool updateBackup)
    {
        try
        {
            if (WritePersistentTextFile(GetSaveGameFilename(index), EncryptDecrypt(game.ToJson())))
            {
                Debug.Log("Game saved: " + GetPersistentPath(GetSaveGameFilename(index)));

                if (updateBackup)
                {
                    UpdateBackupSaveGame(index);
                }

                return true;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        Debug.LogError("Game NOT saved!");
        return false;
    }

    /// <summary>
    /// Copies the freshly written main file over the backup with overwrite enabled, writing a
    /// placeholder backup first when none exists. Errors are logged and swallowed.
    /// </summary>
    private static void UpdateBackupSaveGame(int index)
    {
        try
        {
            if (!BackupSavegameExists(index))
            {
                WritePersistentTextFile(GetSaveGameFilename(index, true), "-"); // save dummy file
                Debug.Log("Empty backup game created...");
            }

            File.Copy(GetPersistentPath(GetSaveGameFilename(index)), GetPersistentPath(GetSaveGameFilename(index, true)), true);
            Debug.Log("Backup game saved: " + GetPersistentPath(GetSaveGameFilename(index, true)));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Mirrors SaveGame for the single lifetime stats file, with the same return and backup rules.
    /// </summary>
    public static bool SaveLifetimeStats(LifetimeStats lifetimeStats, bool updateBackup)
    {
        try
        {
            if (WritePersistentTextFile(GetLifetimeStatsFilename(), EncryptDecrypt(lifetimeStats.ToJson())))
            {
                Debug.Log("LifetimeStats saved: " + GetPersistentPath(GetLifetimeStatsFilename()));

                if (updateBackup)
                {
                    UpdateBackupLifetimeStats();
                }

                return true;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        Debug.LogError("LifetimeStats NOT saved!");
        return false;
    }

    private static void UpdateBackupLifetimeStats()
    {
        try
        {
            if (!BackupLifetimeStatsExists())
            {
                WritePersistentTextFile(GetLifetimeStatsFilename(true), "-"); // save dummy file
                Debug.Log("Empty backup LifetimeStats created...");
            }

            File.Copy(GetPersistentPath(GetLifetimeStatsFilename()), GetPersistentPath(GetLifetimeStatsFilename(true)), true);
            Debug.Log("Backup gameStats saved: " + GetPersistentPath(GetLifetimeStatsFilename(true)));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    #endregion


    #region Save from cloud

    /// <summary>
    /// Cloud bytes are decoded with Encoding.Default and must hold plain JSON, not the scrambled
    /// form written to disk.
    /// </summary>
    public static Game SaveFromCloud(byte[] cloudData, int index)
    {
        if (cloudData == null || cloudData.Length == 0)
        {
            Debug.LogError("Bytes empty, SaveFromCloud should have not been called!");
            return null;
        }

        return SaveFromCloud(Encoding.Default.GetString(cloudData), index);
    }

    /// <summary>
    /// The parsed game is saved to the slot without touching the backup, and it is returned even
    /// when that local save fails. A parse exception is rethrown as UnityException rather than
    /// returning null.
    /// </summary>
    public static Game SaveFromCloud(string serializedJson, int index)
    {
        if (string.IsNullOrEmpty(serializedJson))
        {
            Debug.LogError("JSON empty, SaveFromCloud should have not been called!");
            return null;
        }

        try
        {
            Game game = JsonUtility.FromJson<Game>(serializedJson);

            Debug.Log("Game saved by loading from cloud!");

            if (!SaveGame(game, index, false))
            {
                Debug.LogError("Game NOT saved locally from cloud!");
            }

            return game;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            throw new UnityException("Save from cloud error: " + e.Message);
        }
    }

    #endregion

    #region Load

    /// <summary>
    /// Returns null when the file is missing, reads back empty, or fails to parse.
    /// ReadPersistentTextFile has already unscrambled the text before JsonUtility sees it.
    /// </summary>
    public static Game LoadGame(int index)
    {
        if (!SavegameExists(index))
        {
            Debug.LogError("Savegame" + index + " not present, Load should have not been called!");
            return null;
        }

        try
        {
            string serializedData = ReadPersistentTextFile(GetSaveGameFilename(index));

            // Also covers a read error, since ReadPersistentTextFile returns null in that case.
            if (string.IsNullOrEmpty(serializedData))
            {
                Debug.LogError("LoadGame serializedData is null!");
                return null;
            }

            Game game = JsonUtility.FromJson<Game>(serializedData);

            Debug.Log("Game loaded! " + GetPersistentPath(GetSaveGameFilename(index)));

            return game;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return null;
        }
    }

    /// <summary>
    /// Overwrites the main savegame with its backup, replacing the current main file, then loads it
    /// through LoadGame. A missing backup or a copy error returns null without loading.
    /// </summary>
    public static Game CopySavegameBackupAndLoad(int index)
    {
        try
        {
            if (!BackupSavegameExists(index))
            {
                Debug.LogError("Trying to copy backup and load game but backup" + index + " is empty");
                return null;
            }

            File.Copy(GetPersistentPath(GetSaveGameFilename(index, true)), GetPersistentPath(GetSaveGameFilename(index)), true);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return null;
        }

        return LoadGame(index);
    }

    /// <summary>
    /// A missing file or a parse exception yields a fresh LifetimeStats, but a file that reads back
    /// empty returns null, so callers must handle both results.
    /// </summary>
    public static LifetimeStats LoadLifetimeStats()
    {
        if (!LifetimeStatsExists())
        {
            Debug.LogWarning("LifetimeStats not present, creating a new one...");
            return new LifetimeStats();
        }

        try
        {
            string serializedData = ReadPersistentTextFile(GetLifetimeStatsFilename());

            if (string.IsNullOrEmpty(serializedData))
            {
                Debug.LogError("LoadGameStats serializedData is null!");
                return null;
            }

            LifetimeStats lifetimeStats = JsonUtility.FromJson<LifetimeStats>(serializedData);

            Debug.Log("LifetimeStats loaded! " + GetPersistentPath(GetLifetimeStatsFilename()));

            return lifetimeStats;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return new LifetimeStats();
        }
    }

    /// <summary>
    /// Restores the stats backup over the main file, then reloads it; returns null when no backup
    /// exists or the copy throws.
    /// </summary>
    public static LifetimeStats CopyLifetimeStatsBackupAndLoad()
    {
        try
        {
            if (!BackupLifetimeStatsExists())
            {
                Debug.LogError("Trying to copy backup and load LifetimeStats but backup is empty");
                return null;
            }

            File.Copy(GetPersistentPath(GetLifetimeStatsFilename(true)), GetPersistentPath(GetLifetimeStatsFilename()), true);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return null;
        }

        return LoadLifetimeStats();
    }

    /// <summary>
    /// With encrypted true, the file text is passed back through EncryptDecrypt, which undoes the
    /// XOR applied on save. Read errors are logged and give null.
    /// </summary>
    private static string ReadPersistentTextFile(string filename, bool encrypted = true)
    {
        try
        {
            if (encrypted)
            {
                return EncryptDecrypt(File.ReadAllText(GetPersistentPath(filename)));
            }
            else
            {
                return File.ReadAllText(GetPersistentPath(filename));
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return null;
        }
    }

    /// <summary>
    /// Writes readable copies beside the scrambled files: savegameN.txt for the slot, and
    /// lifetimeStats.txt whenever stats exist, whatever the index. A missing savegame returns
    /// before the stats are touched, and any exception is rethrown as UnityException.
    /// </summary>
    public static void ConvertSavegameInPlainText(int index)
    {
        try
        {
            if (!SavegameExists(index))
            {
                Debug.LogWarning("Savegame not present, ConvertSavegameInPlainText should have not been called!");
                return;
            }

            string serializedData = ReadPersistentTextFile(GetSaveGameFilename(index));
            if (WritePersistentTextFile(GetSaveGamePlainTextFilename(index), serializedData))
            {
                Debug.LogWarning("Game converted in plain text: " + GetPersistentPath(GetSaveGamePlainTextFilename(index)));
            }

            if (!LifetimeStatsExists())
            {
                Debug.LogWarning("LifetimeStats not present, can't be converted in plain text!");
                return;
            }

            serializedData = ReadPersistentTextFile(GetLifetimeStatsFilename());
            if (WritePersistentTextFile(GetLifetimeStatsPlainTextFilename(), serializedData))
            {
                Debug.LogWarning("LifetimeStats converted in plain text: " + GetPersistentPath(GetLifetimeStatsPlainTextFilename()));
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            throw new UnityException("LifetimeStats converted in plain text error: " + e.Message);
        }
    }

    #endregion

    #region Checks

    public static bool PersistentFileExists(string relativePath)
    {
        // True only when both the persistent folder and the file exist.
        return Directory.Exists(GetPersistentPath("")) && File.Exists(GetPersistentPath(relativePath));
    }

    /// <summary>
    /// Exceptions from path building or the file checks are logged and reported as absent; the
    /// three private checks below follow the same pattern for the other files.
    /// </summary>
    public static bool SavegameExists(int index)
    {
        try
        {
            return PersistentFileExists(GetSaveGameFilename(index));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return false;
        }
    }

    private static bool LifetimeStatsExists()
    {
        try
        {
            return PersistentFileExists(GetLifetimeStatsFilename());
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return false;
        }
    }

    private static bool BackupSavegameExists(int index)
    {
        try
        {
            return PersistentFileExists(GetSaveGameFilename(index, true));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return false;
        }
    }

    private static bool BackupLifetimeStatsExists()
    {
        try
        {
            return PersistentFileExists(GetLifetimeStatsFilename(true));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return false;
        }
    }

    #endregion

    #region Delete

    /// <summary>
    /// Deletes only the slot's main .dat file; its .bak and .txt files stay on disk.
    /// </summary>
    public static void DeleteSavegame(int index)
    {
        if (!SavegameExists(index))
        {
            Debug.LogError("Savegame" + index + " not present, Delete should have not been called!");
            return;
        }

        try
        {
            File.Delete(GetPersistentPath(GetSaveGameFilename(index)));
            Debug.Log("Savegame" + GetPersistentPath(GetSaveGameFilename(index) + " deleted!"));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            throw new UnityException("Error while deleting savegame" + index + ": " + e.Message);
        }
    }

    #endregion

    #region Write and Read

    /// <summary>
    /// XORs each character with a fixed key, and applying it twice returns the original text. So
    /// the same method scrambles on save and unscrambles on load. Null or empty input returns null,
    /// which WritePersistentTextFile then rejects.
    /// </summary>
    private static string EncryptDecrypt(string textToEncrypt)
    {
        if (string.IsNullOrEmpty(textToEncrypt))
        {
            return null; // text NOT encrypted (textToEncrypt is null), to avoid this to happen before encrypting text, check it before calling EncryptDecrypt method
        }

        int Key = 123; // text encrypted if not null

        StringBuilder inSB = new StringBuilder(textToEncrypt);
        StringBuilder outSB = new StringBuilder(textToEncrypt.Length);
        char c;
        for (int i = 0; i < textToEncrypt.Length; i++)
        {
            c = inSB[i];
            c = (char)(c ^ Key);
            outSB.Append(c);
        }
        return outSB.ToString();
    }

    /// <summary>
    /// Null or empty text is refused before any disk access. Missing directories are created first.
    /// If writing throws, any partial file at the path is deleted so no half-written file remains,
    /// and false is returned.
    /// </summary>
    public static bool WritePersistentTextFile(string relativePath, string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            Debug.LogError("SaveTextFile trying to save an empty file, skipping save!");
            return false;
        }

        string fullPath = GetPersistentPath(relativePath);
        try
        {
            string directory = Path.GetDirectoryName(fullPath);
            if (!Directory.Exists(directory))
            {
                Debug.Log("creating directory: " + directory);
                Directory.CreateDirectory(directory);
            }
            File.WriteAllText(fullPath, text);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogWarning("couldn't save data to: " + fullPath);
            Debug.LogException(e);

            if (File.Exists(fullPath))
            {
                File.Delete(fullPath);
            }
        }

        Debug.LogError("couldn't save text file to persistent data path");
        return false;
    }

    /// <summary>
    /// Byte counterpart of WritePersistentTextFile, with the same empty check, directory creation
    /// and cleanup on failure.
    /// </summary>
    public static bool WritePersistentDataFile(string relativePath, byte[] data)
    {
        if (data == null || data.Length == 0)
        {
            Debug.LogError("SaveData trying to save an empty file, skipping save!");
            return false;
        }

        string fullPath = GetPersistentPath(relativePath);
        try
        {
            string directory = Path.GetDirectoryName(fullPath);
            if (!Directory.Exists(directory))
            {
                Debug.Log("creating directory: " + directory);
                Directory.CreateDirectory(directory);
            }
            File.WriteAllBytes(fullPath, data);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogWarning("couldn't save data to: " + fullPath);
            Debug.LogException(e);

            if (File.Exists(fullPath))
            {
                File.Delete(fullPath);
            }
        }

        Debug.LogError("Couldn't save data to persistent data path");
        return false;
    }

    /// <summary>
    /// Stores the PNG as timestamp_screenshot.png in the persistent folder. GetScreenshotPath
    /// builds the same path from a timestamp, so both must receive an identical string to refer to
    /// one file.
    /// </summary>
    public static bool SaveScreenshot(Texture2D screenshot, string timestamp)
    {
        return WritePersistentDataFile(timestamp + "_" + SCREENSHOT_FILENAME, screenshot.EncodeToPNG());
    }

    public static string GetScreenshotPath(string timestamp)
    {
        return GetPersistentPath(timestamp + "_" + SCREENSHOT_FILENAME);
    }

    #endregion
}
