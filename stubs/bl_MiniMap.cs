// Stand-in for the bought minimap asset: there is no map to draw, so its view button does nothing.
public class bl_MiniMap : UnityEngine.MonoBehaviour
{
    public void changeViewButtonDown() { }
}
