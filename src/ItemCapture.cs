/*
 * Handles pickups on the player: it updates the score and coin labels, pulls in coins it touches
 * and reports them upward, and runs the magnet and shield power-ups as timed coroutines. Start
 * finds the sound object by name and GetItem uses it later, so Start must run before any item
 * arrives. Both durations come from the time_magnet and time_shield prefs, which default to 10
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class ItemCapture : MonoBehaviour {
	public UILabel lblScore;
	public UILabel lblCoin;

    public GameObject AudObj;
    public Collider plCol;
    public GameObject effMagnet;
    public GameObject effShield;

    public float magnetTime = 10;
    public float shieldTime = 10;
    // The running magnet, stopped when another magnet starts over.
    Coroutine magnet;


    void Start() {
        Camera.main.GetComponent<AudioSource>().volume = GameSetting.musVolume;
        AudObj = GameObject.Find("AudioStore");
        AudObj.SendMessage("SetVolume", GameSetting.sndVolume, SendMessageOptions.RequireReceiver);

        magnetTime = PlayerPrefs.GetInt("time_magnet", 10);
        shieldTime = PlayerPrefs.GetInt("time_shield", 10);
    }

    void Update() {
        lblScore.text = "Score:" + GameSetting.curScore;
        lblCoin.text = "Coin:" + GameSetting.curCoin;
    }

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Coin") {
            // Only coins ahead of this object on z are collected.
            if (other.transform.position.z > transform.position.z) {
                StartCoroutine(AbsorbTo(other.transform, transform, 0.5f));
                SendMessageUpwards("GetCoin", other.gameObject, SendMessageOptions.RequireReceiver);
            }
        }
    }
    IEnumerator AbsorbTo(Transform obj, Transform tar, float delay) {
        // Each frame closes about deltaTime × 10 of the gap, roughly a sixth at 60 fps. The loop
        // ends within 1 unit or when delay runs out, and the coin then snaps onto the target.
        while ((obj.position - tar.position).magnitude > 1) {
            obj.position = Vector3.Lerp(obj.position, tar.position, Time.deltaTime * 10 * Time.timeScale);
            delay -= Time.deltaTime;
            if (delay < 0)
                break;
            yield return 0;
        }
        obj.position = tar.position;
    }

    public void GetItem(string itemName) {
        Debug.Log("got item " + itemName);
        if (itemName == "magnet") {
            AudObj.SendMessage("playSound", "powerUp", SendMessageOptions.RequireReceiver);
            if (magnet != null)
                StopCoroutine(magnet);
            magnet = StartCoroutine(GetMagnet());
        }
        else if (itemName == "shield" && shieldTime == PlayerPrefs.GetInt("time_shield", 10)) {
            AudObj.SendMessage("playSound", "powerUp", SendMessageOptions.RequireReceiver);
            StartCoroutine(GetShield());
        }
    }

    IEnumerator GetMagnet() {
        // Enabling this object's collider lets OnTriggerEnter catch coins while the magnet lasts.
        GetComponent<Collider>().enabled = true;
        effMagnet.SetActive(true);
        effMagnet.GetComponent<Animation>().Play("scale");
        magnetTime = PlayerPrefs.GetInt("time_magnet", 10);

        while (magnetTime > 0) {
            magnetTime -= Time.deltaTime;
            // Blink starts only once, within the last 2 seconds, because after that scale is no
            // longer playing.
            if (effMagnet.GetComponent<Animation>().IsPlaying("scale") && magnetTime < 2f) {
                effMagnet.GetComponent<Animation>().Play("blink");
            }
            yield return 0;
        }

        GetComponent<Collider>().enabled = false;
        effMagnet.SetActive(false);
    }

    IEnumerator GetShield() {
        // Turning the player collider into a trigger means it no longer acts as a solid collider
        // while the shield lasts.
        plCol.isTrigger = true;
        effShield.SetActive(true);
        effShield.GetComponent<Animation>().Play("scale");
        while (shieldTime > 0) {
            shieldTime -= Time.deltaTime;
            if (effShield.GetComponent<Animation>().IsPlaying("scale") && shieldTime < 2f) {
                effShield.GetComponent<Animation>().Play("blink");
            }
            yield return 0;
        }
        shieldTime = PlayerPrefs.GetInt("time_shield", 10);
        plCol.isTrigger = false;
        effShield.SetActive(false);
    }
}
