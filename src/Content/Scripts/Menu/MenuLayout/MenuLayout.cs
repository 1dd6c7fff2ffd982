/*
 * Base for the menu screens. Initiate stores the UI system and stage and sets the shared spacing
 * and anchor. CreateMenu clears any previous build, then makes an invisible panel that later
 * elements hang under, and ClearMenu destroys that panel and empties the option list. Subclasses
 * call base.CreateMenu first and add options through CreateMenuOption, which records each option
 * in MenuOptions, so list indices match creation order.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuLayout : MonoBehaviour
{
	/// <summary>
	/// Negative, so each added option steps 32 units down the screen.
	/// </summary>
	protected const float MenuOptionSpacingY = -32;

	public virtual MenuType MenuType { get { return MenuType.TITLE; }}
	protected bool IsActive                               { get; set; }
	protected Vector2 MenuOptionSpacing                   { get; set; }
	public List<MenuOption> MenuOptions                   { get; set; }

	protected UISystem UISystem                           { get; set; }
	protected Stage Stage                                 { get; set; }
	protected GUIElement MenuPanel                        { get; set; }
	protected Vector2 AnchorMiddle                        { get; set; }
	
	public virtual void Initiate(UISystem uiSystem, Stage stage)
	{
		UISystem = uiSystem;
		Stage = stage;
		MenuOptionSpacing = new Vector2(0, MenuOptionSpacingY);
		AnchorMiddle = new Vector2(0.5f, 0.5f);
		MenuOptions = new List<MenuOption>();
	}
	
	public virtual void CreateMenu()
	{
		// Clearing first lets CreateMenu run on an already built menu without leaving the old
		// panel behind.
		ClearMenu();
		IsActive = true;
		MenuPanel = UISystem.CreateGUIElement(UISystem.InvisiblePanelObj, UISystem.transform, Vector2.zero, AnchorMiddle);
	}
	
	public virtual void ClearMenu()
	{
		// The guard keeps ClearMenu from touching a panel that was never created or has already
		// been destroyed.
		if (IsActive)
		{
			Destroy(MenuPanel.gameObject);
			MenuOptions.Clear();
			IsActive = false;
		}
	}
	
	public virtual void AlterText(string str) { }
	public virtual void UpdateMenu() { }
	
	protected virtual MenuOption CreateMenuOption(string str, Transform parent, Vector2 pos, Vector2 anchor, Function function)
	{
		GUIElement element = UISystem.CreateMenuOption(str, parent, pos, anchor, function);
		MenuOption option = element.GetComponent<MenuOption>();
		MenuOptions.Add(option);
		return option;
	}

	protected MenuOption CreateMenuOption(string str, Transform parent, Vector2 pos, Function function = null)
	{
		return CreateMenuOption(str, parent, pos, AnchorMiddle, function);
	}
}
