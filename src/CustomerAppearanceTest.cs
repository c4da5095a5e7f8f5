/*
 * Previews layered customer art by filling five Image layers (head, hair, face, body, dress) with
 * sprites from AssetBundleManager for the current gender and part ids. Six text labels echo the
 * current values. Each public Change method steps one value up or down, clamps it, and redraws
 * only the layers and label that depend on it. RederCustomer redraws everything; it runs on Start
 * and after every gender switch. The dress sprite is looked up by both body id and dress id. Only
 * the head and body layers are tinted with the skin colour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CustomerAppearanceTest : MonoBehaviour {
    [SerializeField] Image headImage;
    [SerializeField] Image hairImage;
    [SerializeField] Image faceImage;
    [SerializeField] Image bodyImage;
    [SerializeField] Image dressImage;

    [SerializeField] TextMeshProUGUI hairIdText;
    [SerializeField] TextMeshProUGUI faceIdText;
    [SerializeField] TextMeshProUGUI bodyIdText;
    [SerializeField] TextMeshProUGUI dressIdText;
    [SerializeField] TextMeshProUGUI sexIdText;
    [SerializeField] TextMeshProUGUI skinColorIdText;

    Gender currentGender = Gender.FEMALE;
    /// <summary>
    /// Part ids are 1-based, matching the lower bound of every clamp below, while the skin colour
    /// id starts at 0 because it is cast directly to a SkinColor value.
    /// </summary>
    int currentHairId = 1;
    int currentFaceId = 1;
    int currentBodyId = 1;
    int currentDressId = 1;
    int currentSkinColorId;

    void Start() {
        RederCustomer();
    }

    /// <summary>
    /// Performs a full redraw: sprites for every layer, skin tint and every label, all derived from
    /// the current fields.
    /// </summary>
    void RederCustomer() {
        headImage.sprite = AssetBundleManager.Instance.GetHeadSprite(currentGender);
        hairImage.sprite = AssetBundleManager.Instance.GetHairSprite(currentGender, currentHairId);
        faceImage.sprite = AssetBundleManager.Instance.GetFaceSprite(currentGender, currentFaceId);
        bodyImage.sprite = AssetBundleManager.Instance.GetBodySprite(currentGender, currentBodyId);
        dressImage.sprite = AssetBundleManager.Instance.GetDressSprite(currentGender, currentBodyId, currentDressId);

        // Only head and body take the skin tint; hair, face and dress keep their own colours.
        headImage.color = SkinColorMethods.GetColor((SkinColor)currentSkinColorId);
        bodyImage.color = SkinColorMethods.GetColor((SkinColor)currentSkinColorId);

        hairIdText.text = currentHairId.ToString();
        faceIdText.text = currentFaceId.ToString();
        bodyIdText.text = currentBodyId.ToString();
        dressIdText.text = currentDressId.ToString();
        sexIdText.text = currentGender.ToString();
        skinColorIdText.text = currentSkinColorId.ToString();
    }

    public void ChangeHair(bool increment) {
        // Both gender branches give an upper bound of 80, so hair stays in 1..80: decrementing at
        // 1 stays 1, incrementing at 80 stays 80.
        currentHairId = Mathf.Clamp(increment ? currentHairId + 1 : currentHairId - 1, 1, (currentGender == Gender.FEMALE) ? 80 : 80);
        hairImage.sprite = AssetBundleManager.Instance.GetHairSprite(currentGender, currentHairId);

        hairIdText.text = currentHairId.ToString();
    }

    public void ChangeFace(bool increment) {
        currentFaceId = Mathf.Clamp(increment ? currentFaceId + 1 : currentFaceId - 1, 1, (currentGender == Gender.FEMALE) ? 80 : 80);
        faceImage.sprite = AssetBundleManager.Instance.GetFaceSprite(currentGender, currentFaceId);

        faceIdText.text = currentFaceId.ToString();
    }

    public void ChangeBody(bool increment) {
        // Body ids clamp to 1..3. The dress layer is reloaded too because its sprite is chosen per
        // body, but the dress id itself is kept unchanged.
        currentBodyId = Mathf.Clamp(increment ? currentBodyId + 1 : currentBodyId - 1, 1, (currentGender == Gender.FEMALE) ? 3 : 3);
        bodyImage.sprite = AssetBundleManager.Instance.GetBodySprite(currentGender, currentBodyId);

        dressImage.sprite = AssetBundleManager.Instance.GetDressSprite(currentGender, currentBodyId, currentDressId);

        bodyIdText.text = currentBodyId.ToString();
    }

    public void ChangeDress(bool increment) {
        // The upper bound is the dress count for the current body, read from a per-gender array at
        // index body id minus 1, so body 1 reads index 0.
        currentDressId = Mathf.Clamp(increment ? currentDressId + 1 : currentDressId - 1, 1, (currentGender == Gender.FEMALE) ? AssetBundleManager.TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_FEMALE[currentBodyId-1] : AssetBundleManager.TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_MALE[currentBodyId-1]);
        dressImage.sprite = AssetBundleManager.Instance.GetDressSprite(currentGender, currentBodyId, currentDressId);

        dressIdText.text = currentDressId.ToString();
    }

    public void ChangeGender() {
        // All part ids are kept across the switch, and the full redraw then reloads every layer
        // for the new gender.
        currentGender = (currentGender == Gender.FEMALE) ? Gender.MALE : Gender.FEMALE;
        RederCustomer();
    }

    public void ChangeSkinColor(bool increment) {
        // The range is 0 to the count of SkinColor values minus one; with five values that is
        // 0..4. The cast assumes those values run contiguously from 0.
        currentSkinColorId = Mathf.Clamp(increment ? currentSkinColorId + 1 : currentSkinColorId - 1, 0, System.Enum.GetValues(typeof(SkinColor)).Length - 1);
        headImage.color = SkinColorMethods.GetColor((SkinColor)currentSkinColorId);
        bodyImage.color = SkinColorMethods.GetColor((SkinColor)currentSkinColorId);

        skinColorIdText.text = currentSkinColorId.ToString();        
    }
}
