/*
 * Stores completed tutorial steps as bits of cMasterPrefs.Instance.TutorialInfo, using the
 * TutorialSteps value as the bit number. A step should be shown only while its bit is clear and
 * its level condition holds.
 */
using UnityEngine;

public static class cTutorialData
{
    public static bool ShouldShowTutorial(TutorialSteps stepId)
    {
        return IsTutorialStepInComplete(stepId) && TutorialStepConditionMeet(stepId);
    }

    public static void MarkTutorialStepComplete(TutorialSteps stepId)
    {
        if (IsTutorialStepInComplete(stepId))
        {
            // For example, a step whose value is 3 sets bit 8; the check above makes marking it a
            // second time do nothing.
            cMasterPrefs.Instance.TutorialInfo |= 1 << (int)stepId;
            Debug.Log("tutorial info :" + System.Convert.ToString(cMasterPrefs.Instance.TutorialInfo, 2));
        }
    }

    private static bool IsTutorialStepComplete(TutorialSteps stepId)
    {
        return !((cMasterPrefs.Instance.TutorialInfo & (1 << (int)stepId)) == 0);
    }

    private static bool IsTutorialStepInComplete(TutorialSteps stepId)
    {
        return !IsTutorialStepComplete(stepId);
    }

    /// <summary>
    /// A step not in the switch logs and returns false, so it is never shown. Level exactly 3 meets
    /// neither of the two conditions.
    /// </summary>
    private static bool TutorialStepConditionMeet(TutorialSteps stepId)
    {
        bool isConditionMeet = false;

        switch (stepId)
        {
            case TutorialSteps.tStepTapHere:
                isConditionMeet = cMasterPrefs.Instance.Level < 3;
                break;

            case TutorialSteps.tStepUpcomingPrizeChange:
                isConditionMeet = cMasterPrefs.Instance.Level > 3;
                break;

            default:
                Debug.LogError("This tutorial step has not been implemented yet.");
                break;
        }

        return isConditionMeet;
    }
}
