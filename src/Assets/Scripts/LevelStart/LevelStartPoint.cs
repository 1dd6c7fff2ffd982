/*
 * Turns a trigger area into a stage entrance. When the player touches it and no menu is open or
 * busy, it checks whether the stage is unlocked. It then shows a floating prompt above the point
 * and the stage name near the top of the UI. While the player stays inside an unlocked entrance,
 * pressing attack opens a confirm menu whose first option calls EnterStage. EnterStage records the
 * chosen stage and fades to the level intro scene. Leaving the trigger removes the texts, and
 * Pause hides or shows them.
 */
using UnityEngine;

public class LevelStartPoint : MonoBehaviour
{
	[SerializeField] StageType StageEntry;

	GameObject PlayerRef { get; set; }
	GameObject CanvasObject { get; set; }
	GUIElement FloatyText { get; set; }
	GUIElement StageNameText { get; set; }
	
	bool ReadyToEnter { get; set; }
	Stage Stage { get; set; }

	/// <summary>
	/// Read once in Awake, so a cleared flag that changes later in this scene is not reflected in
	/// the labels.
	/// </summary>
	bool StageAlreadyCleared { get; set; }

	/////////////////

	void Awake()
	{
		Stage = GameObject.FindWithTag("GameController").GetComponent<Stage>();
		StageAlreadyCleared = GetStageClearedStatus();
	}

	void Update()
	{
		// ReadyToEnter is true only while the player is inside and HasFulfilledRequirements
		// passed, so locked entrances ignore attack.
		if (ReadyToEnter && Stage.InputManager.OnButtonDown(InputType.P_ATTACK))
		{
			CreateEnterStageMenu();
		}
	}

	void SetSceneToLoad()
	{
		// Only the five listed stage types are mapped; any other value leaves UpcomingStage as it
		// was.
		switch (StageEntry)
		{
			case StageType.BLOOD_GROUNDS:
				CurrentGameData.UpcomingStage = StageType.BLOOD_GROUNDS;
				break;
			case StageType.HIGHLANDS:
				CurrentGameData.UpcomingStage = StageType.HIGHLANDS;
				break;
			case StageType.WOLF_WOODS:
				CurrentGameData.UpcomingStage = StageType.WOLF_WOODS;
				break;
            case StageType.SEWERS:
                CurrentGameData.UpcomingStage = StageType.SEWERS;
                break;
            case StageType.OLD_TOWN:
                CurrentGameData.UpcomingStage = StageType.OLD_TOWN;
                break;
        }
	}

	bool GetStageClearedStatus()
	{
		switch (StageEntry)
		{
			case StageType.BLOOD_GROUNDS:
				return CurrentGameData.BloodGroundsCleared;
			case StageType.HIGHLANDS:
				return CurrentGameData.HighlandsCleared;
			case StageType.WOLF_WOODS:
				return CurrentGameData.WolfWoodsCleared;
            case StageType.SEWERS:
                return CurrentGameData.SewersCleared;
            case StageType.OLD_TOWN:
                return CurrentGameData.OldTownCleared;
        }
        // Stage types not listed above count as not cleared.
        return false;
	}

	bool HasFulfilledRequirements()
	{
		bool result = false;
		switch (StageEntry)
		{
			case StageType.BLOOD_GROUNDS:
				result = true;
				break;
			case StageType.HIGHLANDS:
				result = true;
				break;
			case StageType.WOLF_WOODS:
				result = true;
				break;
			case StageType.SEWERS:
				// Sewers opens only when both HighTower and WolfTower are cleared, and Old Town
				// after Sewers; the first three are always open, and any other type stays locked.
				if (CurrentGameData.HighTowerCleared && CurrentGameData.WolfTowerCleared)
				{
					result = true;
				}
				break;
			case StageType.OLD_TOWN:
				if (CurrentGameData.SewersCleared)
				{
					result = true;
				}
				break;
		}
		return result;
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		Collision(col);
	}

	/// <summary>
	/// Stay events matter because CreateEnterStageMenu clears PlayerRef; once the menu closes, a
	/// player still standing here gets the prompt again.
	/// </summary>
	void OnTriggerStay2D(Collider2D col)
	{
		Collision(col);
	}

