/*
 * Serves two separate needs. Static helpers draw random customer appearance ids within fixed
 * ranges, and instance methods turn a picture request into a sprite whose name is built from the
 * request's values. Every getter goes through GetSprite, so the name is the only thing that tells
 * two pictures apart. A body id drawn here is the one GetBodySprite and GetRandomCustomerDressId
 * take, so the two parts share one numbering.
 */
using UnityEngine;

/// <summary>
/// Persistent singleton that hands out the game's pictures by what they show, and the ranges of
/// the customer appearance parts. The art is not shipped: each picture is a blank sprite named
/// after what it shows.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
    #region Customer appearance
    /// <summary>
    /// Ids are 1-based: hair and face 1..80, body 1..3; the dress tables are indexed by body id - 1.
    /// </summary>
    private const int TOTAL_NUMBER_OF_CUSTOMER_HAIR = 80,
                      TOTAL_NUMBER_OF_CUSTOMER_FACE = 80,
                      TOTAL_NUMBER_OF_CUSTOMER_BODY = 3;

    /// <summary>
    /// Holds one entry per body id, so the length must match TOTAL_NUMBER_OF_CUSTOMER_BODY; each
    /// value is the dress count for that body.
    /// </summary>
    public static readonly int[] TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_FEMALE = { 10, 10, 10 };
    public static readonly int[] TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_MALE = { 10, 10, 10 };

    public static int GetRandomCustomerHairId(Gender gender)
    {
        // Random.Range with ints excludes its upper bound, hence the + 1: Range(1, 81) yields 1 to
        // 80.
        return Random.Range(1, TOTAL_NUMBER_OF_CUSTOMER_HAIR + 1);
    }

    public static int GetRandomCustomerFaceId(Gender gender)
    {
        return Random.Range(1, TOTAL_NUMBER_OF_CUSTOMER_FACE + 1);
    }

    public static int GetRandomCustomerBodyId(Gender gender)
    {
        return Random.Range(1, TOTAL_NUMBER_OF_CUSTOMER_BODY + 1);
    }

    public static int GetRandomCustomerDressId(Gender gender, int bodyId)
    {
        int[] dressPerBody = gender == Gender.FEMALE ? TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_FEMALE : TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_MALE;
        // Body id 2 reads index 1, giving Range(1, 11) and so dress ids 1 to 10. A body id outside
        // 1 to 3 throws IndexOutOfRangeException.
        return Random.Range(1, dressPerBody[bodyId - 1] + 1);
    }
    #endregion

    private static AssetBundleManager instance;

    public static AssetBundleManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    private Sprite GetSprite(string spriteName)
    {
        // Each call builds a new 1x1 texture and sprite with the pivot at the bottom-left corner.
        // Two calls for the same picture therefore return different objects that share only the
        // name.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = spriteName;
        return sprite;
    }

    public Sprite GetAvatarFullImage(int avatarId)
    {
        return GetSprite("avatarFull" + avatarId);
    }

    public Sprite GetAvatarPortraitImage(int avatarId)
    {
        return GetSprite("avatarPortrait" + avatarId);
    }

    public Sprite GetShopSprite(string baseShopSpriteName)
    {
        return GetSprite(baseShopSpriteName);
    }

    public Sprite GetEmployeeFullImage(EmployeeType employeeType, int level)
    {
        return GetSprite("employeeFull" + employeeType + level);
    }

    public Sprite GetEmployeePortraitImage(EmployeeType employeeType, int level)
    {
        return GetSprite("employeePortrait" + employeeType + level);
    }

    public Sprite GetEndGameBackgroundImage(EndGameType endGameType)
    {
        return GetSprite("endGame" + endGameType);
    }

    public Sprite GetConditionLayerSprite(string layerSpriteName)
    {
        return GetSprite(layerSpriteName);
    }

    public Sprite GetRecurrentCharacterImage(string spriteName)
    {
        return GetSprite(spriteName);
    }

    public Sprite GetHeadSprite(Gender gender)
    {
        return GetSprite("head" + gender);
    }

    public Sprite GetHairSprite(Gender gender, int hairId)
    {
        return GetSprite("hair" + gender + hairId);
    }

    public Sprite GetFaceSprite(Gender gender, int faceId)
    {
        return GetSprite("face" + gender + faceId);
    }

    public Sprite GetBodySprite(Gender gender, int bodyId)
    {
        return GetSprite("body" + gender + bodyId);
    }

    public Sprite GetDressSprite(Gender gender, int bodyId, int dressId)
    {
        // The underscore keeps body and dress apart. Body 1 with dress 12 gives "dressFEMALE1_12"
        // and body 11 with dress 2 gives "dressFEMALE11_2"; without it both would read
        // "dressFEMALE112".
        return GetSprite("dress" + gender + bodyId + "_" + dressId);
    }
}
