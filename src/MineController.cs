/*
 * Makes a mine that, when a body with a rigidbody enters its trigger, pushes it upward, attaches
 * an explosion to it and removes itself.
 */
using UnityEngine;

public class MineController : MonoBehaviour
{
    public GameObject _Explosion;

    void OnTriggerEnter(Collider other)
    {
        if (other.rigidbody == null)
            return;
        other.rigidbody.AddForce(Vector3.up * 5000);
        GameObject obj = Instantiate(_Explosion, transform.position + Vector3.up, Quaternion.identity) as GameObject;
        obj.transform.parent = other.transform.root;
        Destroy(gameObject);
    }
}
