/*
 * Runs a single drive-to-target truck level. Start applies the saved sound setting and shows the
 * objective, and Update waits for the truck controller's stepDone. When the flag is set, it
 * destroys the grandparent of the current stop and hides RCCButtons. It then logs analytics, calls
 * lvlComplete.ab() and destroys its own GameObject, so the step runs once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Level3 : MonoBehaviour
{

    public truckController tController;
    public LevelCompleteTransition lvlComplete;
    public gameManager GameManager;


    private void Start()
    {

        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioListener.pause = false;

        }
        else
        {
            AudioListener.pause = true;
        }

        GameManager.showObjectiveMessage("开车到施工仓库");
    }

    private void Update()
    {
        if (tController.stepDone)
        {
            tController.stepDone = false;
            Destroy(tController.currentStop.transform.parent.transform.parent.gameObject);
            RCCButtons.hide();
            // For build index 4, level_num is 3 and the event is "level_complete3".
            int level_num = SceneManager.GetActiveScene().buildIndex - 1;

            string event_name = "level_complete" + level_num;
            Dictionary<string, object> pars = new Dictionary<string, object>();
            pars.Add("level_num", level_num);
            Analytics.CustomEvent(event_name, pars);
            Analytics.CustomEvent("LevelCompleteScreen");

            lvlComplete.ab();

            if (gameObject != null)
            {

                Destroy(gameObject);
            }


        }


    }



}
