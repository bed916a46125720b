/*
 * Shows a fireworks burst from static state. Initialize loads the default prefab set, and
 * StartFireworks may switch to the quest or slot set. TickFireWorks has to be called every frame:
 * it spawns a random prefab at a random position every 0.2 to 0.8 seconds, for up to 12 seconds.
 * StopFireworks puts the default set back and clears the mode flags.
 */
using UnityEngine;

public static class cFireworks
{

    public static bool isQuestFireWork = false;
    public static bool isSlotFireWork = false;

    private static bool doFireworks = false;
    
    /// <summary>
    /// Three prefab slots, and each burst picks one of them at random.
    /// </summary>
    private static GameObject[] explosions = new GameObject[3];

    private static float randDelay = 0;
    private static float lastStamp = 0;
    private static float startTime = 0;

    private static pFireworksReferences refs;

    public static void Initialize()
    {
        // An object named "FireworksReferences" has to exist when Initialize runs; Start and Stop
        // read refs afterwards.
        refs = GameObject.Find("FireworksReferences").GetComponent<pFireworksReferences>();

        explosions[0] = refs.purpleFireworks;
        explosions[1] = refs.redFireworks;
        explosions[2] = refs.yellowFireworks;
    }
    

    public static void StartFireworks()
    {
        if (isQuestFireWork)
        {
            explosions[0] = refs.purpleFireworksQuest;
            explosions[1] = refs.redFireworksQuest;
            explosions[2] = refs.yellowFireworksQuest;
        }
        // If both flags are set, the slot prefabs win because they are assigned last, but
        // TickFireWorks checks the quest flag first and uses the quest positions.
        if(isSlotFireWork)
        {
            explosions[0] = refs.purpleFireworksSlot;
            explosions[1] = refs.redFireworksSlot;
            explosions[2] = refs.yellowFireworksSlot;
        }
        doFireworks = true;
        // The 12-second limit in TickFireWorks is counted from here.
        startTime = Time.time;
    }


    public static void StopFireworks()
    {
        // Puts back the default set swapped out by StartFireworks. Initialize has to have run
        // first, because refs is read here.
        if (isQuestFireWork || isSlotFireWork)
        {
            explosions[0] = refs.purpleFireworks;
            explosions[1] = refs.redFireworks;
            explosions[2] = refs.yellowFireworks;
        }
        isQuestFireWork = false;
        isSlotFireWork = false;
        doFireworks = false;
    }


    public static void TickFireWorks()
    {
        Vector3 v3Pos;

        if ( doFireworks )
        {
            // The timeout only clears doFireworks. The variant prefabs and mode flags stay in
            // place until StopFireworks runs.
            if (Time.time - startTime > 12)
            {
                doFireworks = false;
            }
            else if ( Time.time - lastStamp > randDelay )
            {
                if (isQuestFireWork)
                {
                    // Quest bursts fall in x -1.8 to 1.8 and y -3.5 to 1.4, at z -1.5.
                    v3Pos = new Vector3(
                    Random.Range(-1.8f, 1.8f),
                    Random.Range(-3.5f, 1.4f),
                    -1.5f
                    );

                    // Integer Random.Range leaves out the upper bound, so the index is 0, 1 or 2.
                    Object.Instantiate(explosions[Random.Range(0, explosions.Length)], v3Pos, Quaternion.Euler(0, 0, 0));

                }
                else if (isSlotFireWork)
                {
                    // Slot bursts fall in a small area, x -0.5 to 0.7 and y -0.9 to 0.5, at z
                    // -1.5.
                    v3Pos = new Vector3(
                        Random.Range(-0.5f, 0.7f),
                        Random.Range(-0.9f, 0.5f),
                        -1.5f
                        );

                    Object.Instantiate(explosions[Random.Range(0, explosions.Length)], v3Pos, Quaternion.Euler(0, 0, 0));

                }
                else
                {
                    // Default bursts fall in x -16 to -5 and y -10 to 5, at z 0.
                    v3Pos = new Vector3(
                        Random.Range(-16f, -5f),
                        Random.Range(-10f, 5f),
                        0
                        );

                    Object.Instantiate(explosions[Random.Range(0, explosions.Length)], v3Pos, Quaternion.Euler(0, 0, 0));
                }
                   
                    cAudio.PlaySound(cAudio.Sound.fireWork);

                    // Each burst sets a new random gap before the next one, so on average about
                    // two bursts a second.
                    randDelay = Random.Range(0.2f, 0.8f);
                    lastStamp = Time.time;
            }
        }
    }
}
