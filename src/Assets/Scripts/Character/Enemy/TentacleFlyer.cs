/*
 * A Beholder variant that dies in one hit. It greets with one of three sounds picked at random,
 * and on death it stops its two particle effects before starting DestroyRoutine.
 */
using UnityEngine;

public class TentacleFlyer : Beholder {
	public override int HPMax { get { return 1; } }

	public override float GspMax { get { return 0.9f; } }
	public override float Air { get { return 1.1f; } }
	protected override float ShotTimeMin { get { return 2.9f; } }
	protected override float ShotTimeMax { get { return 3.7f; } }
	protected override float RayLength { get { return 0.925f; } }
	
	
	
	
	protected override void PlayHelloSound() {
		SoundIdentifier[] sounds;
		sounds = new SoundIdentifier[] { SoundIdentifier.E_TentacleFlyer_Hello_1, SoundIdentifier.E_TentacleFlyer_Hello_2, SoundIdentifier.E_TentacleFlyer_Hello_3 };

		int rand;
		// Unity's integer Random.Range excludes its upper bound, so with three sounds this yields
		// 0, 1 or 2.
		rand = Random.Range(0, sounds.Length);
		SoundPlayer.PlaySoundDistance(sounds[rand], Position);
	}
	
	
	protected override void RunBeholderDeathAction() {
		ParticleSystem pSys;
		// This needs a child named "blood drip" with a ParticleSystem, and the next lookup needs
		// one named "tentacles".
		pSys = CharacterTrans.transform.Find("blood drip").GetComponent<ParticleSystem>();
		pSys.Stop();

		pSys = CharacterTrans.transform.Find("tentacles").GetComponent<ParticleSystem>();
		pSys.Stop();


		StartCoroutine(DestroyRoutine());
	}
	
	
}
