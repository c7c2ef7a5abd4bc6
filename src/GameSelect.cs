/*
 * Presents three save-game slots on a marble that makes a half turn each time the slot changes,
 * and draws the chosen slot's play time, last-played time and an animated progress bar with
 * Unity's immediate-mode GUI. ShowLevel does the switching: it loads the slot's number prefab from
 * Resources, attaches it to the marble and reads the slot's save entry into sge. Update then turns
 * the marble and eases the progress value, and OnGUI draws from that shared state. When an entry
 * exists a RemoveSaveGame object is spawned, and its OnBombEnded event deletes the entry and
 * redraws the slot. Buttons, arrow keys and swipes all move through ShowLevel.
 */
using UnityEngine;

public class GameSelect : GameComponent
{
    private const string pathToNumberPrefabs = "NumberPrefabs/";
    private int m_currentSaveGameNo;
    public Vector3 m_newNumberPosition = new Vector3(0, -0.25f, 1);
    public Transform m_gameSelectMarble;
    private SelectableGame m_selectableGame;

    public SaveGameData m_saveGameData;

    public float m_rotationSpeed = 270;

    /// <summary>
    /// Degrees of marble rotation still to play out; while it is non-zero ShowLevel ignores every
    /// request, so a new slot cannot be chosen mid-turn.
    /// </summary>
    public float m_targetRotation = 0;

    public GUISkin m_skin;
    public string m_textStyle;

    #region Scaled rects
    private Rect m_btnLeftRect = new Rect(0, 0, 180, 156);
    private Rect m_btnRightRect = new Rect(1100, 0, 180, 156);
    private Rect m_barRect = new Rect(190, 0, 900, 156);
    private float m_ratio = 1.0f;
    #endregion

    private GameObject m_recentNumberGO;
    private GameObject m_currentNumberGO;

    public Transform m_removeSaveGamePrefab;
    private RemoveSaveGame m_removeSaveGameInstance;

    public Vector3 m_removeSaveGamePosition;
    public Vector3 m_removeSaveGameRotation;

    private LString m_NoSaveGameLbl;
    private LString m_PlayedTimeLbl;
    private LString m_LastPlayedTimeLbl;

    private Rect m_selectGroupRect;

    public Texture2D m_barBackground;

    #region Button actions
    void OnLeftButtonClicked()
    {
        ShowLevel(m_currentSaveGameNo - 1);
    }
    void OnRightButtonClicked()
    {
        ShowLevel(m_currentSaveGameNo + 1);
    }
    private void OnPauseGame(bool _value)
    {
        IsPaused = _value;
    }
    #endregion

    private void ScaleRects()
    {
        // Layout is authored for a 1280-wide screen, so at 1920 pixels wide the ratio is 1.5.
        m_ratio = Screen.width / 1280.0f;
        m_btnLeftRect  = UIHelpers.ScaleRect(m_btnLeftRect,  m_ratio);
        m_btnRightRect = UIHelpers.ScaleRect(m_btnRightRect, m_ratio);
        m_barRect      = UIHelpers.ScaleRect(m_barRect,      m_ratio);

        // Anchors the strip to the bottom with a 20-unit margin; for example a 1080-high screen
        // with a 234-high scaled bar and ratio 1.5 gives y = 1080 - 234 - 30 = 816.
        m_selectGroupRect = new Rect(0, Screen.height - m_barRect.height - 20 * m_ratio, Screen.width, m_barRect.height);
    }

    void Start()
    {
        ScaleRects();

        m_NoSaveGameLbl         = "GSEL_NoSaveGame";
        m_PlayedTimeLbl         = "GSEL_PlayedTime";
        m_LastPlayedTimeLbl     = "GSEL_LastPlayed";

        m_textStyle     = UIHelpers.GetScaledStyle(m_textStyle);

        m_selectableGame = m_gameSelectMarble.GetComponent<SelectableGame>();

        // With no game yet or level index 0 it opens on slot 1; otherwise the slot equal to that
        // index is shown.
        if (Game.instance == null || Game.instance.m_currentLevelIndex == 0)
        {
            ShowLevel(1);
        }
        else
        {
            ShowLevel(Game.instance.m_currentLevelIndex);
        }
        // OnDestroy removes the handler with a fresh delegate, which works because delegates
        // compare equal by target and method.
        GInput.OnSwipeEvent += new InputDelegates.OnTouchEventDelegate(HandleGInputOnSwipeEvent);
    }

    void HandleGInputOnSwipeEvent(TouchInformation _ti)
    {
        TouchInformation.ESwipeDirection swp = _ti.GetSwipeDirection();
        // A rightward swipe moves to the previous slot and a leftward swipe to the next one.
        if (swp == TouchInformation.ESwipeDirection.Right)
        {
            OnLeftButtonClicked();
        }

        if (swp == TouchInformation.ESwipeDirection.Left)
        {
            OnRightButtonClicked();
        }
    }

