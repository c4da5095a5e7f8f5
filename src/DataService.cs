/*
 * Builds or refreshes a local SQLite database file and then serves game data from in-memory copies
 * of its tables. In the editor with generation on, the constructor rebuilds the file from a
 * template plus CSV data and copies the result into streaming assets. Otherwise it compares MD5
 * hashes of the persistent copy and the bundled streaming-assets copy, and overwrites the
 * persistent one when the hashes differ or it is missing. Both paths then open the connection and
 * call LoadTablesInMemory. After that, the public getters read the cached lists, except
 * FindAllGenerality, which queries the connection.
 */
using SQLite4Unity3d;
using System;
using System.Collections.Generic;
using System.IO;  // File
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using static Avatar;

public class DataService
{
    /// <summary>
    /// Copied over the persistent database at the start of editor generation, before the CSV rows
    /// are loaded into it.
    /// </summary>
    private const string TEMPLATE_DB_FILENAME = "template.db";
    /// <summary>
    /// One file name is shared by the persistent copy the connection opens and the bundled
    /// streaming-assets copy, whose hashes decide whether the persistent one is replaced.
    /// </summary>
    private const string DB_FILENAME = "dealersLife2.db";

    /// <summary>
    /// GetAllShopsIDOrderedList starts its chain here and follows ids upward by one.
    /// </summary>
    private const int STARTING_SHOP_ID = 1;

    /// <summary>
    /// Opened on the persistent path by ConnectToDb and closed by CloseConnection.
    /// </summary>
    SQLiteConnection _connection;

    #region Temp DB table cache
    /// <summary>
    /// Filled by LoadTablesInMemory. Getters hand out ToList copies, so removing or reordering
    /// items in a result leaves the cache intact; the element objects themselves are shared.
    /// </summary>
    private List<BaseItem> allBaseItemList;
    private List<ItemContext> allItemContextList;
    private List<ItemPersonality> allItemPersonalityList;
    private List<BaseShop> allBaseShopList;
    /// <summary>
    /// Each Generality row adds its Name to the male or female list by its Gender, and its Surname
    /// to the surname list, so first names and surnames are drawn independently.
    /// </summary>
    private List<string> allGeneralityMaleNamesList;
    private List<string> allGeneralityFemaleNamesList;
    private List<string> allGeneralitySurnamesList;
    private List<Avatar> allAvatarList;
    /// <summary>
    /// Each encounter carries its conditions, and its dialogues with their choices and effects,
    /// attached during loading.
    /// </summary>
    private List<Encounter> allEncounterList;
    #endregion Temp DB table cache

    #region Constructor

    private static string GetTemplateDbPath()
    {
        return SaveService.GetDbFilesPath(TEMPLATE_DB_FILENAME);
    }
    private static string GetStreamingAssetsDbPath()
    {
        return SaveService.GetStreamingAssetsPath(DB_FILENAME);
    }
    private static string GetPersistentDbPath()
    {
        return SaveService.GetPersistentPath(DB_FILENAME);
    }
    private static bool PersistentDbExists()
    {
        return SaveService.PersistentFileExists(DB_FILENAME);
    }

