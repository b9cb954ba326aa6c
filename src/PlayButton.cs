using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Records the bike's run, keeps the furthest attempt and plays it back on a ghost.
/// </summary>
public class PlayButton : MonoBehaviour
{
    public GameObject _GhostPrefab;

    private readonly List<string> _Samples = new List<string>();
    private float _Distance;
    private bool _Recording;
    private string[] _Playback;
    private int _PlaybackIndex;
    private GameObject _Ghost;

    public void StartRecording()
    {
        _Samples.Clear();
        _Recording = true;
    }

    /// <summary>
    /// Stores this run only when it got further along the course, in x, than the stored one.
    /// </summary>
    public void StopRecording()
    {
        if (_Recording && _Samples.Count > 0 && _Distance > PlayerPrefs.GetFloat("recording distance"))
        {
            PlayerPrefs.SetString("recording", string.Join(";", _Samples));
            PlayerPrefs.SetFloat("recording distance", _Distance);
            PlayerPrefs.Save();
        }
        _Recording = false;
    }

    /// <summary>
    /// Spawns the ghost on the stored run; does nothing when none is stored.
    /// </summary>
    public void StartPlay()
    {
        if (_Ghost)
        {
            Destroy(_Ghost);
        }
        if (!PlayerPrefs.HasKey("recording"))
        {
            return;
        }
        _Playback = PlayerPrefs.GetString("recording").Split(';');
        _PlaybackIndex = 0;
        _Ghost = Instantiate(_GhostPrefab, Sample(_Playback[0]), Quaternion.Euler(0, 90, 0)) as GameObject;
    }

    /// <summary>
    /// Samples the bike and moves the ghost one sample a frame while time runs, removing it at the end.
    /// </summary>
    void Update()
    {
        if (Time.timeScale == 0)
        {
            return;
        }
        if (_Recording && Motorcycle_Controller.Instance)
        {
            Vector3 p = Motorcycle_Controller.Instance.transform.position;
            _Samples.Add(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", p.x, p.y, p.z));
            _Distance = p.x;
        }
        if (_Ghost && _PlaybackIndex < _Playback.Length)
        {
            _Ghost.transform.position = Sample(_Playback[_PlaybackIndex++]);
        }
        else if (_Ghost)
        {
            Destroy(_Ghost);
        }
    }

    private static Vector3 Sample(string sample)
    {
        string[] v = sample.Split(',');
        return new Vector3(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture), float.Parse(v[2], CultureInfo.InvariantCulture));
    }
}
