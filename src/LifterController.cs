/*
 * Moves a lifter's fork up or down at a steady rate while a direction is held, kept between
 * forkLowest and forkTop, and shows or hides the fork and vehicle-move buttons. stepDone is raised
 * in three cases: the fork enters a pallet or road-block handle (through palletPicked, which also
 * records the side), the lifter enters a LifterStop trigger, or it enters a DropZone, which also
 * counts a pallet. Nothing in this class sets stepDone back to false.
 */
using UnityEngine;

public class LifterController : MonoBehaviour
{
    public bool stepDone;
    public bool forkCanMove = true;
    public int palletcounter;
    public int roadBlockSideNo;
    public Transform fork;
    public float forkSpeed = 1f;
    public float forkLowest = 0.2f;
    public float forkTop = 3.5f;
    public GameObject forkUpButton;
    public GameObject forkDownButton;
    public Rigidbody rgbody;
    /// <summary>
    /// 0 holds the fork still; only moveFork changes it, and it stays set until the next call.
    /// </summary>
    private int forkDirection;

    private void Awake()
    {
        // Any Rigidbody assigned in the Inspector is replaced by the one on this object.
        rgbody = GetComponent<Rigidbody>();
    }

    private void Update()
    {
        if (forkCanMove && forkDirection != 0)
        {
            Vector3 pos = fork.localPosition;
            // With forkSpeed 1 and a frame of 0.02 s, the fork rises 0.02 per frame, so going from
            // 0.2 to 3.5 takes 3.3 s. At either end the clamp holds the height there while the
            // direction stays set.
            pos.y = Mathf.Clamp(pos.y + forkDirection * forkSpeed * Time.deltaTime, forkLowest, forkTop);
            fork.localPosition = pos;
        }
    }

    // The fork buttons call this while held: 1 for up, -1 for down, and 0 when let go.
    public void moveFork(int direction)
    {
        forkDirection = direction;
    }

    public float forkHeight()
    {
        return fork.localPosition.y;
    }

    public void hideForkControlls()
    {
        forkUpButton.SetActive(false);
        forkDownButton.SetActive(false);
    }

    public void showForkControlls()
    {
        forkUpButton.SetActive(true);
        forkDownButton.SetActive(true);
    }

    public void hideForkControllsExceptUp()
    {
        forkUpButton.SetActive(true);
        forkDownButton.SetActive(false);
    }

    public void hideVehicleMoveButtons()
    {
        RCCButtons.hide();
    }

    public void showVehicleMoveButtons()
    {
        RCCButtons.show();
    }

    public void enableGameObject()
    {
        gameObject.SetActive(true);
    }

    // Called by a pallet's or road block's handle when the fork enters it.
    public void palletPicked(int roadBlockSide)
    {
        roadBlockSideNo = roadBlockSide;
        stepDone = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("LifterStop"))
        {
            stepDone = true;
        }
        else if (other.CompareTag("DropZone"))
        {
            // One is added on every entry, so entering the same zone again counts again.
            palletcounter++;
            stepDone = true;
        }
    }
}
