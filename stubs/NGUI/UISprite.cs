// Stand-in for NGUI (the Unity UI package): UISprite, a sprite widget; plain data.
public class UISprite : UIBasicSprite
{
}
