/*
 * Steers a map unit toward a ground point or a target transform, advancing it in steps from
 * Update. Go records the destination and asks the NavMeshAgent for a route. A short delay later,
 * CreatePath copies the route's corners into points. Move then walks those corners one by one
 * through NextNMAPoint before heading straight at the destination, setting the transform position
 * itself and dropping it onto the ground with a downward raycast. Reaching a target transform
 * stops the unit and hands the encounter to sc_global_unit, while Hide and HideIcon switch
 * garrisoned state and the visual body.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class sc_global_move : MonoBehaviour
{
    /// <summary>
    /// While true, Update keeps stepping the unit; Stop clears it.
    /// </summary>
    public bool move;
    /// <summary>
    /// Corners of the last NavMeshAgent route; nma_point indexes the corner being approached.
    /// </summary>
    public List<Vector3> points = new List<Vector3>();
    public float speed = 10;
    /// <summary>
    /// When set, the unit moves only every timer_max seconds but covers timer_max seconds of travel
    /// per jump, e.g. timer_max 0.5 and local_speed 4 give a 2-unit step twice a second.
    /// </summary>
    public bool out_camera;
    public bool busy;
    /// <summary>
    /// One-shot request: the next Stop also clears busy and notifies the bot through StopBusy.
    /// </summary>
    public bool busy_to_stop;

    public Vector3[] corners;

    public float timer;
    public float timer_max;
    /// <summary>
    /// Interval between steps: timer_max when out_camera, otherwise 0 so every frame steps.
    /// </summary>
    public float timer_temp;

    public float delta_time;

    public Transform target;
    public Vector3 target_position;
    private Vector3 point_position;
    /// <summary>
    /// True while Move should aim at point_position instead of the target or target_position.
    /// </summary>
    public bool have_point;
    private int old_point;

    public int nma_point;

    private Transform body;
    private Transform game_ob;
    private ClassPathPoint point;
    private sc_global_unit script_unit;
    private sc_global_unit script_target;
    private sc_global_unit script_target_build;
    private sc_global_bot script_bot;
    private sc_global_game script_game;
    private sc_global_anim script_anim;
    private UnityEngine.NavMeshAgent script_nma;

    /// <summary>
    /// speed slowed by army size, recomputed each unpaused frame.
    /// </summary>
    private float local_speed;

    private void Start()
    {
        game_ob = GameObject.Find("GlobalGame").transform;
        script_game = game_ob.GetComponent<sc_global_game>();
        script_unit = GetComponent<sc_global_unit>();
        script_bot = GetComponent<sc_global_bot>();
        script_nma = GetComponent<UnityEngine.NavMeshAgent>();

        if (out_camera)
        {
            timer_temp = timer_max;
        }
        else
        {
            timer_temp = 0;
        }

        Move(Time.deltaTime);
    }

    private void Update()
    {
        // Mirrors the agent's current route into the public corners array every frame, even while
        // paused.
        corners = script_nma.path.corners;

        if (!script_game.pause)
        {
            // Bigger armies travel slower: speed 10 with 200 soldiers gives 10 / (1 + 1) = 5, and
            // the animation speed follows.
            local_speed = speed / (1 + script_unit.global_unit.unit_count / 200f);
            // script_anim is assigned only in CreateIcon, so that call must happen before the
            // first unpaused Update.
            script_anim.speed = local_speed;

            if (move)
            {
                timer += Time.deltaTime;
                // The timer accumulates until timer_temp; with timer_temp 0 this fires every
                // frame.
                if (timer >= timer_temp)
                {
                    timer = 0;

                    if (out_camera)
                    {
                        delta_time = timer_max;
                    }
                    else
                    {
                        delta_time = Time.deltaTime;
                    }
                    Move(delta_time);
                }
            }
        }
    }

    /// <summary>
    /// One step: choose the aim point, turn toward it around the vertical axis only, move forward
    /// by local_speed * _delta_time, handle arrival, then settle on the ground.
    /// </summary>
    private void Move(float _delta_time)
    {
        RaycastHit hit;
        Vector3 target_temp = target_position;

        // A target that has gone hidden is dropped, so the unit continues to the last position
        // recorded for it.
        if (target && script_target)
        {
            if (script_target.hide)
            {
                target = null;
                script_target = null;
            }
        }

        // Aim priority: the current route corner, then the live target position, then the stored
        // target_position.
        if (have_point)
        {
            target_temp = point_position;
        }
        else if (target)
        {
            target_temp = target.position;
            target_position = target.position;
        }
        Vector3 temp = target_temp - transform.position;
        Vector3 rotat = Vector3.zero;
        // LookRotation of a zero vector is avoided; when already on the aim point the yaw becomes
        // 0.
        if (temp!=Vector3.zero)
        {
            rotat = Quaternion.LookRotation(target_temp - transform.position).eulerAngles;
        }
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, rotat.y, transform.eulerAngles.z);
        transform.position += transform.TransformDirection(Vector3.forward * local_speed * _delta_time);

        float distance = Vector3.Distance(target_temp, transform.position);
        int scale = 0;
        if (target)
        {
            scale = script_target.global_unit.scale;
        }
        // Arrival means being within the target's scale plus one step, e.g. scale 2, local_speed 5
        // and delta 0.02 give 2.1; a plain point uses scale 0, so only the step length.
        if (distance < scale + local_speed * _delta_time)
        {
            if (have_point)
            {
                // At a route corner the next corner is taken; after the last one have_point turns
                // false and later steps aim at the destination itself.
                NextNMAPoint();
            }
            else if (target)
            {
                Stop();
                // Parks the unit scale units short of the target along its facing, then starts the
                // encounter.
                Vector3 pos = target_position;
                pos += transform.TransformDirection(Vector3.back * scale);
                transform.position = pos;
                script_unit.HitUnit(target);
            }
            else
            {
                transform.position = target_temp;
                Stop();
            }
        }
        // Casts from 500 above, downward over 1000 units, to put the unit on whatever surface lies
        // below; with no hit the height stays unchanged.
        if (Physics.Raycast(transform.position + new Vector3(0, 500, 0), Vector3.down, out hit, 1000))
        {
            transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
        }
    }

    /// <summary>
    /// Sets a new destination; a transform target overrides _position with its current position and
    /// has its sc_global_unit cached for the hide check and arrival distance. A hidden unit is
    /// unhidden first, and the method ends by requesting a NavMesh route.
    /// </summary>
    public void Go(Vector3 _position, Transform _target)
    {
        if (script_unit.hide)
        {
            Hide(false, target);
        }

        move = true;
        target = _target;
        target_position = _position;
        if (_target)
        {
            target_position = _target.position;
            script_target = _target.GetComponent<sc_global_unit>();
        }
        script_anim.run = true;

        GoNMA();
    }

    /// <summary>
    /// Halts stepping, switches the animation to idle and forgets any route corner.
    /// </summary>
    public void Stop()
    {
        move = false;
        script_anim.Idle();
        have_point = false;
        if (busy_to_stop)
        {
            busy_to_stop = false;
            busy = false;
            if (script_bot)
            {
                script_bot.StopBusy();
            }
        }
    }

    /// <summary>
    /// Projects a point onto the ground with the same 500-up, 1000-down raycast as Move and returns
    /// the input unchanged if nothing is hit.
    /// </summary>
    private Vector3 PositionNormal(Vector3 _position)
    {
        RaycastHit hit;
        if (Physics.Raycast(_position + new Vector3(0, 500, 0), Vector3.down, out hit, 1000))
        {
            _position = hit.point;
        }
        return _position;
    }

    private void FindNearPoint(Vector3 _position)
    {
        bool found = false;
        float dist;
        float min = 50;

        ClassPathPoint temp = null;
        foreach (ClassPathPoint _point in script_game.path)
        {
            dist = Vector3.Distance(_position, _point._position);
            if (dist < min)
            {
                min = dist;
                temp = _point;
                found = true;
            }
        }

        if (found)
        {
            point = temp;
            point_position = point._position + new Vector3(Random.Range(-point.radius, point.radius), 0, Random.Range(-point.radius, point.radius));
            point_position = PositionNormal(point_position);
            have_point = true;
        }
    }

    private void NextPoint()
    {
        bool found = false;
        float angle;
        float angle_max = 360;
        int next_point = 0;

        int temp_point = 0;
        foreach (int index in point.near_point)
        {
            angle = Vector3.Angle(script_game.path[index]._position - point._position, target_position - point._position);
            if (angle < angle_max)
            {
                angle_max = angle;
                temp_point = index;
                found = true;
            }
        }
        if (found)
        {
            next_point = temp_point;
        }
        
        old_point = point.index;
        point = script_game.path[next_point];
        point_position = point._position + new Vector3(Random.Range(-point.radius, point.radius), 0, Random.Range(-point.radius, point.radius));

        point_position = PositionNormal(point_position);
    }

    private void NextNMAPoint()
    {
        if (nma_point < points.Count - 1)
        {
            nma_point++;
            point_position = PositionNormal(points[nma_point]);
        }
        else
        {
            have_point = false;
        }
    }

    private void CanGo()
    {
        RaycastHit hit;
        bool block = false;
        block = Physics.Linecast(new Vector3(transform.position.x, 10, transform.position.z), new Vector3(target_position.x, 10, target_position.z), out hit);
        if (block && hit.distance < Vector3.Distance(transform.position, target_position) - 1)
        {
            new GameObject { transform = { position = hit.point } }.AddComponent(typeof(sc_test_point));
            FindNearPoint(hit.point);
            NextPoint();
        }
        else
        {
            have_point = false;
        }
    }

    /// <summary>
    /// Clears the old route and sets the agent destination at height 5; CreatePath reads the result
    /// 0.05 seconds later.
    /// </summary>
    private void GoNMA()
    {
        script_nma.ResetPath();
        script_nma.destination = new Vector3(target_position.x, 5, target_position.z);

        Invoke("CreatePath", 0.05f);
    }

    private void CreatePath()
    {
        // While paused, CreatePath reschedules itself every 0.05 seconds instead of reading the
        // route.
        if (script_game.pause)
        {
            Invoke("CreatePath", 0.05f);
            return;
        }
        points.Clear();
        nma_point = 0;
        // A route of two or fewer corners is treated as straight, so Move heads directly at the
        // destination; longer routes are walked corner by corner starting at index 0.
        if (script_nma.path.corners.Length > 2)
        {
            for (int n = 0; n < script_nma.path.corners.Length; n++)
            {
                points.Add(script_nma.path.corners[n]);
            }
            point_position = PositionNormal(points[0]);
            have_point = true;
        }
        else
        {
            have_point = false;
        }
    }

    /// <summary>
    /// Instantiates the visual body as a child at zero local offset and rotation and caches its
    /// animation script, which Update, Go, Stop and HideIcon use.
    /// </summary>
    public void CreateIcon(Transform _body)
    {
        body = Instantiate(_body) as Transform;
        body.parent = transform;
        body.localPosition = Vector3.zero;
        body.localEulerAngles = Vector3.zero;

        script_anim = body.GetComponent<sc_global_anim>();
    }

    /// <summary>
    /// Enters or leaves a building: this transform is removed from the previous building's friend
    /// list and, when hiding, added to the new _target's list. Hiding disables the body and the
    /// sc_global_unit and triples power through power_index 3; unhiding restores index 1, and power
    /// is recomputed either way.
    /// </summary>
    public void Hide(bool _hide, Transform _target)
    {
        if (script_target_build)
        {
            script_target_build.friend.Remove(transform);
        }

        if (_target)
        {
            script_target_build = _target.GetComponent<sc_global_unit>();
            if (_hide)
            {
                script_target_build.friend.Add(transform);
            }
        }
        // Any bot on this unit forgets its current enemy.
        if (GetComponent<sc_global_bot>())
        {
            GetComponent<sc_global_bot>().enemy = null;
        }
        body.gameObject.SetActive(!_hide);
        script_unit.enabled = !_hide;
        script_unit.hide = _hide;
        if (_hide)
        {
            script_unit.power_index = 3;
        }
        else
        {
            script_unit.power_index = 1;
        }

        script_unit.ColculateSolders();
    }

    public void HideIcon(bool _hide)
    {
        script_anim.Hide(_hide);
    }
}
