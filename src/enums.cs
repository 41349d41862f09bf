/*
 * Declares Sender_ID and WindowTypes, which lists twelve window kinds.
 */
using UnityEngine;

public enum Sender_ID {
/// <summary>
/// Value 0, so unset Sender_ID fields default here.
/// </summary>
UNKNOWN,

#region 
	LAURA,
	JENNI,
	SAMUEL,
	ANDY,
	JOHN,
	PIXELLE,
	HENRY,
	ALEX

#endregion
}

public enum WindowTypes{
	File_Manager,
	Chat,
	Web_Browser,
	Gem_Writer,
	Doll_Atelier,
	Neko,
	Reminder,
	Splendid_View,
	Love_Letter,
	Dialog,
	Egg_Friend,
	Sound
}
