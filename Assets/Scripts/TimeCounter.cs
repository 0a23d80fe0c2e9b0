/*
 * Shows a remaining-time label that counts down for at most WAIT seconds. StartCountdown is
 * ignored while a countdown is active. Otherwise it starts CountDown and restarts the ten-second
 * view, which then hides the label, clears the active flag and stops CountDown. StartCountdown(5)
 * reaches "Done" and runs the callback after about 5 seconds. StartCountdown(96) stops after 10
 * seconds with about 86 left, which ResumeCoundown would continue from.
 */
using UnityEngine;
using System.Collections;

public class TimeCounter : MonoSingleton<TimeCounter>
{
    public const float WAIT = 10.0f;
    public UILabel timeLabel;
    private float secTimeCount;

    private bool _visible;
    private bool _active;

    public delegate void Callback();
    Callback callback;

    // Use this for initialization
    void Start()
    {
        this.visible = false;
    }

    public bool visible
    {
        get { return _visible; }

        set
        {
            this._visible = value;
            this.timeLabel.enabled = this._visible;
            this.gameObject.GetComponent<UI2DSprite>().enabled = this._visible;
        }
    }

    private IEnumerator ViewTimeForEnergy()
    {
        this.visible = true;
        yield return new WaitForSeconds(WAIT);
        this.visible = false;
        this._active = false;
        StopCoundown();
    }
    #region publics

    public void StartCountdown(int sec, Callback callback = null)
    {
        if (_active) return;
        // A null callback keeps the one stored earlier, since the field is never cleared.
        if (callback.IsNotNull())
        {
            this.callback = callback;
        }
        this._active = true;
        this.secTimeCount = sec;
        // Coroutines are started by name so the matching StopCoroutine calls by name can stop
        // them.
        this.StartCoroutine("CountDown");
        this.StopCoroutine("ViewTimeForEnergy");
        this.StartCoroutine("ViewTimeForEnergy");
    }

    public void ResumeCoundown()
    {
        this.StartCoroutine("CountDown");
    }

    public void StopCoundown()
    {
        this.StopCoroutine("CountDown");
    }
    #endregion

    #region privates

    /// <summary>
    /// Subtracts the frame's time before waiting, then writes the label; the loop ends once the
    /// count drops below zero.
    /// </summary>
    private IEnumerator CountDown()
    {
        while (this.secTimeCount >= 0.0f)
        {
            this.secTimeCount -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
            this.timeLabel.text = MonoSingleton<TimeUtil>.Instance.GetTimeSpan(secTimeCount);
        }

        yield return new WaitForEndOfFrame();
        this.timeLabel.text = "Done";
        this.visible = false;
        if (callback.IsNotNull())
        {
            this.callback();
            this.timeLabel.text = "Done";
        }
        this._active = false;
    }
    #endregion
}
