/*
 * Drives one racer, player or AI, along a generated track by steering toward a point ahead on it.
 * Awake caches components and keeps the body kinematic until Enable(true) starts three coroutines
 * that share state. AIing samples the track and input each frame, Pushing turns them into drag,
 * force and torque after each physics step, and Respawnning watches _grounded for falls and
 * stalls. Spawn puts the car back on the last level track point, and GhostRespawning keeps it on a
 * separate layer until other cars are clear. SetBiome must run before any respawn, because Spawn
 * iterates the wheel particles it fills.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Car class, manage track following and car physics
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AudioSource))]
public class Car : MonoBehaviour
{
    public DrawTrack _drawTrack;
    private Rigidbody _rigidbody;
    public KeyCode _inputKey = KeyCode.UpArrow;
    /// <summary>
    /// True when no key is bound; AIing then computes input itself instead of reading the keyboard.
    /// </summary>
    public bool _ai { get { return _inputKey == KeyCode.None; } }

    [Header("Handling")]
    public float _forwardForce = 2;
    public float _torque = 15;
    public float _driftDrag;
    public float _brakeDriftDrag;
    public float _drag;
    public float _brakeDrag;

    [Header("Track")]
    public Vector2 _minMaxTargetDistance = new Vector2(4,24);
    public float _targetDistanceVelocityScale = 1;
    Vector3 _trackTarget, targetVector;
    float _trackDistancePosition;
    float _input;
    public LayerMask _groundLayer;
    [SerializeField] float _squeakDelay = 1;
    float _lastSqueak = -1;
    [HideInInspector]public TrackPoint _currentTrackPoint;
    public TrackPoint _lastSafeTrackPoint;
    bool _grounded;
    /// <summary>
    /// _respawnTime is how long the car may stay airborne before respawning; below _killY it
    /// respawns without waiting for that time.
    /// </summary>
    public float _respawnTime, _killY;
    float _stuckDelayBeforeRespawn = 5;
    [HideInInspector]public GameManager _manager;

    //Graphics
    Animator[] animators;
    public ParticleSystem _spawnParticle;
    public GameObject[] _particleHolders, _display, _garments;
    public MeshRenderer[] _blinkRenderers;
    ParticleSystem[] _wheelParticles;



    Collider[] _colliders;
    bool isVisible, isCollidable;
    public bool _isVisible {
        get { return isVisible; }
        set {
            isVisible = value;
            for (int i = 0; i < _display.Length; i++)
            {
                _display[i].SetActive(value);
            }
        }
    }

    /// <summary>
    /// Relies on _colliders, which Awake fills, so it must not be set before Awake runs.
    /// </summary>
    public bool _isCollidable {
        get { return isCollidable; }
        set {
            isCollidable = value;
            for (int i = 0; i < _colliders.Length; i++)
            {
                _colliders[i].enabled = value;
            }
        }
    }

    void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();
        _colliders = GetComponents<Collider>();
        animators = GetComponentsInChildren<Animator>();
        // The car stays frozen until Enable(true) lets physics act on it.
        _rigidbody.isKinematic = true;

        //SFX
        _motorSource.pitch = _minMaxMotorSoundPitch.x;
        _motorSource.volume = _minMaxMotorSoundVolume.x;
    }

    public void Enable(bool enable, bool visible = true, bool collidable = true, bool poof = false)
    {
        if (poof)
            _spawnParticle.Play();

        _isVisible = visible;
        _isCollidable = collidable;

        if (enable)
        {
            _rigidbody.isKinematic = false;
            // The three loops are started by name and share _grounded, _input, targetVector and
            // _currentTrackPoint.
            StartCoroutine("AIing");
            StartCoroutine("Pushing");
            StartCoroutine("Respawnning");
        }
        else
        {
            _rigidbody.isKinematic = true;
            StopAllCoroutines();
        }
    }

    public void SetBiome(Biome biome)
    {
        // Biome values index the holder and garment arrays directly, so both arrays need an entry
        // for each biome.
        _particleHolders[(int)biome].SetActive(true);
        _garments[(int)biome].SetActive(true);
        _wheelParticles = _particleHolders[(int)_drawTrack._biome].GetComponentsInChildren<ParticleSystem>();
    }

    void Spawn()
    {
        for (int i = 0; i < _wheelParticles.Length; i++)
        {
            _wheelParticles[i].Stop();
        }
        _spawnParticle.Play();
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.angularVelocity = Vector3.zero;
        // Places the car one unit above the safe point along its up vector, facing along the
        // track.
        transform.position = _lastSafeTrackPoint._point._position + _lastSafeTrackPoint._point._up;
        transform.rotation = Quaternion.LookRotation(_lastSafeTrackPoint._point._forward,Vector3.up);
        StartCoroutine(GhostRespawning());
        for (int i = 0; i < _wheelParticles.Length; i++)
        {
            _wheelParticles[i].Play();
        }
    }

    void GhostLayer(bool enable)
    {
        SetBlink(enable ? 1 : 0);
        gameObject.layer = enable ? LayerMask.NameToLayer("GhostCar") : LayerMask.NameToLayer("Car");
    }

    IEnumerator AIing()
    {
        //Track target
        while (true)
        {
            // Grounded means any collider on _groundLayer within 0.3 units of the car's pivot; the
            // other loops read this flag.
            _grounded = Physics.OverlapSphere(transform.position, 0.3f, _groundLayer).Length != 0;
            if (_grounded)
            {
                _currentTrackPoint = _drawTrack.FindClosestPointOnTrack(transform.position);
                // The target is the track point one look-ahead beyond the car's last grounded
                // distance, flattened onto a plane through the car with the local track normal, so
                // steering ignores height differences; with defaults and input 0.5 it looks 14
                // units ahead.
                _trackTarget = new Plane(_currentTrackPoint._point._up, transform.position).ClosestPointOnPlane(_drawTrack.FindDistancePointOnTrack(_trackDistancePosition + Mathf.Lerp(_minMaxTargetDistance.x, _minMaxTargetDistance.y, _input))._point._position);
                targetVector = _trackTarget - transform.position;

                if (_inputKey == KeyCode.None)
                    _input = Vector3.Dot(targetVector.normalized, _rigidbody.velocity.magnitude > 1 ? _rigidbody.velocity.normalized : transform.forward) > 0.75f ? 1 : 0;
                else
                    _input = Input.GetKey(_inputKey) ? Mathf.Lerp(_input, 1, 10 * Time.deltaTime) : Mathf.Lerp(_input, 0, 10 * Time.deltaTime);

                // Only points whose normal is within about 45 degrees of world up become respawn
                // points.
                if (Vector3.Dot(_currentTrackPoint._point._up, Vector3.up) > 0.7f) _lastSafeTrackPoint = _currentTrackPoint;

                _trackDistancePosition = _currentTrackPoint._distanceFromStart;
            }

            // Animate running
            for (int i = 0; i < animators.Length; i++)
            {
                animators[i].SetBool("Running", (_input > 0.5f));
            }

            //SFX
            _soundSpeed = Mathf.Clamp01(Mathf.InverseLerp(_minMaxMotorSoundSpeed.x, _minMaxMotorSoundSpeed.y, _rigidbody.velocity.magnitude));
            _motorSource.pitch = Mathf.Lerp(_minMaxMotorSoundPitch.x, _minMaxMotorSoundPitch.y, _soundSpeed);
            _motorSource.volume = Mathf.Lerp(_minMaxMotorSoundVolume.x, _minMaxMotorSoundVolume.y, _soundSpeed);

            yield return null;
        }
    }
    IEnumerator Respawnning()
    {
        while (true)
        {
            float t = 0;
            // The airborne timer resets after each respawn, so a car that stays in the air
            // respawns again after another _respawnTime.
            while (!_grounded)
            {
                yield return null;
                t += Time.deltaTime;
                if(t >= _respawnTime || transform.position.y < _killY)
                {
                    Spawn();
                    t = 0;
                }
            }

            // Compares closest track positions rather than the car's own position, so moving
            // without progressing along the track still counts as stuck.
            _lastStuckPosition = _drawTrack.FindClosestPointOnTrack(transform.position)._point._position;
            _lastStuckTime = Time.time;
            // The car counts as stuck while grounded and its track position stays within 1 unit
            // (squared distance below 1) of where the check began; leaving the ground or moving on
            // restarts the outer loop.
            while(_grounded && (_drawTrack.FindClosestPointOnTrack(transform.position)._point._position - _lastStuckPosition).sqrMagnitude < 1)
            {
                yield return null;
                if(Time.time > _lastStuckTime + _stuckDelayBeforeRespawn)
                {
                    Spawn();
                }
            }

            yield return null;
        }
    }

    void SetBlink(float intensity)
    {
        for (int i = 0; i < _blinkRenderers.Length; i++)
        {
            // Accessing material gives each renderer its own material instance, so one car's blink
            // doesn't change others.
            _blinkRenderers[i].material.SetFloat("_BlinkIntensity", intensity);
        }
    }

    IEnumerator GhostRespawning()
    {
        //Drive through the other cars
        GhostLayer(true);
        // Ghosting always lasts at least 2.5 seconds before the proximity check starts.
        yield return new WaitForSeconds(2.5f);
        List<Car> otherCars = new List<Car>();
        for (int i = 0; i < _manager._cars.Length; i++)
        {
            if (_manager._cars[i] != this)
                otherCars.Add(_manager._cars[i]);
        }
        bool collisionDetected;
        while (true)
        {
            collisionDetected = false;
            for (int i = 0; i < otherCars.Count; i++)
            {
                // Ghosting ends only on a frame where every other car is at least 10 units away.
                if (Vector3.Distance(otherCars[i].transform.position, transform.position) < 10)
                {
                    collisionDetected = true;
                }
            }
            if (!collisionDetected)
            {
                GhostLayer(false);
                break;
            }
            yield return null;
        }
    }

    IEnumerator Pushing()
    {
        while (true)
        {
            //Drifting
            if (_grounded)
            {
                // Going by the projections, vForward keeps only the component along
                // transform.right (sideways slide), vRight the component along transform.up, and
                // vUp the component along transform.forward.
                Vector3 vForward = Vector3.ProjectOnPlane(Vector3.ProjectOnPlane(_rigidbody.velocity, transform.forward), transform.up);
                Vector3 vRight = Vector3.ProjectOnPlane(Vector3.ProjectOnPlane(_rigidbody.velocity, transform.forward), transform.right);
                Vector3 vUp = Vector3.ProjectOnPlane(Vector3.ProjectOnPlane(_rigidbody.velocity, transform.up), transform.right);

                // Sideways slide gets drift drag and forward motion gets drag, each blended from
                // the brake value at zero input to the normal value at full input; drag 5 with a
                // 0.02 s step keeps 90% per step, and the clamp keeps the factor from going
                // negative.
                vForward *= 1 - Mathf.Clamp01(Mathf.Lerp(_brakeDriftDrag, _driftDrag, _input) * Time.fixedDeltaTime);
                vUp *= 1 - Mathf.Clamp01(Mathf.Lerp(_brakeDrag, _drag, _input) * Time.fixedDeltaTime);

                _rigidbody.velocity = vForward + vRight + vUp;

                _rigidbody.AddForce(transform.forward * _forwardForce * _input);
                // This torque rolls the car so its right axis lies in the track surface; the next
                // one yaws its forward toward the steering target.
                _rigidbody.AddTorque(Vector3.Cross(transform.right, Vector3.ProjectOnPlane(transform.right, _currentTrackPoint._point._up.normalized)) * _torque);
                _rigidbody.AddTorque(Vector3.Cross(transform.forward, targetVector.normalized) * _torque);
            }

            yield return new WaitForFixedUpdate();
        }
    }


    [SerializeField] AudioSource _hitSource, _motorSource;
    [SerializeField] AudioClip[] _hitSounds, _squeakSounds;
    [SerializeField] Vector2 _minMaxHitPitch, _minMaxMotorSoundSpeed, _minMaxMotorSoundPitch, _minMaxMotorSoundVolume;
    float _soundSpeed;
    [SerializeField] LayerMask _hitLayers;

    void OnCollisionEnter(Collision collision)
    {
        // ORing the layer bit into the mask leaves it unchanged only when the hit object's layer
        // is already in _hitLayers.
        if (_hitLayers == (_hitLayers | (1 << collision.gameObject.layer)))
        {
            _hitSource.pitch = Random.Range(_minMaxHitPitch.x, _minMaxHitPitch.y);
            _hitSource.PlayOneShot(_hitSounds[Random.Range(0, _hitSounds.Length)]);

            // Squeaks play at most once per _squeakDelay seconds, while a hit sound plays on every
            // matching collision.
            if(Time.time > _lastSqueak + _squeakDelay)
            {
                _hitSource.PlayOneShot(_squeakSounds[Random.Range(0, _squeakSounds.Length)]);
                _lastSqueak = Time.time;
            }
        }
    }

    //Stuck detection
    public Vector3 _lastStuckPosition;
    float _lastStuckTime;
}
