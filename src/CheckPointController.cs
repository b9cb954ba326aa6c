using UnityEngine;

/// <summary>
/// A level checkpoint: the first time the player's bike enters it, its name and the run time are
/// stored for the level, so a restart spawns on it.
/// </summary>
public class CheckPointController : MonoBehaviour
{
    private bool _Reached;

    void OnTriggerEnter(Collider other)
    {
        if (_Reached || other.gameObject.tag != "Player")
        {
            return;
        }
        int level = MenuManager.Instance._LevelNumber;
        PlayerPrefs.SetString("CheckPoint" + level, gameObject.name);
        PlayerPrefs.SetFloat("CheckPointTime" + level, MenuManager.Instance._LevelTimer);
        PlayerPrefs.Save();
        Activate();
    }

    /// <summary>
    /// Marks the checkpoint reached, so it stores nothing again.
    /// </summary>
    public void Activate()
    {
        _Reached = true;
    }
}
