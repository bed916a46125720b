/*
 * Times the jungle fence. A launch raises it for a duration, Tick starts lowering it once that
 * passes, and 5 seconds later hides it, clears cTable.jungleFence and opens queued dialogs. refs
 * is found in Start and looked up again wherever it is used.
 */
using UnityEngine;

public class cTableFence : MonoBehaviour {
    public static pInactiveReferences refs;
    static float launchStamp;
    static float duration;
    static float stopStamp;
    static float stopDuration = 5.0f;
    static bool fenceLowering;
    static bool fenceUp;
    void Start()
    {
        refs = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();
    }

   /// <summary>
   /// Both launch methods call this first, so relaunching while the fence is lowering cancels the
   /// pending hide.
   /// </summary>
   static void Initialize()
   {
       launchStamp = 0;
       stopStamp = 0;
       fenceLowering = false;
       fenceUp = false;
   }
     public static void Tick()
    {
        // duration is in seconds from launchStamp; for the event launch it is value3 of
        // upgradesKarma keyed "6_" plus the level.
        if (fenceUp && Time.time - launchStamp > duration)
        {
            DeactivateFenceShields();
            launchStamp = 0;
            fenceUp = false;
        }
        // The fence is deactivated 5 s after lowering began.
        if (fenceLowering && Time.time - stopStamp > stopDuration)
        {
            if(refs == null)
                refs = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();
            if(refs != null && refs.fence != null)
                refs.fence.SetActive(false);
            cTable.jungleFence = false;
            fenceLowering = false;
            cTable.OpenQuedDlgs();
        }
    }

    public static void LaunchEventFenceShield(int level)
    {
        Initialize();
        refs = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();

        var karmaKey = 6 + "_" + level;

        duration = gEconomy.upgradesKarma[karmaKey].value3;
        launchStamp = Time.time;
        refs.fence.SetActive(true);
        refs.fence.GetComponent<FenceMoveUpDown>().StartMoveUp();
        fenceUp = true;
    }
    public static void LaunchFenceShield()
    {
        Initialize();
        refs = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();
        duration = cData.GetTimeForFence();
        launchStamp = Time.time;
        refs.fence.SetActive(true);
        refs.fence.GetComponent<FenceMoveUpDown>().StartMoveUp();
        fenceUp = true;
    }

    public static void DeactivateFenceShields()
    {
        if (refs == null)
            refs = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();
        if (refs.fence != null)
        {
             refs.fence.GetComponent<FenceMoveUpDown>().Reset();
             // Lowering starts only when a fence object exists; otherwise Tick never hides it or
             // clears cTable.jungleFence.
             fenceLowering = true;
             stopStamp = Time.time;
        }
    }
}
