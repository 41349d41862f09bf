/*
 * Enumerates three button kinds: Launcher, Link and plain Button.
 */
using UnityEngine;
using UnityEngine.UI;

public enum Button_Type{
	Launcher,
	Link,
	Button
}