    private void OnDestroy()
    {
        GInput.OnSwipeEvent -= new InputDelegates.OnTouchEventDelegate(HandleGInputOnSwipeEvent);
    }

    public void OnDisable()
    {
        if (m_removeSaveGameInstance != null)
        {
            // Unsubscribes before destroying so the event cannot call back into this component
            // afterwards.
            m_removeSaveGameInstance.OnBombEnded -= OnBombEnded;
            Destroy(m_removeSaveGameInstance.gameObject);
            m_removeSaveGameInstance = null;
        }

        if (m_currentNumberGO != null)
        {
            Destroy(m_currentNumberGO);
        }
        if (m_recentNumberGO != null)
        {
            Destroy(m_recentNumberGO);
        }
    }

    void OnBombEnded()
    {
        // Deletes the entry first, so the redisplay below finds no entry and shows the empty-slot
        // text without spawning a new remover.
        GSaveGames.RemoveSaveGameEntry(m_currentSaveGameNo);

        if (m_removeSaveGameInstance != null)
        {
            m_removeSaveGameInstance.OnBombEnded -= OnBombEnded;
        }
        // Clearing the reference keeps ShowLevel from calling Remove on this already finished
        // object.
        m_removeSaveGameInstance = null;

        ShowLevel(m_currentSaveGameNo);
    }

    void ShowLevel(int _n)
    {
        // Valid slots are 1 to 3.
        if (m_targetRotation != 0 || _n < 1 || _n > 3)
        {
            return;
        }

        m_currentLevel = 0;

        GameObject numberGO = Resources.Load(pathToNumberPrefabs + _n.ToString()) as GameObject;
        if (numberGO == null)
        {
            Debug.LogError("No Prefab found for " + _n);
            return;
        }

        if (Game.instance != null && Game.instance.m_gameSaveGames != null)
        {
            sge = Game.instance.m_gameSaveGames.GetSaveGameEntry(_n);
            if (sge != null)
            {
                m_currentLevel = sge.m_level;
            }

            Debug.Log("SaveGame: " + m_currentSaveGameNo + " " + (sge != null ? "valid" : "null"));
        }

        if (m_removeSaveGameInstance != null)
        {
            m_removeSaveGameInstance.OnBombEnded -= OnBombEnded;
            // Only one remover exists at a time; the previous one is detached and told to remove
            // itself before a new one may be spawned.
            m_removeSaveGameInstance.Remove();
        }

        if (sge != null)
        {
            Transform rscInstance = Instantiate(m_removeSaveGamePrefab, m_removeSaveGamePosition, Quaternion.Euler(m_removeSaveGameRotation)) as Transform;
            m_removeSaveGameInstance = rscInstance.GetComponent<RemoveSaveGame>();
            m_removeSaveGameInstance.OnBombEnded += OnBombEnded;
        }

        // Replaces the loaded prefab reference with its scene instance, which is placed at the
        // fixed spot and parented so it turns with the marble.
        numberGO = Instantiate(numberGO) as GameObject;
        numberGO.transform.position = m_newNumberPosition;
        numberGO.transform.rotation = Quaternion.identity;
        numberGO.transform.parent = m_gameSelectMarble;

        // Moving from slot 1 to 2 turns +180 and moving back turns -180; redisplaying the same
        // slot, as OnBombEnded does, also turns -180.
        if (_n > m_currentSaveGameNo)
        {
            m_targetRotation = 180;
        }
        else
        {
            m_targetRotation = -180;
        }

        // Keeps two numbers alive: the outgoing one stays on the far side of the marble until the
        // next switch destroys it.
        if (m_recentNumberGO != null)
        {
            Destroy(m_recentNumberGO);
        }

        m_currentSaveGameNo = _n;
        m_recentNumberGO = m_currentNumberGO;
        m_currentNumberGO = numberGO;

        // Tells the marble's SelectableGame which slot is currently shown.
        m_selectableGame.m_gameIdx = m_currentSaveGameNo;
    }

