/*
 * Component holding a castle type number and four tower values.
 */
using UnityEngine;

public class sc_fight_info : MonoBehaviour
{
    public int type_castle;
    public int[] tower = new int[4];
}
