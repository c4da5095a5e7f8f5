/*
 * Generate copies the CSV folder into a fresh temporary root, points the persistent data path
 * there, and runs the DataService generation path from that folder. It then hands back the
 * database file that generation wrote. One test checks the contents through DataService queries.
 * Another compares a row-by-row JSON dump of the generated database with the bundled one, table by
 * table. The other two run the data-check components and resolve each final encounter choice, with
 * Engine.Errors collecting any error logged.
 */
using System;
using System.IO;
using System.Linq;
using SQLite4Unity3d;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class DatabaseTests
{
    /// <summary>
    /// A path relative to a repository root, joined both to Support.Root and to the temporary root.
    /// </summary>
    private static readonly string DB_FOLDER = Path.Combine("Assets", "Editor Default Resources", "db");

    /// <summary>
    /// The bundled database: the one database file in the streaming assets under root.
    /// </summary>
    private static string BundledDb(string root)
    {
        // Single throws if the folder holds no .db file or more than one.
        return Directory.GetFiles(Path.Combine(root, "Assets", "StreamingAssets"), "*.db").Single();
    }

    /// <summary>
    /// Runs DataService's generation path in a copy of the repository's db folder (with fresh
    /// persistent data), so the bundled database is left as it is. Returns the generated file.
    /// </summary>
    private static string Generate(out DataService dataService)
    {
        Support.Start();
        // The "N" format gives 32 hex digits without hyphens, so each call gets its own folder.
        string root = Path.Combine(Path.GetTempPath(), "game-db-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(root, DB_FOLDER));
        Directory.CreateDirectory(Path.Combine(root, "Assets", "StreamingAssets"));
        foreach (var file in Directory.GetFiles(Path.Combine(Support.Root, DB_FOLDER)))
        {
            File.Copy(file, Path.Combine(root, DB_FOLDER, Path.GetFileName(file)));
        }
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(root, "persistent"));
        // DataService(true) resolves its paths from the current directory, so it reads and writes
        // the copy. The finally block restores Support.Root even when the constructor throws.
        Directory.SetCurrentDirectory(root);
        try
        {
            dataService = new DataService(true);
        }
        finally
        {
            Directory.SetCurrentDirectory(Support.Root);
        }
        return BundledDb(root);
    }

    [Fact]
    public void GenerationLoadsEveryCsvFileAndDataServiceReadsItBack()
    {
        Generate(out var data);

        Assert.Empty(Engine.Errors);
        // Avatars must come back already sorted by ViewingOrder.
        Assert.True(data.GetAllAvatar().Select(x => x.ViewingOrder).SequenceEqual(data.GetAllAvatar().Select(x => x.ViewingOrder).OrderBy(x => x)));
        Assert.All(data.GetAllAvatar().SelectMany(x => new[] { x.Charisma, x.Competence, x.Insight, x.Luck }), x => Assert.InRange(x, 0, 3));
        Assert.Contains(data.FindAllGenerality(), x => x.Gender == Gender.MALE);
        Assert.Contains(data.FindAllGenerality(), x => x.Gender == Gender.FEMALE);
        Assert.False(string.IsNullOrEmpty(data.GetRandomGenerality(Gender.FEMALE).GetFullName().Trim()));
        foreach (Rarity rarity in Enum.GetValues(typeof(Rarity)))
        {
            Assert.NotNull(data.GetRandomBaseItemOfRarity(rarity));
            // Years 1 and 2020 test both ends of the context year range.
            Assert.NotNull(data.GetRandomContextOfRarity(rarity, 1, 1));
            Assert.NotNull(data.GetRandomContextOfRarity(rarity, 2020, 2020));
            Assert.NotNull(data.GetRandomPersonalityOfRarity(rarity, 2020));
        }
        foreach (ItemCategory category in Enum.GetValues(typeof(ItemCategory)))
        {
            Assert.NotEmpty(data.GetBaseItemByCategoryOrderById(category));
        }
        // Shop ids must run from 1 to the number of shops, in order.
        Assert.Equal(Enumerable.Range(1, data.GetAllBaseShop().Count), data.GetAllShopsIDOrderedList());
        Assert.Equal(19, data.GetBaseShop(data.GetAllBaseShop().Count).FamePoints);
        // A distinct count equal to the number of enum values means every character and type
        // occurs in at least one encounter.
        Assert.Equal(Enum.GetValues(typeof(EncounterCharacter)).Length, data.GetAllEncounter().Select(x => x.Character).Distinct().Count());
        Assert.Equal(Enum.GetValues(typeof(EncounterType)).Length, data.GetAllEncounter().Select(x => x.Type).Distinct().Count());
        Assert.NotEmpty(data.GetAllPriorityEncounter());
        Assert.All(data.GetAllEncounter(), x => Assert.NotEmpty(x.FirstDialogue.ChoiceList));

        // CSVLoader's rules: a quoted field keeps its comma, an empty field leaves the default.
        Assert.Contains(",", data.GetBaseItem(19).FlavorText);
        Assert.Null(data.GetEncounter(1).FirstDialogue.LocalizationKey);
        // The second choice of the second dialogue of encounter 1.
        Assert.Equal(Condition.ITEM_FREE_SLOTS, data.GetEncounter(1).DialogueList[1].ChoiceList[1].ConditionKey);
    }

    /// <summary>
    /// The bundled database must hold what generation makes of the CSV files (README: how to rebuild it).
    /// </summary>
    [Fact]
    public void BundledDatabaseHoldsTheCsvData()
    {
        string generated = Generate(out _);

        Assert.Equal(Dump(BundledDb(Support.Root)), Dump(generated));
    }

    private static string Dump(string file)
    {
        var tables = new[] { typeof(Avatar), typeof(Generality), typeof(BaseItem), typeof(ItemContext), typeof(ItemPersonality), typeof(BaseShop), typeof(Encounter), typeof(EncounterCondition), typeof(EncounterDialogue), typeof(EncounterChoice), typeof(EncounterEffect) };
        // Opened read-only, so dumping the bundled database can't change it.
        using (var connection = new SQLiteConnection(file, SQLiteOpenFlags.ReadOnly))
        {
            // Rows are ordered by Id within each table and the tables follow the array, so any row
            // that differs in content or order makes the two strings differ.
            return string.Join("\n", tables.Select(x => connection.GetMapping(x))
                .SelectMany(x => connection.Query(x, "SELECT * FROM " + x.TableName + " ORDER BY Id"))
                .Select(x => JsonUtility.ToJson(x)));
        }
    }

    [Fact]
    public void DataChecksOfTheShippedDatabaseLogNoError()
    {
        Support.Start();
        // Both components run during the frame below, with go set, and any error they log lands in
        // Engine.Errors.
        new GameObject("GeneralityDatabaseTest").AddComponent<GeneralityDatabaseTest>().go = true;
        new GameObject("EncounterDatabaseTest").AddComponent<EncounterDatabaseTest>().go = true;
        Engine.RunFrames(1);

        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Every final choice applies its effects without error in a game that meets the encounter
    /// conditions (the IDKFA shop and cash, an expert and a brainwasher with their charges).
    /// </summary>
    [Fact]
    public void EveryEncounterChoiceResolves()
    {
        Support.Start();
        foreach (var encounter in DatabaseManager.Instance.DataService.GetAllEncounter())
        {
            foreach (var choice in encounter.DialogueList.SelectMany(x => x.ChoiceList).Where(x => x.IsFinal))
            {
                // A fresh game for each choice keeps the effects of one choice out of the next.
                var game = Support.NewGame(DifficultyLevel.NORMAL, "IDKFA");
                game.HireEmployee(EmployeeGeneratorService.GenerateNewEmployee(true, game.FameLevel, EmployeeType.EXPERT));
                game.HireEmployee(EmployeeGeneratorService.GenerateNewEmployee(true, game.FameLevel, EmployeeType.BRAINWASHER));
                // Charges are reset after hiring, so the two new employees have charges for the
                // choice.
                game.Shop.ResetChargesPerDay();

                game.ResolveEncounterChoice(choice, encounter);

                Assert.True(Engine.Errors.Count == 0, "choice " + choice.Id + ": " + string.Join("; ", Engine.Errors));
            }
        }
    }
}
