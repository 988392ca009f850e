using UnityEngine;

/// <summary>
/// The run's tally. Sits above the player, so ItemCapture's GetCoin reaches it.
/// </summary>
public class Road : MonoBehaviour {
    public int score;
    public int coins;

    void Start() {
        // Each run starts the HUD's tally from this run's 0.
        GameSetting.curScore = score;
        GameSetting.curCoin = coins;
    }

    public void GetCoin(GameObject coin) {
        coins++;
        score++;
        GameSetting.curScore = score;
        GameSetting.curCoin = coins;
    }
}
