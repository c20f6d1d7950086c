/*
 * Holds a clan along with references to the global game and info.
 */
using UnityEngine;

public class sc_clan_ai : MonoBehaviour
{
	public ClassClan clan;
	public sc_global_game script_game;
	public sc_info script_info;
}
