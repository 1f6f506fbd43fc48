using UnityEngine;

public class TestControler : MonoBehaviour
{

    public void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}//class