    /// <summary>
    /// generateDatabase only counts when running in the editor; in a player build the hash-sync
    /// branch runs whatever the flag says.
    /// </summary>
    public DataService(bool generateDatabase)
    {
        if (Application.isEditor && generateDatabase)
        {
            Debug.Log("Database generation started...");

            // The old persistent file is removed before the template is copied in, so nothing from
            // an earlier generation survives.
            if (PersistentDbExists())
            {
                File.Delete(GetPersistentDbPath());
                if (!PersistentDbExists())
                    Debug.Log("Database deleted.");
                else
                {
                    Debug.LogError("Something went wrong while deleting the database...");
                }
            }
            File.Copy(GetTemplateDbPath(), GetPersistentDbPath(), true);
            Debug.Log("Template database copied!");

            // The connection is opened before CSV loading because CSVLoader writes through it. On
            // failure the connection is closed and the exception rethrown, so the constructor
            // fails instead of serving partial data.
            ConnectToDb();
            try
            {
                CSVLoader.LoadAllCSVOnDatabase(_connection);
                Debug.Log("All CSV loaded on database!");
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                CloseConnection();
                throw;
            }
            LoadTablesInMemory();
            // The generated file becomes the bundled copy that later non-generating runs hash and
            // compare against.
            File.Copy(GetPersistentDbPath(), GetStreamingAssetsDbPath(), true);
            Debug.Log("Generated database copied to " + GetStreamingAssetsDbPath() + " to include it on GIT!");
            Debug.Log("Database generation completed!");
        }
        else
        {
            // existingDbHash stays null when no persistent file exists; in that case forceUpdate
            // is already true and no comparison is needed.
            var existingDbHash = default(String);
            var forceUpdate = false;
            if (PersistentDbExists())
            {
                Debug.Log("Existing db at path " + GetPersistentDbPath());
                existingDbHash = LoadExistingDbHash();
            }
            else
            {
                forceUpdate = true;
                Debug.Log("No existing db, must be updated!");
            }

            // On Android the streaming-assets path points inside the application package, so it is
            // read through WWW instead of File.
            if (Utils.IsAndroidPlatform())
            { //must read the onboard stream for android
                using (WWW webfile = new WWW(GetStreamingAssetsDbPath()))
                {
                    // Spins the calling thread until the read finishes, so the constructor stays
                    // synchronous.
                    while (!webfile.isDone) { }//HACK!
                    if (webfile.error != null)
                    {
                        Debug.LogError("Error while reading internal db: " + webfile.error);
                        // Returns before ConnectToDb, so the connection and all cached lists stay
                        // unset.
                        return;
                    }
                    if (!String.IsNullOrEmpty(existingDbHash)) {
                        var internalDbHash = default(String);
                      
                        using (var md5Instance = MD5.Create())
                        {
                            // BitConverter gives hyphenated uppercase pairs; stripping hyphens and
                            // lowercasing matches LoadExistingDbHash's format. For example, bytes
                            // AB 01 become "AB-01", then "ab01".
                            internalDbHash = BitConverter.ToString(md5Instance.ComputeHash(webfile.bytes))
                                .Replace("-", "").ToLower();
                            Debug.Log("Internal db hash " + internalDbHash);
                        }
                        if (!existingDbHash.Equals(internalDbHash))
                        {
                            forceUpdate = true;
                        }
                    }
                    if (forceUpdate)
                    {
                        // A failed write returns before connecting, as with a read error.
                        if (!SaveService.WritePersistentDataFile(DB_FILENAME, webfile.bytes))
                        {
                            Debug.LogError("Internal database was not copied");
                            return;
                        }
                        if (PersistentDbExists())
                        {
                            Debug.Log("Internal db copied to " + GetPersistentDbPath());
                        }
                    }
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(existingDbHash))
                {
                    // Outside Android the bundled file is opened directly and hashed as a stream.
                    using (FileStream internalDbFs = System.IO.File.OpenRead(GetStreamingAssetsDbPath()))
                    {
                        var internalDbHash = default(String);
                        using (var md5Instance = MD5.Create())
                        {
                            internalDbHash = BitConverter.ToString(md5Instance.ComputeHash(internalDbFs)).Replace("-", "").ToLower();
                            Debug.Log("Internal db hash " + internalDbHash);
                        }
                        if (!existingDbHash.Equals(internalDbHash))
                        {
                            forceUpdate = true;
                        }
                    }
                }

                if (forceUpdate)
                {
                    // Overwrite is allowed so a stale persistent copy is replaced in place.
                    File.Copy(GetStreamingAssetsDbPath(), GetPersistentDbPath(), true);
                    if (PersistentDbExists())
                    {
                        Debug.Log("Internal db copied to " + GetPersistentDbPath());
                    }
                }
            }
            // Both the Android and desktop branches end here, connecting to whatever persistent
            // file now exists.
            ConnectToDb();
            LoadTablesInMemory();
        }
    }

