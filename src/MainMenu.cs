/*
 * Runs a two-button main menu. The static menuIdx, which the menu camera's arrow keys also
 * advance, picks which button light brightens while the other fades. Clicking a button's collider,
 * or pressing Return, opens save-game selection or quits; Return acts on the selected index.
 */
using UnityEngine;

public class MainMenu : GameComponent {
	public static int menuIdx = 0;
	public Collider m_startBtn;
	public Collider m_exitBtn;
	public Light m_exitBtnLight;
	public Light m_startBtnLight;
	public float m_startBtnLightIntensity = 3f;
	public float m_exitBtnLightIntensity = 3f;
	
	void Start () {
	
	}
	
	void OnPauseGame(bool _value)
	{
		IsPaused = _value;
	}
	
	// Update is called once per frame
	void Update () {
		if (IsPaused)
			return;
		
		// raycast for hitting a button
		RaycastHit hinfo;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Physics.Raycast reports only the nearest collider, so a button behind another collider
		// cannot be clicked.
		bool hit = Physics.Raycast(ray, out hinfo);

		// change lights
		if(menuIdx == 0) {
			m_startBtnLight.intensity = Mathf.Lerp(m_startBtnLight.intensity, m_startBtnLightIntensity, Time.deltaTime*6f);
			// The selected light rises at rate 6 while the other fades at rate 1, so a switch
			// turns on quickly and off slowly.
			m_exitBtnLight.intensity = Mathf.Lerp(m_exitBtnLight.intensity, 0, Time.deltaTime*1f);
		}
		else {
			m_exitBtnLight.intensity = Mathf.Lerp(m_exitBtnLight.intensity, m_exitBtnLightIntensity, Time.deltaTime*6f);
			m_startBtnLight.intensity = Mathf.Lerp(m_startBtnLight.intensity, 0, Time.deltaTime*1f);
		}
	

		// process on click
		if (hit && hinfo.collider == m_startBtn && Input.GetMouseButtonDown(0))
		{
			DoStartBtnClick();
		}
		
		if (hit && hinfo.collider == m_exitBtn && Input.GetMouseButtonDown(0))
		{
			DoExitBtnClick();
		}
		
		// keys
		if (Input.GetKeyDown(KeyCode.Return))
		{
			if (menuIdx == 0)
			{
				DoStartBtnClick();
			}
			else
			{
				DoExitBtnClick();	
			}
		}
	}
	
	void DoStartBtnClick()
	{
		Game.instance.ShowSaveGameSelect();
	}
	
	void DoExitBtnClick()
	{
		Game.instance.QuitGame();
	}
}
