/*
 * Inspector-set component holding frame numbers and a move length for one SPAType.
 */
using UnityEngine;


public class SpaData : MonoBehaviour
{
    public SPAType spaType;

    public int spaStartFrame;
    public int spaEndFrame;
    public int spaLoopFrame;

    public float spaMoveLen;
    public int spaReturnFrame;    
}