    /// <summary>
    /// ReadWrite with Create makes an empty file if none exists. Exceptions are logged, not
    /// rethrown, so _connection keeps its previous value.
    /// </summary>
    private void ConnectToDb()
    {
        try
        {
            _connection = new SQLiteConnection(GetPersistentDbPath(), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
            Debug.Log("Database connected, Final PATH: " + GetPersistentDbPath());
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }
    
    /// <summary>
    /// Needs an open _connection. The encounter graph costs one query per encounter for conditions,
    /// one per encounter for dialogues, one per dialogue for choices and one per choice for
    /// effects. Each level is ordered by Id, so list order follows ids.
    /// </summary>
    private void LoadTablesInMemory()
    {
        // pre load tables instead of query everytime a DB attribute is needed
        allBaseItemList = _connection.Table<BaseItem>().ToList();
        allItemContextList = _connection.Table<ItemContext>().ToList();
        allItemPersonalityList = _connection.Table<ItemPersonality>().ToList();
        allBaseShopList = _connection.Table<BaseShop>().ToList();
        allAvatarList = _connection.Table<Avatar>().OrderBy(x => x.ViewingOrder).ToList();
        // Raw Generality rows are used only to build the three name lists and are not cached
        // themselves.
        var allGeneralityList = FindAllGenerality();
        allGeneralityMaleNamesList = new List<string>();
        allGeneralityFemaleNamesList = new List<string>();
        allGeneralitySurnamesList = new List<string>();
        foreach (var generality in allGeneralityList)
        {
            // Any gender other than MALE lands in the female list.
            if (generality.Gender == Gender.MALE)
            {
                allGeneralityMaleNamesList.Add(generality.Name);
            } else
            {
                allGeneralityFemaleNamesList.Add(generality.Name);
            }
            // A surname is added for every row, so a surname shared by several rows is picked
            // proportionally more often.
            allGeneralitySurnamesList.Add(generality.Surname);
        }

        allEncounterList = _connection.Table<Encounter>().OrderBy(x => x.Id).ToList();

        foreach (var encounter in allEncounterList)
        {
            encounter.ConditionList.AddRange(_connection.Table<EncounterCondition>().Where(x => x.EncounterId == encounter.Id).ToList());

            var dialogueList = _connection.Table<EncounterDialogue>().Where(x => x.EncounterId == encounter.Id).OrderBy(x => x.Id).ToList();
            foreach (var dialogue in dialogueList)
            {
                var choiceList = _connection.Table<EncounterChoice>().Where(x => x.EncounterDialogueId == dialogue.Id).OrderBy(x => x.Id).ToList();
                foreach (var choice in choiceList)
                {
                    var effectList = _connection.Table<EncounterEffect>().Where(x => x.EncounterChoiceId == choice.Id).OrderBy(x => x.Id).ToList();
                    choice.EffectList.AddRange(effectList);

                    dialogue.ChoiceList.Add(choice);
                }
                encounter.DialogueList.Add(dialogue);
            }
        }

        Debug.Log("All database tables loaded in memory.");
    }

    /// <summary>
    /// Returns null when no persistent file exists. Otherwise it returns the lowercase hex MD5 of
    /// the whole file, in the same format as the internal-copy hashes.
    /// </summary>
    private string LoadExistingDbHash()
    {
        if (!PersistentDbExists())
        {
            Debug.LogWarning("No local database for computing hash");
            return null;
        }

        using (var md5Instance = MD5.Create())
        {
            using (FileStream existingDbFs = File.OpenRead(GetPersistentDbPath()))
            {
                var existingDbHash = BitConverter.ToString(md5Instance.ComputeHash(existingDbFs)).Replace("-", "").ToLower();
                Debug.Log("Local db hash " + existingDbHash);
                return existingDbHash;
            }
        }
    }

    #endregion Constructor

    /// <summary>
    /// Called from DatabaseManager.OnDestroy.
    /// </summary>
    public void CloseConnection()
    {
        _connection.Close();
    }


    


    #region avatar

    /// <summary>
    /// The copy keeps the ViewingOrder sort applied at load time.
    /// </summary>
    public List<Avatar> GetAllAvatar()
    {
        return (allAvatarList.ToList());
    }
    /// <summary>
    /// First throws InvalidOperationException when no avatar has the id, unlike GetBaseShop and
    /// GetEncounter, which return null.
    /// </summary>
    public Avatar GetAvatar(int id)
    {
        return GetAllAvatar().Where(x => x.Id == id).First();
    }

    #endregion avatar


    #region generality
    public List<Generality> FindAllGenerality()
    {
        return (_connection.Table<Generality>().ToList());
    }
    /// <summary>
    /// Return a Generality
    /// 
    /// If the sex is not specified, the sex will be random, otherwise sex
    /// and name will be chosen according to the specified sex.
    /// </summary>
    /// <param name="fixedGender"></param>
    /// <returns></returns>
    public Generality GetRandomGenerality(Gender? fixedGender = null)
    {
        var generality = new Generality();
        if (fixedGender != null)
        {
            generality.Gender = (Gender)fixedGender;
        } else
        {
            generality.Gender = Utils.CoinToss() ? Gender.MALE : Gender.FEMALE;
        }
        var name = GetRandomGeneralityNameBySex(generality.Gender);
        generality.Name = name;
        var surname = GetRandomGeneralitySurname();
        generality.Surname = surname;
        return (generality);
    }
    private string GetRandomGeneralityNameBySex(Gender sex)
    {
        // Picks a random element from a copy of the cached list, using an index drawn for that
        // list's count.
        if (sex == Gender.MALE)
            return allGeneralityMaleNamesList.ToList().ElementAt(Utils.GetRandomIndexForList(allGeneralityMaleNamesList.Count));
        return allGeneralityFemaleNamesList.ToList().ElementAt(Utils.GetRandomIndexForList(allGeneralityFemaleNamesList.Count));
    }
    private string GetRandomGeneralitySurname()
    {
        return allGeneralitySurnamesList.ToList().ElementAt(Utils.GetRandomIndexForList(allGeneralitySurnamesList.Count));
    }
    #endregion generality

    #region item

    #region base

    public List<BaseItem> GetAllBaseItem()
    {
        return (allBaseItemList.ToList());
    }
    /// <summary>
    /// Filters by category and sorts by Id ascending.
    /// </summary>
    public List<BaseItem> GetBaseItemByCategoryOrderById(ItemCategory category)
    {
        return (GetAllBaseItem().Where(x => x.Category == category).OrderBy(x => x.Id).ToList());
    }
    public BaseItem GetBaseItem(int id)
    {
        return GetAllBaseItem().Where(x => x.Id == id).First();
    }
    /// <summary>
    /// Logs an error and returns null when no item has the rarity. Removals happen on the copied
    /// list, so the cache is untouched.
    /// </summary>
    public BaseItem GetRandomBaseItemOfRarity(Rarity rarity)
    {
        var itemlist = GetAllBaseItemByRarity(rarity);
        if (itemlist == null || itemlist.Count == 0)
        {
            Debug.LogError("FindAllBaseItemByRarity found 0 rows for rarity " + rarity);
            return null;
        }
        /* exclude item not related to the current day of year */
        var holidayItemsToBeRemoved = GetHolidayItemsToBeRemoved();
        if (holidayItemsToBeRemoved.Count != 0)
        {
            itemlist.RemoveAll(x => holidayItemsToBeRemoved.Contains(x.Id));
        }

        return itemlist.ElementAt(Utils.GetRandomIndexForList(itemlist.Count));
    }
    private List<int> GetHolidayItemsToBeRemoved()
    {
        var idList = new List<int>();

        return (idList);
    }
    private List<BaseItem> GetAllBaseItemByRarity(Rarity rarity)
    {
        return (GetAllBaseItem().Where(x => x.Rarity.Equals(rarity)).ToList());
    }
    #endregion base

    #region context

    private List<ItemContext> GetAllItemContext()
    {
        return (allItemContextList.ToList());
    }
    public ItemContext GetItemContext(int id)
    {
        return GetAllItemContext().Where(x => x.Id == id).First();
    }

    /// <summary>
    /// Keeps contexts whose [YearMin, YearMax] overlaps [yearMin, yearMax]. For a query of
    /// 1965–1980, a context of 1950–1970 is kept (1950 &lt;= 1980 and 1970 &gt;= 1965), while
    /// 1981–1990 is dropped (1981 &gt; 1980).
    /// </summary>
    private List<ItemContext> GetAllItemContextByRarityForYearRange(Rarity rarity, int yearMin, int yearMax)
    {
        return (GetAllItemContext().Where(x => x.Rarity.Equals(rarity) && x.YearMin <= yearMax && !(x.YearMax < yearMin)).ToList());
    }
    /// <summary>
    /// Returns null, without logging, when no context matches.
    /// </summary>
    public ItemContext GetRandomContextOfRarity(Rarity rarity, int yearMin, int yearMax)
    {
        var contextList = GetAllItemContextByRarityForYearRange(rarity, yearMin, yearMax);
        if (contextList == null || contextList.Count == 0)
        {
            return (null);
        }
        return (contextList.ElementAt(Utils.GetRandomIndexForList(contextList.Count)));
    }
    #endregion context

    #region personality

    public List<ItemPersonality> GetAllItemPersonality()
    {
        return (allItemPersonalityList.ToList());
    }
    public ItemPersonality GetItemPersonality(int id)
    {
        return GetAllItemPersonality().Where(x => x.Id == id).First();
    }
    private List<ItemPersonality> GetAllItemPersonalityByRarityForYearMin(Rarity rarity, int yearMin)
    {
        // Only the upper bound is checked: a personality is kept when its YearMax >= yearMin, and
        // its YearMin is ignored. With yearMin 1965, YearMax 1960 is dropped and YearMax 1965 is
        // kept.
        return (GetAllItemPersonality().Where(x => x.Rarity.Equals(rarity) && !(x.YearMax < yearMin)).ToList());
    }
    public ItemPersonality GetRandomPersonalityOfRarity(Rarity rarity, int yearMin)
    {
        var personalityList = GetAllItemPersonalityByRarityForYearMin(rarity, yearMin);
        if (personalityList == null || personalityList.Count == 0)
        {
            return (null);
        }
        return (personalityList.ElementAt(Utils.GetRandomIndexForList(personalityList.Count)));
    }
    #endregion personality


    #endregion item

    #region shop
    public List<BaseShop> GetAllBaseShop()
    {
        return (allBaseShopList.ToList());
    }

    public BaseShop GetStartingShop()
    {
        return GetBaseShop(STARTING_SHOP_ID);
    }
    public BaseShop GetBaseShop(int id)
    {
        // Find returns null when no shop has the id.
        return (GetAllBaseShop().Find(x => x.Id == id));
    }
    public BaseShop GetNextBaseShop(BaseShop baseShop)
    {
        // The next shop is the one whose id is exactly one higher, so a gap in ids ends the chain.
        return (GetAllBaseShop().Find(x => x.Id == baseShop.Id + 1));
    }
    /// <summary>
    /// With shop ids 1, 2, 3 and 5, the result is [1, 2, 3]. If shop 1 is missing, the list is
    /// empty.
    /// </summary>
    public List<int> GetAllShopsIDOrderedList()
    {
        var idList = new List<int>();

        var currentShop = GetStartingShop();
        while (currentShop != null)
        {
            idList.Add(currentShop.Id);
            currentShop = GetNextBaseShop(currentShop);
        }

        return (idList);
    }

    #endregion shop
    

    #region encounter
    public List<Encounter> GetAllEncounter()
    {
        return (allEncounterList.ToList());
    }
    /// <summary>
    /// Splits the cached encounters on HasPriority; GetAllStandardEncounter takes the false side.
    /// </summary>
    public List<Encounter> GetAllPriorityEncounter()
    {
        return (GetAllEncounter().FindAll(x => x.HasPriority == true));
    }
    public List<Encounter> GetAllStandardEncounter()
    {
        return (GetAllEncounter().FindAll(x => x.HasPriority == false));
    }
    public Encounter GetEncounter(int id)
    {
        // Returns null when no encounter has the id.
        return (GetAllEncounter().Find(x => x.Id == id));
    }
    #endregion encounter


}
