using UnityEngine;

/// <summary>
/// Counts scaled time between StartTimer and StopTimer, so a pause does not count.
/// </summary>
public class LevelTimer : MonoBehaviour
{
    protected float levelRunTime;
    public float LevelRunTime
    {
        get { return levelRunTime; }
    }
    protected bool running;

    public void StartTimer() { levelRunTime = 0f; running = true; }
    public void StopTimer() { running = false; }

    void Update()
    {
        if (running)
            levelRunTime += Time.deltaTime;
    }
}
