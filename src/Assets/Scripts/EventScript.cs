/*
 * Runs a list of EventScriptItem steps in order as a coroutine. The list starts when an object
 * tagged Player enters this object's 2D trigger, or at Start when StartEventsOnWake is set.
 * RunScript reads each item's Instruction and acts on it; some steps hold the list until they
 * finish (pauses, text, movement, death checks) and the rest finish at once. Text steps go through
 * TypeText, which shares the CheckForInput and SkipPressed flags with Update so a button press can
 * end a line early. The bRunning flag stops a second trigger from restarting the list while it
 * runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EventScriptItem
{
	public enum EventScriptInstruction
	{
		ActivateObject,
		DeactivateObject,
		DestroyObject,		
		MoveObjectTo,
		PlaySound,
		Pause,
		SpawnObject,
		SendMessage,
		ChangeMood,
		ShowText,
		ShowTutorialText,
		ShowTextLabel,
		ShowTextInput,
		ShakeCamera,
		CrossfadeLights,
		PlaySong,
		StopMusic,
		WaitForGroupToDie,
		WaitForEnemyToDie,
		WaitForEnemyToHP,
		WaitForTalismanToBeCollected,
		WaitForPlayerToReachPoint,
		ShowDialogueBackdrop,
		HideDialogueBackdrop,
		GoToNextScene,
		FreezePlayer,
		UnfreezePlayer,
		TransformIntoWolf,
		TransformIntoHuman,
	}

	
	/// <summary>
	/// How the two objects, the float and the string are read depends on Instruction; for example,
	/// Pause uses only FloatParam as seconds, and ShowTextLabel uses StringParam as a label.
	/// </summary>
	public EventScriptInstruction Instruction;
	public GameObject ObjectParam1;
	public GameObject ObjectParam2;	
	public float FloatParam;
	public string StringParam;
	/// <summary>
	/// A disabled item stays in the list but RunScript steps past it.
	/// </summary>
	public bool Disable;
}

[RequireComponent (typeof(BoxCollider2D))]
public class EventScript : MonoBehaviour {
	private BoxCollider2D boxCollider2d;

	[Header("Dialogue Settings")]
[HideInInspector]	public string FullMessage;
[HideInInspector]	public string DisplayMessage;
	public float LetterPause;
	public bool StartEventsOnWake;
	public bool CanSkipDialogue;
	[HideInInspector]	public bool CopyFromLast;

	private DialogueBox DialogueBox { get; set; }
	private Stage Stage { get; set; }
	/// <summary>
	/// Set while the list runs; OnTriggerEnter2D ignores the player while it is true.
	/// </summary>
	private bool bRunning;
	private float moveTimeRemaining;
	private bool CheckForInput;
	private bool SkipPressed;
	public bool DestroyObjectOnEnd = true;

	[Header("Script")]
[HideInInspector]	public List<EventScriptItem> EventScriptList = new List<EventScriptItem>();
	/// <summary>
	/// MoveObjectTo stops once the two objects are within this distance.
	/// </summary>
	private float distanceToleranceForNearness = 0.02f;

	void Start () {
		boxCollider2d = GetComponent<BoxCollider2D>();
		// Forcing the collider to be a trigger makes Unity call OnTriggerEnter2D instead of
		// resolving a collision.
		boxCollider2d.isTrigger = true;

		Stage = GameObject.FindWithTag("GameController").GetComponent<Stage>();

		var dialogueGameObject = GameObject.FindGameObjectWithTag("Dialogue");
		if(dialogueGameObject != null)
		{
			DialogueBox = dialogueGameObject.GetComponent<DialogueBox>();
		}

		if(StartEventsOnWake)
		{
			StartCoroutine(TriggerActivation(null));
		}
	}

	IEnumerator TriggerActivation(GameObject playerObject)
	{
		bRunning = true;
		// Waits for the whole list to finish before choosing what happens next.
		yield return StartCoroutine(RunScript());
		if(DestroyObjectOnEnd)
		{
			// bRunning stays true here, so the list cannot start again in the second before the
			// object is gone.
			Destroy(gameObject, 1f);
		}
		else
		{
			// Clearing the flag lets the next player entry run the list again.
			bRunning = false;
		}
	}

	void SetCheckForInput(bool thisBool)
	{
		CheckForInput = thisBool;
		// Also clears any press left over from earlier, so a new text step cannot be skipped by an
		// old press.
		SkipPressed = false;
	}

	void Update()
	{
		// Reset every frame, so SkipPressed is true only in the frame a button goes down; TypeText
		// checks it after Update has run in that frame.
		SkipPressed = false;

		if(CheckForInput)
		{
			if(Stage.InputManager.OnButtonDown(InputType.UI_ENTER) ||
			   Stage.InputManager.OnButtonDown(InputType.P_ATTACK))
				{
					SkipPressed = true;
				}
		}
	}

	void SetPortraitsAndTextColour(EventScriptItem item)
	{
		// When both portraits are given, the text colour comes from ObjectParam1's tag. Tags other
		// than Player and Enemy leave the current colour unchanged.
		if(item.ObjectParam1 != null &&
		   item.ObjectParam2 != null)
		{
			DialogueBox.SetLeftPortraitSprite(item.ObjectParam1.GetComponent<SpriteRenderer>().sprite);
			DialogueBox.SetRightPortraitSprite(item.ObjectParam2.GetComponent<SpriteRenderer>().sprite);

			if(item.ObjectParam1.tag == "Player")
			{
				DialogueBox.SetTextColour(Color.cyan);
			}
			else if(item.ObjectParam1.tag == "Enemy")
			{
				DialogueBox.SetTextColour(Color.red);
			}
		}
		else if(item.ObjectParam1 != null)
		{
			DialogueBox.SetLeftPortraitSprite(item.ObjectParam1.GetComponent<SpriteRenderer>().sprite);

			if(item.ObjectParam1.tag == "Player")
			{
				DialogueBox.SetTextColour(Color.cyan);
			}
			else if(item.ObjectParam1.tag == "Enemy")
			{
				DialogueBox.SetTextColour(Color.red);
			}
		}
		else if(item.ObjectParam2 != null)
		{
			DialogueBox.SetRightPortraitSprite(item.ObjectParam2.GetComponent<SpriteRenderer>().sprite);

			if(item.ObjectParam2.tag == "Player")
			{
				DialogueBox.SetTextColour(Color.cyan);
			}
			else if(item.ObjectParam2.tag == "Enemy")
			{
				DialogueBox.SetTextColour(Color.red);
			}
		}
	}

	void ClearPortraitsAndText()
	{
		DialogueBox.Text.text = string.Empty;
		DialogueBox.SetLeftPortraitSprite(null);
		DialogueBox.SetRightPortraitSprite(null);
		DialogueBox.HideLeftPortrait();
		DialogueBox.HideRightPortrait();
		DialogueBox.HideText();
	}

	IEnumerator RunScript()
	{
		PlayerControl playerControl = null;

		foreach (EventScriptItem item in EventScriptList)
		{
			if (item.Disable)
			{
				//do nothing.
			}
			else
			{
				switch (item.Instruction)
				{
					// Each case either returns at once or yields, and a yield holds the foreach
					// until that step ends.
					case EventScriptItem.EventScriptInstruction.ActivateObject:
						if (item.ObjectParam1 != null)
						{
							item.ObjectParam1.SetActive (true);
						}
						break;

					case EventScriptItem.EventScriptInstruction.DeactivateObject:
						if (item.ObjectParam1 != null)
						{
							item.ObjectParam1.SetActive (false);
						}
						break;

					case EventScriptItem.EventScriptInstruction.SpawnObject:
						if(item.ObjectParam1 != null && item.ObjectParam2 != null)
						{
							var tempObject = Instantiate(item.ObjectParam1);
							tempObject.transform.position = item.ObjectParam2.transform.position;
							// Parenting to this object means the spawned copy goes when this
							// object is destroyed at the end.
							tempObject.transform.parent = gameObject.transform;
						}
						break;
					
					case EventScriptItem.EventScriptInstruction.DestroyObject:
						if(item.ObjectParam1 != null)
						{
							// FloatParam is the delay before the object is destroyed; zero
							// destroys it at the end of this frame.
							Destroy(item.ObjectParam1, item.FloatParam);
						}
						break;

					case EventScriptItem.EventScriptInstruction.Pause:
						yield return new WaitForSeconds(item.FloatParam);
						break;

					case EventScriptItem.EventScriptInstruction.ShowText:
					{
						SetPortraitsAndTextColour(item);
						yield return StartCoroutine(TypeText(item.StringParam, item.FloatParam));
						// The box is cleared only if its text is still the line that was shown.
						if (DialogueBox.Text.text == item.StringParam)
						{
							ClearPortraitsAndText();
						}
						break;
					}

					case EventScriptItem.EventScriptInstruction.ShowTutorialText:
					{
						SetPortraitsAndTextColour(item);

						// StringParam holds the tutorial number as digits, for example "3".
						var tutorialCurrent = IntParseFast(item.StringParam);
						var tutorialData = Script.Tutorial.GetTutorialText(tutorialCurrent, Stage.InputManager);

						yield return StartCoroutine(TypeText(tutorialData.TextStr, tutorialData.Duration));
						ClearPortraitsAndText();
						break;
					}

					case EventScriptItem.EventScriptInstruction.ShowTextLabel:
					{
						SetPortraitsAndTextColour(item);

						yield return StartCoroutine(TypeText(TextStrings.GetStringFromLabel(item.StringParam), item.FloatParam));
						if (DialogueBox.Text.text == TextStrings.GetStringFromLabel(item.StringParam))
						{
							ClearPortraitsAndText();
						}

						break;
					}
					
					case EventScriptItem.EventScriptInstruction.SendMessage:
						if (item.ObjectParam1 != null)
						{
							// Calls the method named by StringParam, passing ObjectParam2. There
							// is no error if no component has that method. Then waits FloatParam
							// seconds.
							item.ObjectParam1.SendMessage(item.StringParam, item.ObjectParam2, SendMessageOptions.DontRequireReceiver);
							yield return new WaitForSeconds(item.FloatParam);
						}
						break;	
						
					case EventScriptItem.EventScriptInstruction.WaitForEnemyToDie:
						if(item.ObjectParam1 != null)
						{
							var tempDestructibleObj = item.ObjectParam1.GetComponent<DestructibleObject>();
							var tempCharacter = item.ObjectParam1.GetComponent<Character>();

							// A DestructibleObject is checked before a Character. The wait also
							// ends if the object is deactivated.
							if(tempDestructibleObj)
							{
								while(tempDestructibleObj.gameObject.activeSelf && !tempDestructibleObj.IsDead())
								{
									yield return new WaitForEndOfFrame();
								}
							}
							else if(tempCharacter)
							{
								while(tempCharacter.gameObject.activeSelf && !tempCharacter.IsDead)
								{
									yield return new WaitForEndOfFrame();
								}
							}
						}
						break;

					case EventScriptItem.EventScriptInstruction.CrossfadeLights:
						if(item.ObjectParam1 || item.ObjectParam2)
						{
							// Started without a yield, so the list goes on while the lights fade.
							StartCoroutine(CrossfadeLights(item));
						}
						break;
						
					case EventScriptItem.EventScriptInstruction.MoveObjectTo:
						if(item.ObjectParam1 && item.ObjectParam2)
						{
							yield return StartCoroutine(AreObjectsNearEachOther(item));
						}
						break;

					case EventScriptItem.EventScriptInstruction.ShakeCamera:
						yield return StartCoroutine(ShakeCamera(item));
						break;
						
					case EventScriptItem.EventScriptInstruction.PlaySong:
						if(item.ObjectParam1)
						{
							// The music is chosen by the name of the ObjectParam1 game object.
							Stage.SoundPlayer.MusicController.PlayMusic(item.ObjectParam1.name);
						}
						break;
						
					case EventScriptItem.EventScriptInstruction.StopMusic:
						// Zero means no fade time was given, so a 0.5 second fade is used.
						if(item.FloatParam == 0)
						{
							Stage.SoundPlayer.MusicController.FadeOut(0.5f);
						}
						else
						{
							Stage.SoundPlayer.MusicController.FadeOut(item.FloatParam);
						}

						break;

					case EventScriptItem.EventScriptInstruction.WaitForEnemyToHP:
						if(item.ObjectParam1 != null)
						{
							var tempDestructibleObj = item.ObjectParam1.GetComponent<DestructibleObject>();
							var tempCharacter = item.ObjectParam1.GetComponent<Character>();
							

							// For a DestructibleObject this waits for death. Only a Character is
							// compared with FloatParam, cast to int, so 2.7 waits until HP is 2 or
							// lower.
							if(tempDestructibleObj)
							{
								while(tempDestructibleObj.gameObject.activeSelf && !tempDestructibleObj.IsDead())
								{
									yield return new WaitForEndOfFrame();
								}
							}
							else if(tempCharacter)
							{
								while(tempCharacter.gameObject.activeSelf && tempCharacter.HP > (int)item.FloatParam)
								{
									yield return new WaitForEndOfFrame();
								}
							}
						}
						break;

						
					case EventScriptItem.EventScriptInstruction.ShowDialogueBackdrop:
						// If the player is already dead, the list stops here and no later step
						// runs.
						if(Stage.Player.IsDead)
						{
							while (true)
							{
								yield return new WaitForEndOfFrame();
							}
						}
						else
						{
							DialogueBox.HideText();
							DialogueBox.ShowDialogueBox();
							yield return new WaitForSeconds(0.2f);
						}

						break;
						
					case EventScriptItem.EventScriptInstruction.HideDialogueBackdrop:
						DialogueBox.HideDialogueBox();
						yield return new WaitForSeconds(0.2f);
						break;
					
					case EventScriptItem.EventScriptInstruction.PlaySound:
						var tempAudioSource = item.ObjectParam2.GetComponent<AudioSource>();
						var tempClipSource = item.ObjectParam1.GetComponent<AudioSource>();
						var tempAudioClip = tempClipSource ? tempClipSource.clip : null;
						if(tempAudioSource && tempAudioClip)
						{
							tempAudioSource.PlayOneShot(tempAudioClip);
						}
						break;

					case EventScriptItem.EventScriptInstruction.GoToNextScene:
						Stage.GoToNextScene();
						break;

					case EventScriptItem.EventScriptInstruction.FreezePlayer:
						// Stored in a local variable only; UnfreezePlayer looks the player up
						// again.
						playerControl =  GameObject.FindWithTag("Player").GetComponent<PlayerControl>();
						if(playerControl != null)
						{
							playerControl.Freeze();
						}
						break;
						
					case EventScriptItem.EventScriptInstruction.UnfreezePlayer:
						playerControl =  GameObject.FindWithTag("Player").GetComponent<PlayerControl>();
						playerControl.Unfreeze();
						break;
					case EventScriptItem.EventScriptInstruction.TransformIntoWolf:
						Stage.TransformIntoWolf(item.ObjectParam1.transform.position);
						break;
						
					case EventScriptItem.EventScriptInstruction.TransformIntoHuman:
						Stage.TransformIntoHuman(item.ObjectParam1.transform.position);
						break;

					case EventScriptItem.EventScriptInstruction.WaitForTalismanToBeCollected:
						while (!Stage.TalismanPieceCollected)
						{
							yield return new WaitForEndOfFrame();
						}
						break;
						
					case EventScriptItem.EventScriptInstruction.WaitForPlayerToReachPoint:
						var player = GameObject.FindWithTag("Player").GetComponent<PlayableCharacter>();
						while (!player.ReachedDestination)
						{
							yield return new WaitForEndOfFrame();
						}
						break;

					case EventScriptItem.EventScriptInstruction.ChangeMood:
						var moodSlot = Stage.MoodManager.GetMoodSlotFor(item.ObjectParam1.GetComponent<MoodControl>());
						Stage.MoodManager.ChangeMood(moodSlot, item.FloatParam);
						break;

					case EventScriptItem.EventScriptInstruction.WaitForGroupToDie:
						var enemyList = new List<Enemy>();
						// Collects every Enemy on ObjectParam1 and its children; an empty group
						// ends the wait at once.
						var enemyArray = item.ObjectParam1.transform.GetComponentsInChildren<Enemy>();

						foreach (var enemy in enemyArray)
						{
							enemyList.Add(enemy);
						}

						var enemyListCopy = new List<Enemy>(enemyList);

						// Each frame the copy is scanned and dead enemies are removed from
						// enemyList, so the loop ends once all of them have died.
						while (enemyList.Count > 0)
						{
							for(var i = 0; i < enemyListCopy.Count; i++)
							{
								if(enemyListCopy[i].IsDead && enemyList.Contains(enemyListCopy[i]))
								{
									enemyList.Remove(enemyListCopy[i]);
								}
							}
							yield return new WaitForEndOfFrame();
						}
						break;


				}
			}
		}
	}

	/// <summary>
	/// Turns each character into a digit by subtracting 48, the code of '0'. For "12", result goes
	/// 1 and then 12. An empty string gives 0.
	/// </summary>
	int IntParseFast(string value)
	{
		int result = 0;
		for (int i = 0; i < value.Length; i++)
		{
			char letter = value[i];
			result = 10 * result + (letter - 48);
		}
		return result;
	}

	// Next lines are usd for the typing effect
	IEnumerator TypeText (string thisMessage, float thisTimeout) 
	{ 
		float myTime = 0.0f;
		// The whole line is put in the box at once.
		DialogueBox.Text.text = thisMessage;

		DialogueBox.ShowText();

		// Input checking is on when skipping is allowed or the dialogue box is open. With the box
		// open the timeout becomes infinite, so only a press ends the line.
		if(CanSkipDialogue || DialogueBox.IsActive)
		{
			SetCheckForInput(true);

			if(DialogueBox.IsActive)
			{
				thisTimeout = float.PositiveInfinity;
			}
		}
		
		yield return new WaitForEndOfFrame();
		
		// Adds frame time until the timeout. For example, a 3 second line ends after about 3
		// seconds unless a press breaks out sooner.
		while(myTime < thisTimeout)
		{
			myTime += Time.deltaTime;

			if (SkipPressed)
			{
				break;
			}
			else
			{
				yield return new WaitForEndOfFrame();
			}
		}

		// Input checking is turned off before the next step, so later presses do not affect it.
		SetCheckForInput(false);
		
		yield return new WaitForEndOfFrame();
	}
	
	IEnumerator AreObjectsNearEachOther(EventScriptItem item)
	{
		// FloatParam is the travel time in seconds. With zero or less, the object snaps straight
		// to the target.
		moveTimeRemaining = item.FloatParam;
		
		var distanceBetweenObjects = Vector3.Distance(item.ObjectParam1.transform.position, item.ObjectParam2.transform.position);
		// This works out to distance × deltaTime ÷ FloatParam per frame, using the frame time when
		// the move starts. For distance 2, time 1 and frame time 0.02, that is 0.04 per frame,
		// about 50 frames.
		var deltaMove = Mathf.Abs(distanceBetweenObjects / (item.FloatParam / Time.deltaTime));
		
		while(distanceBetweenObjects > distanceToleranceForNearness)
		{			
			if (moveTimeRemaining <= 0)
			{
				// Once the time is used up, any distance still left is closed in one jump.
				item.ObjectParam1.transform.position = item.ObjectParam2.transform.position;
			}
			else
			{ 
				item.ObjectParam1.transform.position = Vector3.MoveTowards(item.ObjectParam1.transform.position, item.ObjectParam2.transform.position, deltaMove);	
				yield return new WaitForEndOfFrame();
				moveTimeRemaining -= Time.deltaTime;	
			}
			
			distanceBetweenObjects = Vector3.Distance(item.ObjectParam1.transform.position, item.ObjectParam2.transform.position);
		}
	}
	
	IEnumerator ShakeCamera(EventScriptItem item)
	{
		var cameraFollow =  GameObject.FindGameObjectWithTag("MainCamera").GetComponent<OldCameraFollow>();

		if(cameraFollow)
		{
			// StringParam is parsed as a float for the shake's first argument, and FloatParam is
			// both the shake's second argument and the wait after it.
			cameraFollow.ShakeCamera(float.Parse(item.StringParam), item.FloatParam);
		}

		yield return new WaitForSeconds(item.FloatParam);
	}
	
	IEnumerator CrossfadeLights(EventScriptItem item)
	{
		Light Light1 = null;
		Light Light2 = null;
		
		if(item.ObjectParam1)
		{
			 Light1 = item.ObjectParam1.GetComponent<Light>();
		}
		
		if(item.ObjectParam2)
		{
			Light2 = item.ObjectParam2.GetComponent<Light>();
		}
		
		float startTime = Time.time;
		float intensityVal1 = 0;
		if(Light1)
		{
			// Light1 fades from its current intensity toward the value in StringParam; Light2
			// fades toward zero. For Light1 at 1, target 3 and a 2 second fade, it gains 1 per
			// second.
			intensityVal1 = float.Parse(item.StringParam) - Light1.intensity;
		}
		
		float intensityVal2 = 0;
		if(Light2)
		{
			intensityVal2 = Light2.intensity;
		}
		
		float fadeTime = item.FloatParam;
				
		yield return new WaitForEndOfFrame();
		// With a fade time of zero or less the loop is skipped, and the final values below are set
		// at once.
		while(Time.time-startTime < fadeTime)
		{		
			if(Light1)
			{
				Light1.intensity += intensityVal1  / fadeTime * Time.deltaTime ;
			}
			
			if(Light2)
			{
				Light2.intensity -= intensityVal2  / fadeTime * Time.deltaTime ;
			}
			yield return new WaitForEndOfFrame();
		}
		
		// Setting the end values exactly removes any small error left by adding frame times.
		if(Light1)
		{
			Light1.intensity = float.Parse(item.StringParam);
		}
		
		if(Light2)
		{
			Light2.intensity = 0;
		}
	}
	
	void OnTriggerEnter2D(Collider2D thisCollider)
	{
		if(thisCollider.tag == "Player" && !bRunning)
		{
			StartCoroutine(TriggerActivation(thisCollider.gameObject));
		}
	}
}
