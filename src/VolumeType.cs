/// <summary>
/// Selects the volume VolumeRegulator stores: FX sets effects, any other value sets music.
/// </summary>
public enum VolumeType
{
    FX,
    MUSIC
}
