/*
 * One row in the tablet world list: it sets an icon chosen by entry type and the row's description
 * text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TabletWorldSectionEntry : MonoBehaviour
{
    [SerializeField] private Sprite ongoingEventIcon;
    [SerializeField] private Sprite questIcon;
    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI description;

    public void Initialize(WorldSectionEntryType entryType, string description)
    {
        icon.sprite = GetEntryIcon(entryType);
        this.description.text = description;
    }

    private Sprite GetEntryIcon(WorldSectionEntryType entryType)
    {
        // Only the two entry types map to an icon. Any other value is logged and throws before the
        // sprite is assigned, so Initialize never sets the description for an unknown type.
        switch (entryType)
        {
            case WorldSectionEntryType.ONGOING_EVENT:
                return ongoingEventIcon;
            case WorldSectionEntryType.QUEST:
                return questIcon;
            default:
                Debug.LogError("Entry type " + entryType + " not handled!");
                throw new UnityException();
        }
    }
}
