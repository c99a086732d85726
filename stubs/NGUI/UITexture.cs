// Stand-in for NGUI (the Unity UI package): UITexture, a widget showing one texture; plain data.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}
