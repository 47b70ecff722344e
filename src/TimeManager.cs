/*
 * Single shared instance that formats seconds as mm:ss and turns a finish time into bonus points
 * against totalTime.
 */
using UnityEngine;

public class TimeManager
{

    static TimeManager instance = new TimeManager();
 
    public float totalTime = 150;
    public static TimeManager Instance
    {
        get
        {
            return instance;
        }
    }

    public string GiveMyTime(float time)
    {
        // e.g. 125 s gives 2 minutes and 5 seconds, shown as 02:05.
        float seconds = Mathf.Floor(time % 60);
        float minutes = Mathf.Floor(time / 60);

        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    public int GetPointsByTime(float time)
    {
        // Truncates both values before subtracting, e.g. 95.7 s gives 150 − 95 = 55; finishes
        // slower than totalTime give a negative bonus.
        return (int)totalTime - (int)time;
    }
}
