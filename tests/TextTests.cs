/*
 * Checks that the game's texts resolve: each must be non-empty and free of the marker that a
 * missing key produces. The tests play days of a new game to collect newspaper articles, tips and
 * encounter dialogues, and query the encounter generator against its conditions. They also drive
 * the options window to switch currency and language and read the localization manager's output.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Localization;
using TMPro;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// The texts (localization, TextService), the morning paper, the special-character encounters and
/// the language and currency options.
/// </summary>
public class TextTests
{
    /// <summary>
    /// Prefix of the text given for a missing localization key, as the last test checks.
    /// </summary>
    private const string ERROR = "[ERROR KEY";

    public TextTests()
    {
        // Runs before each test, since xUnit builds a new instance for every test.
        Support.Start();
    }

    private static void AssertText(string text)
    {
        Assert.False(string.IsNullOrEmpty(text));
        Assert.DoesNotContain(ERROR, text);
    }

    [Fact]
    public void MorningPaperHasArticlesAndTipsWithTexts()
    {
        Game game = Support.NewGame();
        // Six days of the paper, each one regenerated by StartNewDay.
        for (int day = 1; day <= 6; day++)
        {
            game.StartNewDay();
            Assert.NotEmpty(game.ArticlesForNewspaper);
            foreach (Article article in game.ArticlesForNewspaper)
            {
                AssertText(article.Title);
                AssertText(article.Description);
            }
            Assert.All(game.DailyTipsForNewspaper, x => AssertText(x.Description));
        }

        // Also checks 70 random articles, the grace-period tip and tip ids 1 to 25, apart from any
        // played day.
        Assert.All(NewspaperGeneratorService.GenerateRandomArticleList(70), x => { AssertText(x.Title); AssertText(x.Description); });
        AssertText(NewspaperGeneratorService.GetLoseGameGracePeriodDailyTip().Description);
        for (int id = 1; id <= 25; id++)
        {
            AssertText(new ArticleDailyTip(id).Description);
        }
    }

    [Fact]
    public void PlayedGameMeetsEncountersOnceEachAndResolvesTheirChoices()
    {
        Game game = Support.NewGame();
        List<int> met = new List<int>();
        // Forty days; only days whose first customer is an encounter are followed.
        for (int day = 1; day <= 40; day++)
        {
            game.StartNewDay();
            game.OpenShop();
            Customer customer = game.Customers[0];
            if (customer.Type != CustomerType.ENCOUNTER)
                continue;

            // An id met twice fails the test: each encounter must come at most once.
            Assert.DoesNotContain(customer.Encounter.Id, met);
            met.Add(customer.Encounter.Id);
            EncounterDialogue dialogue = customer.Encounter.FirstDialogue;
            while (dialogue != null)
            {
                AssertText(dialogue.Description);
                // Takes the first choice whose condition holds; First throws if none holds, which
                // fails the test.
                EncounterChoice choice = dialogue.ChoiceList.First(x => x.ConditionKey.IsValid(x.ConditionValue, game));
                AssertText(choice.GetLabel(game.FameLevel));
                AssertText(game.ResolveEncounterChoice(choice, customer.Encounter));
                // A final choice ends the dialogue; otherwise the next dialogue is looked up by
                // its id.
                dialogue = choice.IsFinal ? null : customer.Encounter.GetDialogue(choice.NextEncounterDialogueId);
            }
        }

        // At least three encounters must be met, and the completed list must hold exactly those.
        Assert.True(met.Count >= 3, "encounters met: " + met.Count);
        Assert.Equal(met.OrderBy(x => x), game.CompletedEncounters.OrderBy(x => x));
    }

    [Fact]
    public void StandardEncounterFollowsLuckAndConditions()
    {
        Game game = Support.NewGame();
        for (int i = 0; i < 20; i++)
        {
            foreach (bool isPositive in new[] { true, false })
            {
                Encounter encounter = EncounterGeneratorService.GenerateStandardEncounter(game, isPositive);
                // A positive draw may give POSITIVE or NEUTRAL, a negative one NEGATIVE or
                // NEUTRAL.
                Assert.Contains(encounter.Type, new[] { isPositive ? EncounterType.POSITIVE : EncounterType.NEGATIVE, EncounterType.NEUTRAL });
                Assert.False(encounter.HasPriority);
                Assert.All(encounter.ConditionList, x => Assert.True(x.Key.IsValid(x.Value, game)));
            }
        }
    }

    [Fact]
    public void PriorityEncounterComesOnceItsConditionsHold()
    {
        // The cheat nickname gives a high fame level, so only the ENCOUNTER conditions are missing.
        Game game = Support.NewGame(DifficultyLevel.NORMAL, "idkfa");
        Encounter priority = DatabaseManager.Instance.DataService.GetAllPriorityEncounter().First();
        // Nothing is offered while its required encounters are not completed.
        Assert.Null(EncounterGeneratorService.GeneratePriorityEncounter(game));

        // Each ENCOUNTER condition's value is parsed as the id of an encounter to mark completed.
        game.CompletedEncounters.AddRange(priority.ConditionList.Where(x => x.Key == Condition.ENCOUNTER).Select(x => int.Parse(x.Value)));
        Assert.Equal(priority.Id, EncounterGeneratorService.GeneratePriorityEncounter(game).Id);

        // Once completed itself, the encounter is no longer offered.
        game.CompletedEncounters.Add(priority.Id);
        Assert.Null(EncounterGeneratorService.GeneratePriorityEncounter(game));
    }

    [Fact]
    public void OptionsChangeCurrencyAndLanguage()
    {
        Support.Add("SoundManager");
        OptionsWindow window = (OptionsWindow)Support.Add("OptionsWindow");
        // The private currencySelector field is read by reflection, and a label is added when it
        // has none.
        GameObject currencySelector = (GameObject)typeof(OptionsWindow).GetField("currencySelector", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
        TextMeshProUGUI currencyLabel = currencySelector.GetComponentInChildren<TextMeshProUGUI>() ?? currencySelector.AddComponent<TextMeshProUGUI>();
        Assert.Equal("$1,500", LocalizationManager.Instance.GetLocalizedStringForCurrency(1500));

        window.ChangeCurrencyButton(true);
        Assert.Equal("€", currencyLabel.text);
        // The minus sign goes before the currency symbol.
        Assert.Equal("-€1,500", LocalizationManager.Instance.GetLocalizedStringForCurrency(-1500));
        // From € at index 1, two steps back reach 0 and then wrap to the last currency.
        window.ChangeCurrencyButton(false);
        window.ChangeCurrencyButton(false);
        Assert.Equal(TextService.CURRENCY_LIST.Last(), currencyLabel.text);
        Assert.Equal(TextService.CURRENCY_LIST.Length - 1, OptionsService.CurrencyId);

        // A label localized with key ok shows OK; it is then cleared so the language change has to
        // write it again.
        TextMeshProUGUI label = Support.Add("UILocalization,TextMeshProUGUI", "key=ok").GetComponent<TextMeshProUGUI>();
        Assert.Equal("OK", label.text);
        label.text = "";

        // English is the only language shipped: the next one wraps to it, kept in the options.
        window.ChangeLanguageButton(true);
        // The language stored after wrapping is the first entry of the list.
        Assert.Equal(LocalizationManager.LOCALIZATION_LIST[0], OptionsService.LocalizationId);
        Assert.Equal("OK", label.text);
    }

    [Fact]
    public void MissingKeysPlaceholdersAndCurrencyRules()
    {
        Assert.StartsWith(ERROR, LocalizationManager.Instance.GetTextByKey("noSuchKey"));
        Assert.StartsWith(ERROR, new EncounterDialogue { LocalizationKey = "noSuchKey" }.Description);

        string description = EmployeeType.ANALYST.GetDescription();
        // The analyst description fills its placeholder with the competence skill name in green,
        // leaving no brace.
        Assert.Contains(TextService.ColoredText(TextService.GREEN_TEXT_COLOR, LocalizationManager.Instance.GetTextByKey("playerSkillCompetence")), description);
        Assert.DoesNotContain("{", description);

        // A choice that costs cash shows the cost in red, in the currency of the options.
        EncounterChoice choice = DatabaseManager.Instance.DataService.GetAllEncounter().SelectMany(x => x.DialogueList).SelectMany(x => x.ChoiceList)
            .First(x => x.EffectList.Any(e => e.Key == Effect.CASH && long.Parse(e.Value) < 0));
        // A CASH value of -1500 gives a cost of 1500, so the label must end with (-$1,500) in red.
        long cost = -long.Parse(choice.EffectList.First(e => e.Key == Effect.CASH).Value);
        Assert.EndsWith(TextService.ColoredText(TextService.RED_TEXT_COLOR, "(-$" + cost.ToString("N0", CultureInfo.InvariantCulture) + ")"), choice.GetLabel(FameLevel.NOVICE));
        // Set directly, currency 2 replaces the dollar sign in labels and in amounts past the int
        // range such as 5,000,000,000.
        OptionsService.CurrencyId = 2;
        Assert.Contains("-" + TextService.CURRENCY_LIST[2] + cost.ToString("N0", CultureInfo.InvariantCulture), choice.GetLabel(FameLevel.NOVICE));
        Assert.Equal(TextService.CURRENCY_LIST[2] + "5,000,000,000", LocalizationManager.Instance.GetLocalizedStringForCurrency(5000000000));
    }
}
