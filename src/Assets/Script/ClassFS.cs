/*
 * Serializable holder for two counters, a maximum, a position and a creation flag.
 */
using UnityEngine; 

[System.Serializable]
public class ClassFS
{
    public int count;
    public int count_max;
    public int scr_count;    
    //--------
    public Vector2 pos;
    public bool create;       
}
