using UnityEngine;

public class cTableFence : MonoBehaviour {
    public static pInactiveReferences refs;
    static float launchStamp;
    static float duration;
    static float stopStamp;
    static float stopDuration = 5.0f;
    static bool stopIt;
    static bool deactive;
    void Start()
    {
        refs = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();
    }

   static void Initialize()
   {
       launchStamp = 0;
       stopStamp = 0;
       stopIt = false;
       deactive = false;
   }
     public static void Tick()
    {
        if (deactive && Time.time - launchStamp > duration)
        {
            DeactivateFenceShields();
            launchStamp = 0;
            deactive = false;
        }
        if (stopIt && Time.time - stopStamp > stopDuration)
        {
            if(refs == null)
                refs = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();
            if(refs != null && refs.fence != null)
                refs.fence.SetActive(false);
            cTable.jungleFence = false;
            stopIt = false;
            cTable.OpenQuedDlgs();
        }
    }

    public static void LaunchEventFenceShield(int level)
    {
        Initialize();
        refs = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();

        var karmaKey = 6 + "_" + level;

        float value = gEconomy.upgradesKarma[karmaKey].value3;
            
        duration = value;
        launchStamp = Time.time;
        refs.fence.SetActive(true);
        refs.fence.GetComponent<FenceMoveUpDown>().StartMoveUp();
        deactive = true;
    }
    public static void LaunchFenceShield()
    {
        Initialize();
        refs = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();
        duration = cData.GetTimeForFence();
        launchStamp = Time.time;
        refs.fence.SetActive(true);
        refs.fence.GetComponent<FenceMoveUpDown>().StartMoveUp();
        deactive = true;
    }

    public static void DeactivateFenceShields()
    {
        if (refs == null)
            refs = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();
        if (refs.fence != null)
        {
             refs.fence.GetComponent<FenceMoveUpDown>().Reset();
             stopIt = true;
             stopStamp = Time.time;
        }
    }
}
