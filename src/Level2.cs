/*
 * Runs a single-step lifter level. Start shows the objective and hides the joystick object and the
 * hits panel. Update then waits for the lifter controller's stepDone. On that flag it hides the
 * fork controls, logs analytics, calls lvlComplete.ab() and destroys its own GameObject, so the
 * check cannot run again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Level2 : MonoBehaviour
{
    public LifterController ltController;
    public LevelCompleteTransition lvlComplete;
    public GameObject joystick;
    public gameManager GameManager;
    
    private void Start()
    {
        GameManager.showObjectiveMessage("把升降机停靠在卡车上。");
        joystick.SetActive(false);
        GameManager.hideHitsPanel();
    }

    private void Update()
    {

        if (ltController.stepDone)
        {
            ltController.stepDone = false;

            ltController.hideForkControlls();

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
