/*
 * At startup, assigns the serialized clip to the animation component, then calls playCurrentClip
 * with 4 and a callback that writes a debug message.
 */
using UnityEngine;

public class DragonBonesTest : MonoBehaviour
{
    public Sprite sp;
    public UI2DSprite sp2;
    public UIDragonBones anim;
    public DragonBonesClip clip;


    private void Start()
    { 
        anim.clip = clip;
        anim.playCurrentClip(4, () =>
        {
            Debug.Log("Played 4 times");
        });
    }
}
