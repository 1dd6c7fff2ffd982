/*
 * StartEvents reads CurrentGameData.SkullPubEvent, where values 1 to 3 each map to a "has spoken"
 * flag and a trigger object. If the flag is still unset, it sets the flag and activates the
 * trigger; any other value does nothing. The game is saved only when a trigger fired.
 */
using UnityEngine;

public class SkullPubEvents : MonoBehaviour
{
    [SerializeField]
    private GameObject
        TriggerFirstArrival, TriggerClearedHighlands, TriggerClearedWolfWoods;


    public void StartEvents()
    {
        bool thisEventHappened = false;

        switch(CurrentGameData.SkullPubEvent)
        {
            case 1:
                // SkullPubHagOTE also sets this flag in its Awake, so if that runs first, case 1
                // finds the flag already set and activates nothing.
                if (CurrentGameData.HasSpokenToHagAtSkullPub == false)
                {
                    CurrentGameData.HasSpokenToHagAtSkullPub = true;
                    thisEventHappened = true;
                    TriggerFirstArrival.SetActive(true);
                }
                break;
            case 2:
                if (!CurrentGameData.HasSpokenToHagAfterHighlands)
                {
                    CurrentGameData.HasSpokenToHagAfterHighlands = true;
                    thisEventHappened = true;
                    TriggerClearedHighlands.SetActive(true);
                }
                break;
            case 3:
                if (!CurrentGameData.HasSpokenToHagAfterWolfWoods)
                {
                    CurrentGameData.HasSpokenToHagAfterWolfWoods = true;
                    thisEventHappened = true;
                    TriggerClearedWolfWoods.SetActive(true);
                }
                break;
        }

        if(thisEventHappened == true)
        {
            GameObject.FindWithTag("GameController").GetComponent<Stage>().GameSaver.SaveGame();
        }

        // Reset even when no event ran, so a second call does nothing until SkullPubEvent is set
        // again.
        CurrentGameData.SkullPubEvent = 0;
    }
}
