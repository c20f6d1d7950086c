/*
 * Cycles a MeshFilter through the run meshes at a rate set by speed while run is on and the object
 * is shown, and swaps back to one idle mesh on Idle. Hide switches the renderer and pauses the
 * cycle together.
 */
using UnityEngine;

public class sc_global_anim : MonoBehaviour {
    public bool run;

    [SerializeField]
    private Mesh idle_mesh;
    [SerializeField]
    private Mesh[] run_mesh;

    [SerializeField]
    private MeshFilter mesh_filter;
    [SerializeField]
    private MeshRenderer mesh_renderer;

    private int run_frame;
    private float timer;
    private bool hide;

    public float speed=0.1f;

    void Start () {
        
    }
    
    void Update () {
        if (run && !hide) {
            timer += Time.deltaTime;
            // A frame lasts 0.4/speed seconds, so speed 0.1 gives 4 seconds and speed 1 gives 0.4
            // seconds.
            if (timer>0.4f/speed) {
                timer = 0;
                Run();
            }
        }
    }
    
    public void Run() {
        mesh_filter.mesh = run_mesh[run_frame];
        run_frame += 1;
        if (run_frame>=run_mesh.Length) {
            run_frame = 0;
        }
    }
    
    public void Idle() {
        mesh_filter.mesh = idle_mesh;
        run=false;
    }
    
    /// <summary>
    /// Passing true shows the mesh and lets Update animate again. Passing false hides it and
    /// freezes the frame.
    /// </summary>
    public void Hide(bool _hide) {
        mesh_renderer.enabled = _hide;
        hide = !_hide;
    }
}