	void Collision(Collider2D col)
	{
		// The PlayerRef check stops repeated stay events from spawning duplicate messages, and the
		// menu checks keep the prompt hidden while a menu is up.
		if (!PlayerRef && col.gameObject.tag == "Player" && !Stage.UISystem.MenuActive && !Stage.UISystem.MenuBusy)
		{
			PlayerRef = col.gameObject;
			if (HasFulfilledRequirements())
			{
				ReadyToEnter = true;
			}
			// The message is spawned even for a locked stage, where it reads "Locked".
			SpawnFloatyMessage();
		}
	}

	void OnTriggerExit2D (Collider2D col)
	{
		if (PlayerRef && col.gameObject.tag == "Player")
		{
			PlayerRef = null;
			ReadyToEnter = false;
			ClearFloatyMessage();
		}
	}

	void SpawnFloatyMessage()
	{
		CanvasObject = new GameObject("Floaty Message Canvas");
		Canvas canvas = CanvasObject.AddComponent<Canvas>();
		canvas.sortingLayerName = "UI";
		RectTransform rectTransform = CanvasObject.GetComponent<RectTransform>();
		rectTransform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		rectTransform.sizeDelta = new Vector2(20.0f, 20.0f);
		rectTransform.position = new Vector3(0.0f, 0.0f, 0.0f);

		string str = "Locked";
		if (HasFulfilledRequirements())
		{
			str = "Press Attack to enter";
		}

		float scaleMulti = 0.043f;

		FloatyText = Stage.UISystem.CreateText(str, CanvasObject.transform, new Vector2(0.0f, 4.3f), new Vector2(0.5f, 0.5f));
		FloatyText.transform.localScale = new Vector3(scaleMulti, scaleMulti, 1.0f);
		FloatyText.SetTextToBright();

		// The canvas is moved to the entrance only after the text is parented, so the text's 4.3
		// offset is measured from the start point.
		CanvasObject.transform.position = transform.position;

		string stageName = Script.LevelNames.GetLevelName(StageEntry);
		if (StageAlreadyCleared)
		{
			stageName += " (Cleared)";
		}

		// The name is parented to the UI system, not to the floating canvas, so ClearFloatyMessage
		// must destroy it separately.
		StageNameText = Stage.UISystem.CreateText(stageName, Stage.UISystem.transform, new Vector2(0.0f, 35.0f), new Vector2(0.5f, 0.5f));
	}

	void ClearFloatyMessage()
	{
		if (CanvasObject)
		{
			// Destroying the canvas also removes FloatyText as its child, so only the reference
			// needs nulling.
			GameObject.Destroy(CanvasObject);
			FloatyText = null;
		}

		if (StageNameText != null)
		{
            GameObject.Destroy(StageNameText.gameObject);
			StageNameText = null;
		}
	}

	void CreateEnterStageMenu()
	{
		Stage.UISystem.CreateMenu(MenuType.ENTER_STAGE);
		string text = "Enter " + Script.LevelNames.GetLevelName(StageEntry) + "?";
		if (StageAlreadyCleared)
		{
			text += " (Already Cleared)";
		}

		Stage.UISystem.MenuCurrent.AlterText(text);
		// MenuCurrent is read only after CreateMenu, and its first option is wired to EnterStage.
		Stage.UISystem.MenuCurrent.MenuOptions[0].CallFunction = new Function(EnterStage);
		// Resetting here removes the prompt while the menu is open and lets OnTriggerStay2D
		// rebuild it after the menu closes.
		PlayerRef = null;
		ReadyToEnter = false;
		ClearFloatyMessage();
		// Zero horizontal input stops the player from walking on while the menu is open.
		GameObject.FindWithTag("Player").GetComponent<Character>().ReceiveXInput(0.0f);
	}

	void EnterStage()
	{
		// Disabling this component and its collider stops Update and trigger events, so the stage
		// cannot be entered twice during the fade.
		enabled = false;
		GetComponent<BoxCollider2D>().enabled = false;
		// UpcomingStage has to be set before the level intro scene loads.
		SetSceneToLoad();
		Stage.FadeOutToScene(Constants.Scenes.LevelIntro, false, Stage.DefaultFadeDuration, true);
	}

	public void Pause(bool paused)
	{
		// Only the Text components are toggled; the objects stay alive until ClearFloatyMessage.
		if (paused)
		{
			if (FloatyText != null)
			{
				FloatyText.Text.enabled = false;
			}
			if (StageNameText != null)
			{
				StageNameText.Text.enabled = false;
			}
		}
		else
		{
			if (FloatyText != null)
			{
				FloatyText.Text.enabled = true;
			}
			if (StageNameText != null)
			{
				StageNameText.Text.enabled = true;
			}
		}
	}
}
