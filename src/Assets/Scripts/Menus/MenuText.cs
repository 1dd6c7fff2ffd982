/// <summary>
/// Menu label that fetches its Text component and adds a shadow.
/// </summary>
public class MenuText : GUIElement
{
    public override void Initiate(UISystem uiSystem)
    {
        base.Initiate(uiSystem);
        Text = gameObject.GetComponent<UnityEngine.UI.Text>();
        AddTextShadow();
    }
}
