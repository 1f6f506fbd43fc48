using UnityEngine;

public class palletHandler : MonoBehaviour
{
    // 1 or 2 for the handle of a road block on that side, 0 for a pallet.
    public int roadBlockSide;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Fork"))
        {
            other.GetComponentInParent<LifterController>().palletPicked(roadBlockSide);
        }
    }
}
