/*
 * Follows a truck through scripted steps. Entering a TruckStop trigger records that stop and
 * raises stepDone. Each Obstacle collision hides the next health mark, in healthHits order. When
 * the last mark goes, it sends level-failed analytics and calls ab on GameManager.lvlFail. The
 * truck also offers one-shot actions: tilting the trail ramp, turning off the car controller and
 * destroying the road-block detector.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class truckController : MonoBehaviour
{
    public bool stepDone;
    public GameObject currentStop;
    public GameObject[] healthHits;
    public int hits;
    public GameObject rewardpanel;
    public GameObject miniMap;
    public Transform trailRamp;
    public float trailDownAngle = 15f;
    public GameObject roadBlockDetector;
    public gameManager GameManager;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("TruckStop"))
        {
            currentStop = other.gameObject;
            stepDone = true;
        }
    }

    // Every crash takes one health mark; with the last one gone the level is lost.
    private void OnCollisionEnter(Collision collision)
    {
        // Once every mark is gone, this check ignores further crashes, so the index stays in range
        // and failure fires only once.
        if (collision.gameObject.CompareTag("Obstacle") && hits < healthHits.Length)
        {
            healthHits[hits].SetActive(false);
            hits++;
            if (hits == healthHits.Length)
            {
                // For example, buildIndex 3 gives level_num 2 and the event name "level_failed2".
                int level_num = SceneManager.GetActiveScene().buildIndex - 1;
                string Telemetry_text = "level_failed" + level_num;
                Analytics.CustomEvent(Telemetry_text, new Dictionary<string, object>
                {
                    { "level_num", level_num },
                });
                Analytics.CustomEvent("LevelFailedScreen");

                GameManager.lvlFail.ab();
            }
        }
    }

    public void trailDown()
    {
        trailRamp.localEulerAngles = new Vector3(trailDownAngle, 0, 0);
    }

    public void disableRCCController()
    {
        GetComponent<RCCCarControllerV2>().enabled = false;
    }

    public void removeRoadBlockDetector()
    {
        Destroy(roadBlockDetector);
    }
}
