using UnityEngine;

/// <summary>
/// Label that shows either elapsed time counting up or a countdown to a fixed DateTime, as "Time:
/// HH:mm:ss".
/// </summary>
public class TimeDisplay : MonoBehaviour
{
	public delegate void CountdownCompleteDelegate();
	public CountdownCompleteDelegate CountdownCompleted;

	private bool _runTimer = false;
	private UILabel _elapsedTimeLabel;
	private bool _isCountDown;
	private System.DateTime _countDownTime;
	private System.TimeSpan _currentCountdownTime = new System.TimeSpan();
	private bool _countdownComplete;

	private float _currentTime;
	private string _textLabel = "Time: ";
	private System.TimeSpan _currentElapsedTime = new System.TimeSpan();

	/// <summary>
	/// Gets the current elapsed time in HH,mm,ss form.
	/// </summary>
	/// <value>The current elapsed time.</value>
	public System.TimeSpan CurrentElapsedTime
	{
		get{ return this._currentElapsedTime; }
	}
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="TimeDisplay"/> is running or not.
	/// </summary>
	/// <value><c>true</c> if timer is running; otherwise, <c>false</c>.</value>
	public bool IsRunning 
	{
		get{ return this._runTimer;}
		// The empty setter ignores writes; the state changes only through PlayTimer and StopTimer.
		set{}
	}
	
	/// <summary>
	/// Sets or gets the countdown time in Hh:Mm:Ss format.
	/// </summary>
	/// <value>The countdown time.</value>
	public System.DateTime CountdownTime
	{
		get{ return this._countDownTime;}
		// A new countdown target starts a new countdown, which can complete again.
		set{this._countDownTime = value; this._countdownComplete = false;}
	}

	public string TextLabel 
	{
		set{ this._textLabel = value; }
		get{ return this._textLabel; }
	}

	public bool CountdownComplete 
	{
		get{ return this._countdownComplete;}
		set{}
	}
	
	public float CurrentTime 
	{
		get{ return this._currentTime;}
		set{}
	}
	
	/// <summary>
	/// Start overwrites this with the UILabel on the same object, so a value set before Start is
	/// lost.
	/// </summary>
	public UILabel ElapsedTimeLabel 
	{
		set{ this._elapsedTimeLabel = value; }
	}
	
	public string TotalTime 
	{
		get{ return this._elapsedTimeLabel.text; }
	}
	#region PRIVATE METHODS
	// Use this for initialization
	void Start ()
	{
		// Get reference to the UI label
		this._elapsedTimeLabel = GetComponent<UILabel>();
	}	

	#endregion
	#region PUBLIC METHODS
	/// <summary>
	/// This method updates when the time stops and what is the current text for accurate time.
	/// </summary>
	public void HandleUpdate() {
		if(this._runTimer == false) 
		{
			// This method isn't allowed to run until timer is set to start running
			return;
		}
		
		// Elapsed mode accumulates frame time, so the count pauses whenever HandleUpdate is not
		// called.
		if(this._isCountDown == false) 
		{
			// get current time
			this._currentTime += Time.deltaTime;
			// create timespan converting float seconds to seconds and whole minutes.
			this._currentElapsedTime = new System.TimeSpan(0,0, (int)this._currentTime);
			
			// get the components of each value
			float ss = this._currentElapsedTime.Seconds;
			// Whole days count as hours, so 90061 seconds shows as 25:01:01.
			float mm = this._currentElapsedTime.Minutes;
			float hh = this._currentElapsedTime.Days * 24 + this._currentElapsedTime.Hours;
		
			//update label
			this._elapsedTimeLabel.text = this._textLabel + string.Format("{0:00}:", hh) + string.Format("{0:00}:{1:00}", mm, ss); 
			
		} 
		else if(this._isCountDown == true) 
		{
			// Check if not complete already
			if(this._countdownComplete == false) 
			{
				//subtract the time used from the static datetime
				this._currentCountdownTime = this._countDownTime.Subtract(System.DateTime.Now);

				// Countdown mode compares against the wall clock, so it keeps running down while
				// the game is paused or closed.
				if(this._currentCountdownTime.TotalSeconds > 0) 
				{
					// get the components of each value
					float hh = this._currentCountdownTime.Days * 24 + this._currentCountdownTime.Hours;
					float mm = this._currentCountdownTime.Minutes;
					// Whole seconds, as for the minutes and hours, so the label never shows 60.
					float ss = this._currentCountdownTime.Seconds;
					
					//update label
					this._elapsedTimeLabel.text = this._textLabel + string.Format("{0:00}:", hh) + string.Format("{0:00}:{1:00}", mm, ss); 
					this._countdownComplete = false;
				} 
				else 
				{
					// Flag countdown is complete
					this._countdownComplete = true;

					// update label
					this._elapsedTimeLabel.text = this._textLabel + "00:00:00";

					// check if the timer is running and that theres a listener
					if(this._runTimer == true && !object.ReferenceEquals(this.CountdownCompleted, null)) 
					{
						// Dispatch event
						this.CountdownCompleted();
					}
				}
			}
		}
		

	}

	
	public void StopTimer() 
	{
		this._runTimer = false;
	}
	

	/// <summary>
	/// Keeps the previous _currentTime, resuming an elapsed count where StopTimer left it.
	/// </summary>
	public void PlayTimer(bool isCountDown) 
	{
		this._runTimer = true;
		this._isCountDown = isCountDown;
	}

	/// <summary>
	/// For a countdown, startDayTime is the end moment and endDayTime is ignored; for elapsed mode
	/// the count resumes from the gap between the two, e.g. 10:00:00 to 10:02:30 starts at 150
	/// seconds.
	/// </summary>
	public void PlayTimer(bool isCountDown, string startDayTime, string endDayTime) 
	{
		this._runTimer = true;
		this._currentTime = 0;
		this._isCountDown = isCountDown;
		
		// check if countdown
		if(this._isCountDown == true)
		{
			// convert string countdown ref value to expected object
			this._countDownTime = System.Convert.ToDateTime(startDayTime);
			
		} 
		else 
		{
			// will display elapsed time
			// convert both string date times to expected objects
			System.DateTime startTime = System.Convert.ToDateTime(startDayTime);
			System.DateTime endTime = System.Convert.ToDateTime(endDayTime);
			System.TimeSpan span = endTime - startTime;
			this._currentTime = (float) span.TotalSeconds;


		}
		
		// Reset so a new countdown can fire CountdownCompleted again.
		this._countdownComplete = false;
	}
	#endregion
}
