// Stand-in for NGUI (the Unity UI package): UIBasicSprite, the base of sprites and textures: how it is
// drawn and how much of it is filled. Nothing is drawn.
public class UIBasicSprite : UIRect
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced
    }

    public Type type = Type.Simple;
    public float fillAmount = 1f;
}
