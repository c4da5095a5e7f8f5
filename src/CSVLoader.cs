using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic.FileIO;  // TextFieldParser
using SQLite4Unity3d;
using UnityEngine;

/// <summary>
/// Editor-only loader of the game data: each "Table.csv" in the db folder fills the table of the
/// row class of that name. The header line names the columns (properties of the class), every
/// other line is a row; a field in double quotes may hold commas, a field is kept as the file
/// writes it (spaces included), and an empty field leaves the property at its default.
/// </summary>
public static class CSVLoader
{
    /// <summary>
    /// Enum columns are read by the enum's own parser, as the game reads the same names in its data.
    /// </summary>
    private static readonly Dictionary<Type, Func<string, object>> ENUM_PARSERS = new Dictionary<Type, Func<string, object>>
    {
        { typeof(Condition), x => ConditionMethods.ParseCondition(x) },
        { typeof(District), x => DistrictMethods.ParseDistrict(x) },
        { typeof(Effect), x => EffectMethods.ParseEffect(x) },
        { typeof(EncounterCharacter), x => EncounterCharacterMethods.ParseEncounterCharacter(x) },
        { typeof(EncounterType), x => EncounterTypeMethods.ParseEncounterType(x) },
        { typeof(ItemCategory), x => ItemCategoryMethods.ParseItemCategory(x) },
        { typeof(Rarity), x => RarityMethods.ParseRarity(x) }
    };

    /// <summary>
    /// All the files go in one transaction, so a bad value leaves every table empty.
    /// </summary>
    public static void LoadAllCSVOnDatabase(SQLiteConnection connection)
    {
        connection.RunInTransaction(() =>
        {
            foreach (var path in Directory.GetFiles(SaveService.GetDbFilesPath(""), "*.csv").OrderBy(x => x))
            {
                var rows = LoadCSV(connection, path);
                connection.InsertAll(rows, false);
                Debug.Log(rows.Count + " rows loaded from " + Path.GetFileName(path));
            }
        });
    }

    private static List<object> LoadCSV(SQLiteConnection connection, string path)
    {
        var tableName = Path.GetFileNameWithoutExtension(path);
        var type = typeof(CSVLoader).Assembly.GetType(tableName);
        if (type == null)
        {
            throw new UnityException("No row class for " + path);
        }
        var mapping = connection.GetMapping(type);
        var rows = new List<object>();
        using (var parser = new TextFieldParser(path) { Delimiters = new[] { "," }, HasFieldsEnclosedInQuotes = true, TrimWhiteSpace = false })
        {
            var header = parser.ReadFields();
            var columns = new SQLite.TableMapping.Column[header.Length];
            for (int i = 0; i < header.Length; i++)
            {
                columns[i] = mapping.FindColumnWithPropertyName(header[i]);
                if (columns[i] == null)
                {
                    throw new UnityException(tableName + " has no column " + header[i]);
                }
            }
            while (!parser.EndOfData)
            {
                var fields = parser.ReadFields();
                var row = Activator.CreateInstance(type);
                for (int i = 0; i < columns.Length; i++)
                {
                    if (!string.IsNullOrEmpty(fields[i]))
                    {
                        columns[i].SetValue(row, ParseValue(columns[i].ColumnType, fields[i]));
                    }
                }
                rows.Add(row);
            }
        }
        return rows;
    }

    private static object ParseValue(Type type, string text)
    {
        if (ENUM_PARSERS.TryGetValue(type, out var parse))
        {
            return parse(text);
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text.ToUpperInvariant());
        }
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
