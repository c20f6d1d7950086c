/*
 * Serializable data holder pairing an integer time with a camera flag.
 */
using UnityEngine;

[System.Serializable]
public class ClassGWSit
{
    public int time;
    public bool _camera;
}
