/*
 * Keeps energy recovering at one point per 30 minutes, both while the app is closed and while it
 * runs. Start credits the time since the saved lastplaytime through GetLeftRecovyTime. SetTime
 * then runs once per second, advancing the countdown in DataManager.leftSeconds and adding energy
 * through RevovyEnerySet. Pause and quit save the countdown and the current time for the next
 * start.
 */
using UnityEngine;
using System;

public class EneryManager : MonoBehaviour {

    /// <summary>
    /// Last saved play time; if none is stored, it is now, so nothing is credited.
    /// </summary>
    private DateTime lastPlayTime;
    /// <summary>
    /// Real-time mark of the last recovery check; SetTime and RevovyEnerySet reset it so each check
    /// counts only the time since the previous one.
    /// </summary>
    private float startTime;

    void Start()
    {
        string str = PlayerPrefs.GetString("lastplaytime", "null");
        if (str == "null")
        {
            lastPlayTime = DateTime.Now;
        }
        else
        {
            lastPlayTime = DateTime.Parse(str);
        }
        GetLeftRecovyTime();
        InvokeRepeating("SetTime", 0, 1f);
    }

    void SetTime()
    {
        if (Application.loadedLevelName == "game")
        {
            if (!Camera.main.GetComponent<GameCtr>().sucess)
            {
                // During an unfinished game, recovery stops one below the cap: with a cap of 5,
                // energy 4 holds the countdown at 1800 s.
                if ((DataManager.nowEnery + 1) < DataManager.maxEnery)
                {
                    RevovyEnerySet(0);
                }
                else
                {
                    // At the cap the countdown stays full and the mark moves forward, so time
                    // spent capped is never credited.
                    startTime = Time.realtimeSinceStartup;
                    DataManager.leftSeconds = 30 * 60;
                }
             }
            else
            {
                if (DataManager.nowEnery < DataManager.maxEnery)
                {
                    RevovyEnerySet(1);
                }
                else
                {
                    startTime = Time.realtimeSinceStartup;
                    DataManager.leftSeconds = 30 * 60;
                }
            }
        }
        else if(Application.loadedLevelName == "main")
        {
            if (DataManager.nowEnery < DataManager.maxEnery)
            {
                RevovyEnerySet(2);
            }
            else
            {
                startTime = Time.realtimeSinceStartup;
                DataManager.leftSeconds = 30 * 60;
                if (null != GameObject.FindGameObjectWithTag("enery"))
                {
                    GameObject.FindGameObjectWithTag("enery").GetComponent<EnerySet>().HideRecovyTime();
                }
            }
        }
    }

    /// <summary>
    /// 回复体力，sceneType为场景类型
    /// 0-game次数消耗结束但仍有一次机会
    /// 1-game胜利
    /// 2-main场景
    /// </summary>
    void RevovyEnerySet(int sceneType)
    {
        if (null != GameObject.FindGameObjectWithTag("enery"))
        {
            GameObject.FindGameObjectWithTag("enery").GetComponent<EnerySet>().ShowRecovyTime();
            GameObject.FindGameObjectWithTag("enery").GetComponent<EnerySet>().SetLabRecovyTime(DataManager.SecondsToString((int)DataManager.leftSeconds));
        }
        // Example: with leftSeconds 0.5 and 1.0 s passed, sum is 0 and leftTime is 1.0. Since 1.0
        // is greater than 0.5, one point is earned and the countdown restarts at 1799.5.
        float passTime = Time.realtimeSinceStartup - startTime;
        int sum = (int)(passTime / (30 * 60));
        float leftTime = passTime - sum * 30 * 60;
        if (leftTime > DataManager.leftSeconds)
        {
            sum++;
            leftTime -= DataManager.leftSeconds;
            DataManager.leftSeconds = (30 * 60) - leftTime;
        }
        else
        {
            DataManager.leftSeconds -= leftTime;
        }
        
        // The gain is capped at the room left below maxEnery.
        if (DataManager.nowEnery < DataManager.maxEnery)
        {
            if (DataManager.nowEnery + sum <= DataManager.maxEnery)
            {
                DataManager.AddEnery(sum);
            }
            else
            {
                DataManager.AddEnery(DataManager.maxEnery - DataManager.nowEnery);
            }
        }
        startTime = Time.realtimeSinceStartup;
    }

    float GetLeftRecovyTime()
    {
        DataManager.GetEneryNum();
        // Example: 4000 s away gives 2 points and a 400 s remainder, so a saved countdown of 1000
        // s becomes 600 s, clamped to 0..1800. At the cap the countdown is simply full.
        TimeSpan ts = DateTime.Now - lastPlayTime;
        int passTime = (int)ts.TotalSeconds;
        int sum = passTime / (30 * 60);
        DataManager.GetEneryNum();
        if (DataManager.nowEnery < DataManager.maxEnery)
        {
            int addEnery = Mathf.Clamp(sum, 0, DataManager.maxEnery - DataManager.nowEnery);
            DataManager.AddEnery(addEnery);
            DataManager.leftSeconds = Mathf.Clamp(PlayerPrefs.GetInt("leftseconds", 30 * 60) - (passTime - (30 * 60 * sum)), 0, 30 * 60);
        }
        else
        {
            DataManager.leftSeconds = 30 * 60;
        }
        return DataManager.leftSeconds;
    }

    void OnApplicationPause()
    {
        PlayerPrefs.SetInt("leftseconds", (int)DataManager.leftSeconds);
        PlayerPrefs.SetString("lastplaytime", DateTime.Now.ToString());
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("leftseconds", (int)DataManager.leftSeconds);
        PlayerPrefs.SetString("lastplaytime", DateTime.Now.ToString());
    }
}
