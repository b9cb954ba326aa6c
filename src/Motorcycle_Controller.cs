using UnityEngine;

/// <summary>
/// The bike in play: frozen until the countdown's GO, driven by the flags MenuManager sets, and
/// telling MenuManager of ground contact, hard landings and the finish.
/// </summary>
public class Motorcycle_Controller : MonoBehaviour
{
    public static Motorcycle_Controller Instance;

    public bool accelerate;
    public bool brake;
    public bool left;
    public bool right;
    public bool leftORright;

    public float _Power = 40;
    public float _BrakePower = 2;
    public float _LeanSpeed = 1;
    public float _CrashSpeed = 8;

    private Rigidbody _Rigidbody;

    void Awake()
    {
        Instance = this;
        _Rigidbody = rigidbody;
        _Rigidbody.isKinematic = true;
    }

    public void UnFreezeWheels()
    {
        _Rigidbody.isKinematic = false;
    }

    /// <summary>
    /// Accelerate pushes forward, brake slows; while leftORright is set, left leans back and right forward.
    /// </summary>
    void FixedUpdate()
    {
        if (accelerate)
        {
            _Rigidbody.AddForce(Vector3.right * _Power);
        }
        if (brake)
        {
            _Rigidbody.AddForce(_Rigidbody.velocity * (-_BrakePower * _Rigidbody.mass));
        }
        float lean = left ? _LeanSpeed : -_LeanSpeed;
        _Rigidbody.angularVelocity = new Vector3(0, 0, leftORright ? lean : 0);
    }

    /// <summary>
    /// The wheels touch the ground; a landing faster than _CrashSpeed, up or down, is a crash.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        MenuManager.Instance.OnGround();
        if (Mathf.Abs(collision.relativeVelocity.y) > _CrashSpeed)
        {
            MenuManager.Instance.Crashed();
        }
    }

    void OnCollisionExit(Collision collision)
    {
        MenuManager.Instance.OffGround();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Finish")
        {
            MenuManager.Instance.Finished();
        }
    }
}
