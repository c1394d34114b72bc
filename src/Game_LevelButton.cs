/*
 * Unlocks and starts a level from a level selection button, taking the level number from the
 * digits in the GameObject's name. The button is locked unless its number is at most
 * Game_LevelsUnlocked, which Awake raises to at least 1.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game_LevelButton : MonoBehaviour
{
    int Num;

    GameManager GM;

    private void Awake() {
        GM = FindObjectOfType<GameManager>();


        if (PlayerPrefs.GetInt("Game_LevelsUnlocked")== 0) {
            PlayerPrefs.SetInt("Game_LevelsUnlocked", 1);
        }
    }

    private void OnEnable()
    {
        // Splits on runs of non-digits and keeps the last number found, so "Level_3_Button" gives
        // 3.
        string[] numbers = Regex.Split(transform.name, @"\D+");
        foreach (string value in numbers)
        {
            if (int.TryParse(value, out int parsed)) {
                Num = parsed;
            }
        }

       

        if (Num <= PlayerPrefs.GetInt("Game_LevelsUnlocked")) {
            transform.Find("LevelLock").gameObject.SetActive(false);
        }
    }

    public void LevelButtonPressed()
    {
        if (Num <= PlayerPrefs.GetInt("Game_LevelsUnlocked")) {
            // Button numbers start at 1, while CurrentLevel is a zero-based index.
            GM.CurrentLevel = Num - 1;
            GM.StartGame();
            GM.SM.ClickSound();
            }
    }
}
