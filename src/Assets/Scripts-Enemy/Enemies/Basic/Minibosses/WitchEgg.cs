using UnityEngine;

//The egg that the witch miniboss spawns.
public class WitchEgg : Egg
{
}
