/*
 * Shows a scrolling credits screen. On enable the text is moved to the start point and filled by
 * GetCreditsText, and the credits music starts; each frame the text then moves up at
 * scrollVelocity. Once the text has scrolled past the viewport, the screen closes itself by the
 * same path as the close button, which ends the credits music and asks FaderCanvas to fade.
 * FaderCanvas then broadcasts ExecuteAfterFade back here to deactivate the object, so the next
 * enable starts again from the top.
 */
using System.Text;
using Localization;
using TMPro;
using UnityEngine;

public class CreditsCanvas : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI scrollingText;
    [SerializeField] private Transform startingPoint;
    [SerializeField] private RectTransform viewport;
    /// <summary>
    /// World units per second, because Update multiplies it by Time.deltaTime; a larger value makes
    /// the credits finish sooner.
    /// </summary>
    [SerializeField] private float scrollVelocity = 0.8f;

    /// <summary>
    /// Colour applied only to the first, underlined heading.
    /// </summary>
    private readonly Color32 DL_COLOR = new Color32(255, 150, 6, 255);

    /// <summary>
    /// TITLE_SIZE sizes section headings and the taller separator line; MAIN_TITLE_SIZE is used
    /// only for the first two headings.
    /// </summary>
    private const int TITLE_SIZE = 50;
    private const int MAIN_TITLE_SIZE = 65;

    /// <summary>
    /// Lets the automatic close run only once per showing; OnEnable sets it back to true.
    /// </summary>
    private bool canBeClosed;

    private void OnEnable()
    {
        // Position is reset on each enable so a reopened screen scrolls from the start instead of
        // from where it stopped.
        scrollingText.transform.position = startingPoint.position;

        canBeClosed = true;
        
        MusicManager.Instance.CreditsHaveStarted();

        scrollingText.text = GetCreditsText();
    }

    private void Update()
    {
        // Translating in world space keeps the movement straight up, whatever the rotation of the
        // text's parents.
        scrollingText.transform.Translate(new Vector3(0, scrollVelocity, 0) * Time.deltaTime, Space.World);

        if (canBeClosed == true)
        {
            // Subtracting the text's height means the test passes only when the whole block, not
            // just its top, has risen to the viewport's anchored y.
            if ((scrollingText.rectTransform.anchoredPosition.y - scrollingText.rectTransform.rect.height) >= viewport.anchoredPosition.y)
            {
                // Cleared before closing because the text keeps scrolling until the fade finishes,
                // and later frames must not start another fade.
                canBeClosed = false;

                CloseButton();
            }
        }
    }

    public void CloseButton()
    {
        MusicManager.Instance.CreditsClosed();
        
        // The fader plays its animation and, once ready, broadcasts ExecuteAfterFade to this
        // object.
        FaderCanvas.Instance.Fade(this.gameObject);
    }

    /// <summary>
    /// Reached by name through FaderCanvas's BroadcastMessage, so the method name must stay exactly
    /// as it is.
    /// </summary>
    private void ExecuteAfterFade()
    {
        gameObject.SetActive(false);
    }

    private void CloseByKey()
    {
        this.CloseButton();
    }

    /// <summary>
    /// Builds the whole credits text as one rich-text string: headings are wrapped by the
    /// TextService size and colour helpers, section names are looked up by localization key, and
    /// entries are plain lines.
    /// </summary>
    public string GetCreditsText()
    {
        StringBuilder sb = new StringBuilder();

        sb.AppendLine(TextService.SizedText(MAIN_TITLE_SIZE, TextService.ColoredText(DL_COLOR, "<u>DEALER'S LIFE 2</u>")));
        sb.Append(this.SeparatorTitle());

        sb.AppendLine(TextService.SizedText(MAIN_TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsDrabelor")));
        // Entry lines like this are fixed text; only headings and a few keyed lines come from
        // LocalizationManager.
        sb.AppendLine("Live to Drabelor, Drabelor to live!");
        sb.Append(SeparatorNormal());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, "Alex 'Nova' Rivers"));
        sb.AppendLine(LocalizationManager.Instance.GetTextByKey("creditsDevOne"));
        sb.Append(this.SeparatorNormal());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, "Sam 'Echo' Morgan"));
        sb.AppendLine(LocalizationManager.Instance.GetTextByKey("creditsDevTwo"));
        sb.Append(this.SeparatorTitle());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsGraphics")));
        sb.AppendLine("Jamie Holt (@artist_handle)");
        sb.Append(this.SeparatorTitle());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsMarketing")));
        sb.AppendLine("Robin Lake (@marketing_handle)");
        sb.Append(this.SeparatorTitle());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsMusic")));
        sb.AppendLine("Jerry Five - Casey Brooks (music.example)");
        sb.AppendLine("Aces High - Casey Brooks (music.example)");
        sb.AppendLine("Funkorama - Casey Brooks (music.example)");
        sb.AppendLine("Cool Rock - Casey Brooks (music.example)");
        sb.AppendLine("Slow Burn - Casey Brooks (music.example)");
        sb.AppendLine("Chill Wave - Casey Brooks (music.example)");
        sb.AppendLine("Shaving Mirror - Casey Brooks (music.example)");
        sb.AppendLine("Pyro Flow - Casey Brooks (music.example)");
        sb.AppendLine("Your Call - Casey Brooks (music.example)");
        sb.AppendLine("Home Base Groove - Casey Brooks (music.example)");
        sb.AppendLine("Pixel Polka Faster - Casey Brooks (music.example)");
        sb.AppendLine("Upbeat Forever - Casey Brooks (music.example)");
        sb.AppendLine("Feelin Good - Casey Brooks (music.example)");
        sb.AppendLine("Plain Loafer - Casey Brooks (music.example)");
        sb.AppendLine("Licensed under Creative Commons: By Attribution 3.0");
        sb.AppendLine("http://creativecommons.org/licenses/by/3.0/");

        sb.Append(this.SeparatorTitle());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsSound")));
        sb.AppendLine("sh_shop_door_bell_openclose - Sound Author One\n(freesound.org/people/sound_author_one/sounds/72197/)");
        sb.AppendLine("Scream_02 - Sound Author Two\n(freesound.org/people/sound_author_two/sounds/21324/)");
        sb.AppendLine("Licensed under Creative Commons: By Attribution 3.0");
        sb.AppendLine("http://creativecommons.org/licenses/by/3.0/");
        sb.Append(SeparatorNormal());
        sb.AppendLine("Interface and Item Sounds - Asset Author One");
        sb.AppendLine("Medieval Fantasy SFX Pack - Tao & Sound");
        sb.AppendLine("CasinoSFXPack - Taylor Reed (sfx.example)");
        sb.AppendLine("Game Assets Pack - Asset Author Two (assets.example)");

        sb.Append(this.SeparatorTitle());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsSpanishLoc")));
        sb.AppendLine("Jordan Vale");
        sb.Append(this.SeparatorNormal());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsGermanLoc")));
        sb.AppendLine("Morgan Finch");
        sb.Append(this.SeparatorNormal());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsTurkishLoc")));
        sb.AppendLine("Riley Stone");
        sb.Append(this.SeparatorNormal());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsChineseLoc")));
        sb.AppendLine("Avery Quinn");
        sb.Append(this.SeparatorNormal());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsPortugueseLoc")));
        sb.AppendLine("Drew Palmer");


        sb.Append(this.SeparatorTitle());

        sb.AppendLine(TextService.SizedText(TITLE_SIZE, LocalizationManager.Instance.GetTextByKey("creditsSpecialThanks")));
        sb.AppendLine("Parker Hale");
        sb.AppendLine("XY");
        sb.AppendLine("Logan 'Shadow' Price");
        sb.AppendLine("Quinn 'Spark' Ellis");
        sb.AppendLine("Reese 'Drift' Carter");
        sb.AppendLine("Skyler 'Rune' Hayes");
        sb.AppendLine("Emerson 'Comet' Ward");
        sb.AppendLine(LocalizationManager.Instance.GetTextByKey("creditsJohnOliver"));

        sb.Append(SeparatorTitle());



        sb.Append(SeparatorTitle());

        // Appended without a newline because it is the last text.
        sb.Append(LocalizationManager.Instance.GetTextByKey("creditsDisclaimer"));

        return sb.ToString();
    }

    /// <summary>
    /// Sizing the newline at TITLE_SIZE makes the blank line as tall as a heading, so sections get
    /// a wider gap than the plain newline of SeparatorNormal.
    /// </summary>
    private string SeparatorTitle()
    {
        return TextService.SizedText(TITLE_SIZE, "\n");
    }

    private string SeparatorNormal()
    {
        return "\n";
    }
}
