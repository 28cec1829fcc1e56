/*
 * Keeps a game clock in playTime, which Update recomputes each frame according to whichever mode
 * flags are set: counting up from StartTime, counting down from CountdownTimer, time since level
 * load, or real time since startup. The stop, continue and add methods adjust offsets so the
 * formulas resume from the stopped value instead of jumping. When a countdown drops below zero the
 * clock clamps to zero and can send the controller object a TimeOut message. Each frame the value
 * is also split into days, hours, minutes, seconds and tenths.
 */
using UnityEngine;

[System.Serializable]
public class Timer : MonoBehaviour
{
    public tk2dTextMesh clockTextSec;

    public tk2dTextMesh clockTextFrac;

    public string textSeconds;

    public string textFraction;

    public GameObject miniGameController;

    public float playTime;

    public int days;

    public int hours;

    public int minutes;

    public int seconds;

    public int fraction;

    public float secs_fracs;

    public float startTime;

    public float fromLoadTime;

    public float stopTime;

    public float continueTimeUp;

    public float continueTimeDown;

    public float countDownDelay;

    public float countDownAmount;

    public float delayTime;

    public float delayRate;

    public float addToTime;

    public float addTimeAmount;

    public float realTime;

    public bool playTimeEnabled;

    public bool realTimeEnabled;

    public bool fromLoadTimeEnabled;

    public bool continueTimeEnabled;

    public bool countDownEnabled;

    public bool sendMessageEnabled;

    public string fixedTimeStr = "00";

    public string fixedTimeFracStr = "0";

    public bool renderEnabled = true;

    public Timer.TimerRendereType timeRenderType = Timer.TimerRendereType.DISABLED;

    public virtual void Update()
    {

        // Elapsed time since startTime, minus time spent stopped, plus any added seconds.
        if (playTimeEnabled && !countDownEnabled)
            playTime = Time.time - startTime - continueTimeUp + addToTime;


        if (fromLoadTimeEnabled && !playTimeEnabled)
            playTime = Time.timeSinceLevelLoad + addToTime;


        // Example: CountdownTimer at Time.time 10 with countDownAmount 30 gives 15 at Time.time
        // 25.
        if (playTimeEnabled && countDownEnabled)
            playTime = countDownDelay - Time.time + countDownAmount + continueTimeDown + addToTime;


        if (playTime < 0)
        {
            playTime = 0;
            // Clearing both flags means no formula runs next frame, so playTime stays 0 and
            // TimeOut is sent once.
            playTimeEnabled = false;
            countDownEnabled = false;

            if (sendMessageEnabled)
                miniGameController.SendMessage("TimeOut");
        }

        if (playTime > delayTime)
            delayTime = Time.time + delayRate;


        // Real time applies only when the other modes are off.
        if (realTimeEnabled && !playTimeEnabled && !fromLoadTimeEnabled)
            playTime = Time.realtimeSinceStartup + addToTime;

        days = (int)(playTime / 86400) % 365;
        hours = (int)(playTime / 3600) % 24;
        minutes = (int)(playTime / 60) % 60;
        // Seconds wrap at 100, not 60. For example, 125.37 gives minutes 2, seconds 25 and
        // fraction 3.
        seconds = (int)playTime % 100;
        fraction = (int)((playTime % 1) * 10);
        secs_fracs = playTime;

    }

    public virtual float GetTime()
    {
        // Returns 0 for an unset clock, the frozen stopTime while stopped, and the live value
        // while running.
        return playTime == 0 ? 0 : (!playTimeEnabled ? stopTime : playTime);
    }

    public virtual float GetSeconds()
    {
        return seconds;
    }

    public virtual void StartTime()
    {
        startTime = Time.time;
        addToTime = 0.0f;
        continueTimeUp = 0.0f;
        playTimeEnabled = true;
        countDownEnabled = false;
    }

    public virtual void FromLoadTime()
    {
        fromLoadTime = Time.timeSinceLevelLoad;
        startTime = 0;
        addToTime = 0;
        playTimeEnabled = false;
        countDownEnabled = false;
        fromLoadTimeEnabled = true;
    }

    public virtual void StopTime()
    {
        // Refreshes playTime first so the stored stop value is current.
        if (playTime != 0)
            Update();

        stopTime = playTime;
        addToTime = 0.0f;
        playTimeEnabled = false;
        continueTimeEnabled = false;
        realTimeEnabled = false;
        countDownEnabled = false;
        fromLoadTimeEnabled = false;
    }

    public virtual void ContinueFromStopTime()
    {
        // With startTime 0 the count-up formula yields stopTime at this moment. For example,
        // stopping at 12 and resuming at Time.time 50 gives an offset of 38, so the clock reads 12
        // and grows from there.
        continueTimeUp = Time.time - stopTime;
        startTime = 0;
        addToTime = 0.0f;
        playTimeEnabled = true;
        countDownEnabled = false;
    }

    public virtual void PauseTime()
    {
        // A time scale of 0 freezes Time.time, so the count-up and countdown modes stop advancing
        // while real-time mode keeps running.
        Time.timeScale = 0;
    }

    public virtual void UnpauseTime()
    {
        Time.timeScale = 1;
    }

    public virtual void ResetTime()
    {
        stopTime = 0;
        playTime = 0;
        continueTimeUp = 0;
        addToTime = 0.0f;
        playTimeEnabled = false;
        continueTimeEnabled = false;
        realTimeEnabled = false;
        fromLoadTimeEnabled = false;
        countDownEnabled = false;
        fromLoadTimeEnabled = false;
    }

    public virtual void CountdownTimer()
    {
        countDownDelay = Time.time;
        playTimeEnabled = true;
        countDownEnabled = true;
        addToTime = 0;
        continueTimeDown = 0;
    }

    public virtual void ContinueDownFromStopTime()
    {
        // The offset is solved so the countdown formula equals stopTime right now, resuming from
        // where it stopped.
        continueTimeDown = stopTime - ((countDownDelay - Time.time) + countDownAmount);
        startTime = 0;
        addToTime = 0.0f;
        playTimeEnabled = true;
        countDownEnabled = true;
    }

    public virtual void AddToTime(float secs)
    {
        // A running clock takes the seconds as an offset; a stopped one adds them to the frozen
        // value.
        if (playTimeEnabled)
            addToTime += secs;
        else
            stopTime += secs;
    }

    public virtual void RealTimeSinceGameStart()
    {
        realTime = Time.realtimeSinceStartup;
        startTime = 0;
        addToTime = 0;
        playTimeEnabled = false;
        realTimeEnabled = true;
        fromLoadTimeEnabled = false;
    }

    public virtual void SetFixedTime(string secs, string frac)
    {
        fixedTimeFracStr = frac;
        fixedTimeStr = secs;
    }

    public virtual void SetFixedTime(float time)
    {
        // Whole values give two-digit seconds and a tenths digit: 7 becomes "07" and "0".
        fixedTimeStr = (time % 100) < 10 ? ("0" + time % 100) : ("" + time % 100);
        fixedTimeFracStr = ("" + ((time * 10) % 10));
    }

    public virtual void SetRenderEnabled(bool value)
    {
        renderEnabled = value;
    }

    public virtual void SetSendMessageEnabled(bool value)
    {
        sendMessageEnabled = value;
    }

    [System.Serializable]
    public enum TimerRendereType : int
    {
        MINIGAME_TIMER,
        COUNTDOWN,
        DISABLED
    }
    
}
