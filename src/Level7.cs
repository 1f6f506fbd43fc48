/*
 * Runs a single-objective driving level. When truckController reports a reached stop, it removes
 * the object two parents above that stop, sends completion analytics and starts the level-complete
 * transition. stepsDone has no stages here; it only counts consumed stop events.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Level7 : MonoBehaviour {
	public truckController tController;
	public LevelCompleteTransition lvlComplete;
	public gameManager GameManager;

	public int stepsDone;
	// Use this for initialization
	void Start() {
		if (PlayerPrefs.GetInt("sound") == 1) { AudioListener.pause = false; } else { AudioListener.pause = true; }
        stepsDone = 0;
		GameManager.showObjectiveMessage("把卡车来到地图显示的商店去。");
	}

	// Update is called once per frame
	void Update() {

		// Clearing the flag after handling means the completion block runs once per stop event,
		// not on every frame.
		if (tController.stepDone) {
			
                
                stepsDone++;

                if(tController.currentStop.transform.parent.transform.parent.gameObject!=null)
                {
                    Destroy(tController.currentStop.transform.parent.transform.parent.gameObject);
                }
            tController.stepDone = false;

            // Uses the same numbering as the other levels: build index minus one.
            int i = SceneManager.GetActiveScene().buildIndex - 1;
            string evtname = "level_complete" + i;
            Analytics.CustomEvent(evtname, new Dictionary<string, object>
            {
                { "level_num", i }
            });

            Analytics.CustomEvent("LevelCompleteScreen");
            lvlComplete.ab();




            RCCButtons.hide();


        }
	}
}
