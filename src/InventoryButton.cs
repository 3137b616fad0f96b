using UnityEngine;

public class InventoryButton : MonoBehaviour
{
    public MenuPanel  ParentPanel;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ButtonClicked()
    {
        // Always opens the full inventory, not gifts only, and returns to ParentPanel.
        MainMenuManager.instance.InventoryWindow.ShowPanel(ParentPanel,false);
    }
}
