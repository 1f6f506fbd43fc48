/*
 * Holds empty Start, Update and button handler methods; every body does nothing.
 */
using UnityEngine;

public class Level1Tut : MonoBehaviour
{

    private void Start()
    {


    }
    private void BtnActiveee()
    {
    }


    private void Update()
    {


    }


    public void BtnClick()
    {


    }


    public void BtnPanelCloseClick()
    {


    }

}
