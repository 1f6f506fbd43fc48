/*
 * Keeps a single AdsCallerManager alive across scene loads. The first instance to wake, or the one
 * found through Instance, is kept with DontDestroyOnLoad. Any later copy destroys its own
 * GameObject.
 */
using UnityEngine;
    

[RequireComponent(typeof(CanvasGroup))]
public class AdsCallerManager : MonoBehaviour
{
    private static AdsCallerManager _instance;
    public static AdsCallerManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AdsCallerManager>();
                DontDestroyOnLoad(_instance.gameObject);

            }

            return _instance;
        }
    }
    private void Awake()
    {
        if (_instance == null)
        {

            _instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
    }

    public void Start()
    {
       
    }

}//class
