/*
 * Declares the callback types for named key-mapping events and for touch events.
 */
using UnityEngine;

public class InputDelegates
{
	public delegate void OnKeyMappingDelegate(string _keyMappingName);
	public delegate void OnTouchEventDelegate(TouchInformation _ti);
}
