// Stand-in for the bought minimap asset: the minimap's switch between its small and its full view.
public class bl_MiniMap : UnityEngine.MonoBehaviour
{
    public bool fullView;

    public void changeViewButtonDown() => fullView = !fullView;
}
