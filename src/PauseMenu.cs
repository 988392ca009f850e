/*
 * Pauses and resumes a running game by setting the time scale to zero and pausing all audio. The
 * earlier scale is kept in ts so that resume and restart bring it back. Resume and restart buttons
 * are visible only while paused.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour{

		public UIButton resumeButton;
		public UIButton restartButton;
		public float ts=1.0f;

		void Start () {
				resumeButton.gameObject.SetActive(false);
				restartButton.gameObject.SetActive(false);
		}


		void ClickOnPause () {
				// Any scale above zero counts as running. A scale already at zero, such as a
				// frozen tutorial, takes the resume branch and restores ts.
				if(Time.timeScale>0)
				{
						ts=Time.timeScale;
						Time.timeScale=0;
					AudioListener.pause = true;
						

						resumeButton.gameObject.SetActive(true);
						restartButton.gameObject.SetActive(true);
				}

				else
				{					
					AudioListener.pause = false;
						Time.timeScale=ts;

						resumeButton.gameObject.SetActive(false);
						restartButton.gameObject.SetActive(false);
				}
		}

		void ClickOnResume () {
			AudioListener.pause = false;
				Time.timeScale=ts;
				resumeButton.gameObject.SetActive(false);
				restartButton.gameObject.SetActive(false);

		}

		void ClickOnRestart () {
				// The pause is undone first, since the time scale and the audio pause outlast the load.
				AudioListener.pause = false;
				Time.timeScale=ts;
				Application.LoadLevel ("_game");

		}

		void Update () {

		}
}
