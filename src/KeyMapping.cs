/*
 * A serializable input binding that ties a name to a key code and key mode, a tap or swipe
 * direction and a relative screen rectangle.
 */
using UnityEngine;
using System;

[Serializable]
	public class KeyMapping
	{
		public enum EKeyMode
		{
			Any,
			Up,
			Down,
			None
		}
		public EKeyMode m_keyMode;
		public KeyCode  m_keyCode;
		public String 	m_name;
		public bool 	m_isTap;
        public TouchInformation.ESwipeDirection m_swipDirection;
        public Rect m_relativeScreenRect;
        /// <summary>
        /// Private, so it is not serialized; it starts at -1 and changes only through SetTouchId.
        /// </summary>
        private int m_touchId = -1;
        public int GetTouchId()
        {
            return m_touchId;
        }
        public void SetTouchId(int _value)
        {
            m_touchId = _value;
        }
	}
