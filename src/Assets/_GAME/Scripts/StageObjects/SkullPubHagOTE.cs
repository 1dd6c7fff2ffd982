/*
 * Removes the hag object if HasSpokenToHagAtSkullPub is already set; otherwise sets the flag and
 * saves.
 */
using UnityEngine;

public class SkullPubHagOTE : OneTimeEvent
{
    protected override void Awake()
    {
        base.Awake();

        if (CurrentGameData.HasSpokenToHagAtSkullPub)
        {
            Remove();
        } else
        {
            CurrentGameData.HasSpokenToHagAtSkullPub = true;
            SaveGame();
        }
    }
}
