/*
 * Statistics screen with daily, weekly, monthly and overall tabs. Each tab selects its own button,
 * deselects the other three, sets a localized title and fills the description from GameStats.
 * Initialize chooses the opening tab. In the EndDay phase it shows the widest period that ends
 * that day and hides the back button; in any other phase it opens on the daily stats.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Localization;

public class TabletStatisticsSection : MonoBehaviour
{
    [SerializeField] private GameObject backButton;
    [SerializeField] private TextMeshProUGUI infoBlockTitle;
    [SerializeField] private TextMeshProUGUI infoBlockDescription;
    [SerializeField] private SelectableButton dailyStatsButton;
    [SerializeField] private SelectableButton weeklyStatsButton;
    [SerializeField] private SelectableButton monthlyStatsButton;
    [SerializeField] private SelectableButton overallStatsButton;
    
        public void Initialize()
        {
            // The back button is hidden only during the EndDay phase.
            backButton.SetActive(GameManager.Instance.Game.GamePhase != GamePhase.EndDay);
            
            if (GameManager.Instance.Game.GamePhase == GamePhase.EndDay)
            {
                // The month-end check comes first, so a day that ends both a week and a month
                // opens the monthly tab.
                if (Utils.IsLastDayOfMonth(GameManager.Instance.Game.Day))
                {
                    // Called from code rather than by a click, so no sound is played.
                    MonthlyStatsButton(false);
                }
                else
                {
                    if (Utils.IsLastDayOfWeek(GameManager.Instance.Game.Day))
                    {
                        WeeklyStatsButton(false);
                    }
                    else
                    {
                        DailyStatsButton(false);
                    }
                }
            }
            else
            {
                DailyStatsButton(false);
            }
        }

        /// <summary>
        /// executeSound defaults to true for UI clicks, while Initialize passes false.
        /// </summary>
        public void DailyStatsButton(bool executeSound=true)
        {
            dailyStatsButton.SetSelected(true);
            weeklyStatsButton.SetSelected(false);
            monthlyStatsButton.SetSelected(false);
            overallStatsButton.SetSelected(false);

            infoBlockTitle.text = LocalizationManager.Instance.GetTextByKey("dailyStats");
            infoBlockDescription.text = GameManager.Instance.Game.GameStats.DailyStatsText();
            
            if (executeSound) SoundManager.Instance.PlayTabletButtonSound();
        }

        public void WeeklyStatsButton(bool executeSound=true)
        {
            dailyStatsButton.SetSelected(false);
            weeklyStatsButton.SetSelected(true);
            monthlyStatsButton.SetSelected(false);
            overallStatsButton.SetSelected(false);

            infoBlockTitle.text = LocalizationManager.Instance.GetTextByKey("weeklyStats");
            infoBlockDescription.text = GameManager.Instance.Game.GameStats.WeeklyStatsText();
            
            if (executeSound) SoundManager.Instance.PlayTabletButtonSound();
        }

        public void MonthlyStatsButton(bool executeSound=true)
        {
            dailyStatsButton.SetSelected(false);
            weeklyStatsButton.SetSelected(false);
            monthlyStatsButton.SetSelected(true);
            overallStatsButton.SetSelected(false);

            infoBlockTitle.text = LocalizationManager.Instance.GetTextByKey("monthlyStats");
            infoBlockDescription.text = GameManager.Instance.Game.GameStats.MonthlyStatsText();
            
            if (executeSound) SoundManager.Instance.PlayTabletButtonSound();
        }

        public void GameStatsButton(bool executeSound=true)
        {
            dailyStatsButton.SetSelected(false);
            weeklyStatsButton.SetSelected(false);
            monthlyStatsButton.SetSelected(false);
            overallStatsButton.SetSelected(true);

            infoBlockTitle.text = LocalizationManager.Instance.GetTextByKey("gameStats");
            // The overall tab uses the gameStats key and GameStatsText.
            infoBlockDescription.text = GameManager.Instance.Game.GameStats.GameStatsText();

            if (executeSound) SoundManager.Instance.PlayTabletButtonSound();
        }
}