    void Update()
    {
        if (IsPaused)
        {
            return;
        }

        if (m_targetRotation != 0)
        {
            float deltaR = Time.deltaTime * m_rotationSpeed;
            // At 270 degrees per second and a 0.02 s frame each step is 5.4 degrees; once the
            // remainder, say 3.0, is below the step it is applied exactly and cleared, so a turn
            // totals exactly 180.
            if (Mathf.Abs(m_targetRotation) < deltaR)
            {
                m_gameSelectMarble.Rotate(Vector3.up, m_targetRotation);
                m_targetRotation = 0;
            }
            else
            {
                m_gameSelectMarble.Rotate(Vector3.up, deltaR * Mathf.Sign(m_targetRotation));
                m_targetRotation -= deltaR * Mathf.Sign(m_targetRotation);
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape)) Game.instance.EnterMainMenu();
        if (Input.GetKeyUp(KeyCode.LeftArrow))  OnLeftButtonClicked();
        if (Input.GetKeyUp(KeyCode.RightArrow)) OnRightButtonClicked();

        if (Game.instance != null && Game.instance.m_gameSaveGames != null)
        {
            float tgtProgress = 0;

            if (sge != null)
            {
                // Scales the saved level to 0..1 by dividing by the maximum level index minus 4;
                // if that index were 24, level 10 would give 0.5.
                tgtProgress = (float) m_currentLevel / (GLevels.GetMaxLevelIdx() - 3 - 1);
            }
            else
            {
                tgtProgress = 0;
            }

            // Moves the shown progress toward the target at one full bar per second rather than
            // jumping.
            if (m_levelProgress < tgtProgress)
            {
                m_levelProgress += Time.deltaTime;
            }

            if (m_levelProgress > tgtProgress)
            {
                m_levelProgress -= Time.deltaTime;
            }

            m_levelProgress = Mathf.Clamp01(m_levelProgress);
        }
    }

    SaveGameEntry sge;
    RemoveSaveGame m_removeSaveGame;
    int m_currentLevel = 0;
    float m_levelProgress;

    void DrawSaveGameProgress(Rect _rect)
    {
        // Rect is a struct, so these edits change only the local copy and not m_barRect; the bar
        // is an 8-unit-high strip along the bottom edge whose width follows the progress.
        _rect.y += _rect.height - m_ratio * 8;
        _rect.height = m_ratio * 8;
        _rect.width = m_levelProgress * _rect.width;
        GUI.DrawTexture(_rect, UIHelpers.whiteTexture);
    }

    void DrawSaveGameState(Rect _rect)
    {
        // Leaves the bottom strip free so the labels do not overlap the progress bar.
        _rect.height = _rect.height - 8 * m_ratio; // Adjust for progress bar

        GUILayout.BeginArea(_rect);
        if (Game.instance != null && Game.instance.m_gameSaveGames != null)
        {
            if (sge != null)
            {

                GUILayout.BeginVertical();

                // The stored value is in ticks; total minutes are used, so 75 minutes 5 seconds
                // shows as 75:05.
                System.TimeSpan ts = new System.TimeSpan(sge.m_playTime);
                string playTime = string.Format(m_PlayedTimeLbl,
                                                string.Format("{0:00}:{1:00}", (int)ts.TotalMinutes,
                                                                               ts.Seconds));

                GUILayout.Label(playTime, m_textStyle);


                // A DateTime built from ticks has unspecified kind, which ToLocalTime treats as
                // UTC.
                System.DateTime lastPlayed = new System.DateTime(sge.m_timeStamp);
                GUILayout.Label(string.Format(m_LastPlayedTimeLbl, lastPlayed.ToLocalTime().ToShortTimeString()), m_textStyle);
                GUILayout.EndVertical();
            }
            else
            {
                GUILayout.Label(m_NoSaveGameLbl, m_textStyle);
            }
        }
        GUILayout.EndArea();
    }
    void OnGUI()
    {
        if (IsPaused)
        {
            return;
        }

        GUI.skin = m_skin;
        GUI.depth = 100;
        GUI.color = Color.white;

        // Inside the group all rects are relative to the strip's top-left corner.
        GUI.BeginGroup(m_selectGroupRect);

        // The left button is disabled on slot 1 and the right one on slot 3, matching ShowLevel's
        // range; GUI.enabled is reset afterwards so the bar draws normally.
        if (m_currentSaveGameNo > 1)
        {
            GUI.enabled = true;
        }
        else
        {
            GUI.enabled = false;
        }
        if (GUI.Button(m_btnLeftRect, string.Empty, "leftBtn"))
        {
            OnLeftButtonClicked();
        }
        GUI.enabled = true;

        // draw table

        GUI.DrawTexture(m_barRect, m_barBackground, ScaleMode.StretchToFill);
        DrawSaveGameState(m_barRect);
        DrawSaveGameProgress(m_barRect);

        if (m_currentSaveGameNo < 3)
        {
            GUI.enabled = true;
        }
        else
        {
            GUI.enabled = false;
        }
        if (GUI.Button(m_btnRightRect, string.Empty, "rightBtn"))
        {
            OnRightButtonClicked();
        }

        GUI.EndGroup();
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(m_removeSaveGamePosition, 1.0f);
    }
}
