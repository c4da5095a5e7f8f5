using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws a customer from its layers (head, hair, face, body, dress, skin tint on head and body), as
/// CustomerAppearanceTest does; an ENCOUNTER customer has no layers and shows its special
/// character's image instead.
/// </summary>
public class CustomerAsset : MonoBehaviour
{
    [SerializeField] private Image headImage;
    [SerializeField] private Image hairImage;
    [SerializeField] private Image faceImage;
    [SerializeField] private Image bodyImage;
    [SerializeField] private Image dressImage;
    [SerializeField] private Image specialCharacterImage;

    public void Initialize(Customer customer)
    {
        bool isEncounter = customer.Type == CustomerType.ENCOUNTER;
        foreach (Image layer in new[] { headImage, hairImage, faceImage, bodyImage, dressImage })
        {
            layer.enabled = !isEncounter;
        }
        specialCharacterImage.enabled = isEncounter;

        if (isEncounter)
        {
            specialCharacterImage.sprite = AssetBundleManager.Instance.GetRecurrentCharacterImage(customer.Encounter.Character.GetSpriteName());
            return;
        }

        Gender gender = customer.Generality.Gender;
        headImage.sprite = AssetBundleManager.Instance.GetHeadSprite(gender);
        hairImage.sprite = AssetBundleManager.Instance.GetHairSprite(gender, customer.HairId);
        faceImage.sprite = AssetBundleManager.Instance.GetFaceSprite(gender, customer.FaceId);
        bodyImage.sprite = AssetBundleManager.Instance.GetBodySprite(gender, customer.BodyId);
        dressImage.sprite = AssetBundleManager.Instance.GetDressSprite(gender, customer.BodyId, customer.DressId);

        headImage.color = SkinColorMethods.GetColor(customer.SkinColor);
        bodyImage.color = SkinColorMethods.GetColor(customer.SkinColor);
    }
}
