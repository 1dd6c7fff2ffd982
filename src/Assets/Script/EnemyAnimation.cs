/*
 * Connects animation callbacks to enemy logic: every AE_ method hands its call, with any int
 * argument unchanged, to the method of the same name on the Enemy component. Initiate must run
 * before any of them, since the Enemy reference is only set there and stays null until then.
 */
using UnityEngine;

public class EnemyAnimation : CharacterAnimation
{
	
	private Enemy Enemy { get; set; }
	
	public override void Initiate(Character parent)
	{
		base.Initiate(parent);
		// The Enemy is looked up on the same GameObject as the Character passed in, so that object
		// must carry an Enemy component.
		Enemy = parent.GetComponent<Enemy>();
	}
	
	public void AE_AttackFinished()
	{
		Enemy.AE_AttackFinished();
	}
	
	public void AE_BreathFinished()
	{
		Enemy.AE_BreathFinished();
	}

	
	public void AE_StunFinished()
	{
		Enemy.AE_StunFinished();
	}
	
	public void AE_BlockFinished()
	{
		Enemy.AE_BlockFinished();
	}
	
	public void AE_SpawnProjectile()
	{
		Enemy.AE_SpawnProjectile();
	}
	
	public void AE_SpawnFinished()
	{
		Enemy.AE_SpawnFinished();
	}
	
	public void AE_DeathFinished()
	{
		Enemy.AE_DeathFinished();
	}
	
	public void AE_ShakeCam()
	{
		Enemy.AE_ShakeCam();
	}

	public void AE_PlayFootstepSound()
	{
		Enemy.AE_PlayFootstepSound();
	}
	
	public void AE_StartStaggerLoop()
	{
		Enemy.AE_StartStaggerLoop();
	}
	
	public void AE_StaggerShake()
	{
		Enemy.AE_StaggerShake();
	}
	
	public void AE_UnRolled()
	{
		Enemy.AE_UnRolled();
	}

    public void AE_Stomp()
    {
        Enemy.AE_Stomp();
    }

    public void AE_Launch()
    {
        Enemy.AE_Launch();
    }

    public void AE_ChangePhase()
    {
        Enemy.AE_ChangePhase();
    }

    public void AE_Summon()
    {
        Enemy.AE_Summon();
    }

    /// <summary>
    /// The attack number is passed through as given, with no range check here.
    /// </summary>
    public void AE_SetAttack(int attackNumber)
    {
        Enemy.AE_SetAttack(attackNumber);
    }

    /// <summary>
    /// The sound value is forwarded as is, and Enemy decides what it maps to.
    /// </summary>
    public void AE_PlaySound(int soundValue)
    {
        Enemy.AE_PlaySound(soundValue);
    }
	
	public void AE_PlayAttackSound()
	{
		Enemy.AE_PlayAttackSound();
	}
	
	public void AE_BurrowUpFinished()
	{
		Enemy.AE_BurrowUpFinished();
	}
	
	public void AE_SummonFinished()
	{
		Enemy.AE_SummonFinished();
	}
	
	public void AE_Fall()
	{
		Enemy.AE_Fall();
	}
	
	public void AE_ReadyForFinalBlow()
	{
		Enemy.AE_ReadyForFinalBlow();
	}
	
	public void AE_Appear()
	{
		Enemy.AE_Appear();
	}
	
	public void AE_PlayScreamSound()
	{
		Enemy.AE_PlayScreamSound();
	}
	
	public void AE_SpawnEnemy()
	{
		Enemy.AE_SpawnEnemy();
	}
}
