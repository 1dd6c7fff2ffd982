/// <summary>
/// Area of Effect
/// </summary>
using UnityEngine;

public class FieryDeath : ParticleDamage
{
}
