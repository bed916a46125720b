/*
 * Writes a remaining-time span into day, hour, minute and second labels as two zero-padded digits,
 * for example 3 days as "03". Start repeats the check once a second.
 */
using UnityEngine;
using System;
public class eEventTimer : MonoBehaviour {
	public UILabel daysLbl;
	public UILabel hoursLbl;
	public UILabel minsLbl;
	public UILabel secsLbl;
			
	// Use this for initialization
	void Start () {
		InvokeRepeating("UpdateCounters", 0, 1);
	}
	
	void UpdateCounters() {
		TimeSpan tDiff = new TimeSpan();
		bool isActive = false;
		// With tDiff and isActive at their local defaults, the else branch runs on the first tick,
		// cancelling the repeat and writing "00" everywhere.
		if (isActive && tDiff.TotalSeconds > 0) {
			daysLbl.text = String.Format("{0,2:D2}", (int)tDiff.TotalDays);
			hoursLbl.text = String.Format("{0,2:D2}", tDiff.Hours);
			minsLbl.text = String.Format("{0,2:D2}", tDiff.Minutes);
			secsLbl.text = String.Format("{0,2:D2}", tDiff.Seconds);
		} else {
			CancelInvoke("UpdateCounters");
			daysLbl.text = "00";
			hoursLbl.text = "00";
			minsLbl.text = "00";
			secsLbl.text = "00";
		}
	}
}
