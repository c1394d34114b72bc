// Stand-in part: no ad network is linked here, so ShowAdvertisement counts the rewarded video as
// watched at once. Granting the reward is the game's own logic.
using UnityEngine;

public class VideoAdHandler : MonoBehaviour {

    public static VideoAdHandler instance;

    void Awake() {
        instance = this;
    }

    public void ShowAdvertisement() {
        Debug.Log("VideoAdHandler: rewarded video watched");
        GrantReward();
    }

    /// <summary>
    /// Grants the reward its caller stored in "RewardVideoReward": 1 unlocks and applies the
    /// selected skin, 2 unlocks the camera modes, 5 adds five coins.
    /// </summary>
    void GrantReward() {
        int Reward = PlayerPrefs.GetInt("RewardVideoReward");
        PlayerPrefs.SetInt("RewardVideoReward", 0);

        if (Reward == 1) {
            GameManager GM = FindObjectOfType<GameManager>();
            PlayerPrefs.SetInt("VendingMachineSkin_" + GM.SelectedMaterial + "_Unlocked", 1);
            GM.SelectOrUnlockVendingMachineSkin(GM.SelectedMaterial);
        }
        if (Reward == 2) {
            PlayerPrefs.SetInt("CameraModeUnlocked", 1);
        }
        if (Reward == 5) {
            FindObjectOfType<CoinHandler>().AddCoinsNoVid(5);
        }
    }
}
