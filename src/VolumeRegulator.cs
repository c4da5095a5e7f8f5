using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A volume slider of the options window; moving it stores the effects or music volume, which
/// SoundManager and MusicManager read on each play.
/// </summary>
public class VolumeRegulator : MonoBehaviour
{
    [SerializeField] private Slider volumeSlider;

    private VolumeType volumeType;

    public void Initialize(VolumeType volumeType, float volume)
    {
        this.volumeType = volumeType;
        volumeSlider.value = volume;
    }

    /// <summary>
    /// The slider's OnValueChanged.
    /// </summary>
    public void VolumeChanged(float volume)
    {
        volumeSlider.value = volume;
        if (volumeType == VolumeType.FX)
        {
            OptionsService.EffectsVolume = volume;
        }
        else
        {
            OptionsService.MusicVolume = volume;
        }
    }
}
