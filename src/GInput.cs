/*
 * Turns keyboard and touch input into named key-down and key-up events. Each Update first releases
 * the tap and swipe mappings pressed in the previous frame, then checks keys, then walks the
 * touches. m_touches holds live touch data by finger id and is shared with the static GetTouch. A
 * mapping counts as held while its touch id is 0 or more, and -1 means free. Touch data is dropped
 * only when no mapping still refers to it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Input processing, created by Game: each frame it reads the keys and touches, raises the touch
/// events, and raises OnKeyDown/OnKeyUp by name through the key mappings. A touch that begins in a
/// mapping's screen area holds that mapping until it ends; a tap or swipe mapping fires when a
/// touch begun in its area ends as a tap (no swipe) or as its swipe, and is released a frame later.
/// </summary>
public class GInput : MonoBehaviour
{
    public static event InputDelegates.OnKeyMappingDelegate OnKeyDown;
    public static event InputDelegates.OnKeyMappingDelegate OnKeyUp;
    public static event InputDelegates.OnTouchEventDelegate OnTouchStart;
    public static event InputDelegates.OnTouchEventDelegate OnTouchUpdate;
    public static event InputDelegates.OnTouchEventDelegate OnTouchEnd;
    public static event InputDelegates.OnTouchEventDelegate OnSwipeEvent;

    /// <summary>
    /// Set in Awake; until then GetTouch returns null.
    /// </summary>
    static GInput s_instance;

    /// <summary>
    /// Jump fires on Space or on a tap in the right half of the screen (x from 0.5 to 1). Move's
    /// mode is None, so the keyboard loop skips it; it is held by a touch that starts in the left
    /// half.
    /// </summary>
    public List<KeyMapping> m_keyMappings = new List<KeyMapping>
    {
        new KeyMapping { m_name = "Jump", m_keyCode = KeyCode.Space, m_keyMode = KeyMapping.EKeyMode.Any, m_isTap = true, m_relativeScreenRect = new Rect(0.5f, 0f, 0.5f, 1f) },
        new KeyMapping { m_name = "Move", m_keyMode = KeyMapping.EKeyMode.None, m_relativeScreenRect = new Rect(0f, 0f, 0.5f, 1f) }
    };

    Dictionary<int, TouchInformation> m_touches = new Dictionary<int, TouchInformation>();
    /// <summary>
    /// Tap and swipe mappings pressed when a touch ends go here, so their key-up comes one frame
    /// after their key-down.
    /// </summary>
    List<KeyMapping> m_pendingUp = new List<KeyMapping>();

    void Awake()
    {
        s_instance = this;
    }

    /// <summary>The touch bound to the named mapping, or null.</summary>
    public static TouchInformation GetTouch(string _name)
    {
        if (s_instance == null)
        {
            return null;
        }
        foreach (KeyMapping km in s_instance.m_keyMappings)
        {
            TouchInformation ti;
            if (km.m_name == _name && s_instance.m_touches.TryGetValue(km.GetTouchId(), out ti))
            {
                return ti;
            }
        }
        return null;
    }

    void Update()
    {
        // Release comes before Forget, so Forget sees the id cleared to -1 and can drop the touch
        // entry.
        foreach (KeyMapping km in m_pendingUp)
        {
            // The id has to be read before Release resets it to -1.
            int id = km.GetTouchId();
            Release(km);
            Forget(id);
        }
        m_pendingUp.Clear();

        foreach (KeyMapping km in m_keyMappings)
        {
            if (km.m_keyMode == KeyMapping.EKeyMode.None)
            {
                continue;
            }
            // A mode of Up raises only key-up, a mode of Down only key-down, and Any raises both.
            if (km.m_keyMode != KeyMapping.EKeyMode.Up && Input.GetKeyDown(km.m_keyCode))
            {
                Raise(OnKeyDown, km.m_name);
            }
            if (km.m_keyMode != KeyMapping.EKeyMode.Down && Input.GetKeyUp(km.m_keyCode))
            {
                Raise(OnKeyUp, km.m_name);
            }
        }

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            TouchInformation ti;
            // A finger missing from the dictionary is treated as starting here, even when its
            // phase is Moved. A Began phase always replaces older data for that finger.
            if (touch.phase == TouchPhase.Began || !m_touches.TryGetValue(touch.fingerId, out ti))
            {
                ti = new TouchInformation(touch.fingerId, touch.position);
                m_touches[touch.fingerId] = ti;
                Raise(OnTouchStart, ti);
                foreach (KeyMapping km in MappingsAt(ti.m_startPosition))
                {
                    // Only hold mappings that are free are pressed, so a second finger starting in
                    // the same area does not take over a mapping another finger holds.
                    if (!km.m_isTap && km.m_swipDirection == TouchInformation.ESwipeDirection.None && km.GetTouchId() < 0)
                    {
                        Press(km, ti);
                    }
                }
                // On its first frame a touch gets only a start event; its end position and an
                // Ended phase are handled from the next frame on.
                continue;
            }

            ti.m_endPosition = touch.position;
            if (touch.phase != TouchPhase.Ended)
            {
                Raise(OnTouchUpdate, ti);
                continue;
            }

            Raise(OnTouchEnd, ti);
            TouchInformation.ESwipeDirection swipe = ti.GetSwipeDirection();
            if (swipe != TouchInformation.ESwipeDirection.None)
            {
                Raise(OnSwipeEvent, ti);
            }
            // Hold mappings bound to this finger are released before the tap and swipe mappings
            // are checked.
            foreach (KeyMapping km in m_keyMappings)
            {
                if (km.GetTouchId() == ti.m_fingerId)
                {
                    Release(km);
                }
            }
            foreach (KeyMapping km in MappingsAt(ti.m_startPosition))
            {
                // A tap mapping fires only when there is no swipe, and a swipe mapping only on its
                // own direction. For example, a touch that starts at 75% of the width and ends
                // without a swipe raises Jump down now and Jump up next frame.
                bool fires = km.m_isTap ? swipe == TouchInformation.ESwipeDirection.None : swipe == km.m_swipDirection && swipe != TouchInformation.ESwipeDirection.None;
                if (fires)
                {
                    Press(km, ti);
                    m_pendingUp.Add(km);
                }
            }
            // When a tap mapping has just bound this finger, the entry stays so GetTouch still
            // finds it until the next frame's release.
            Forget(ti.m_fingerId);
        }
    }

    List<KeyMapping> MappingsAt(Vector2 _position)
    {
        // Pixels become fractions of the screen: (960, 270) on 1280 by 720 gives (0.75, 0.375).
        // Rect.Contains includes the minimum edge and excludes the maximum, so x = 0.5 falls in
        // Jump's area, not Move's.
        Vector2 relative = new Vector2(_position.x / Screen.width, _position.y / Screen.height);
        return m_keyMappings.FindAll(km => km.m_relativeScreenRect.Contains(relative));
    }

    void Press(KeyMapping _km, TouchInformation _ti)
    {
        _km.SetTouchId(_ti.m_fingerId);
        Raise(OnKeyDown, _km.m_name);
    }

    void Release(KeyMapping _km)
    {
        _km.SetTouchId(-1);
        Raise(OnKeyUp, _km.m_name);
    }

    /// <summary>Drops an ended touch once no mapping holds it.</summary>
    void Forget(int _fingerId)
    {
        if (m_keyMappings.TrueForAll(km => km.GetTouchId() != _fingerId))
        {
            m_touches.Remove(_fingerId);
        }
    }

    /// <summary>
    /// An event with no subscribers is null, so it is called only when set.
    /// </summary>
    static void Raise(InputDelegates.OnKeyMappingDelegate _event, string _name)
    {
        if (_event != null)
        {
            _event(_name);
        }
    }

    static void Raise(InputDelegates.OnTouchEventDelegate _event, TouchInformation _ti)
    {
        if (_event != null)
        {
            _event(_ti);
        }
    }
}
