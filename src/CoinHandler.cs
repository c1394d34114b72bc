/*
 * Keeps the player's coin balance in PlayerPrefs under "coinss" and switches between menu and game
 * around it. EnterCoin spends one coin and starts a round: it switches to the front camera and
 * sets coinInMachine on the claw controller. Restart goes back to the menu view and shows the
 * start button and tutorial again. Update reads the saved balance every frame, so direct
 * PlayerPrefs writes such as AddCoinsNoVid reach coins and the label within a frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinHandler : MonoBehaviour {
    public Text txtCoins, txtCoinsMinus1, txtEnterToPlay;
    public GameManager gm;
    public GameObject tut;
    public GameObject btn;
    public GameObject noMoney;
    public int coins;
    public GameObject shopBtn;
    private void Awake()
    {
        txtCoinsMinus1.gameObject.SetActive(false);
        gm = FindObjectOfType<GameManager>();
        // The first start grants 5 coins and sets first_time, so later starts keep the saved balance.
        if (PlayerPrefs.GetInt("first_time") != 1)
        {
           PlayerPrefs.SetInt("coinss", 5);
           PlayerPrefs.SetInt("first_time", 1);
        }
        coins = PlayerPrefs.GetInt("coinss");
    }
    public void Restart()
    {
        gm.SwitchCameraMode(GameManager.CameraMode.MenuView);
        shopBtn.SetActive(true);
        txtEnterToPlay.gameObject.SetActive(true);
        gm.CloseAllMenus_UI();
       
        btn.SetActive(true);
        gm.StartGame(true);
        ScreenFader fader = FindObjectOfType<ScreenFader>();
        fader.StartFadeOut();
        tut.SetActive(true);
    }
    void StartGame()
    {
        FindObjectOfType<RandomRotation>().Rot();
        gm.SwitchCameraMode(GameManager.CameraMode.FrontView);
        FindObjectOfType<ClawController>().coinInMachine = true;
        gm.CloseAllMenus_UI();
        tut.SetActive(false);
        btn.SetActive(false);
        txtEnterToPlay.gameObject.SetActive(false);
        gm.StartGame(true);
    }
    public void EnterCoin()
    {
        if (coins > 0)
        {
            // Only the saved value is lowered here; coins catches up on the next Update.
            PlayerPrefs.SetInt("coinss", coins - 1);
            txtCoinsMinus1.gameObject.SetActive(true);
            StartCoroutine(Minus1Coins());
            StartGame();
        }
        else
        {
            noMoney.SetActive(true);
        }
    }

    public void AddCoins(int value)
    {
        // The value argument is ignored; 5 is stored under RewardVideoReward before the
        // advertisement is shown.
        PlayerPrefs.SetInt("RewardVideoReward", 5);
        VideoAdHandler.instance.ShowAdvertisement();
    }

    public void AddCoinsNoVid(int value)
    {
        PlayerPrefs.SetInt("coinss", PlayerPrefs.GetInt("coinss") + value);
    }
    private void Update()
    {
        coins = PlayerPrefs.GetInt("coinss");
        txtCoins.text = "Coins: " + coins;
    }

    IEnumerator Minus1Coins()
    {
        // Hides the minus-one label two seconds after a coin is spent.
        yield return new WaitForSeconds(2);
        txtCoinsMinus1.gameObject.SetActive(false);
    }
}
