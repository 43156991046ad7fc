/*
 * Runs delayed and repeating callbacks as coroutines on one shared host object, which the static
 * constructor creates and keeps across scene loads. Static helpers start any coroutine or call an
 * action after a delay. A Timer instance calls its callback every Delay seconds until Repeat ticks
 * have run, or without end when Repeat is zero or less. Each StartTimer call takes a new token, so
 * an older loop of the same timer exits when it wakes. The host's name shows how many instance
 * loops are live.
 */
using UnityEngine;
using System;
using System.Collections;

public class Timer {
    public static string NAME = "Timer";

    public static MonoBehaviour Instance;

    public Timer(float duration = 0, int repeat = 0, Action callback = null) {
        this.CurrentRepeat = 0;
        this.isRunning = false;
        this.Repeat = repeat;
        this.Delay = duration;
        this.callback = callback;
    }

    /// <summary>
    /// The static constructor runs once before Timer is first used, so Instance exists before any
    /// StartCoroutine call.
    /// </summary>
    static Timer() {
        if (Timer.Instance == null) {
            GameObject gameObject = new GameObject();
            gameObject.name = NAME;

            Timer.Instance = gameObject.AddComponent<MonoBehaviour>();

            GameObject.DontDestroyOnLoad(Timer.Instance);
        }
    }

    /// <summary>
    /// The host's name shows how many Run coroutines of all timers are active, e.g. "Timer (2)", or
    /// just "Timer" at zero.
    /// </summary>
    private int TimerCount {
        get {
            return timerCount;
        }
        set {
            timerCount = value;

            if (Timer.Instance != null) {
                if (timerCount > 0) {
                    Timer.Instance.name = string.Format("{0} ({1})", NAME, timerCount);
                } else {
                    Timer.Instance.name = NAME;
                }
            }
        }
    }

    #region Static Methods

    public static void RunThread(IEnumerator func) {
        Timer.Instance.StartCoroutine(func);
    }

    public static void RunDelay(Action action, float delay = 0) {
        Timer.Instance.StartCoroutine(_RunDelay(action, delay));
    }

    private static IEnumerator _RunDelay(Action action, float delay) {
        if (delay <= 0) {
            // A delay of zero or less still waits one frame before the action runs.
            yield return null;
        } else {
            yield return new WaitForSeconds(delay);
        }

        if (action != null) {
            action();
        }
    }

    #endregion

    public float Delay { get; set; }
    public int CurrentRepeat { get; private set; }
    public int Repeat { get; set; }

    public bool IsAlive {
        get {
            // With Repeat 3, the timer is alive after ticks 1 and 2 but not after tick 3, so
            // exactly three callbacks fire unless it is stopped first.
            return (Repeat <= 0 || CurrentRepeat < Repeat) && isRunning;
        }
    }

    public static void StopAll() {
        Timer.Instance.StopAllCoroutines();
    }

    public void StartTimer(float delay = 0) {
        if (isRunning) {
            return;
        } else {
            isRunning = true;
        }

        if (delay > 0) {
            this.Delay = delay;
        }

        // Incrementing token makes any earlier Run loop of this timer, still waiting from a
        // stop-and-restart, see a mismatch and quit without calling back.
        Timer.Instance.StartCoroutine(Run(++token));
    }

    public void StartTimer(bool reset) {
        // Clearing isRunning first lets StartTimer go ahead even when the timer is running, giving
        // a fresh token and a repeat count of zero.
        ResetTimer();
        StartTimer();
    }

    public void StopTimer() {
        // The loop only notices after its current wait. It then counts the tick, skips the
        // callback and ends because IsAlive is false.
        isRunning = false;
    }

    public void ResetTimer() {
        isRunning = false;
        CurrentRepeat = 0;
    }

    private IEnumerator Run(int newToken) {
        ++this.TimerCount;

        do {
            yield return new WaitForSeconds(this.Delay);

            // For example, if StartTimer ran again and token became 2, the loop started with token
            // 1 stops here and lowers the live count.
            if (newToken != token) {
                --this.TimerCount;
                yield break;
            }

            ++CurrentRepeat;

            if (callback != null && isRunning) {
                callback();
            }
        } while (this.IsAlive);

        isRunning = false;

        --this.TimerCount;
    }

    private Action callback;

    private bool isRunning;
    private int token;
    private static int timerCount;
}
