/*
 * Holds a serializable customer record: generated identity and looks, hidden traits (greed,
 * competence, impatience, collector), the subset of traits the player has revealed, and an
 * optional item, estimate and encounter. Customer reads those fields for labels, while
 * CustomerSkillMethods and CustomerTypeMethods turn skill and type enums into localized names and
 * fixed UI colours. GetVisibleCustomerSkillsByInsight decides, by independent random rolls scaled
 * by insight, which traits are revealed. For encounter customers, the names come from the attached
 * Encounter's character rather than the generated generality.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Localization;

/// <summary>
/// Private fields carry [SerializeField] so Unity serializes them, while the public properties give
/// plain read and write access.
/// </summary>
[Serializable]
public class Customer
{
    [SerializeField] private Generality generality;
    [SerializeField] private CustomerType type;
    [SerializeField] private int greed;
    [SerializeField] private int competence;
    [SerializeField] private bool impatient;
    [SerializeField] private bool collector;
    /// <summary>
    /// Holds only the traits revealed to the player. The full values stay in greed, competence,
    /// impatient and collector.
    /// </summary>
    [SerializeField] private List<CustomerSkill> visibleSkillList = new List<CustomerSkill>();
    [SerializeField] private InventoryItem inventoryItem;
    [SerializeField] private long estimatedPrice;
    [SerializeField] private Encounter encounter;
    [SerializeField] private int bodyId;
    [SerializeField] private int dressId;
    [SerializeField] private int faceId;
    [SerializeField] private int hairId;
    [SerializeField] private SkinColor skinColor;

    public Generality Generality { get => generality; set => generality = value; }
    public CustomerType Type { get => type; set => type = value; }
    public int Greed { get => greed; set => greed = value; }
    public int Competence { get => competence; set => competence = value; }
    public bool Impatient { get => impatient; set => impatient = value; }
    public bool Collector { get => collector; set => collector = value; }
    public List<CustomerSkill> VisibleSkillList { get => visibleSkillList;  set => visibleSkillList = value; }
    public InventoryItem InventoryItem { get => inventoryItem; set => inventoryItem = value; }
    public long EstimatedPrice { get => estimatedPrice; set => estimatedPrice = value; }
    public Encounter Encounter { get => encounter; set => encounter = value; }
    public int BodyId { get => bodyId; set => bodyId = value; }
    public int DressId { get => dressId; set => dressId = value; }
    public int FaceId { get => faceId; set => faceId = value; }
    public int HairId { get => hairId; set => hairId = value; }
    public SkinColor SkinColor { get => skinColor; set => skinColor = value; }

    /// <summary>
    /// An item whose Id is null or empty counts as absent, so an empty placeholder object does not
    /// count as an item.
    /// </summary>
    public bool HasInventoryItem => inventoryItem != null && !string.IsNullOrEmpty(inventoryItem.Id);

    /// <summary>
    /// The boolean traits are mapped to 1 or 0, so every skill reads as an int. An unknown skill is
    /// logged and returns -1, which is below every real value.
    /// </summary>
    public int GetSkillValue(CustomerSkill customerSkill)
    {
        switch (customerSkill)
        {
            case CustomerSkill.GREED:
                return greed;
            case CustomerSkill.COMPETENCE:
                return competence;
            case CustomerSkill.IMPATIENT:
                return impatient ? 1 : 0;
            case CustomerSkill.COLLECTOR:
                return collector ? 1 : 0;
            default:
                Debug.LogError("Unknown value for unknown CustomerSkill " + customerSkill);
                return -1;
        }
    }

    /// <summary>
    /// For ENCOUNTER customers, the encounter field must be set, because the name is read from its
    /// Character.
    /// </summary>
    public string GetNameForBaloonLabel()
    {
        if (type == CustomerType.ENCOUNTER)
        {
            return encounter.Character.GetName();
        }
        else
        {
            return type.GetName();
        }
    }

    /// <summary>
    /// Encounter customers are titled by their character's name, and everyone else by the generated
    /// full name. The subtitle below is always the type name.
    /// </summary>
    public string GetScanTitle()
    {
        if (type == CustomerType.ENCOUNTER)
            return encounter.Character.GetName();
        else
            return generality.GetFullName();
    }

    public string GetScanSubtitle()
    {
        return type.GetName();
    }

    public override string ToString()
    {
        // The whole inventory item is included only when present. Otherwise it is printed as an
        // empty string.
        return string.Format("[NPC: Generality={0}, Type={1}, Greed={2}, Competence={3}, Impatient={4}, Collector={5}, VisibleSkillList={6}, InventoryItem={7}, EstimatedPrice={8}", generality.ToString(), type.ToString(), greed, competence, impatient, collector, visibleSkillList, inventoryItem != null ? inventoryItem.ToString() : "", estimatedPrice);
    }

    public string ToStringBasicInfo()
    {
        return string.Format("[NPC: Generality={0}, Type={1}, Greed={2}, Competence={3}, Impatient={4}, Collector={5}]", generality.ToString(), type.ToString(), greed, competence, impatient, collector);
    }
}

public static class CustomerSkillMethods
{
    /// <summary>
    /// Unlike Condition and Effect parsing, the input is upper-cased first and failure never
    /// throws. Bad input is logged and falls back to COMPETENCE. A non-null bad string is logged
    /// twice, once with the exception and once with the input.
    /// </summary>
    public static CustomerSkill ParseCustomerSkill(string customerSkillString)
    {
        try
        {
            if (!String.IsNullOrEmpty(customerSkillString))
            {
                return (CustomerSkill)Enum.Parse(typeof(CustomerSkill), customerSkillString.ToUpperInvariant());
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Cannot parse CustomerSkill " + e.Message);
        }
        Debug.LogError("Cannot parse CustomerSkill " + customerSkillString);
        return CustomerSkill.COMPETENCE;
    }

    public static string GetName(this CustomerSkill customerSkill)
    {
        // The localization key is "customerSkill" followed by the lower-cased enum name passed
        // through TextService.Capitalize. The description key below uses the same pattern with
        // "customerSkillDescription".
        return LocalizationManager.Instance.GetTextByKey("customerSkill" + TextService.Capitalize(customerSkill.ToString().ToLower()));
    }
    public static string GetDescription(this CustomerSkill customerSkill)
    {
        return LocalizationManager.Instance.GetTextByKey("customerSkillDescription" + TextService.Capitalize(customerSkill.ToString().ToLower()));
    }

    /// <summary>
    /// These are fixed RGBA text colours, one per skill. They are converted implicitly from Color32
    /// to Color on return.
    /// </summary>
    private static readonly Color32 COLOR_GREED = new Color32(255, 121, 0, 255);
    private static readonly Color32 COLOR_COMPETENCE = new Color32(70, 159, 63, 255);
    private static readonly Color32 COLOR_IMPATIENT = new Color32(42, 112, 154, 255);
    private static readonly Color32 COLOR_COLLECTOR = new Color32(188, 32, 170, 255);
    public static Color GetTextColor(this CustomerSkill customerSkill)
    {
        switch (customerSkill)
        {
            case CustomerSkill.GREED:
                return COLOR_GREED;
            case CustomerSkill.COMPETENCE:
                return COLOR_COMPETENCE;
            case CustomerSkill.IMPATIENT:
                return COLOR_IMPATIENT;
            case CustomerSkill.COLLECTOR:
                return COLOR_COLLECTOR;
            default:
                Debug.LogError("GetColor of an unknown CustomerSkill " + customerSkill.ToString());
                return Color.black;
        }
    }

    /// <summary>
    /// Rolls each trait independently, so any subset can come back, including none. Each
    /// probability is a base plus a per-insight step. At insight 5: greed 0.45+0.25=0.70, collector
    /// 0.30+0.30=0.60, competence 0.15+0.35=0.50, impatient 0+0.40=0.40. At insight 0, impatience
    /// is never revealed. Higher insight favours the traits with larger steps. The list order is
    /// always greed, collector, competence, impatient.
    /// </summary>
    public static List<CustomerSkill> GetVisibleCustomerSkillsByInsight(int insight)
    {
        List<CustomerSkill> visibleSkillList = new List<CustomerSkill>();

        float baseProbabilityOfGreedRevealed = 0.45f;
        float greedModifierByInsight = 0.05f;
        if (Utils.ProbabilityCheck(baseProbabilityOfGreedRevealed + greedModifierByInsight * insight)) visibleSkillList.Add(CustomerSkill.GREED);

        float baseProbabilityOfCollectorRevealed = 0.3f;
        float collectorModifierByInsight = 0.06f;
        if (Utils.ProbabilityCheck(baseProbabilityOfCollectorRevealed + collectorModifierByInsight * insight)) visibleSkillList.Add(CustomerSkill.COLLECTOR);

        float baseProbabilityOfCompetenceRevealed = 0.15f;
        float competenceModifierByInsight = 0.07f;
        if (Utils.ProbabilityCheck(baseProbabilityOfCompetenceRevealed + competenceModifierByInsight * insight)) visibleSkillList.Add(CustomerSkill.COMPETENCE);

        float baseProbabilityOfImpatientRevealed = 0f;
        float impatientModifierByInsight = 0.08f;
        if (Utils.ProbabilityCheck(baseProbabilityOfImpatientRevealed + impatientModifierByInsight * insight)) visibleSkillList.Add(CustomerSkill.IMPATIENT);

        return visibleSkillList;
    }
}

public static class CustomerTypeMethods
{
    /// <summary>
    /// ENCOUNTER uses the single key "encounter". Other types use "customer" followed by the
    /// capitalized lower-case type name. Both results are capitalized again.
    /// </summary>
    public static string GetName(this CustomerType customerType)
    {
        if (customerType == CustomerType.ENCOUNTER)
        {
            return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("encounter"));
        }
        else
        {
            return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("customer" + TextService.Capitalize(customerType.ToString().ToLower())));
        }
    }

    /// <summary>
    /// Each customer type has three shades: a darker border, a lighter label background and a
    /// mid-tone label text. The three getters below pick from these.
    /// </summary>
    private static readonly Color32 COLOR_BUYER_BORDERS = new Color32(82, 136, 25, 255);
    private static readonly Color32 COLOR_BUYER_LABEL_BACKGROUND = new Color32(168, 204, 129, 255);
    private static readonly Color32 COLOR_BUYER_LABEL_TEXT = new Color32(66, 111, 19, 255);
    private static readonly Color32 COLOR_SELLER_BORDERS = new Color32(164, 75, 79, 255);
    private static readonly Color32 COLOR_SELLER_LABEL_BACKGROUND = new Color32(202, 132, 135, 255);
    private static readonly Color32 COLOR_SELLER_LABEL_TEXT = new Color32(138, 55, 59, 255);
    private static readonly Color32 COLOR_PAWNER_BORDERS = new Color32(171, 136, 64, 255);
    private static readonly Color32 COLOR_PAWNER_LABEL_BACKGROUND = new Color32(229, 194, 106, 255);
    private static readonly Color32 COLOR_PAWNER_LABEL_TEXT = new Color32(135, 109, 53, 255);
    private static readonly Color32 COLOR_ENCOUNTER_BORDERS = new Color32(99, 87, 119, 255);
    private static readonly Color32 COLOR_ENCOUNTER_LABEL_BACKGROUND = new Color32(177, 146, 229, 255);
    private static readonly Color32 COLOR_ENCOUNTER_LABEL_TEXT = new Color32(102, 77, 145, 255);

    /// <summary>
    /// Any type outside the four handled here is logged and drawn in black. The same applies to the
    /// two getters below.
    /// </summary>
    public static Color GetBaloonBorderColor(this CustomerType customerType)
    {
        switch (customerType)
        {
            case CustomerType.SELLER:
                return COLOR_SELLER_BORDERS;
            case CustomerType.BUYER:
                return COLOR_BUYER_BORDERS;
            case CustomerType.ENCOUNTER:
                return COLOR_ENCOUNTER_BORDERS;
            case CustomerType.PAWNER:
                return COLOR_PAWNER_BORDERS;
            default:
                Debug.LogError("GetBaloonBorderColor of an unknown CustomerType " + customerType.ToString());
                return Color.black;
        }
    }

    public static Color GetBaloonLabelBackgroundColor(this CustomerType customerType)
    {
        switch (customerType)
        {
            case CustomerType.SELLER:
                return COLOR_SELLER_LABEL_BACKGROUND;
            case CustomerType.BUYER:
                return COLOR_BUYER_LABEL_BACKGROUND;
            case CustomerType.ENCOUNTER:
                return COLOR_ENCOUNTER_LABEL_BACKGROUND;
            case CustomerType.PAWNER:
                return COLOR_PAWNER_LABEL_BACKGROUND;
            default:
                Debug.LogError("GetBaloonLabelBackgroundColor of an unknown CustomerType " + customerType.ToString());
                return Color.black;
        }
    }

    public static Color GetTextColor(this CustomerType customerType)
    {
        switch (customerType)
        {
            case CustomerType.SELLER:
                return COLOR_SELLER_LABEL_TEXT;
            case CustomerType.BUYER:
                return COLOR_BUYER_LABEL_TEXT;
            case CustomerType.ENCOUNTER:
                return COLOR_ENCOUNTER_LABEL_TEXT;
            case CustomerType.PAWNER:
                return COLOR_PAWNER_LABEL_TEXT;
            default:
                Debug.LogError("GetBaloonLabelTextColor of an unknown CustomerType " + customerType.ToString());
                return Color.black;
        }
    }
}
