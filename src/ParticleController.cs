/*
 * Moves a sprite along a quadratic Bézier curve in local space and calls back with an integer when
 * it arrives. The three Launch methods differ only in how the control point is chosen, random
 * within the configured screen size or given, and all restart the curve through Initialize. Update
 * advances the curve parameter by speed per second, so a speed of 2 finishes in half a second.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
    public delegate void ParticleCallbackEnd(int value);

    [Header("Screen size")]
    [SerializeField] int screenWidth;
    [SerializeField] int screenHeight;
    public int   ScreenWidth { set { screenWidth = value; } }
    public int   ScreenHeight  { set { screenHeight = value; } }

    private ParticleController.ParticleCallbackEnd _callbackEnd;

    private Vector3 _fromPosition;
    private Vector3 _toPosition;
    private Vector3 _controlPosition;

    private int _value;
    private float _speed;

    private float _time;
    private bool _isFinished;

    /// <summary>
    /// A freshly enabled particle stays still until a Launch method starts it.
    /// </summary>
    private void OnEnable()
    {
        _time = 1f;
        _isFinished = true;
    }

    private void Update()
    {
        if (_isFinished == false)
        {
            _time += (_speed * Time.deltaTime);
            if (_time > 1f)
            { 
                _time = 1f;
                _isFinished = true;
                if (_callbackEnd != null)
                    _callbackEnd(_value);

            }
            float positionX = Barycentre(_fromPosition.x, _controlPosition.x, _toPosition.x, _time);
            float positionY = Barycentre(_fromPosition.y, _controlPosition.y, _toPosition.y, _time);
            // Depth comes from the target, not the curve.
            gameObject.transform.localPosition = new Vector3(positionX, positionY, _toPosition.z);
        }
    }
    
    public void Launch(Vector3 fromPosition, Vector3 toPosition, bool isXControl, float speed, int value, ParticleController.ParticleCallbackEnd callbackEnd, Sprite sprite = null) {
        Vector3 controlPosition;
        // The int overload of Random.Range excludes its upper bound, so the random offset runs
        // from minus half the size up to just under half.
        if (isXControl)
            controlPosition = new Vector3((fromPosition.x + toPosition.x) * 0.5f, Random.Range(0, screenHeight) - screenHeight * 0.5f, 0); // will do a curve on the Y axis
        else
            controlPosition = new Vector3(Random.Range(0,screenWidth) - screenWidth * 0.5f, (fromPosition.y + toPosition.y) * 0.5f, 0); // will do a curve on the X axis
        Initialize(fromPosition, toPosition, controlPosition, speed, value, callbackEnd, sprite);

    }
    
    /// <summary>
    /// The control point falls anywhere in the screen rectangle centred on the origin, so the path
    /// can bend in both axes.
    /// </summary>
    public void LaunchWithRandomControl(Vector3 fromPosition, Vector3 toPosition, float speed, int value, ParticleController.ParticleCallbackEnd callbackEnd, Sprite sprite = null) {
        // control random
        Vector3 controlPosition = new Vector3(Random.Range(0, screenWidth) - screenWidth * 0.5f, Random.Range(0, screenHeight) - screenHeight * 0.5f,0);
        Initialize(fromPosition, toPosition, controlPosition, speed, value, callbackEnd, sprite);
    }
    

    public void LaunchWithFixedControl(Vector3 fromPosition, Vector3 toPosition, Vector3 controlPosition, float speed, int value, ParticleController.ParticleCallbackEnd callbackEnd, Sprite sprite = null)
    {
        Initialize(fromPosition, toPosition, controlPosition, speed, value, callbackEnd, sprite);
    }

    private void Initialize(Vector3 fromPosition, Vector3 toPosition, Vector3 controlPosition, float speed, int value, ParticleController.ParticleCallbackEnd callbackEnd, Sprite sprite = null) {
        if (sprite != null)
            GetComponent<SpriteRenderer>().sprite = sprite;

        _time = 0f;
        _isFinished = false;

        _value = value;
        _speed = speed;
        _callbackEnd = callbackEnd;
        _fromPosition = fromPosition;
        _toPosition = toPosition;
        _controlPosition = controlPosition;
        // Placing the object at the start now avoids one frame at its old position.
        gameObject.transform.localPosition = fromPosition;
    }

    private float Barycentre(float a, float b, float c, float d){
        // Quadratic Bézier weights; at d = 0.5 the result is 0.25a + 0.5b + 0.25c.
        return ((1 - d) * (1 - d) * a) + (2 * (1 - d) * d * b) + (d * d * c);
    }
}
