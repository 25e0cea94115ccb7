/*
 * Moves a butterfly through a repeating cycle: it climbs above its spot, hovers until
 * takeDirection is called, turns toward and flies horizontally to a new spot, turns to a random
 * heading, then descends and rests for a random time before climbing again. Update dispatches on
 * _current_state each frame. The resting and ready-to-get-direction states do no per-frame work;
 * they end only through the rest timer callback or takeDirection. Each movement phase draws its
 * own random speed and sets the animator's WalkSpeed float, and climb and descent heights are
 * measured against _occupied_spot's Y position.
 */
using UnityEngine;

public class ButterflyController : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before the first Update, because Awake starts in the flying-up state and
    /// flyUp measures the climb against this spot.
    /// </summary>
    public SerObject _occupied_spot;
    public IsoTransform3D _iso_transform;

    public Material[] _materials;
    public SkinnedMeshRenderer _skinned_mesh_renderer;
    public Animator _animator;

    private enum _State
    {
        _flying_to_the_spot,
        _resting_above_the_spot,
        _flying_up,
        _flying_down,
        _turning_to_the_camera,
        _turning_to_the_spot,
        _ready_to_get_direction,
    }

    /// <summary>
    /// shouldRest compares this against a draw from 0 up to 100, so about 30 percent of direction
    /// requests end in descending onto the current spot instead of moving to the offered one.
    /// </summary>
    private const float _PROBABILITY_TO_CHANGE_BUSH = 70.0f;

    private const float _MIN_TIME_SITTING = 3.0f;
    private const float _MAX_TIME_SITTING = 7.0f;

    /// <summary>
    /// Height above the spot at which the climb stops; at a speed of 0.3, climbing from the 0.015
    /// resting height takes about (1.0 - 0.015) / 0.3 ≈ 3.3 seconds.
    /// </summary>
    private const float _FLY_UP_HEIGHT = 1.0f;

    private const float _FLY_DOWN_HEIGHT = 0.015f;

    private const float _MIN_FLY_TO_THE_SPOT_SPEED = 0.35f;

    private const float _MAX_FLY_TO_THE_SPOT_SPEED = 0.4f;

    private const float _MIN_FLY_VERTICALLY_SPEED = 0.3f;

    private const float _MAX_FLY_VERTICALLY_SPEED = 0.35f;

    private const float _MIN_WALK_SPEED_HEIGHT = 0.8f;

    private const float _MAX_WALK_SPEED_HEIGHT = 1.0f;

    private const float _MIN_WALK_SPEED_DISTANCE = 0.5f;

    private const float _MAX_WALK_SPEED_DISTANCE = 0.9f;

    private const float _MIN_WALK_SPEED_SITTING = 0.15f;

    private const float _MAX_WALK_SPEED_SITTING = 0.25f;

    private const float _TURNING_SPEED = 100.0f;

    private const float _MIN_CAMERA_ANGLE = -50.0f;

    private const float _MAX_CAMERA_ANGLE = 50.0f;

    private _State _current_state;

    private float _current_speed;

    private float _turn_angle;

    private float _sitting_angle;

    /// <summary>
    /// Heading that rotation zero stands for; takeDirection turns the signed angle from this +Z
    /// vector to the target into the rotation to turn to.
    /// </summary>
    private readonly Vector3 _INITIAL_FACE_DIRECTION = new Vector3(0.0f, 0.0f, 1.0f);

    private void Awake()
    {
        _iso_transform = GetComponent<IsoTransform3D>();
        setVerticalState(_State._flying_up);
    }

    private void Start()
    {
        setRandomMaterial();
    }

    private void setRandomMaterial()
    {
        // Keeps material slot 0 and replaces the second slot with _materials[0], [1] or [2], since
        // the integer Random.Range excludes its upper bound; _materials needs at least three
        // entries.
        _skinned_mesh_renderer.materials = new Material[2] {_skinned_mesh_renderer.materials[0], _materials[UnityEngine.Random.Range(0, 3)] };
    }

    private void Update()
    {
        switch (_current_state)
        {
            case _State._flying_to_the_spot:
                flyToTheSpot();
                break;
            case _State._flying_up:
                flyUp();
                break;
            case _State._flying_down:
                flyDown();
                break;
            case _State._turning_to_the_camera:
                turnToTheCamera();
                break;
            case _State._turning_to_the_spot:
                turnAround();
                break;
        }
    }

    private void turnToTheCamera()
    {
        float diff = _iso_transform.Rotation;
        // diff ends up as the rotation before the step minus the rotation after it, so the turn
        // ends on the first frame whose step is under 0.01 degrees, that is, once the heading has
        // reached _sitting_angle.
        _iso_transform.Rotation = Mathf.MoveTowardsAngle(_iso_transform.Rotation, _sitting_angle, _TURNING_SPEED * Time.deltaTime);
        diff -= _iso_transform.Rotation;

        if (Mathf.Abs(diff) < 0.01f)
            setVerticalState(_State._flying_down);

    }

    private void turnAround()
    {
        float diff = _iso_transform.Rotation;
        _iso_transform.Rotation = Mathf.MoveTowardsAngle(_iso_transform.Rotation, _turn_angle, _TURNING_SPEED * Time.deltaTime);
        diff -= _iso_transform.Rotation;

        if (Mathf.Abs(diff) < 0.01f)
            setStateToFlyingToTheSpot();
    }

    private float isoAngle(Vector3 a, Vector3 b)
    {
        return WalkController.AngleSigned(a, b, Vector3.up);
    }

    private void flyDown()
    {
        Vector3 position = _iso_transform.Position;
        position.y -= _current_speed * Time.deltaTime;

        _iso_transform.Position = position;

        // Descent stops once the butterfly is no more than 0.015 above the spot, and resting
        // begins.
        if (_iso_transform.Position.y - _occupied_spot.objectTransform.Position.y <= _FLY_DOWN_HEIGHT)
        {
            restAboveTheSpot();
        }
    }

    private void flyUp()
    {
        Vector3 position = _iso_transform.Position;
        position.y += _current_speed * Time.deltaTime;

        _iso_transform.Position = position;

        if (_FLY_UP_HEIGHT <= _iso_transform.Position.y - _occupied_spot.objectTransform.Position.y)
        {
            // The butterfly hovers in place here until something calls takeDirection.
            _current_state = _State._ready_to_get_direction;
        }
    }

    private bool reachedTheSpot()
    {
        Vector3 position = _iso_transform.Position;
        // Only horizontal distance counts, because the butterfly is still at flying height when it
        // arrives above the spot.
        position.y = 0.0f;

        Vector3 spotPosition = _occupied_spot.objectTransform.Position;
        spotPosition.y = 0.0f;

        return Vector3.Distance(spotPosition, position) < 0.005f;
    }

    private void flyToTheSpot()
    {
        Vector3 direction = _occupied_spot.objectTransform.Position - _iso_transform.Position;
        direction.y = 0.0f;

        _iso_transform.Position += direction.normalized * _current_speed * Time.deltaTime;

        if (reachedTheSpot())
        {
            _current_state = _State._turning_to_the_camera;
            _sitting_angle = getRandomSittingAngle();
        }
    }

    private float getRandomSittingAngle()
    {
        return UnityEngine.Random.Range(_MIN_CAMERA_ANGLE, _MAX_CAMERA_ANGLE);
    }

    public void takeDirection(SerObject spot)
    {
        // Calls in any other state are ignored, so only a hovering butterfly can be redirected.
        if (_current_state != _State._ready_to_get_direction)
            return;

        if (shouldRest())
        {
            setVerticalState(_State._flying_down);
        }
        else if (spot != null)
        {
            // Reached only for a non-null spot; if no rest was drawn and spot is null, the state
            // stays ready and a later call can try again.
            _occupied_spot = spot;

            _current_state = _State._turning_to_the_spot;

            Vector3 direction = spot.objectTransform.Position - _iso_transform.Position;
            direction = direction.normalized;

            _turn_angle = isoAngle(_INITIAL_FACE_DIRECTION, direction);
        }
    }

    private void setStateToFlyingToTheSpot()
    {
        _current_state = _State._flying_to_the_spot;

        _animator.SetFloat("WalkSpeed", getRandomDistanceAnimationSpeed());
        _current_speed = UnityEngine.Random.Range(_MIN_FLY_TO_THE_SPOT_SPEED, _MAX_FLY_TO_THE_SPOT_SPEED);
    }

    private void restAboveTheSpot()
    {
        _current_state = _State._resting_above_the_spot;

        _animator.SetFloat("WalkSpeed", getRandomSittingAnimationSpeed());

        // After a random 3 to 7 seconds the callback switches back to flying up, which restarts
        // the cycle.
        EachSecond.waitSecondsInObject(this, UnityEngine.Random.Range(_MIN_TIME_SITTING, _MAX_TIME_SITTING),
            () => setVerticalState(_State._flying_up)
        );
    }

    private bool shouldRest()
    {
        // Draws from 0 to _TURNING_SPEED, which is 100, and returns true when the draw is at least
        // 70.
        return _PROBABILITY_TO_CHANGE_BUSH <= UnityEngine.Random.Range(0.0f, _TURNING_SPEED);
    }

    private float getRandomVerticalAnimationSpeed()
    {
        return UnityEngine.Random.Range(_MIN_WALK_SPEED_HEIGHT, _MAX_WALK_SPEED_HEIGHT);
    }

    private float getRandomDistanceAnimationSpeed()
    {
        return UnityEngine.Random.Range(_MIN_WALK_SPEED_DISTANCE, _MAX_WALK_SPEED_DISTANCE);
    }

    private float getRandomSittingAnimationSpeed()
    {
        return UnityEngine.Random.Range(_MIN_WALK_SPEED_SITTING, _MAX_WALK_SPEED_SITTING);
    }

    private void setVerticalState(_State state)
    {
        // Only the two vertical states share the speed range and animation speed set below, so any
        // other state throws.
        if (state != _State._flying_up && state != _State._flying_down)
            throw new UnityException("Wrong state provided");

        _current_state = state;

        _animator.SetFloat("WalkSpeed", getRandomVerticalAnimationSpeed());
        _current_speed = UnityEngine.Random.Range(_MIN_FLY_VERTICALLY_SPEED, _MAX_FLY_VERTICALLY_SPEED);
    }
}
