using UnityEngine;

/// <summary>
/// The EASY / NORMAL / HARD choice of the character creation; NORMAL is chosen at start.
/// </summary>
public class DifficultyButtons : MonoBehaviour
{
    [SerializeField] private GameDifficultyButton easyButton;
    [SerializeField] private GameDifficultyButton normalButton;
    [SerializeField] private GameDifficultyButton hardButton;

    private DifficultyLevel difficultyLevel;

    public DifficultyLevel DifficultyLevel { get => this.difficultyLevel; }

    private void Start()
    {
        SetDifficulty(DifficultyLevel.NORMAL);
    }

    /// <summary>
    /// The buttons' OnClick, with the DifficultyLevel value as an int (0 easy, 1 normal, 2 hard).
    /// </summary>
    public void DifficultyButton(int difficultyLevel)
    {
        SetDifficulty((DifficultyLevel)difficultyLevel);
        SoundManager.Instance.PlayChoiceButtonSound();
    }

    private void SetDifficulty(DifficultyLevel difficultyLevel)
    {
        this.difficultyLevel = difficultyLevel;
        easyButton.SetButton(difficultyLevel == DifficultyLevel.EASY);
        normalButton.SetButton(difficultyLevel == DifficultyLevel.NORMAL);
        hardButton.SetButton(difficultyLevel == DifficultyLevel.HARD);
    }
}
