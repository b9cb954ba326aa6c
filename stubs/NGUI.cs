// Stand-in for the NGUI interface kit, which can't be had here: labels, buttons and the alpha tween,
// with the members the game's scripts call. Nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UIButton : MonoBehaviour
{
    public Color defaultColor = Color.white;
}

/// <summary>
/// Runs value from `from` to `to` over duration once reset or played.
/// </summary>
public class TweenAlpha : MonoBehaviour
{
    public float from = 1;
    public float to = 1;
    public float duration = 1;
    public float value = 1;
    private float _Time;
    private bool _Playing;

    public void ResetToBeginning()
    {
        _Time = 0;
        value = from;
        _Playing = true;
    }

    public void Play()
    {
        _Playing = true;
    }

    void Update()
    {
        if (_Playing)
        {
            _Time += Time.deltaTime;
            value = from + (to - from) * Mathf.Clamp01(_Time / duration);
            _Playing = _Time < duration;
        }
    }
}
