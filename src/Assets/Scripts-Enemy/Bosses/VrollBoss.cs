using UnityEngine;

//For the final boss in The Captured World, the little child named Vroll
//Manages what happens outside of battle and outside of the cutscenes involved with Vroll.

public class VrollBoss : Boss
{
    #region INTERN

    public Ending Ending { get; set; }

    #endregion

    #region ENEMY METHODS

    public override void Initiate()
    {
        base.Initiate();

        Ending = GameObject.Find("Ending").GetComponent<Ending>();
    }

    #endregion
}
