using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the camera around its local position, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float _Duration = 0.5f;

    public void DoShake(float amount)
    {
        StartCoroutine(Shake(amount));
    }

    IEnumerator Shake(float amount)
    {
        Vector3 rest = transform.localPosition;
        for (float t = 0; t < _Duration; t += Time.deltaTime)
        {
            transform.localPosition = rest + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
            yield return null;
        }
        transform.localPosition = rest;
    }
}
