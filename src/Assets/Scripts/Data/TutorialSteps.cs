// tutorial steps: the value is the bit of the step in cMasterPrefs.TutorialInfo
public enum TutorialSteps
{
	/// <summary>
	/// Values are bit positions, so every step needs its own number.
	/// </summary>
	tStepTapHere = 0,
	tStepUpcomingPrizeChange = 1
}
