/*
 * Wraps a character's Animator and facing; Initiate must run first to store the parent, add a
 * shaking SpriteFX and record the parent's X scale, which FacingDir multiplies to mirror the
 * sprite.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour
{
	private int _FacingDir;

	public Animator Animator { get; set; }
	protected Character Parent { get; set; }
	public string AnimCurrent { get; set; }
	private float ScaleXDefault { get; set; }

	public int FacingDir
	{
		get { return _FacingDir; }
		set
		{
			_FacingDir = value;
			SetSpriteDir(value);
		}
	}
	public SpriteFX SpriteFX { get; set; }	

	public virtual void Initiate(Character parent)
	{
		Parent = parent;

		SpriteFX = gameObject.AddComponent<SpriteFX>();
		SpriteFX.AddShaker();

		if (GetComponent<Animator>())
		{
			Animator = GetComponent<Animator>();
		}

		ScaleXDefault = Parent.transform.localScale.x;
	}

	public void PlayAnim(string animStr)
	{
		// Skips restarting a clip already current; PlayAnimForced bypasses this check.
		if (AnimCurrent != animStr)
		{
			PlayAnimPrivate(animStr);
		}
	}

	public void PlayAnimForced(string animStr)
	{
		PlayAnimPrivate(animStr);
	}

	private void PlayAnimPrivate(string animStr)
	{
		if(Animator != null)
		{
			Animator.Play(animStr, -1, 0f);
		}
		// Recording stand2run as Run means a later PlayAnim("Run") won't restart the run.
		if (animStr == "stand2run")
		{
			AnimCurrent = "Run";
		}
		else
		{
			AnimCurrent = animStr;
		}
	}

	public void SetAnimatorFloat(string floatStr, float thisFloat)
	{
		Animator.SetFloat(floatStr, thisFloat);
	}

	private void SetAnimatorTrigger(string triggerStr)
	{
		Animator.SetTrigger(triggerStr);
	}
	
	private void SetSpriteDir(int spriteDir)
	{
		// Example: default X scale 2 with FacingDir -1 gives -2, flipping the parent horizontally.
		Parent.transform.localScale = new Vector3(ScaleXDefault * spriteDir, Parent.transform.localScale.y, Parent.transform.localScale.z);
	}
}
