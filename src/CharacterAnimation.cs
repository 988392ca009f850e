/*
 * Drives the runner's Animator from keys and touch swipes, shows the chosen outfit parts and moves
 * the child box collider to suit the current state. Input sets the Jump or Slide bool, and Update
 * clears it once that state has played through, which returns the animator to Run. Die disables
 * this component so Update stops reading input. The PlayDeath coroutine then waits for the Death
 * state to finish before saving score and coins from the scene's Road and loading the menu.
 */
using UnityEngine;
using System.Collections;

public class CharacterAnimation : MonoBehaviour {
    public GameObject[] top;
    public GameObject[] botom;
    public GameObject[] fb;
    public GameObject[] hair;

    /// <summary>
    /// One row per character index, read from the cur_player pref; the four columns are indices
    /// into top, botom, fb and hair. Index 4 shows top[4], botom[4], fb[4] and hair[12].
    /// </summary>
    int[,] selectValue = new int[,] { { 0, 0, 4, 4 }, { 1, 1, 1, 1 }, { 2, 2, 2, 2 }, { 3, 3, 3, 3 }, { 4, 4, 4, 12 }, { 5, 5, 5, 10 } };

    private Vector2 StartPos; //Swipe for jumping and sliding. //  http://forum.unity3d.com/threads/106410-best-way-to-work-out-swipe-direction-on-touch-device?p=688135&viewfull=1#post688135
    int SwipeID = -1;
    float minMovement = 20;

    BoxCollider col;
    Animator animator;

    float jumpSpeed = 1.0f;

    void Start(){
        col = GetComponentInChildren<BoxCollider>();
        animator = GetComponent<Animator>();
        animator.SetBool("Run", true);
        select(PlayerPrefs.GetInt("cur_player", 0));
    }

    /// <summary>
    /// Only activates the four parts; nothing shown earlier is hidden here.
    /// </summary>
    public void select(int index) {
        top[selectValue[index, 0]].SetActive(true);
        botom[selectValue[index, 1]].SetActive(true);
        fb[selectValue[index, 2]].SetActive(true);
        hair[selectValue[index, 3]].SetActive(true);
    }

    void Update() {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Jump")) {
            // normalizedTime reaches 1 when the clip has played once, so the character goes back
            // to Run at that point.
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f) {
                animator.SetBool("Run", true);
                animator.SetBool("Jump", false);
            }
        }
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Slide")) {
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f) {
                animator.SetBool("Run", true);
                animator.SetBool("Slide", false);
            }
        }
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.UpArrow)) {
            animator.SetBool("Jump", true);
            animator.SetBool("Slide", false);
        }
        if (Input.GetKeyDown(KeyCode.DownArrow)) {
            animator.SetBool("Slide", true);
            animator.SetBool("Jump", false);
        }


        foreach (Touch touch in Input.touches) { //swipe for jumping and sliding
            var pos = touch.position;

            // Only one finger is tracked at a time; -1 means no finger is tracked.
            if (touch.phase == TouchPhase.Began && SwipeID == -1) {
                SwipeID = touch.fingerId;
                StartPos = pos;
            }
            else if (touch.fingerId == SwipeID) {
                Vector2 delta = pos - StartPos;

                // Example: a move of (5, 30) has a length of about 30.4, which is over 20, and it
                // is more vertical than horizontal with a positive y, so it jumps. A mostly
                // horizontal swipe still ends tracking but changes nothing.
                if (touch.phase == TouchPhase.Moved && delta.magnitude > minMovement) {
                    SwipeID = -1;
                    if (Mathf.Abs(delta.x) <= Mathf.Abs(delta.y)) {
                        if (delta.y > 0) {
                            animator.SetBool("Jump", true);
                            animator.SetBool("Slide", false);
                        }
                        else {
                            animator.SetBool("Slide", true);
                            animator.SetBool("Jump", false);
                        }
                    }
                }
                else if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended) {
                    SwipeID = -1;
                }
            }
        }

        // Collider offsets per state: centred while running, 0.9 up while jumping, 0.6 up while
        // sliding.
        if(animator.GetCurrentAnimatorStateInfo(0).IsName("Run")){
            col.center = new Vector3(0f, 0f, 0f);
        }else if(animator.GetCurrentAnimatorStateInfo(0).IsName("Jump")){
            col.center = new Vector3(0f, 0.9f, 0f);
        }

        if(animator.GetCurrentAnimatorStateInfo(0).IsName("Slide")){
            col.center = new Vector3(0f, 0.6f, 0f);
        }

    }

    public void Die(){
        // Disabling stops Update, but the coroutine started next keeps running.
        enabled = false;
        StartCoroutine(PlayDeath());
    }

    public IEnumerator PlayDeath(){
        animator.SetBool("Death", true);
        while(!animator.GetCurrentAnimatorStateInfo(0).IsName("Death") || 
            animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f){
            yield return null;
        }

        var roadScript = FindObjectOfType<Road>();
        PlayerPrefs.SetInt("cur_score", roadScript.score);
        PlayerPrefs.SetInt("cur_coin", roadScript.coins);
        PlayerPrefs.SetInt("total_coin", roadScript.coins + PlayerPrefs.GetInt("total_coin", 0));
        //save high score momentarily.
        for(int i =0; i < 5; i++){
            // The score goes into the first slot it beats; that slot and the ones below it move
            // down one, and the last falls off.
            if(PlayerPrefs.GetInt("high_score_" + i) < roadScript.score){
                // Example: with slots 100, 80, 60, 40, 20 and a score of 70, i is 2, so 40 moves
                // to slot 4, 60 to slot 3 and 70 takes slot 2. A score equal to a slot does not
                // beat it, and unset slots read as 0.
                for(int j = 4; j > i; j--)
                    PlayerPrefs.SetInt("high_score_" + j, PlayerPrefs.GetInt("high_score_" + (j - 1)));
                PlayerPrefs.SetInt("high_score_" + i, roadScript.score);
                break;
            }
        }
        Application.LoadLevel("_menu");

        yield return null;
    }
}
