/*
 * Lists mod entries in a scroll view, keeps one selected entry highlighted for reordering, and
 * turns the scroll view's mod status into a ModConfig. Entries are added one by one with AddMod,
 * then FinialiseLoad refreshes the view once. Hiding the menu commits the status to StaticData and
 * saves it through the file manager.
 */
using UnityEngine;

public class ModMenu : MonoBehaviour {

	public GameObject m_oModEntryPrefab;
	public UIScrollView m_sScrollView;

	PopupPanel m_PopupPanel;
	bool m_bShowing = false;
	GameObject m_oSelectedMod;

	void Awake()
    {
		m_PopupPanel = GetComponent<PopupPanel>();
	}
		
	public void AddMod(ModData data)
	{
		GameObject modEntry = Instantiate(m_oModEntryPrefab);
		modEntry.name = data.GetDisplayName();
		m_sScrollView.Add(modEntry, data, ModEntryClicked);
	}

	public void FinialiseLoad()
	{
		m_sScrollView.Refresh();
	}

	public void Show()
	{
		m_bShowing = true;
		m_PopupPanel.Show(Vector3.zero);		
	}

	public void Hide()
	{
		m_bShowing = false;
		m_PopupPanel.Hide();
        // Every hide saves the config, whether or not anything changed.
        CommitChanges();
    }

	public bool GetIsShowing()
	{
		return m_bShowing;
	}	

	public void ModEntryClicked(GameObject oObject)
	{
		// Unity treats a null or destroyed GameObject as false, so a destroyed previous selection
		// is skipped.
		if (m_oSelectedMod)
        {
			m_oSelectedMod.GetComponent<ModEntry>().SetHighlighted(false);			
		}

		// Passing null clears the selection and leaves nothing highlighted.
		m_oSelectedMod = oObject;

		if (m_oSelectedMod)
		{
			m_oSelectedMod.GetComponent<ModEntry>().SetHighlighted(true);			
		}
	}

	public void MoveEntryUp()
    {
		// Reordering does nothing until an entry has been selected.
		if (!m_oSelectedMod)
        {
			return;
		}

		m_sScrollView.MoveEntryUp(m_oSelectedMod);
	}

	public void MoveEntryDown()
	{
		if (!m_oSelectedMod)
		{
			return;
		}

		m_sScrollView.MoveEntryDown(m_oSelectedMod);
	}

	public void LoadInitialModState()
    {
        // Unlike CommitChanges, this only sets StaticData and writes nothing to file.
        ModConfig modConfig = new ModConfig();

        modConfig.modConfig = m_sScrollView.GetModStatus();

        StaticData.SetModConfig(modConfig);
    }

	public void CommitChanges()
    {
		ModConfig modConfig = new ModConfig();

		modConfig.modConfig = m_sScrollView.GetModStatus();

		StaticData.SetModConfig(modConfig);
		MainMenuManager.GetInstance().GetFileManager().SaveModConfig();

	}
}
